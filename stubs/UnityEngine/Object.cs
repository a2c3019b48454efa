// Stand-in for the Unity engine's objects, written for this project's scripts; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Takes effect at the end of the frame, as in the engine.</summary>
        public static void Destroy(Object obj) => World.Destroy(obj);

        // A destroyed object equals null and tests false.
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            World.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) World.Toggle(this, value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable wait for the next World frame in this stub, unlike Unity, which
            // calls them inside AddComponent on an active object.
            var component = new T { gameObject = this };
            World.Serialize(component);
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string value) => tag == value;
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(child => child.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
        /// <summary>
        /// This stub searches inactive children too, unlike Unity's GetComponentInChildren(), which
        /// skips inactive objects by default.
        /// </summary>
        public T GetComponentInChildren<T>() => gameObject.Tree().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        public bool CompareTag(string value) => gameObject.CompareTag(value);
        /// <summary>Runs when the engine wakes the component, before any script's Awake message.</summary>
        internal virtual void Awoken() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => World.Continue(this, routine);
        public void StopCoroutine(IEnumerator routine) => World.Stop(routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    /// <summary>Only the turn about z, which is all a 2D game uses; degrees, counter-clockwise.</summary>
    public struct Quaternion
    {
        internal float z;
        /// <summary>
        /// x and y are ignored in this stub, unlike Unity's Euler, which turns about all three
        /// axes.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        Transform _parent;
        Vector3 _local;
        float _localAngle;

        public Transform parent
        {
            get => _parent;
            set
            {
                var keep = position;
                _parent?.children.Remove(this);
                // Only the world position survives a new parent in this stub. Unity also keeps the
                // world rotation, but here the local angle stays, so the world angle shifts.
                _parent = value;
                _parent?.children.Add(this);
                position = keep;
            }
        }

        internal float angle => (_parent ? _parent.angle : 0) + _localAngle;

        public Vector3 position
        {
            get => _parent ? _parent.position + Rotate(_local, _parent.angle) : _local;
            set => _local = _parent ? Rotate(value - _parent.position, -_parent.angle) : value;
        }

        public Transform GetChild(int index) => children[index];

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            _localAngle = rotation.z - (_parent ? _parent.angle : 0);
        }

        internal static Vector3 Rotate(Vector3 v, float degrees)
        {
            float r = degrees * MathF.PI / 180, cos = MathF.Cos(r), sin = MathF.Sin(r);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
    }

    public static class Time
    {
        public static float deltaTime => World.FrameTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message, Object context = null) => Console.WriteLine("Error: " + message);
    }
}
