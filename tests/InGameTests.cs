/*
 * Drives one level of the game through its in-game screens and checks the shared static state that
 * the screens leave behind. The screens covered are the HUD, pause, level complete, the crash
 * countdown, level failed and store results. Each test starts a level with StartLevel, then feeds
 * Play a script of steps separated by semicolons and reads back what was printed. Play steps can
 * enter triggers, call handlers by name, click buttons, load scenes and wait. StaticVariables
 * holds coins, unlocks and game state between calls, so the order of assertions follows the order
 * of the steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InGameTests : GameTest
{
    /// <summary>
    /// Reads the camera through its static instance, so it always gives the follow camera of
    /// whichever scene is loaded at that moment.
    /// </summary>
    static CameraSmoothFollow Camera { get { return CameraSmoothFollow._instance; } }

    [Fact]
    public void ALevelStartsDrivingTheChosenCarAtOnce()
    {
        StaticVariables.sv_icurrentCar = 2;
        // Selects car 2 and gives the unlock string a fixed length of 45 characters before the
        // level loads.
        StaticVariables.strUnlockedVehicles = "101" + new string('0', 42);
        StartLevel(1);
        Assert.Equal(eGameState.GamePlay, StaticVariables.mGameState);
        Assert.True(Ui._Levels[0].activeSelf && Ui.mg_HelpObj.activeSelf && Ui.obj_InGame.activeSelf);
        Assert.Equal(new[] { "Car2" }, InGameCarHandler.instance.mg_inGameCarArray.Where(c => c.activeSelf).Select(c => c.name));
        Assert.True(Car.GetComponent<RCC_CarControllerV3>().enabled && Car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Same(Car.transform, Camera.target);
        // A distance of 8 is the camera's starting value;
        // CameraStepsThroughTheCarsPresetsAndControlsSwitch and
        // ATapOutsideItsPagesStateDoesNothing both measure against it.
        Assert.Equal(8, Camera.distance);
        Assert.Equal("GamePlayMusic", Music.clip.name);
        Assert.Equal(0, Ui._img.color.a);
    }

    [Fact]
    public void ACoinCountsOnceAndEachLevelStartsAtZero()
    {
        StaticVariables.iUnlockLevels = 2;
        StartLevel(1);
        Play("enter Coin1; enter Coin2");
        Assert.Equal("2/3", Ui.collecedcoinstext.text);
        // Unity's overloaded bool makes a missing or destroyed object false, so this shows the
        // coin was removed and its effect spawned.
        Assert.False(GameObject.Find("Coin1"));
        Assert.True(GameObject.Find("CoinEffect1"));
        // A second entry into the same coin is refused because the object is gone, so the count
        // cannot rise twice.
        Assert.Contains("refused: no Coin1", Play("enter Coin1"));
        StartLevel(2);
        Play("enter Coin3; call ShowLCPage; wait 0.1");
        // The counter shows 1/3 here, so it starts again from zero in each level.
        Assert.Equal("1/3", Ui.collecedcoinstext.text);
        // The expected total is 2490, written as three parts, after completing levels 1 and 2.
        Assert.Equal(1440 + 500 + 550, StaticVariables.iTotalCoins);
    }

    [Fact]
    public void ASavePointIsRecordedAndItsRigDrops()
    {
        StartLevel(1);
        GameObject point = GameObject.Find("SavePoint1");
        Rigidbody rig = point.GetComponent<Rigidbody>();
        Assert.False(rig.useGravity);
        Play("enter SavePoint1");
        Assert.Same(point.transform, SavePointHandler._instance.LastSavePointTransform);
        Assert.True(rig.useGravity && rig.detectCollisions);
        // The rig falls with collisions on at first, and collisions are off again within 0.2
        // seconds.
        Play("wait 0.2");
        Assert.False(rig.detectCollisions);
    }

    [Fact]
    public void TheHudShowsAirTimeDamageAndGasAndItsPanelsClose()
    {
        StartLevel(1);
        Play("call EnableAirTime; call UpdateAirTime 1.5; wait 0.1");
        Assert.True(Ui.Airtime_val.activeSelf);
        Assert.Equal("1.500 sec", Ui.txt_AirTimeVal.text);
        // While air time is enabled, the value's scale is animated away from 1.
        Assert.NotEqual(1f, Ui.Airtime_val.transform.localScale.x);
        Play("call DisableAirTime");
        float scale = Ui.Airtime_val.transform.localScale.x;
        Play("wait 0.1; call UpdateDamageVal 0.4; call UpdateProgressBarOfGas 0.6; call Close_HelpObj; call Close_TaskObj; call DisableInGameUI");
        // The scale is unchanged after 0.1 seconds, so DisableAirTime stops the animation.
        Assert.Equal(scale, Ui.Airtime_val.transform.localScale.x);
        Assert.Equal((0.4f, 0.6f), (Ui.img_DamageVal.fillAmount, Ui._GasImg.fillAmount));
        Assert.False(Ui.mg_HelpObj.activeSelf || Ui.mg_TaskObj.activeSelf || Ui.obj_InGame.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeUntilResumeAndRetryFailsTheLevel()
    {
        StartLevel(1);
        // The pause only shows as timeScale 0 after the 0.6 second wait.
        Play("click Pause; wait 0.6");
        Assert.Equal((eGameState.Pause, 0f), (StaticVariables.mGameState, Time.timeScale));
        Assert.True(Ui.obj_Pause.activeSelf);
        Play("click Resume");
        Assert.Equal((eGameState.GamePlay, 1f), (StaticVariables.mGameState, Time.timeScale));
        Assert.False(Ui.obj_Pause.activeSelf);
        // Retry from the pause page ends as LevelFailed with the failed panel up, not as a fresh
        // start.
        Play("click Pause; wait 0.6; click Retry; wait 1");
        Assert.Equal(eGameState.LevelFailed, StaticVariables.mGameState);
        Assert.True(Ui.obj_LF.activeSelf && !Ui.obj_Pause.activeSelf);
    }

    [Fact]
    public void MenuFromThePausePageRestoresTimeAndLeaves()
    {
        StartLevel(1);
        Play("click Pause; wait 0.6; click Menu");
        // Leaving for the menu sets timeScale back to 1, so the next scene does not start frozen.
        Assert.Equal(("F_Menu", 1f), (EngineHost.scene, Time.timeScale));
    }

    [Fact]
    public void CameraStepsThroughTheCarsPresetsAndControlsSwitch()
    {
        StartLevel(1);
        Play("click Camera");
        // Each Camera tap moves to the next distance and height preset: 8 becomes (4, 1.2), then
        // (5, 1.5).
        Assert.Equal((4f, 1.2f), (Camera.distance, Camera.height));
        Play("click Camera");
        Assert.Equal((5f, 1.5f), (Camera.distance, Camera.height));
        // The control icon always shows the other mode; after switching to Button it shows the
        // steering sprite.
        Assert.Same(Ui.msprite_Button, Ui.mImg_btnControl.sprite);
        Play("click Controls");
        Assert.Equal(eCONTROLS.Button, StaticVariables.mControlState);
        Assert.Same(Ui.msprite_Steering, Ui.mImg_btnControl.sprite);
    }

    [Fact]
    public void ATapOutsideItsPagesStateDoesNothing()
    {
        StartLevel(1);
        // None of these taps belongs to the gameplay state, so Free500 credits nothing and the
        // camera stays at 8.
        Play("click Resume; click Retry; click Menu; click Free500; click Pause; click Camera");
        Assert.Equal(("Free_Game", 0, 8f), (EngineHost.scene, StaticVariables.iTotalCoins, Camera.distance));
    }

    [Fact]
    public void LevelCompleteCreditsItsRewardsOnceAndUnlocksTheNextLevel()
    {
        StaticVariables.iUnlockLevels = 3;
        StartLevel(3);
        // Play is clicked before the page has settled and is ignored, so the scene stays
        // Free_Game.
        Play("enter Coin1; enter Coin2; call UpdateAirTime 2.31; call ShowLCPage; click Play");
        Assert.Equal("Free_Game", EngineHost.scene);
        Play("wait 2");
        Assert.Equal(eGameState.LevelWin, StaticVariables.mGameState);
        // The total is 3760 = 2160 + 1000 + 600, which matches txt_Rewards, and beating the
        // highest unlocked level 3 raises the unlock count to 4.
        Assert.Equal((2160 + 1000 + 600, 4), (StaticVariables.iTotalCoins, StaticVariables.iUnlockLevels));
        // 2.31 seconds shows as 02.310 sec here, while the HUD shows 1.500 sec for 1.5 seconds.
        Assert.Equal(new[] { "3760", "2160", "1000", "116", "02.310 sec" },
            new[] { Ui.txt_Rewards, Ui.txt_LevelsRewards, Ui.txt_DestructionRewards, Ui.txt_AirTimeRewards, Ui.txt_AirTimeLC }.Select(t => t.text));
    }

    [Fact]
    public void WinningALevelBelowTheHighestUnlocksNothing()
    {
        StaticVariables.iUnlockLevels = 3;
        StartLevel(1);
        Play("call ShowLCPage; wait 2");
        // Winning level 1 while 3 are unlocked leaves the count at 3.
        Assert.Equal(3, StaticVariables.iUnlockLevels);
    }

    [Fact]
    public void TwoXCreditsTheRewardsAgainOnce()
    {
        StartLevel(1);
        Play("call ShowLCPage; wait 2; click 2X; wait 2");
        // Level 1 pays 1220, and 2X credits it again, giving 2440.
        Assert.Equal((2440, "2440"), (StaticVariables.iTotalCoins, Ui.txt_Rewards.text));
        // A second 2X tap is refused.
        Assert.Contains("refused: 2X", Play("click 2X"));
    }

    [Fact]
    public void TheDoubleScorePopupCountsUpToTwiceTheRewards()
    {
        StartLevel(1);
        Play("call ShowLCPage; wait 2");
        Ui.doubleMyScoreWithVideo();
        Play("wait 1");
        // The popup counts up to 2440 within one second.
        Assert.Equal("2440", Ui.doubleCoinsTxt.text);
    }

    [Fact]
    public void TheLevelCompletePagesOtherButtons()
    {
        StartLevel(1);
        string printed = Play("call ShowLCPage; wait 2; click UnlockVehicles; click FBShare; click WhatsAppShare; click FreeGift; click MoreGames; click Free500");
        Assert.Contains("[toast] Purchase not completed.", printed);
        Assert.All(new[] { "FBShare", "WhatsAppShare", "FreeCash_GiftBox", "MoreGames" }, s => Assert.Contains("[phone] done: " + s, printed));
        // Free500 adds 500 to the 1220 level reward, and the unpaid vehicle purchase adds nothing.
        Assert.Equal(1220 + 500, StaticVariables.iTotalCoins);
        Play("click Play");
        // Play on the complete page goes to F_Upgrade, while Menu goes to F_Menu.
        Assert.Equal("F_Upgrade", EngineHost.scene);
        StartLevel(1);
        Play("call ShowLCPage; wait 2; click Menu");
        Assert.Equal("F_Menu", EngineHost.scene);
    }

    [Fact]
    public void ACrashCountsDownAboutTwoHundredFramesThenFailsTheLevel()
    {
        StartLevel(1);
        Play("call Showprlfpage");
        Assert.True(Ui.obj_PLF.activeSelf && !Ui.obj_InGame.activeSelf);
        // At 3.2 seconds the crash page is still up; by 4 seconds the failed page has replaced it.
        Play("wait 3.2");
        Assert.True(Ui.obj_PLF.activeSelf && !Ui.obj_LF.activeSelf);
        Play("wait 0.8");
        Assert.True(Ui.obj_LF.activeSelf && !Ui.obj_PLF.activeSelf);
        Assert.Equal(eGameState.LevelFailed, StaticVariables.mGameState);
    }

    [Fact]
    public void WatchAndContinueWithNoSavePointRestartsTheLevel()
    {
        StartLevel(1);
        InGameUIHandler crashed = Ui;
        Play("enter Coin1; call Showprlfpage; wait 1; call watchandcontinue");
        // With no save point, continuing reloads the level: a new UI instance appears, Coin1 is
        // back and the coin count is 0.
        Assert.NotSame(crashed, Ui);
        Assert.True(GameObject.Find("Coin1"));
        Assert.Equal((eGameState.GamePlay, 0), (StaticVariables.mGameState, coiningame.collectedcoinnum));
    }

    [Fact]
    public void WatchAndContinueAfterASavePointPutsTheCarBackThereAndDrivesOn()
    {
        StartLevel(1);
        Play("enter SavePoint2; call Showprlfpage; wait 1; call watchandcontinue");
        Transform point = GameObject.Find("SavePoint2").transform;
        RCC_CarControllerV3 car = Car.GetComponent<RCC_CarControllerV3>();
        ConfigurableJoint trailer = Car.GetComponent<ConfigurableJoint>();
        Assert.Equal((point.position, point.rotation), (Car.transform.position, Car.transform.rotation));
        // Right after continuing, the car is held by a 1000000 handbrake with gravity off and the
        // trailer joint locked.
        Assert.Equal((1000000f, false, ConfigurableJointMotion.Locked), (car.handbrakeInput, Car.GetComponent<Rigidbody>().useGravity, trailer.angularXMotion));
        Assert.Equal((6f, 2f, eGameState.GamePlay), (Camera.distance, Camera.height, StaticVariables.mGameState));
        Assert.True(Ui.obj_InGame.activeSelf && !Ui.obj_PLF.activeSelf);
        Play("wait 4");
        // After 4 seconds the handbrake, gravity and joint limits are restored, and the level has
        // not failed.
        Assert.Equal((0f, true, ConfigurableJointMotion.Limited), (car.handbrakeInput, Car.GetComponent<Rigidbody>().useGravity, trailer.angularXMotion));
        Assert.False(Ui.obj_LF.activeSelf);
    }

    [Fact]
    public void LevelFailedCreditsItsRewardAndShowsAirTime()
    {
        StaticVariables.iUnlockLevels = 4;
        StartLevel(4);
        Play("call UpdateAirTime 2.31; call Showprlfpage; wait 6");
        // Failing level 4 pays 125.
        Assert.Equal((eGameState.LevelFailed, 125), (StaticVariables.mGameState, StaticVariables.iTotalCoins));
        Assert.Equal(("125", "116"), (Ui.txt_Rewards_LF.text, Ui.txt_AirTimeRewards_LF.text));
        string printed = Play("click UnlockLevels; click Free500; click FreeGift; click MoreGames; click Retry");
        Assert.Contains("[toast] Purchase not completed.", printed);
        Assert.All(new[] { "FreeCash_GiftBox", "MoreGames" }, s => Assert.Contains("[phone] done: " + s, printed));
        // 625 is the 125 failure reward plus the Free500 bonus, and Retry leads to F_Upgrade.
        Assert.Equal(("F_Upgrade", 625), (EngineHost.scene, StaticVariables.iTotalCoins));
    }

    [Fact]
    public void TheLevelFailedRewardStopsAt250()
    {
        StaticVariables.iUnlockLevels = 10;
        StartLevel(10);
        Play("call Showprlfpage; wait 6; click Menu");
        // Level 10 pays 250, which the test name gives as the cap.
        Assert.Equal(("F_Menu", 250), (EngineHost.scene, StaticVariables.iTotalCoins));
    }

    [Fact]
    public void StoreAndVideoResultsCreditCoinsAndUnlock()
    {
        StartLevel(1);
        Ui.OnInAppReturn(eBUTTON_CALL_STATE.CoinPack2);
        Ui.OnInAppReturn(eBUTTON_CALL_STATE.ShopVideoAds);
        // CoinPack2 and ShopVideoAds together add 12000 + 500.
        Assert.Equal(12000 + 500, StaticVariables.iTotalCoins);
        // With this flag set, the purchase succeeds, so every vehicle is unlocked and the unlock
        // button hides.
        AdSetupController.mPaidForTests = true;
        Play("call ShowLCPage; wait 2; click UnlockVehicles");
        Assert.Equal(StaticVariables.strUnlockedVehiclesRef, StaticVariables.strUnlockedVehicles);
        Assert.False(Ui.btn_UnlockVehicles_LC.activeSelf);
        Ui.OnInAppReturn(eBUTTON_CALL_STATE.UnlockAllLevels);
        // UnlockAllLevels sets the unlock count to 15 and hides the failed page's unlock button.
        Assert.Equal(15, StaticVariables.iUnlockLevels);
        Assert.False(Ui.btn_UnlockLevels_LF.activeSelf);
    }
}
