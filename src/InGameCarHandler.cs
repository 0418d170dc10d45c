using UnityEngine;

public class InGameCarHandler : MonoBehaviour {
	public static InGameCarHandler instance;
	// One car per vehicle, in the garage's order.
	public GameObject[] mg_inGameCarArray;

	void Awake () {
		instance = this;
		// Only the chosen car takes part in the level.
		for (int i = 0; i < mg_inGameCarArray.Length; i++) {
			mg_inGameCarArray[i].SetActive (i == StaticVariables.sv_icurrentCar);
		}
	}

	public GameObject GetCharSelected () {
		return mg_inGameCarArray[StaticVariables.sv_icurrentCar];
	}
}
