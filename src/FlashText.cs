/*
 * Flash sets the TextLabel's normal text color to full opacity, and Update then lowers alpha
 * linearly so it reaches zero after fadeTime seconds.
 */
using UnityEngine;

[RequireComponent(typeof(TextLabel))]
public class FlashText : MonoBehaviour
{
	public float fadeTime;
	
	private TextLabel myText;
	
	private bool fading;
	private float fadeRate;
	
	private Color myTextColor
	{
		get
		{
			return myText.textStyle.normal.textColor;
		}
		set
		{
			myText.textStyle.normal.textColor = value;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		myText = (TextLabel)gameObject.GetComponent(typeof(TextLabel));
	}
	
	void Flash()
	{
		Color color = myTextColor;
		color.a = 1;
		myTextColor = color;
		
		fadeRate = 1 / fadeTime;
		
		fading = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(fading)
		{
			Color color = myTextColor;
			
			color.a -= fadeRate * Timer.deltaTime;
			
			if (color.a <= 0)
			{
				// Alpha is clamped at 0 and fading stops, leaving the text invisible until the
				// next Flash.
				color.a = 0;
				fading = false;
			}
			
			myTextColor = color;
		}
	}
}
