/*
 * Fades the GUITexture's alpha to zero over lifespanSeconds, then destroys the object.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class DynamicText : MonoBehaviour
{
	public float lifespanSeconds;
	
	private float decayRate;
	
	private Color color;
	
	// Use this for initialization
	void Start ()
	{
		// A lifespan of 0 leaves decayRate at 0, so the text never fades.
		if (lifespanSeconds != 0) {
			decayRate = 1 / lifespanSeconds;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{			
		if (decayRate > 0) {
			
			color = guiTexture.color;
			
			// With a lifespan of 2, alpha falls by 0.5 per second.
			color.a -= decayRate * Timer.deltaTime;
			
			if (color.a <= 0) {
				Destroy(gameObject);
			}
			
			guiTexture.color = color;
		}
	}
}
