using UnityEngine;

public class PageAnimHandler : MonoBehaviour {
	// Seconds a page takes to tween in or out.
	public float mf_Time = 0.25f;

	public void Call_TweenIn () {
		// A tween in cancels the hiding of a tween out still under way.
		CancelInvoke ();
		gameObject.SetActive (true);
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.one, "time", mf_Time, "easetype", iTween.EaseType.linear));
	}

	public void Call_TweenOut () {
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.zero, "time", mf_Time, "easetype", iTween.EaseType.linear));
		Invoke ("Hide", mf_Time);
	}

	void Hide () {
		gameObject.SetActive (false);
	}
}
