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
    static Dictionary<Text, string> sLabels = new Dictionary<Text, string>();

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

    public static void Report()
    {
        System.Console.WriteLine("[" + EngineHost.scene + "] state " + StaticVariables.mGameState + ", coins " + StaticVariables.iTotalCoins
            + ", levels unlocked " + StaticVariables.iUnlockLevels + ", vehicles unlocked " + StaticVariables.strUnlockedVehicles.Count(c => c == '1'));
        Dictionary<Text, string> shown = sLabels;
        sLabels = Object.FindObjectsOfType<Text>(true).ToDictionary(label => label, label => label.text);
        foreach (Text label in sLabels.Keys.Where(label => label.text != (shown.TryGetValue(label, out string was) ? was : "")))
            System.Console.WriteLine("  " + label.name + ": " + label.text);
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
