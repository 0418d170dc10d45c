using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionHandler : MonoBehaviour {
	public static LevelSelectionHandler _instance;
	// One button per level, level 1 first.
	public Button[] mg_LevelButtons;

	void Awake () {
		_instance = this;
	}

	// Levels up to iUnlockLevels can be chosen; the rest stay locked.
	public void Check_BtnVis () {
		for (int i = 0; i < mg_LevelButtons.Length; i++) {
			mg_LevelButtons[i].interactable = i < StaticVariables.iUnlockLevels;
		}
	}

	public void Unlock_AllLevels () {
		StaticVariables.iUnlockLevels = StaticVariables.iTotalLevels;
		Check_BtnVis ();
	}

	// A level button's tap: an unlocked level (1-based) starts in the game scene.
	public void OnLevelClick (int _iLevel) {
		if (SoundsHandler.Instance) {
			SoundsHandler.Instance.OnPlayEffect (eEffectSoundSource.Button);
		}
		if (_iLevel > StaticVariables.iUnlockLevels)
			return;
		StaticVariables.iCurrentLevel = _iLevel;
		StaticVariables.mMode = eMODE.Levels;
		MenuHandler.freemode = false;
		StaticVariables.str_SceneToLoad = "Free_Game";
		SceneManager.LoadScene ("LoadingScene");
	}
}
