/*
 * Flickers a CanvasGroup's alpha between 0 and 1 every frame.
 */
using UnityEngine;

public class Alpha : MonoBehaviour {

	public CanvasGroup canvasGroup;

	void Update(){
		// A full fade-out-and-back cycle takes 0.02 seconds, given the 100x time factor.
		canvasGroup.alpha = Mathf.PingPong(Time.time * 100f, 1f);
	}
}
