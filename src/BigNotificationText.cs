/*
 * Shows a GUIText message that rises at floatingSpeed and, if lifespanSeconds is nonzero, fades
 * linearly and destroys its object once alpha reaches zero.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class BigNotificationText : MonoBehaviour
{
	public string text;
	public float floatingSpeed;
	public float lifespanSeconds;
	public Color textColor;
	
	float decayRate = 0;
	Color color;
	void Start ()
	{
		if (lifespanSeconds != 0)
			decayRate = 1.0f / lifespanSeconds;
		guiText.text = text;
		guiText.material.color = textColor;
	}
	
	void Update ()
	{
		if (decayRate > 0)
		{
			color = guiText.material.color;
			// A lifespan of 2 removes 0.5 alpha per second, so opaque text vanishes after 2
			// seconds.
			color.a -= decayRate * Timer.deltaTime;
			if (color.a <= 0) {
				Destroy(gameObject);
			}
			guiText.material.color = color;
		}
		
		guiText.transform.position += Vector3.up * floatingSpeed * Timer.deltaTime;
	}

}
