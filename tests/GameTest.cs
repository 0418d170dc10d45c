using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a new game, as a new run of the example would: every static of the game
/// and the engine back to the value it first had, then the example's start.
/// </summary>
public abstract class GameTest
{
    static Dictionary<FieldInfo, object> sFirst = typeof(StaticVariables).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    protected GameTest()
    {
        // Collections are made anew (they start empty) and arrays copied, so no test sees another's.
        foreach (KeyValuePair<FieldInfo, object> first in sFirst)
            first.Key.SetValue(null, first.Value is Array a ? a.Clone() : first.Value is ICollection ? Activator.CreateInstance(first.Value.GetType()) : first.Value);
        Scenes.Start();
    }

    /// <summary>Plays the commands, split at ';', and gives what was printed.</summary>
    protected static string Play(string commands)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            foreach (string line in commands.Split(';'))
                Commands.Run(line);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    /// <summary>From the garage, through Play and the level page, into the level.</summary>
    protected static string StartLevel(int level)
    {
        return Play("load F_Upgrade; wait 0.5; click Btn_Play; wait 0.5; click Level" + level + "; wait 0.5");
    }

    protected static InGameUIHandler Ui { get { return InGameUIHandler.Instance; } }
    protected static UpgradeManager Garage { get { return UpgradeManager._instance; } }
    protected static GameObject Car { get { return InGameCarHandler.instance.GetCharSelected(); } }
    protected static AudioSource Music { get { return GameObject.Find("_BGSoundsource").GetComponent<AudioSource>(); } }
}
