using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour {
	public static CameraSmoothFollow _instance;
	public Transform target;
	public float distance = 6f;
	public float height = 2f;
	// GamePlay starts on the driving preset, 2.
	int mi_CameraPoint = 2;

	void Awake () {
		_instance = this;
	}

	// Stays behind and above the target, at the distance and height set.
	void Update () {
		if (target == null)
			return;
		transform.position = target.position + target.rotation * new Vector3 (0, height, -distance);
		transform.rotation = target.rotation;
	}

	public void ChangeTarget (Transform _target) {
		target = _target;
	}

	public void UpdateCameraDistanceVal (float _val) {
		distance = _val;
	}

	public void UpdateCameraHeightVal (float _val) {
		height = _val;
	}

	// The Camera button: the target vehicle's next camera preset, wrapping round.
	public void OnCameraButtonChnageCameraPoint () {
		CameraPoint[] points = target.GetComponent<VehicleController> ()._cameraVal;
		mi_CameraPoint = (mi_CameraPoint + 1) % points.Length;
		UpdateCameraDistanceVal (points[mi_CameraPoint]._fDistance);
		UpdateCameraHeightVal (points[mi_CameraPoint]._fHeight);
	}
}
