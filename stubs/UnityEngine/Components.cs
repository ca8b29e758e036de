// Plain stand-in for the Unity engine: camera, canvas, sprites, sound, saved settings and resources.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The screen is 800 by 600 pixels, 50 pixels to a world unit, centred on the camera.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            new Vector3(transform.position.x + (position.x - 400) / 50, transform.position.y + (position.y - 300) / 50, 0);
    }

    public class Canvas : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Prints a line for each sound; it is playing for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        private float until;

        public bool isPlaying => Time.time < until;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            System.Console.WriteLine("sound " + clip.name);
            until = Time.time + clip.length;
        }
    }

    /// <summary>
    /// Kept as key=value lines in the file that PLAYERPREFS_FILE names, else playerprefs.txt in the
    /// working folder; read at the first call and written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string path;
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                path = System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
                values = File.Exists(path)
                    ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        private static void Save() => File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>Hands out the prefabs that the host registered under their paths.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static void Register(string path, Object prefab) => prefabs[path] = prefab;

        public static Object Load(string path) => prefabs.GetValueOrDefault(path);
    }
}
