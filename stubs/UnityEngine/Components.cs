// Stand-in for the Unity engine's built-in components, written for this project's scripts; not
// Unity's code. Nothing is drawn or heard: each keeps the state that the scripts set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public int sortingOrder;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        internal override void Awoken() { if (playOnAwake) Play(); }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>Moves the body each frame; there is no gravity and no collision response.</summary>
        public Vector2 velocity;
        public Vector2 position { get => transform.position; set => transform.position = value; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new(1, 1), offset;

        /// <summary>The centre and half size of the world box that holds the turned collider.</summary>
        internal (Vector2 centre, Vector2 half) Bounds()
        {
            float r = transform.angle * MathF.PI / 180, cos = MathF.Abs(MathF.Cos(r)), sin = MathF.Abs(MathF.Sin(r));
            return (transform.position + Transform.Rotate(offset, transform.angle),
                new Vector2(size.x * cos + size.y * sin, size.x * sin + size.y * cos) / 2);
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>
    /// Keeps its parameters so they can be read back. Clip events stand in for the events of the
    /// animation clips: each runs its action some time after a trigger is set or a bool turns true,
    /// or, with no name, after the animator starts.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new();
        readonly Dictionary<string, float> _floats = new();
        readonly HashSet<string> _triggers = new();
        readonly List<(string name, float seconds, Action action)> _events = new();

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            _bools[name] = value;
            if (value && !was) Play(name);
        }

        public void SetFloat(string name, float value) => _floats[name] = value;

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
            Play(name);
        }

        public bool GetBool(string name) => _bools.GetValueOrDefault(name);
        public float GetFloat(string name) => _floats.GetValueOrDefault(name);
        public bool WasTriggered(string name) => _triggers.Contains(name);
        public void AddClipEvent(string name, float seconds, Action action) => _events.Add((name, seconds, action));

        internal override void Awoken() => Play(null);

        void Play(string name)
        {
            foreach (var clipEvent in _events)
                if (clipEvent.name == name) World.Schedule(this, Run(clipEvent.action), clipEvent.seconds);
        }

        static IEnumerator Run(Action action)
        {
            action();
            yield break;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float _value;
        public float minValue, maxValue = 1;
        public float value { get => _value; set => _value = Math.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float pointLightOuterRadius = 1;
    }
}
