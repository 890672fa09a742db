using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Builds the start's scene afresh and drives it with the start's own commands.</summary>
static class Play
{
    public static void New(params string[] commands)
    {
        Console.SetOut(TextWriter.Null);
        Engine.Reset();
        // The store connection is static in Purchaser, as it outlives a scene in Unity; a new
        // process starts without it.
        foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(CompleteProject.Purchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Scene.Load();
        Run(commands);
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    public static string Show(string path)
    {
        return Program.Show(path);
    }

    public static T Find<T>() where T : Component
    {
        return Engine.Find<T>();
    }

    /// <summary>A run after the tutorial ("BV" 1) with the given prefs: Play pressed, the run going.</summary>
    public static EnviornmentMovement Running(params string[] prefs)
    {
        New("pref BV 1");
        Run(prefs);
        Run("frames 1", "click MainMenu.Play", "frames 2");
        return Find<EnviornmentMovement>();
    }

    /// <summary>Hides the hazards under the given objects: by default the track's and the hurdle packs'.</summary>
    public static void ClearHazards(params GameObject[] roots)
    {
        var packs = Find<CoinsSystem>();
        if (roots.Length == 0) roots = Find<EnviornmentMovement>().enviornments.Concat(new[] { packs.coins_hurdlePack1, packs.coins_hurdlePack2 }).ToArray();
        foreach (var collider in roots.SelectMany(r => r.GetComponentsInChildren<BoxCollider>(true)).Where(c => c.tag == "H"))
            collider.gameObject.SetActive(false);
    }

    public static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }
}
