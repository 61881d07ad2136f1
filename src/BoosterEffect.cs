/*
 * Base class for timed boosters. A subclass calls StartTimer, which records the start time and
 * runs CleanUp after duration seconds. OnDisable also calls CleanUp while that timer is active, so
 * a booster disabled early still reverts its effect. Targets are looked up again on each access
 * from targetType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoosterEffect : MonoBehaviour
{
	public Block.Type blockType;
	public TargetHelper.Type targetType;
	public float duration;
	
	private string myText;
	
	private bool myTimerActive;
	private float myStartTime;
	
	public string text
	{
		get
		{
			return myText;
		}
		set
		{
			myText = value;
		}
	}
	
	public float startTime
	{
		get
		{
			return myStartTime;
		}
	}
	
	public bool isActive
	{
		get
		{
			return myTimerActive;
		}
	}
	
	public virtual void CleanUp()
	{
		
	}
	
	protected List<Target> targets
	{
		get
		{
			return TargetHelper.GetTargets(targetType);
		}
	}
	
	void Start ()
	{
	}
	
	void OnDisable()
	{
		if (isActive)
		{
			CleanUp();
		}
	}
	
	protected void StartTimer()
	{
		// A second call only logs, so at most one cleanup is scheduled per run.
		if (myTimerActive)
		{
			Debug.Log("The timer is already running. Dont call StartTimer() again before its finished!");
			return;
		}
		myStartTime = Time.time;
		myTimerActive = true;
		StartCoroutine(WaitForCleanUp());
	}
	
	private IEnumerator WaitForCleanUp()
	{
		yield return new WaitForSeconds(duration);
		CleanUp();
		myTimerActive = false;
	}
}
