/*
 * Checks background music fades, the single SoundsHandler instance, the sound on/off toggle and
 * the effect sounds, which Play reports as [sound] lines in its printed output.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void EachScenesMusicFadesInToItsVolumeAndNoSoundStopsIt()
    {
        Play("load F_Upgrade; wait 1.5");
        // The music is partway through its fade at 1.5 seconds and reaches 0.35 by 3.5 seconds,
        // while gameplay music settles at 0.25.
        Assert.InRange(Music.volume, 0.15f, 0.2f);
        Play("wait 2");
        Assert.Equal(0.35f, Music.volume, 3);
        StartLevel(1);
        Play("wait 3");
        Assert.Equal("GamePlayMusic", Music.clip.name);
        Assert.Equal(0.25f, Music.volume, 3);
        SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.NOSound);
        Assert.False(Music.isPlaying);
    }

    [Fact]
    public void AHandlerFromASceneLoadedAgainGoesAndTheFirstKeepsControl()
    {
        SoundsHandler first = SoundsHandler.Instance;
        GameObject copy = new GameObject("SoundsHandler");
        copy.AddComponent<SoundsHandler>();
        // A second handler keeps the first as Instance and destroys itself, so the copy is false
        // under Unity's overloaded bool.
        Assert.Same(first, SoundsHandler.Instance);
        Assert.False(copy);
    }

    [Fact]
    public void SoundOffSilencesEffectsMusicAndTheListener()
    {
        Play("load F_Upgrade; wait 3.5; call ChangeSoundState");
        // Sound off zeroes the status, the music and the listener volume, so taps print no sound.
        Assert.Equal((0, 0f, 0f), (StaticVariables.iSoundStatus, Music.volume, AudioListener.volume));
        Assert.DoesNotContain("[sound]", Play("click Btn_NextUpgrade"));
        Play("call ChangeSoundState");
        Assert.Equal((1, 1f), (StaticVariables.iSoundStatus, AudioListener.volume));
        Assert.Contains("[sound] _ButtonSound", Play("click Btn_NextUpgrade"));
    }

    [Fact]
    public void TapsLevelResultsAndCoinsPlayTheirEffects()
    {
        // StartLevel also returns printed output, so the sounds from loading the level are
        // included.
        string printed = StartLevel(1) + Play("enter Coin1; call ShowLCPage; wait 1");
        Assert.All(new[] { "_ButtonSound", "_ArrowHit", "_LCSound" }, s => Assert.Contains("[sound] " + s, printed));
        Assert.Contains("[sound] _LFSound", StartLevel(1) + Play("call Showprlfpage; wait 4"));
    }
}
