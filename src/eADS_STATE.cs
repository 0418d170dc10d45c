/// <summary>
/// Named states from None through menu, gameplay, level results, resume page and upgrades.
/// </summary>
public enum eADS_STATE
{
	None,
	Menu,
	GamePlay,
	LevelComplete,
	LevelFailed,
	ResumePage,
	Upgrades
}
