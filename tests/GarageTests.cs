/*
 * Drives the garage scene end to end. Each test sets starting values in StaticVariables and a few
 * static switches, runs a script of load, wait and click steps through Play, and then checks the
 * garage fields, the stored state and the text that Play returns. A refused click shows up in that
 * text as "refused: " followed by the button name, and toasts, music and phone calls appear there
 * too.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    /// <summary>
    /// Counts the 1s in the unlock string, which has one character per vehicle. A fresh start has
    /// only vehicle 0 unlocked, so this gives 1.
    /// </summary>
    static int Unlocked { get { return StaticVariables.strUnlockedVehicles.Count(c => c == '1'); } }

    [Fact]
    public void OpeningShowsTheLastChosenVehicleAloneTheCoinsAndGarageMusic()
    {
        StaticVariables.sv_icurrentCar = 12;
        StaticVariables.iTotalCoins = 700;
        Play("load F_Upgrade; wait 1");
        Assert.Equal(new[] { "Vehicle12" }, Garage.mg_Vehicles.Where(v => v.activeSelf).Select(v => v.name));
        Assert.Equal("700", Garage.Text_TotalCoins.text);
        Assert.Equal("GarageMusic", Music.clip.name);
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void BrowsingStepsWithinTheVehiclesAndMarksTheShownClass()
    {
        string[] names = { "Btn_DClass", "Btn_CClass", "Btn_BClass", "Btn_AClass", "Btn_SClass" };
        Play("load F_Upgrade; wait 0.5");
        Button[] classes = names.Select(n => Object.FindObjectsOfType<Button>().Single(b => b.name == n)).ToArray();
        // Clicking class c shows vehicle c × 10, so C gives 10, B 20, A 30 and S 40. That class
        // button is then the only one that is not interactable.
        for (int c = 1; c < 5; c++)
        {
            Play("click " + names[c]);
            Assert.Equal(c * 10, Garage.mi_VehicleID);
            Assert.Equal(names.Select((n, i) => i != c), classes.Select(b => b.interactable));
        }
        // From 40, four steps reach 44, the last of the 45 vehicles, and a fifth step is refused.
        // At vehicle 0, Prev is refused in the same way.
        Play("click Btn_NextUpgrade; click Btn_NextUpgrade; click Btn_NextUpgrade; click Btn_NextUpgrade");
        Assert.Contains("refused: Btn_NextUpgrade", Play("click Btn_NextUpgrade"));
        Assert.Equal(44, Garage.mi_VehicleID);
        Play("click Btn_DClass");
        Assert.Contains("refused: Btn_PrevUpgrade", Play("click Btn_PrevUpgrade"));
        Assert.Equal(0, Garage.mi_VehicleID);
        Assert.False(classes[0].interactable);
    }

    [Fact]
    public void AnUnlockedVehicleShowsPlayAndALockedOneBuyWithItsPrice()
    {
        Play("load F_Upgrade; wait 0.5");
        Assert.True(Garage.mg_BtnPlay.activeInHierarchy);
        Assert.False(Garage.mg_BtnBuy.activeSelf);
        Play("click Btn_NextUpgrade; wait 0.5");
        Assert.False(Garage.mg_BtnPlay.activeSelf);
        Assert.True(Garage.mg_BtnBuy.activeInHierarchy);
        // Vehicle 1 is the first locked vehicle, and its price of 3600 is the D class base times
        // 1.
        Assert.Equal("3600", Garage.Text_VehicleCost.text);
    }

    [Fact]
    public void APriceIsItsClassBaseTimesItsIndex()
    {
        // Each pair is an ID and a price. Dividing gives the class bases 3600, 6300, 7200, 8100
        // and 9000; for example, 19 × 6300 = 119700 and 44 × 9000 = 396000.
        foreach (var (id, price) in new[] { (9, 32400), (10, 63000), (19, 119700), (20, 144000), (29, 208800), (30, 243000), (39, 315900), (40, 360000), (44, 396000) })
        {
            StaticVariables.sv_icurrentCar = id;
            Play("load F_Upgrade; wait 0.5");
            Assert.Equal(price.ToString(), Garage.Text_VehicleCost.text);
        }
    }

    [Fact]
    public void BuyingWithEnoughCoinsTakesThePriceAndUnlocksTheVehicle()
    {
        StaticVariables.iTotalCoins = 4000;
        string printed = Play("load F_Upgrade; wait 0.5; click Btn_NextUpgrade; wait 0.5; click Bnt_Buy; wait 0.5");
        // 4000 less the 3600 price of vehicle 1.
        Assert.Equal(400, StaticVariables.iTotalCoins);
        Assert.Equal("400", Garage.Text_TotalCoins.text);
        Assert.Equal('1', StaticVariables.strUnlockedVehicles[1]);
        Assert.Contains("[toast] Congratulations !, Selected Vehicle Unlocked", printed);
        Assert.True(Garage.mg_BtnPlay.activeInHierarchy);
        Assert.False(Garage.mg_BtnBuy.activeSelf);
    }

    [Fact]
    public void BuyingWithTooFewCoinsAsksTheStoreAndChangesNothing()
    {
        // One coin short of the 3600 price, so the purchase must fail.
        StaticVariables.iTotalCoins = 3599;
        string printed = Play("load F_Upgrade; wait 0.5; click Btn_NextUpgrade; wait 0.5; click Bnt_Buy; wait 0.5");
        Assert.Contains("[toast] Purchase not completed.", printed);
        Assert.Equal(3599, StaticVariables.iTotalCoins);
        Assert.Equal(1, Unlocked);
        Assert.True(Garage.mg_BtnBuy.activeInHierarchy);
    }

    [Fact]
    public void PlayKeepsTheShownVehicleAndOpensTheLevelPageThatBackCloses()
    {
        // Vehicles 0 and 2 are unlocked out of 45, so two Next clicks land on an unlocked vehicle
        // that Play can choose.
        StaticVariables.strUnlockedVehicles = "101" + new string('0', 42);
        Play("load F_Upgrade; wait 0.5; click Btn_NextUpgrade; click Btn_NextUpgrade; wait 0.5; click Btn_Play; wait 0.5");
        Assert.Equal(2, StaticVariables.sv_icurrentCar);
        Assert.True(LevelSelectionHandler._instance.gameObject.activeInHierarchy);
        Assert.False(Garage.mg_Upgrade.activeSelf);
        // Both back buttons are tried, and each round reopens the level page with Btn_Play for the
        // next one.
        foreach (string back in new[] { "Btn_LSBack", "Btn_fromls" })
        {
            Play("click " + back + "; wait 0.5");
            Assert.True(Garage.mg_Upgrade.activeInHierarchy);
            Assert.False(LevelSelectionHandler._instance.gameObject.activeSelf);
            Play("click Btn_Play; wait 0.5");
        }
    }

    [Fact]
    public void PlayInFreeModeLoadsTheGameInFreeRoam()
    {
        MenuHandler.freemode = true;
        Play("load F_Upgrade; wait 0.5; click Btn_Play; wait 0.5");
        Assert.Equal("Free_Game", EngineHost.scene);
        Assert.True(Ui.freemode.activeSelf);
    }

    [Fact]
    public void AnUnlockedLevelStartsWithItsObjectsAndALockedOneCannotBeChosen()
    {
        // Levels 1 to 3 are open, so Level4 is refused and Level3 starts the game with LevelMap3
        // as the only map shown.
        StaticVariables.iUnlockLevels = 3;
        Assert.Contains("refused: Level4", Play("load F_Upgrade; wait 0.5; click Btn_Play; wait 0.5; click Level4"));
        Assert.Equal("F_Upgrade", EngineHost.scene);
        Play("click Level3; wait 0.5");
        Assert.Equal("Free_Game", EngineHost.scene);
        Assert.Equal(3, StaticVariables.iCurrentLevel);
        Assert.Equal(new[] { "LevelMap3" }, Ui._Levels.Where(l => l.activeSelf).Select(l => l.name));
        Assert.False(Ui.freemode.activeSelf);
    }

    [Fact]
    public void FreeRoamAsksTheStoreUntilItIsBought()
    {
        Assert.Contains("[toast] Purchase not completed.", Play("load F_Upgrade; wait 0.5; click Btn_Freerome"));
        Assert.Equal("F_Upgrade", EngineHost.scene);
        // From here on the store answers as paid.
        AdSetupController.mPaidForTests = true;
        Play("click Btn_Freerome; click Btn_Freerome; wait 0.5");
        Assert.Equal("Free_Game", EngineHost.scene);
        Assert.True(Ui.freemode.activeSelf);
    }

    [Fact]
    public void TheStoreGrantsNothingUnpaidAndATestsPaidAnswerUnlocksAndRefreshes()
    {
        Play("load F_Upgrade; wait 0.5; click Btn_Store; wait 0.5");
        Assert.True(Garage.mg_Store.activeInHierarchy);
        Assert.False(Garage.mg_Upgrade.activeSelf);
        Play("click Btn_UnlockAllLevels; click Btn_UnlockAllUpgrades; click Btn_UnlockAll; click Btn_Coins");
        // While unpaid, every store button leaves the start values: level 1, no coins and one
        // vehicle.
        Assert.Equal((1, 0, 1), (StaticVariables.iUnlockLevels, StaticVariables.iTotalCoins, Unlocked));
        AdSetupController.mPaidForTests = true;
        Play("click Btn_UnlockAllLevels; click Btn_Coins; click Btn_UnlockAllUpgrades; wait 0.5");
        // Once paid, the three purchases give all 15 levels, 5000 coins and all 45 vehicles, and
        // every level button becomes interactable.
        Assert.Equal((15, 5000, 45), (StaticVariables.iUnlockLevels, StaticVariables.iTotalCoins, Unlocked));
        Assert.All(LevelSelectionHandler._instance.mg_LevelButtons, b => Assert.True(b.interactable));
    }

    [Fact]
    public void BackGoesToTheMenuAndMoreGamesToThePhone()
    {
        Assert.Contains("[phone] done: MoreGames", Play("load F_Upgrade; wait 0.5; click Btn_MG; click Btn_UpBack"));
        Assert.Equal("F_Menu", EngineHost.scene);
    }

    [Fact]
    public void ThePrintoutShowsANewSceneOnOneLineThenEachChangeOnScreen()
    {
        string printed = Play("load F_Upgrade");
        // A newly loaded scene is printed on one line as names separated by commas, with
        // "(locked)" after a button that is not interactable. Level2 is locked because only level
        // 1 is open.
        Assert.Contains(", Vehicle0, Level1, Level2 (locked), ", printed);
        Assert.DoesNotContain("Vehicle0: shown", printed);
        printed = Play("wait 0.5; click Btn_SClass");
        // After that, only objects that change are printed, one per line with two leading spaces,
        // so Btn_CClass does not appear. Removing \r lets the check pass with either line ending.
        Assert.Contains("  Btn_DClass: shown, unlocked\n  Btn_SClass: shown, locked\n", printed.Replace("\r", ""));
        Assert.DoesNotContain("Btn_CClass", printed);
    }
}
