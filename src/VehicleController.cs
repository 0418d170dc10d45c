using UnityEngine;

[System.Serializable]
public class CameraPoint {
	public float _fDistance;
	public float _fHeight;
}

public class VehicleController : MonoBehaviour {
	// Where the driver stands to open the door. Without it the walk-in is skipped.
	public Transform _carOpenPos;
	public GameObject _carDOOR;
	// Camera presets: 2 is the driving camera and 3 frames the walk-in.
	public CameraPoint[] _cameraVal;
}
