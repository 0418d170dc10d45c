using System.Collections;
using UnityEngine;

public class PopUpAnimationHandler : MonoBehaviour {
	// Seconds a page takes to open or close.
	public float mf_Time = 0.3f;

	// Scales the page in, and only then lets its buttons act by setting the page's state.
	public IEnumerator EntryAnimation (eGameState _state) {
		transform.localScale = Vector3.zero;
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.one, "time", mf_Time, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (mf_Time);
		StaticVariables.mGameState = _state;
	}

	public IEnumerator ExitAnimation () {
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.zero, "time", mf_Time, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (mf_Time);
		gameObject.SetActive (false);
	}
}
