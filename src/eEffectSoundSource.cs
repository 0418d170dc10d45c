/// <summary>
/// The effect sounds that SoundsHandler.OnPlayEffect plays.
/// </summary>
public enum eEffectSoundSource
{
	Button,
	LevelFail,
	LevelFailResume,
	LevelComplete,
	ArrowHit,
	ArrowPull,
	ArrowRelease
}
