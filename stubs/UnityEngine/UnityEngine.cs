// A plain stand-in for the Unity engine, not Unity itself: only the members that the
// level-selection scripts, the example and the tests call, enough to run them outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == keeps reference identity, as Equals does
    public class Object
    {
        bool destroyed;
        public string name { get; set; }

        // A destroyed object tests false and compares equal to null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a is null || b is null ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Clones the whole object: its children and components too. Fields of the clone's
        // components that pointed inside the original, in arrays too, point at their copies.
        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            var clone = Clone(original, copies);
            foreach (var copy in copies.Values)
                for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy);
                        if (value is Object[] array)
                        {
                            array = (Object[])array.Clone();
                            for (int i = 0; i < array.Length; i++)
                                array[i] = Copy(array[i], copies);
                            field.SetValue(copy, array);
                        }
                        else if (value is Object o)
                            field.SetValue(copy, Copy(o, copies));
                    }
            return clone;
        }

        static Object Copy(Object o, Dictionary<Object, Object> copies) => o is not null && copies.TryGetValue(o, out var copy) ? copy : o;

        static GameObject Clone(GameObject original, Dictionary<Object, Object> copies)
        {
            var clone = (GameObject)original.MemberwiseClone();
            copies[original] = clone;
            clone.components = original.components.Select(c => (Component)(copies[c] = (Object)c.MemberwiseClone())).ToList();
            clone.transform.children = original.transform.children.Select(c => Clone(c.gameObject, copies).transform).ToList();
            return clone;
        }

        // Destroys at once, where Unity waits for the end of the frame; a GameObject takes its
        // components and children with it and leaves its parent.
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                g.transform.SetParent(null);
                foreach (var c in g.components)
                    c.destroyed = true;
                foreach (var child in g.transform.children.ToList())
                    Destroy(child.gameObject);
            }
        }

        // The stand-in holds one scene at a time and unloads none, so there is nothing to keep.
        public static void DontDestroyOnLoad(Object o)
        {
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform => GetComponent<Transform>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        // Calls the named method, private ones too, on every component of this object and of its
        // children: how the host calls Awake and Start.
        public void BroadcastMessage(string methodName)
        {
            foreach (var c in components.ToList())
                c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
            foreach (var child in transform.children.ToList())
                child.gameObject.BroadcastMessage(methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Application
    {
        // The folder for save files; by default the folder the program runs in.
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
    }

    public static class Debug
    {
        // The console stands for Unity's log.
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
