// Plain stand-in for the Unity engine: the player loop that the host steps one frame at a time, with
// coroutines, time and input.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// One Step is one frame: Start for new components, then (unless paused) FixedUpdate and the
    /// physics step, Update, coroutines, LateUpdate, and at the end destroys and scene loads.
    /// </summary>
    public static class EngineLoop
    {
        public static int frame;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        public static void Step()
        {
            SceneManager.Apply();
            frame++;
            Time.time += Time.deltaTime;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
            }
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics2D.Step();
            }
            Send("Update");
            var live = Objects();
            foreach (var routine in routines.ToList())
            {
                if (!live.Contains(routine.owner.gameObject)) routines.Remove(routine);
                else if (routine.frame < frame && Time.time >= routine.until) Advance(routine);
            }
            Send("LateUpdate");
            foreach (var gone in doomed)
            {
                if (gone.transform.parent == null) SceneManager.roots.Remove(gone);
                else gone.transform.parent.children.Remove(gone.transform);
            }
            doomed.Clear();
            Input.EndFrame();
            SceneManager.Apply();
        }

        public static void Quit() => Send("OnApplicationQuit");

        /// <summary>The active objects of the scene, parents before their children.</summary>
        public static List<GameObject> Objects() => SceneManager.roots.ToList().SelectMany(Tree).ToList();

        /// <summary>The object and its active children, parents first; none when it is inactive.</summary>
        internal static List<GameObject> Tree(GameObject gameObject)
        {
            var tree = new List<GameObject>();
            if (gameObject.activeSelf)
            {
                tree.Add(gameObject);
                foreach (var child in gameObject.transform.children) tree.AddRange(Tree(child.gameObject));
            }
            return tree;
        }

        internal static List<T> Components<T>(List<GameObject> objects) => objects.SelectMany(g => g.components.OfType<T>()).ToList();

        internal static void Wake(GameObject gameObject)
        {
            foreach (var behaviour in Components<MonoBehaviour>(Tree(gameObject))) Call(behaviour, "Awake");
        }

        internal static void Clear()
        {
            routines.Clear();
            doomed.Clear();
            Physics2D.touching.Clear();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        /// <summary>Runs the routine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
        private static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        private static List<MonoBehaviour> Behaviours() => Components<MonoBehaviour>(Objects()).Where(b => b.enabled).ToList();

        private static void Send(string message)
        {
            foreach (var behaviour in Behaviours()) Call(behaviour, message);
        }

        /// <summary>Calls a message method by name, private ones too, as the engine does.</summary>
        internal static object Call(MonoBehaviour behaviour, string message, params object[] args) =>
            behaviour.GetType()
                .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
                .Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        internal const float step = 0.02f;
        internal static float time;
        public static float timeScale = 1;
        public static float deltaTime => step * timeScale;
    }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D, J, T, N, Space, Escape, Mouse0 }

    /// <summary>The host puts this frame's keys in held; GetKeyDown is true on the frame a key goes down.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> before = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool anyKey => held.Count > 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D)
            : Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);

        private static float Axis(KeyCode minus, KeyCode minusLetter, KeyCode plus, KeyCode plusLetter) =>
            (GetKey(plus) || GetKey(plusLetter) ? 1 : 0) - (GetKey(minus) || GetKey(minusLetter) ? 1 : 0);

        internal static void EndFrame() => before = new HashSet<KeyCode>(held);
    }
}
