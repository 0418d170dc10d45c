/*
 * Loops the object's scale between 1 and 1.1, half a second each way, and resets it when disabled.
 */
using UnityEngine;

public class ButtonClickAnimation : MonoBehaviour {
	// Pulses while enabled.
	void OnEnable () {
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.one * 1.1f, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
	}

	void OnDisable () {
		Destroy (GetComponent<iTween> ());
		transform.localScale = Vector3.one;
	}
}
