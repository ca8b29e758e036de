/*
 * Test helpers that drive the example host. The static constructor points saved settings at a
 * fresh temporary file and registers the scenes. Load clears the save, writes the given keys and
 * builds a scene, while Do and HoldUntil feed commands through Program.Command. The readers look
 * up live objects by name, and Sounds captures the console, where each sound is printed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example host's scenes with a given save and plays them through its commands.</summary>
static class Play
{
    public static readonly string[] saveKeys = { "Hitpoint", "Gold", "Level", "Axe", "Gun", "Boot", "Sound", "Highscore" };

    static Play()
    {
        // This must run before any PlayerPrefs call, because the file path is read only once, on
        // first access.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        Scenes.Register();
    }

    /// <summary>Saves "Key=value ..." over an empty save, loads the scene and runs its first frame.</summary>
    public static void Load(string scene, string save = "")
    {
        // Each delete rewrites the file, so keys from an earlier test cannot leak into this one.
        foreach (var key in saveKeys) PlayerPrefs.DeleteKey(key);
        foreach (var pair in save.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
            PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
        // timeScale is static and outlives scenes; at 0 the loop skips FixedUpdate and physics.
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        // A pending load is applied only inside a step, so this empty frame builds the scene and
        // runs its Start calls.
        Do("");
    }

    public static void Do(string command) => Program.Command(command);

    /// <summary>Holds the keys frame by frame until the condition holds.</summary>
    public static void HoldUntil(string keys, Func<bool> done)
    {
        // Gives up after 500 frames (10 seconds of game time at 0.02 s a frame), and then the
        // assertion fails.
        for (int i = 0; i < 500 && !done(); i++) Do(keys);
        Assert.True(done());
    }

    /// <summary>
    /// -1 marks a missing key, since 0 is a real saved value.
    /// </summary>
    public static int Save(string key) => PlayerPrefs.GetInt(key, -1);

    public static GameObject Find(string name) => GameObject.Find(name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static int Count(string name) => EngineLoop.Objects().Count(g => g.name == name);

    public static (int full, int half) HeartIcons => (Count("FullHeart_Interface(Clone)"), Count("HalfHeart_Interface(Clone)"));

    /// <summary>The hit points that the HUD's heart icons show.</summary>
    public static int Hearts => 2 * HeartIcons.full + HeartIcons.half;

    public static string GoldText => Get<Text>("GoldText").text;

    /// <summary>
    /// Null while the popup text is disabled.
    /// </summary>
    public static string PopText => Get<Text>("popText").enabled ? Get<Text>("popText").text : null;

    public static Vector3 At(string name) => Find(name).transform.position;

    public static float Distance(string a, string b) => Vector2.Distance(At(a), At(b));

    public static string Sounds(Action play)
    {
        var standard = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            play();
        }
        finally
        {
            // Restores the console even when play throws.
            Console.SetOut(standard);
        }
        return output.ToString();
    }
}
