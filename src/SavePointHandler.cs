using UnityEngine;

public class SavePointHandler : MonoBehaviour {
	public static SavePointHandler _instance;
	// The last save point passed in this level, null until one is.
	public Transform LastSavePointTransform;

	void Awake () {
		_instance = this;
	}
}
