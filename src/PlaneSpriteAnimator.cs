using UnityEngine;

/// <summary>
/// Loops the frames of a sprite sheet on its renderer's material, rows of numberOfColumn cells
/// from the top left, by moving the texture offset; the material's tiling sets the cell size.
/// </summary>
public class PlaneSpriteAnimator : MonoBehaviour {
	public int numberOfColumn = 1;
	public int numberOfRow = 1;
	public int numberOfFrames = 1;
	public float fps = 10.0f;
	
	private int myFrame;
	private bool myIsPlaying;
	private TimedAction myStep;
	
	public void Play() {
		myIsPlaying = true;
	}
	
	public void Stop() {
		myIsPlaying = false;
	}
	
	public void ResetAndStop() {
		Stop();
		myFrame = 0;
		ShowFrame();
	}
	
	void Awake() {
		myStep = new TimedAction(1.0f / fps);
	}
	
	void Update() {
		if (myIsPlaying && myStep.Ready(Timer.deltaTime)) {
			myFrame = (myFrame + 1) % numberOfFrames;
			ShowFrame();
		}
	}
	
	void ShowFrame() {
		int column = myFrame % numberOfColumn;
		int row = myFrame / numberOfColumn;
		// Texture coordinates start at the bottom, so the first row has the highest offset.
		renderer.material.mainTextureOffset = new Vector2(column * 1.0f / numberOfColumn, 1.0f - (row + 1) * 1.0f / numberOfRow);
	}
}
