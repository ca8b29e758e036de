// Example host: loads a scene of the game on the UnityEngine stand-in, plays it from typed commands and
// prints what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>dotnet run --project example -- [Menu|Game|GameOver|Credit|Story]</summary>
    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Game");
        for (string line = ""; Command(line); line = Console.ReadLine() ?? "quit")
            Console.Write(Scenes.Screen());
    }

    /// <summary>
    /// Keys held together ("J T N"), for N frames with "xN"; an empty line is one frame with no key;
    /// "mouse X Y", "click NAME", "quit". Returns false after quit.
    /// </summary>
    public static bool Command(string line)
    {
        var words = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (words.Count == 1 && words[0] == "quit")
        {
            EngineLoop.Quit();
            return false;
        }
        if (words.Count == 3 && words[0] == "mouse")
        {
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
            return true;
        }
        if (words.Count == 2 && words[0] == "click")
        {
            GameObject.Find(words[1])?.GetComponent<Button>()?.onClick();
            words.Clear();
        }
        int frames = 1;
        if (words.Count > 0 && words[^1].StartsWith("x") && int.TryParse(words[^1][1..], out int count))
        {
            frames = count;
            words.RemoveAt(words.Count - 1);
        }
        var keys = new List<KeyCode>();
        foreach (var word in words)
        {
            if (!Enum.TryParse(word, out KeyCode key))
            {
                Console.WriteLine("unknown command: " + word);
                return true;
            }
            keys.Add(key);
        }
        for (int i = 0; i < frames; i++)
        {
            Input.held.Clear();
            Input.held.UnionWith(keys);
            EngineLoop.Step();
        }
        return true;
    }
}
