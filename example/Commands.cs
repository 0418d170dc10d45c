// Turns a player's typed commands into taps, the level's own calls, drives and waits, and prints
// what changed, as the engine's event system and screen would.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    // What a level's own scripts and the in-game panels call on the scene's handler.
    static string[] sCalls = { "Showprlfpage", "ShowLCPage", "watchandcontinue", "EnableAirTime", "UpdateAirTime", "DisableAirTime",
        "UpdateDamageVal", "UpdateProgressBarOfGas", "DisableInGameUI", "Close_HelpObj", "Close_TaskObj", "FadeIn", "FadeOut", "ChangeSoundState" };
    static Dictionary<Object, string> sScreen = new Dictionary<Object, string>();

    /// <summary>Plays one command line, runs the frame it falls in, and prints the state.</summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string arg = words.Length > 1 ? words[1] : null;
        try
        {
            if (words[0] == "click" && arg != null)
                Click(arg);
            else if (words[0] == "call" && arg != null)
                Call(arg, words.Length > 2 ? words[2] : null);
            else if (words[0] == "enter" && arg != null)
                Enter(arg);
            else if (words[0] == "wait" && arg != null)
                EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
            else if (words[0] == "load" && arg != null)
                SceneManager.LoadScene(arg);
            else
                System.Console.WriteLine("unknown command: " + line.Trim());
            EngineHost.Run(1 / 60f);
        }
        catch (System.FormatException e)
        {
            System.Console.WriteLine("could not do that: " + e.Message);
        }
        Report();
    }

    /// <summary>Prints the state, then what changed on screen since the last report: each label's text, each
    /// object shown or hidden (a button with its lock), each image, the camera and the chosen car.</summary>
    public static void Report()
    {
        System.Console.WriteLine("[" + EngineHost.scene + "] state " + StaticVariables.mGameState + ", coins " + StaticVariables.iTotalCoins
            + ", levels unlocked " + StaticVariables.iUnlockLevels + ", vehicles unlocked " + StaticVariables.strUnlockedVehicles.Count(c => c == '1'));
        Dictionary<Object, string> shown = sScreen;
        sScreen = Object.FindObjectsOfType<Transform>(true).ToDictionary(t => (Object)t.gameObject, t => !t.gameObject.activeInHierarchy ? "hidden"
            : t.GetComponent<Button>() is Button b ? (b.interactable ? "shown, unlocked" : "shown, locked") : "shown");
        foreach (Component c in Object.FindObjectsOfType<Component>(true).Where(c => c is Text || c is Image || c is CameraSmoothFollow))
            sScreen[c] = c is Text label ? label.text : c is Image i
                ? string.Format(CultureInfo.InvariantCulture, "fill {0:0.##}, sprite {1}, alpha {2:0.##}", i.fillAmount, i.sprite ? i.sprite.name : "none", i.color.a)
                : string.Format(CultureInfo.InvariantCulture, "distance {0:0.##}, height {1:0.##}", ((CameraSmoothFollow)c).distance, ((CameraSmoothFollow)c).height);
        if (InGameCarHandler.instance)
        {
            Transform car = InGameCarHandler.instance.GetCharSelected().transform;
            sScreen[car] = string.Format(CultureInfo.InvariantCulture, "position ({0:0.##}, {1:0.##}, {2:0.##})", car.position.x, car.position.y, car.position.z);
        }
        // A load ends the last scene's objects: what the new one shows goes on one line, then its labels.
        bool loaded = shown.Count == 0 || shown.Keys.Any(o => !sScreen.ContainsKey(o));
        if (loaded)
            System.Console.WriteLine("  shows: " + string.Join(", ", sScreen.Where(p => p.Value.StartsWith("shown") && !shown.ContainsKey(p.Key))
                .Select(p => p.Key.name + (p.Value == "shown, locked" ? " (locked)" : ""))));
        foreach (KeyValuePair<Object, string> p in sScreen.Where(p => loaded ? p.Key is Text && p.Value != "" : !(shown.TryGetValue(p.Key, out string was) && was == p.Value)))
            System.Console.WriteLine("  " + p.Key.name + ": " + p.Value);
    }

    /// <summary>A tap. A button that the scene holds as an object must be shown and interactable.</summary>
    static void Click(string name)
    {
        Button[] held = Object.FindObjectsOfType<Button>(true).Where(b => b.name == name).ToArray();
        if (held.Length > 0 && !held.Any(b => b.gameObject.activeInHierarchy && b.interactable))
            System.Console.WriteLine("refused: " + name + " is hidden or locked");
        else if (InGameUIHandler.Instance)
            InGameUIHandler.Instance.OnButtonClick(name);
        else if (UpgradeManager._instance && name.StartsWith("Level") && int.TryParse(name.Substring(5), out int level))
            LevelSelectionHandler._instance.OnLevelClick(level);
        else if (UpgradeManager._instance)
            UpgradeManager._instance.OnBtnClick(name);
        else
            System.Console.WriteLine("refused: no buttons in " + EngineHost.scene);
    }

    static void Call(string method, string arg)
    {
        MonoBehaviour target = method == "ChangeSoundState" ? SoundsHandler.Instance : InGameUIHandler.Instance;
        if (!sCalls.Contains(method) || !target)
        {
            System.Console.WriteLine("refused: no " + method + " to call in " + EngineHost.scene);
            return;
        }
        MethodInfo m = target.GetType().GetMethod(method);
        object[] args = m.GetParameters().Select(p => arg != null ? float.Parse(arg, CultureInfo.InvariantCulture) : p.HasDefaultValue ? p.DefaultValue
            : throw new System.FormatException(method + " needs a number")).ToArray();
        if (EngineHost.Send(target, method, args) is IEnumerator routine)
            target.StartCoroutine(routine);
    }

    /// <summary>The chosen car drives into the named object's trigger.</summary>
    static void Enter(string name)
    {
        GameObject place = GameObject.Find(name);
        if (!place || !InGameCarHandler.instance)
        {
            System.Console.WriteLine("refused: no " + name + " to drive into");
            return;
        }
        Collider car = InGameCarHandler.instance.GetCharSelected().GetComponent<Collider>();
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.gameObject == place))
            EngineHost.Send(script, "OnTriggerEnter", car);
    }
}
