/*
 * On Start, recolors the sibling ParticleAnimator: the first five colorAnimation entries take
 * primaryColor's red, green and blue while each keeps its own alpha.
 */
using UnityEngine;

public class ParticleAnimatorPrimaryColor : MonoBehaviour {
	public Color	primaryColor;
	
	void Start() {
		ParticleAnimator	particleAnimator = GetComponent(typeof(ParticleAnimator)) as ParticleAnimator;
		Color[] customColors = particleAnimator.colorAnimation;
		
		CopyRGB(ref customColors[0], primaryColor);
		CopyRGB(ref customColors[1], primaryColor);
		CopyRGB(ref customColors[2], primaryColor);
		CopyRGB(ref customColors[3], primaryColor);
		CopyRGB(ref customColors[4], primaryColor);

		particleAnimator.colorAnimation = customColors;
	}

	/// <summary>
	/// Only r, g and b are copied, so the destination's alpha stays as it was.
	/// </summary>
	void CopyRGB(ref Color dest, Color source) {
		dest.r = source.r;
		dest.g = source.g;
		dest.b = source.b;
	}
}
