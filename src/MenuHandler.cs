using UnityEngine;

public class MenuHandler : MonoBehaviour {
	// True when the game scene is played in free roam instead of a level.
	public static bool freemode;
}
