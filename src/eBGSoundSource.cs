/// <summary>
/// The background music. The value indexes SoundsHandler._BGSounds, so keep the order.
/// </summary>
public enum eBGSoundSource
{
	GamePlay,
	Upgrade,
	NOSound
}
