using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the program does, in a fresh app session with the given prefs already saved,
/// and keeps what it writes.
/// </summary>
static class Play
{
    static StringWriter output = new StringWriter();

    public static string Output { get { return output.ToString(); } }

    public static Menus_Script_Handler Menu(params (string key, object value)[] saved)
    {
        Engine.Reset();
        StoreBilling.SetPaid(false);
        Menus_Script_Handler.levelAd = 0;
        typeof(Gameplay_Script_Handler).GetField("countOfIntroMsg", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        foreach ((string key, object value) in saved)
        {
            if (value is float f) PlayerPrefs.SetFloat(key, f); else PlayerPrefs.SetInt(key, (int)value);
        }
        output = new StringWriter();
        Console.SetOut(output);
        Program.Start();
        return Find<Menus_Script_Handler>();
    }

    // Every level reached and, unless firstRun, the intro seen; the level is picked and its scene loads.
    public static Gameplay_Script_Handler Level(int level, bool firstRun = false)
    {
        Menu(("unlockLevel", 8), ("Game_started", firstRun ? 0 : 1)).PlayLevel(level);
        Engine.Frame();
        return Find<Gameplay_Script_Handler>();
    }

    // Waits for the loading screen and the typed objective, then closes it.
    public static Gameplay_Script_Handler Started(int level)
    {
        Gameplay_Script_Handler gameplay = Level(level);
        Engine.Run(4);
        gameplay.Ok_dailoug_pressed();
        return gameplay;
    }

    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    public static GameObject Child(GameObject parent, int index)
    {
        return parent.transform.GetChild(index).gameObject;
    }

    // The lock over a level card.
    public static GameObject Lock(Menus_Script_Handler menu, int card)
    {
        return Child(Child(menu.levelParent, card), 0);
    }

    public static int Count(string line)
    {
        return Output.Split(line).Length - 1;
    }
}
