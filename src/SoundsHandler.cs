/*
 * Plays the game's background music and short effects through two AudioSources, kept as one
 * instance across scenes. Volumes come from StaticVariables.iSoundStatus, used as 0 or 1:
 * ChangeSoundState flips it and rescales both sources and the global listener. OnChangeBGSound
 * swaps the music clip, starts it silent and calls FadeVolumeOfBG, which has iTween move the
 * volume to BGVolume over three seconds through updateVolumeItween. OnPlayEffect maps an effect
 * enum value to a clip and plays it once.
 */
using UnityEngine;


public class SoundsHandler : MonoBehaviour {


	public static SoundsHandler Instance;

//-------------------Sound Source-----------
	[SerializeField]
	AudioSource _BGSoundsource;
	[SerializeField]
	AudioSource _EffectsSoundssource;


//-----------------Audio Clips---------------

	public AudioClip[] _BGSounds;

	public AudioClip _ButtonSound;
	public AudioClip _LFSound;
	public AudioClip _LCSound;
	public AudioClip _LF_RESUMESound;
	public AudioClip _ArrowPull;
	public AudioClip _ArrowHit;
	public AudioClip _ArrowRelease;




	private float BGVolume = .5f;

	/// <summary>
	/// Music currently chosen; OnChangeBGSound compares against it to skip repeats, and
	/// ChangeSoundState uses it to pick the volume cap.
	/// </summary>
	eBGSoundSource mState = eBGSoundSource.NOSound ;

	// Use this for initialization

	void Awake()
	{
		// A copy from a scene loaded again goes, so the first handler keeps the music and Instance.
		if (Instance != null)
		{
			Destroy (gameObject);
			return;
		}
		Instance = this;
		// Kept across scene loads so the music keeps playing.
		DontDestroyOnLoad (this);
		SetSoundOnAwake (); 
	}

	public void ChangeSoundState()
	{

		if (StaticVariables.iSoundStatus == 1) 
		{
			StaticVariables.iSoundStatus = 0;
		}
		else
			StaticVariables.iSoundStatus = 1;

		_EffectsSoundssource.volume = StaticVariables.iSoundStatus;
		// With sound on, gameplay music is capped at .25 and other music at .35; with sound off,
		// Min gives 0. The volume is set at once, without a fade.
		BGVolume = Mathf.Min(StaticVariables.iSoundStatus, mState == eBGSoundSource.GamePlay ? .25f : .35f);
		updateVolumeItween (BGVolume);

		// Also sets the listener's volume, which scales every audio source in the scene.
		AudioListener.volume = StaticVariables.iSoundStatus;
	}


	void SetSoundOnAwake()
	{
		_EffectsSoundssource.volume = StaticVariables.iSoundStatus;
		BGVolume = Mathf.Min(StaticVariables.iSoundStatus, .5f);
		updateVolumeItween (BGVolume);
	}


//--------------Sound Functions-------------------------

	public void OnChangeBGSound(eBGSoundSource mSource)
	{
		if (mState == mSource)
			return;

		mState = mSource;
		if (mSource == eBGSoundSource.NOSound) 
		{
			_BGSoundsource.Stop ();
			return;
		}

		// The enum's integer value is the array index, so _BGSounds must be ordered like
		// eBGSoundSource.
		int index = (int)mSource;
		_BGSoundsource.clip = _BGSounds[index];
		_BGSoundsource.Play ();
		// Starts silent because the fade reads the current volume as its starting point.
		_BGSoundsource.volume = 0;

		BGVolume = Mathf.Min(StaticVariables.iSoundStatus, .35f);
		if (mSource == eBGSoundSource.GamePlay)
			BGVolume = Mathf.Min(StaticVariables.iSoundStatus, .25f);
		FadeVolumeOfBG (false);

	}

	//Fade BG Sound with iTween
	public void FadeVolumeOfBG(bool FadeOut)
	{
		float Value = 0;
		if (FadeOut) {
			Value = 0;
		} else {
			Value = BGVolume;
		}
		// The update callback is named by a string, so renaming updateVolumeItween stops the fade
		// without a compile error.
		iTween.ValueTo(gameObject,iTween.Hash("from",_BGSoundsource.volume,"to", Value,"time",3f,"easetype", iTween.EaseType.linear, "onupdate","updateVolumeItween","onupdatetarget",gameObject));
	}

	public void updateVolumeItween(float vl) {
		_BGSoundsource.volume = vl;
	}


	public void OnPlayEffect(eEffectSoundSource mEffects)
	{
		switch (mEffects) 
		{
		case eEffectSoundSource.Button:
			PlayButtonSound ();
			break;

		case eEffectSoundSource.LevelFail:
			PlayLevelFail ();
			break;

		case eEffectSoundSource.LevelFailResume:
			PlayLevelFailResume ();
			break;

		case eEffectSoundSource.LevelComplete:
			PlayLevelComplete ();
			break;


		case eEffectSoundSource.ArrowHit:
			PlayArrowHit ();
			break;
		case eEffectSoundSource.ArrowPull:
			PlayArrowPull ();
			break;
		case eEffectSoundSource.ArrowRelease:
			PlayArrowRelease ();
			break;



					
		}
	}

	void PlayButtonSound()
	{
		_EffectsSoundssource.PlayOneShot (_ButtonSound);
	}

	void PlayLevelComplete()
	{
		_EffectsSoundssource.PlayOneShot (_LCSound);
	}

	void PlayLevelFail()
	{
		_EffectsSoundssource.PlayOneShot (_LFSound);
	}


	void PlayLevelFailResume()
	{
		_EffectsSoundssource.PlayOneShot (_LF_RESUMESound);
	}


	void PlayArrowPull()
	{
		_EffectsSoundssource.PlayOneShot (_ArrowPull);
	}

	void PlayArrowRelease()
	{
		_EffectsSoundssource.PlayOneShot (_ArrowRelease);
	}

	void PlayArrowHit()
	{
		_EffectsSoundssource.PlayOneShot (_ArrowHit);
	}
}
