// The engine's part: builds each scene from code, as the editor's scene files would. Art and
// sound are blank placeholders that carry a name.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Creates the objects kept across scenes, then loads the menu.</summary>
    public static void Start()
    {
        // Installed before the menu is loaded at the end of this method, so the hook that builds a
        // scene's objects is ready for the very first scene.
        EngineHost.BuildScene = Build;
        // Created inactive so that AddComponent does not wake the handler. Its serialized fields
        // are filled and its clips assigned first, and it becomes active only at the
        // SetActive(true) further down.
        GameObject sounds = Inactive("SoundsHandler", null);
        SoundsHandler handler = Fill(sounds.AddComponent<SoundsHandler>(), true);
        // Indexed by eBGSoundSource.
        handler._BGSounds = new[] { new AudioClip { name = "GamePlayMusic" }, new AudioClip { name = "GarageMusic" } };
        sounds.SetActive(true);
        new GameObject("ExternalInterfaceHandler").AddComponent<ExternalInterfaceHandler>();
        new GameObject("AdSetupController").AddComponent<AdSetupController>();
        SceneManager.LoadScene("F_Menu");
    }

    /// <summary>
    /// Builds the named scene's objects, and a name not listed here builds nothing. LoadingScene
    /// gets no objects of its own and goes straight on to the scene stored in
    /// StaticVariables.str_SceneToLoad.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "F_Menu")
            new GameObject("MenuHandler").AddComponent<MenuHandler>();
        else if (scene == "LoadingScene")
            SceneManager.LoadScene(StaticVariables.str_SceneToLoad);
        else if (scene == "F_Upgrade")
            Garage();
        else if (scene == "Free_Game")
            Game();
    }

    static void Garage()
    {
        // The root stays inactive until the last line, so no garage script wakes before every
        // field, vehicle, page and button below is in place.
        GameObject root = Inactive("UpgradeManager", null);
        UpgradeManager garage = Fill(root.AddComponent<UpgradeManager>(), true);
        // Forty-five inactive vehicles, Vehicle0 to Vehicle44, go under the mg_VehicleObj that
        // Fill created, so mg_Vehicles[12] is Vehicle12.
        garage.mg_Vehicles = Enumerable.Range(0, 45).Select(i => Inactive("Vehicle" + i, garage.mg_VehicleObj)).ToArray();
        garage.Text_InappText = new Text[0];
        foreach (GameObject page in new[] { garage.mg_Btns, garage.mg_Upgrade, garage.mg_Store, garage.mg_Levelselect })
            page.AddComponent<PageAnimHandler>();
        Button(garage.mg_BtnPlay, "Btn_Play", garage.mg_Btns);
        Button(garage.mg_BtnBuy, "Bnt_Buy", garage.mg_Btns);
        Button(garage.mg_BtnFB, "Btn_FBShare", garage.mg_Btns);
        Button(garage.mg_BtnNext, "Btn_NextUpgrade", garage.mg_Upgrade);
        Button(garage.mg_BtnPrev, "Btn_PrevUpgrade", garage.mg_Upgrade);
        garage.Text_VehicleCost.transform.parent = garage.mg_Btns.transform;
        // These objects already exist from Fill, so only their names, which a tap sends, are set
        // here.
        garage.mg_btndclas.name = "Btn_DClass";
        garage.mg_btncclas.name = "Btn_CClass";
        garage.mg_btnbclas.name = "Btn_BClass";
        garage.mg_btnaclas.name = "Btn_AClass";
        garage.mg_btnsclas.name = "Btn_SClass";
        // Fill was called with true, so these two were created active, but they start hidden.
        garage.mg_UAVehicles.SetActive(false);
        garage.mg_UALevels.SetActive(false);
        // Fifteen level buttons, Level1 to Level15, so mg_LevelButtons[0] is Level1. Button puts
        // each new object under the level page.
        garage.mg_Levelselect.AddComponent<LevelSelectionHandler>().mg_LevelButtons = Enumerable.Range(1, 15)
            .Select(i => Button(new GameObject(), "Level" + i, garage.mg_Levelselect)).ToArray();
        root.SetActive(true);
    }

    static void Game()
    {
        // Forty-five cars, Car0 to Car44, under a root that is activated only after the array is
        // assigned.
        GameObject cars = Inactive("InGameCarHandler", null);
        cars.AddComponent<InGameCarHandler>().mg_inGameCarArray = Enumerable.Range(0, 45).Select(i => Car(i, cars)).ToArray();
        cars.SetActive(true);
        new GameObject("SavePointHandler").AddComponent<SavePointHandler>();

        GameObject root = Inactive("InGameUIHandler", null);
        // With false, plain object fields such as the pop-up pages start inactive. Fields that
        // hold a component are still made active by Fill.
        InGameUIHandler ui = Fill(root.AddComponent<InGameUIHandler>(), false);
        ui._Levels = Enumerable.Range(1, 15).Select(i => Level(i, root)).ToArray();
        ui._textures = new[] { new Texture { name = "RoadTexture" } };
        foreach (GameObject page in new[] { ui.obj_LC, ui.obj_LF, ui.obj_Shop, ui.obj_FreeCash, ui.obj_Rate, ui.obj_Share, ui.obj_VS })
            page.AddComponent<PopUpAnimationHandler>();
        // ButtonClickAnimation scales the object it sits on, which here is the new parent of
        // obj_PlusButton and not the button itself.
        GameObject pulse = new GameObject("PlusButtonPulse");
        pulse.transform.parent = root.transform;
        pulse.AddComponent<ButtonClickAnimation>();
        ui.obj_PlusButton.transform.parent = pulse.transform;
        Button(ui._2XButton, "2X", ui.obj_LC);
        Button(ui.btn_UnlockVehicles_LC, "UnlockVehicles", ui.obj_LC);
        Button(ui.btn_UnlockVehicles_VS, "UnlockVehicles", ui.obj_VS);
        Button(ui.btn_UnlockLevels_LF, "UnlockLevels", ui.obj_LF);
        Button(ui.btn_FC_FB, "FreeCashLike", ui.obj_FreeCash);
        Button(ui.btn_FC_INSTA, "FreeCashInsta", ui.obj_FreeCash);
        Button(ui.btn_FC_TWEET, "FreeCashTweet", ui.obj_FreeCash);
        Button(ui.btn_FC_YOUTUBE, "FreeCashYoutube", ui.obj_FreeCash);
        ui.colorround.fillAmount = 0;
        // Fill created this object inactive because of the false above, but it is shown from the
        // start.
        ui.mg_TaskObj.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>
    /// One inactive car, tagged Player, with the RCC controller disabled and a VehicleController
    /// that holds four camera presets given as distance then height.
    /// </summary>
    static GameObject Car(int index, GameObject parent)
    {
        GameObject car = Inactive("Car" + index, parent);
        car.tag = "Player";
        car.AddComponent<Collider>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<ConfigurableJoint>();
        car.AddComponent<RCC_CarControllerV3>().enabled = false;
        car.AddComponent<VehicleController>()._cameraVal = new[] { Preset(5, 1.5f), Preset(6.5f, 2), Preset(8, 3), Preset(4, 1.2f) };
        return car;
    }

    static CameraPoint Preset(float distance, float height) { return new CameraPoint { _fDistance = distance, _fHeight = height }; }

    static GameObject Level(int number, GameObject parent)
    {
        // Each level map gets three coins and two save points. A coin's effect object sits
        // directly under the level, not under the coin, and starts inactive.
        GameObject level = Inactive("LevelMap" + number, parent);
        for (int i = 1; i <= 3; i++)
        {
            GameObject coin = new GameObject("Coin" + i);
            coin.transform.parent = level.transform;
            coin.AddComponent<Collider>();
            coin.AddComponent<coiningame>().coineffect = Inactive("CoinEffect" + i, level);
        }
        for (int i = 1; i <= 2; i++)
        {
            GameObject point = new GameObject("SavePoint" + i);
            point.transform.parent = level.transform;
            // Save point 1 sits at z 150, turned 90 degrees about Y, and save point 2 at z 300,
            // turned 180.
            point.transform.position = new Vector3(0, 0, 150 * i);
            point.transform.rotation = Quaternion.Euler(0, 90 * i, 0);
            point.AddComponent<Collider>();
            point.AddComponent<Rigidbody>();
            point.AddComponent<savepointrig>();
        }
        return level;
    }

    static GameObject Inactive(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent?.transform;
        return go;
    }

    /// <summary>Names a button object by the string that its tap sends, and puts it on its page.</summary>
    static Button Button(GameObject go, string name, GameObject page)
    {
        go.name = name;
        go.transform.parent = page.transform;
        // The object is shown whatever Fill chose. The Button is added last, so it wakes only if
        // the page is already active.
        go.SetActive(true);
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Fills the script's empty serialized fields with new objects named after the field, as the
    /// editor's inspector would: an object (active or not, under the script's), a component on
    /// an object of its own, or a placeholder asset. Arrays are left to the builder.
    /// </summary>
    static T Fill<T>(T script, bool active) where T : Component
    {
        // Walks from T up through its base classes and stops before MonoBehaviour. DeclaredOnly
        // ties each field to the class that declares it, so a private field of a base class is
        // found exactly once.
        for (System.Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Skips fields that Unity would not serialize, meaning non-public ones without
                // SerializeField, and any field already set, so values set by the class or the
                // builder stay.
                if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(script) != null)
                    continue;
                if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    GameObject go = Inactive(f.Name, script.gameObject);
                    // An object made to carry a component is always active, while a bare
                    // GameObject field follows the active argument.
                    go.SetActive(active || f.FieldType != typeof(GameObject));
                    // Every object comes with a Transform, so its own transform is used for that
                    // type. Any other component type goes through the generic AddComponent, called
                    // by reflection. A Text field named Text_TotalCoins thus gets a Text on a
                    // child object named Text_TotalCoins.
                    f.SetValue(script, f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(Transform) ? go.transform
                        : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(go, null));
                }
                else if (typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    // Other assets, such as clips and textures, are made with their parameterless
                    // constructor and named after the field.
                    Object asset = (Object)System.Activator.CreateInstance(f.FieldType);
                    asset.name = f.Name;
                    f.SetValue(script, asset);
                }
            }
        }
        return script;
    }
}
