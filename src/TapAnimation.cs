/*
 * Pulses its object without end by tweening its scale between 1 and 0.8 over half a second each
 * way, with iTween calling ReverseDirection to flip the direction and start the next tween.
 */
using UnityEngine;

public class TapAnimation : MonoBehaviour
{
	private bool animationGoingUp;

	void Start()
	{
		AnimateObject ();
	}

	void AnimateObject()
	{
		// animationGoingUp starts false, so the first tween targets a scale of 1 and the second
		// one 0.8.
		float scale = animationGoingUp ? 0.8f : 1f;

		Vector3 scaleValue = new Vector3 (scale, scale, scale);

		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", scaleValue, "time" , 0.5f, "easetype","linear", "oncomplete", "ReverseDirection"));
	}

	void ReverseDirection()
	{
		animationGoingUp = !animationGoingUp;
		AnimateObject ();
	}
}
