// Stand-in for the Unity engine (UnityEngine): only the members src/ calls, plus the host's part:
// creating objects, setting saved fields and running the lifecycle methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only a null reference is false in this stub; Unity also treats a destroyed object as
        /// false.
        /// </summary>
        public static implicit operator bool(Object obj) => obj != null;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new();
        internal readonly List<Component> components = new();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            components.Add(component);
            if (active) Engine.Awaken(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Deactivating calls no OnDisable here, unlike Unity.
            if (value) components.ForEach(Engine.Awaken);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    // The host's part: the calls Unity makes into the scripts, found by reflection as Unity finds them.
    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Sets a saved ([SerializeField] or public) field, as a scene's saved values do.
        public static void SetSaved(object target, string field, object value) =>
            target.GetType().GetField(field, Members).SetValue(target, value);

        // One physics tick: Start where still due, then FixedUpdate on active behaviours.
        public static void Tick()
        {
            var behaviours = GameObject.all.Where(o => o.active).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            behaviours.ForEach(behaviour => Call(behaviour, "FixedUpdate"));
        }

        internal static void Awaken(Component component)
        {
            if (!component.awoken) Call(component, "Awake");
            component.awoken = true;
            Call(component, "OnEnable");
        }

        private static void Call(object target, string method) =>
            target.GetType().GetMethod(method, Members, Type.EmptyTypes)?.Invoke(target, null);
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats;

        // The host's part: a material asset whose shader has one float property.
        public Material(string name, string floatProperty)
        {
            this.name = name;
            floats = new() { [floatProperty] = 0 };
        }

        public Material(Material source)
        {
            name = source.name;
            floats = new(source.floats);
        }

        // Keywords matter only to the renderer, which is not stood in for.
        public void EnableKeyword(string keyword) { }

        public bool HasProperty(string property) => floats.ContainsKey(property);

        public void SetFloat(string property, float value) => floats[property] = value;

        public float GetFloat(string property) => floats[property];
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial { get; set; }

        /// <summary>
        /// Gives the shared material itself here; Unity's material getter first gives the renderer
        /// its own copy, leaving the shared one unchanged.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, float> floats = new();

        public void SetFloat(string parameter, float value) => floats[parameter] = value;

        /// <summary>
        /// Unset names throw here, where Unity's Animator warns and returns 0.
        /// </summary>
        public float GetFloat(string parameter) => floats[parameter];
    }

    public class Texture2D : Object { }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public class SerializeField : Attribute { }

    public class Header : Attribute { public Header(string header) { } }

    /// <summary>
    /// Ignored in this stub; Unity adds the required component alongside.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}
