/*
 * Builds waypoints from this object toward a target. It casts a ray, and when something blocks it,
 * steps to a corner of the nearest blocker's bounds and recurses from there, up to maxLoop levels.
 * Update rebuilds the path every updateInterval through a TimedAction. Setting target also sets
 * that action's tick to its delay. Corners lie on the horizontal plane of the bounds, pushed
 * outward by margin.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathFinding : MonoBehaviour 
{
	public float margin = 1f;
	public float minDistance = 1f;
	/// <summary>
	/// With 2, a path holds at most start plus two points: level 1 adds one, level 2 adds one,
	/// level 3 returns.
	/// </summary>
	public int maxLoop = 2;
	public float updateInterval = 2f;
	public LayerMask mask;
	public Vector3 offset = Vector3.zero;
	
	public Transform target
	{
		get
		{
			return myTarget;
		}
		set
		{
			myTarget = value;
			myUpdatePath.currentTick = myUpdatePath.delay;
		}
	}
	public Vector3 nextPoint
	{
		get
		{
			// Index 0 is always the start, so the first real waypoint is index 1.
			if( myPoints.Count > 1)
			{
				return myPoints[1];
			}
			else
			{
				return Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Recursion depth of the current FindPath run, cleared by Reset.
	/// </summary>
	private int myLevel = 0;
	private TimedAction myUpdatePath;
	private Transform myTarget;
	private List<Vector3> myPoints = new List<Vector3>();
	
	private void Awake ()
	{
		myUpdatePath = new TimedAction(updateInterval);
	}
	
	private void Start ()
	{

	}
	
	private void Reset()
	{
		myPoints.Clear();
		myLevel = 0;
	}
	
	/// <summary>
	/// The first level records start; each level adds dest, the target position or one corner, then
	/// recurses from that corner.
	/// </summary>
	public void FindPath(Vector3 start, Vector3 dest, float margin, Vector3 continueWith)
	{
		// push start point
		if (myLevel == 0)
			myPoints.Add(start);
		// increment level counter
		myLevel ++;
		if (myLevel > maxLoop)
			return;
		// Don't wanna do pathfinding when target is close
		if (Vector3.Distance(start, dest) < minDistance)
			return;
		
		// inspect direction
		Vector3 direction = dest - start;
		
		// The ray length equals the gap, so only hits between start and dest on mask layers count.
		RaycastHit[] hits = Physics.RaycastAll(start, direction, direction.magnitude, mask);

		// no obstacles, go straight to dest
		if(hits.Length == 0)
		{
			myPoints.Add(dest);
			return;
		}
		
		// get list of gameObjects
		List<GameObject> gos = new List<GameObject>();
		for (int i = 0; i < hits.Length; i++)
			gos.Add(hits[i].transform.gameObject);

		// find closest object
		float closestDistance = float.PositiveInfinity;
		GameObject closestGo = null;
		for (int i = 0; i < gos.Count; i++)
		{
			float dist = Vector3.Distance(start, gos[i].transform.position);
			if (dist < closestDistance)
			{
				closestDistance = dist;
				closestGo = gos[i];
			}
		}
		if (closestGo == null)
			return;
		
		// When the target itself is the nearest hit, the path ends at the target's position.
		if (closestGo == myTarget.gameObject)
		{
			myPoints.Add(myTarget.transform.position);
			return;
		}
    	
		// set origin point
		Vector3 point = FindPoint(closestGo, start, dest, margin);
		// check can't find point
		if ((point == Vector3.zero) || (point == Vector3.one))
			return;
		// add point
		myPoints.Add(point);
		// recursive
		FindPath(myPoints[myPoints.Count-1], dest, margin, continueWith);
	}
	
	/// <summary>
	/// Flattens start to y = 0 and returns its smallest distance to the four padded corners of
	/// obj's bounds.
	/// </summary>
	private float GetMinDistToGameObject(Vector3 start, GameObject obj, float margin)
	{
		Bounds b = obj.collider.bounds;
		Vector3 extents;
		
		float minDist = float.PositiveInfinity;
		
		start.y = 0f;
		
		extents = b.extents;
		extents.y = 0f;
		// Corner = center + extents + margin along extents. E.g. extents (2, 0, 1) with margin 1
		// gives center + (2.894, 0, 1.447).
		float d1 = Vector3.Distance(start, b.center + extents + (extents.normalized * margin));
		if (minDist > d1)
			minDist = d1;
		
		extents = b.extents;
		extents.y = 0f;
		extents.x = -extents.x;
		float d2 = Vector3.Distance(start, b.center + extents + (extents.normalized * margin));
		if (minDist > d2)
			minDist = d2;
		
		extents = b.extents;
		extents.y = 0f;
		extents.z = -extents.z;
		float d3 = Vector3.Distance(start, b.center + extents + (extents.normalized * margin));
		if (minDist > d3)
			minDist = d3;
		
		extents = b.extents;
		extents.y = 0f;
		extents.x = -extents.x;
		extents.z = -extents.z;
		float d4 = Vector3.Distance(start, b.center + extents + (extents.normalized * margin));
		if (minDist > d4)
			minDist = d4;
		
		return minDist;
	}
	
	// get visible corners when drawing line from pointOfView point to a gameobject
	private List<Vector3> GetVisibleCorners(GameObject go, Vector3 pointOfView, float margin)
	{
		// Corners are built as in GetMinDistToGameObject, one per sign pair of x and z.
		List<Vector3> allCubePoints = new List<Vector3>();
		
		// get the bound of gameobject
		Bounds b = go.collider.bounds;
		
		// find cube index
		Vector3 extents;
		
		extents = b.extents;
		extents.y = 0f;
		allCubePoints.Add(b.center + extents + (extents.normalized * margin));
		
		extents = b.extents;
		extents.y = 0f;
		extents.x = -extents.x;
		allCubePoints.Add(b.center + extents + (extents.normalized * margin));
		
		extents = b.extents;
		extents.y = 0f;
		extents.z = -extents.z;
		allCubePoints.Add(b.center + extents + (extents.normalized * margin));

		extents = b.extents;
		extents.y = 0f;
		extents.x = -extents.x;
		extents.z = -extents.z;
		allCubePoints.Add(b.center + extents + (extents.normalized * margin));
		
		List<Vector3> visibleCubePoints = new List<Vector3>();
    	// Skipping the last waypoint stops the corner just reached from being chosen again.
    	// Blocked sightlines are drawn green for debugging.
    	for (int i = 0; i < allCubePoints.Count; i++)
		{
    		// exclude old point
    		if (allCubePoints[i] != myPoints[myPoints.Count-1])
    		{
    			if (!Physics.Linecast(pointOfView, allCubePoints[i], mask))
					visibleCubePoints.Add(allCubePoints[i]);
				else
					Debug.DrawLine(pointOfView, allCubePoints[i], Color.green);
			}
		}
		
		return visibleCubePoints;
	}
	
	/// <summary>
	/// Prefers the corner closest to dest if start can see it directly; otherwise takes the corner
	/// closest to start.
	/// </summary>
	private Vector3 FindPoint(GameObject go, Vector3 start, Vector3 dest, float margin)
	{
		List<Vector3> visibleCubePoints = GetVisibleCorners(go, start, margin);
		if (visibleCubePoints.Count == 0)
			return Vector3.one;
		
		float temp = float.PositiveInfinity;
		float temp2 = float.PositiveInfinity;
		Vector3 bestPoint = Vector3.zero;
		Vector3 bestPoint2 = Vector3.zero;
		
		for (int i = 0; i < visibleCubePoints.Count; i++)
		{
			// check with start point
			float distance = Vector3.Distance(start, visibleCubePoints[i]);
			if (distance < temp)
			{
				temp = distance;
				bestPoint = visibleCubePoints[i];
			}
			
			// check with dest point
			distance = Vector3.Distance(dest, visibleCubePoints[i]);
			if (distance < temp2)
			{
				temp2 = distance;
				bestPoint2 = visibleCubePoints[i];
			}
		}
		
		
		if (!Physics.Linecast(start, bestPoint2, mask))
		{
			return bestPoint2;
		}
		else
		{
			return bestPoint;
		}

	}
	
	/// <summary>
	/// Overwrites each entry of the caller's cube list with start, and keeps the entries whose ray
	/// from start misses go's bounds. Returns the kept point nearest dest, or Vector3.zero if none
	/// is kept.
	/// </summary>
	private Vector3 FindPossiblePoints(Vector3 dest, Vector3 start, GameObject go, List<Vector3> cube)
	{
		List<Vector3> possiblePoints = new List<Vector3>();
		for(int i = 0; i < cube.Count; i++)
		{
			Vector3 pointOfView = start;
			cube[i] = pointOfView;
			
			Vector3 direction = cube[i];
			Ray ray = new Ray(start, direction);
			
			if (!go.collider.bounds.IntersectRay(ray))
			{
				possiblePoints.Add(cube[i]);
			}
		}
		
		
		float closestDistance = float.PositiveInfinity;
		Vector3 bestPoint = Vector3.zero;
		for(int i=0; i< possiblePoints.Count;i++)
		{
			float distance = Vector3.Distance(dest, possiblePoints[i]);
			if(distance < closestDistance)
			{
				closestDistance = distance;
				bestPoint = possiblePoints[i];
			}
		}
		
		return bestPoint;
	}
	
	private void Update ()
	{
		// The path is aimed at the collider's bounds center when there is one, else at the
		// transform position.
		if(target != null && myUpdatePath.Ready(Timer.deltaTime))
		{
			Reset();
			if (target.collider != null)
				FindPath(transform.position + offset, target.collider.bounds.center, margin, Vector3.zero);
			else
				FindPath(transform.position + offset, target.position, margin, Vector3.zero);
		}

		// Draws each segment in red for debugging.
		for (int i = 0; i < myPoints.Count-1; i++)
		{
			Debug.DrawLine(myPoints[i], myPoints[i+1], Color.red);
		}
	}
}
