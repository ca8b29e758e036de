// Plain stand-in for the Unity engine: objects, components and transforms, with only the members that
// the scripts of src/ and the example host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies a GameObject with its components and children into the scene and wakes it.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = ((GameObject)original).Copy("(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            EngineLoop.Wake(copy);
            return copy;
        }

        /// <summary>The object and its children leave the scene at the end of the frame.</summary>
        public static void Destroy(Object obj) => EngineLoop.doomed.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>Joins the loaded scene; made before any scene is loaded, it is a prefab.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (SceneManager.loaded) SceneManager.roots.Add(this);
        }

        public Transform transform { get; private set; }

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Adds a component (a RectTransform takes the Transform's place); in a scene it wakes at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t) components[0] = transform = t;
            else components.Add(component);
            if (SceneManager.loaded && component is MonoBehaviour behaviour) EngineLoop.Call(behaviour, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => EngineLoop.Components<T>(EngineLoop.Tree(this)).FirstOrDefault();

        public static GameObject Find(string name) => EngineLoop.Objects().FirstOrDefault(g => g.name == name);

        public static GameObject FindWithTag(string tag) => EngineLoop.Objects().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.Objects().Where(g => g.tag == tag).ToArray();

        internal GameObject Copy(string suffix)
        {
            var copy = new GameObject(name + suffix) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.components.Clear();
            copy.components.AddRange(components.Select(c => c.CopyTo(copy)));
            copy.transform = (Transform)copy.components[0];
            copy.transform.parent = null;
            copy.transform.children = new List<Transform>();
            foreach (var child in transform.children) child.gameObject.Copy("").transform.Attach(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => EngineLoop.Run(this, routine);
    }

    /// <summary>Position is kept relative to the parent; rotation is a z angle alone.</summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        private Vector3 local;
        public Quaternion rotation;

        public Vector3 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(0, 0, eulers.z);

        /// <summary>Keeps the world position, as the engine does.</summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            if (parent == null) SceneManager.roots.Remove(gameObject);
            else parent.children.Remove(this);
            parent = newParent;
            newParent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
