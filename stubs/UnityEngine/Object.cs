// Stand-in for Unity: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform). Not Unity itself; only what the game's scripts and the start program use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Clones a GameObject with copies of its components (public fields kept), places and wakes it.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            // Only a GameObject original works here; unlike Unity, the rotation is ignored and the
            // original's children are not copied.
            var clone = new GameObject(source.name + "(Clone)", false) { tag = source.tag };
            clone.activeSelf = source.activeSelf;
            var map = new Dictionary<Object, Object> { [source] = clone, [source.transform] = clone.transform };
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = clone.AddComponent(c.GetType());
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (f.Name == "name") continue;
                    object v = f.GetValue(pair.Key);
                    // Only public fields are copied, while Unity also copies private fields marked
                    // SerializeField.
                    f.SetValue(pair.Value, v is Object o && map.TryGetValue(o, out var m) ? m : v);
                }
            clone.transform.position = position;
            Engine.scene.Add(clone);
            Engine.Wake(clone);
            return (T)(object)clone;
        }

        /// <summary>Removes a GameObject at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Destroying a component does nothing here, whereas Unity removes that component.
            if (obj is GameObject go && go != null) Engine.pendingDestroy.Add(go);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) Engine.scene.Add(this);
        }

        /// <summary>A prefab: kept out of the scene, never found, never woken; Instantiate clones it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Unlike Unity, SetActive sends no OnEnable or OnDisable.
            if (value) Engine.Wake(this);
        }

        public void SendMessage(string methodName) => Send(methodName, new object[0]);

        public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

        void Send(string methodName, object[] args)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(b, methodName, args);
            if (!received) Console.Error.WriteLine($"SendMessage {methodName} has no receiver! ({name})");
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.scene.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
    }
}
