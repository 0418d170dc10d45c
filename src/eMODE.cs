/// <summary>
/// How the game scene is played. Levels is the zero default.
/// </summary>
public enum eMODE
{
	Levels,
	FreeRoam
}
