/// <summary>
/// The in-game page whose buttons act. None while a page is opening or closing.
/// </summary>
public enum eGameState
{
	None,
	VehicleSelection,
	GamePlay,
	Pause,
	LevelWin,
	LevelFailed,
	Shop,
	FreeCash,
	Rate,
	Share
}
