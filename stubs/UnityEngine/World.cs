// Stand-in for the Unity engine's player loop and scene loading, written for this project's
// scripts; not Unity's code. Each frame lasts FrameTime and runs one FixedUpdate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        public const float FrameTime = 0.02f;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new();
        static readonly List<(Component owner, IEnumerator routine, double due)> _waiting = new();
        static readonly List<Object> _doomed = new();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new();
        static HashSet<(BoxCollider2D, BoxCollider2D)> _contacts = new();
        static long _frame;
        static double Now => _frame * (double)FrameTime;

        /// <summary>Sets a public or [SerializeField] field by name, as a scene file does.</summary>
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            (target.GetType().GetField(field, Members) ?? throw new MissingFieldException(field)).SetValue(target, value);
            return target;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            _frame++;
            Input.NextFrame();
            foreach (var c in Live().Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                c.Awoken();
                Send(c, "Awake");
                Send(c, "OnEnable");
            }
            foreach (var script in Live().OfType<MonoBehaviour>().Where(s => !s.started && s.enabled).ToList())
            {
                script.started = true;
                Send(script, "Start");
            }
            Call("FixedUpdate");
            foreach (var body in Live().OfType<Rigidbody2D>()) body.position += body.velocity * FrameTime;
            Touch();
            Call("Update");
            foreach (var wait in _waiting.Where(w => w.due <= Now + 1e-6).ToList())
            {
                _waiting.Remove(wait);
                Continue(wait.owner, wait.routine);
            }
            foreach (var obj in _doomed.ToList()) Remove(obj);
            _doomed.Clear();
            SceneManagement.SceneManager.EndFrame();
        }

        static IEnumerable<Component> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        static void Call(string message)
        {
            foreach (var script in Live().OfType<MonoBehaviour>())
                if (script.started && script.enabled && script.gameObject.activeInHierarchy) Send(script, message);
        }

        /// <summary>Calls a script's own method of that name, private or not, if it has one.</summary>
        static void Send(Component c, string message, object arg = null)
        {
            if (c.destroyed || c is not MonoBehaviour) return;
            var key = (c.GetType(), message);
            if (!_messages.TryGetValue(key, out var method)) _messages[key] = method = c.GetType().GetMethod(message, Members);
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        /// <summary>Enter and Exit messages for the boxes that begin or stop overlapping.</summary>
        static void Touch()
        {
            var boxes = Live().OfType<BoxCollider2D>().Where(b => b.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
            foreach (var pair in now.Except(_contacts).ToList()) Contact(pair, "Enter");
            foreach (var pair in _contacts.Except(now).ToList()) Contact(pair, "Exit");
            _contacts = now;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            // Turned boxes are compared by the upright boxes that hold them, so a box at 45
            // degrees reaches further than in Unity, which tests the turned shape itself.
            var (ca, ha) = a.Bounds();
            var (cb, hb) = b.Bounds();
            return MathF.Abs(ca.x - cb.x) < ha.x + hb.x && MathF.Abs(ca.y - cb.y) < ha.y + hb.y;
        }

        static void Contact((BoxCollider2D a, BoxCollider2D b) pair, string phase)
        {
            // Any two boxes meet in this stub, while Unity sends no contact message unless at
            // least one of them has a Rigidbody2D.
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Tell(pair.a, pair.b);
            Tell(pair.b, pair.a);

            void Tell(BoxCollider2D to, BoxCollider2D other)
            {
                foreach (var c in to.gameObject.components.ToList())
                    if (trigger) Send(c, "OnTrigger" + phase + "2D", other);
                    else Send(c, "OnCollision" + phase + "2D", new Collision2D(other.gameObject));
            }
        }

        internal static void Serialize(Component c)
        {
            foreach (var field in c.GetType().GetFields(Members))
            {
                if (field.GetValue(c) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                var type = field.FieldType;
                if (type.IsArray) field.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
                    field.SetValue(c, Activator.CreateInstance(type));
            }
        }

        internal static void Continue(Component owner, IEnumerator routine)
        {
            if (routine.MoveNext()) Schedule(owner, routine, routine.Current is WaitForSeconds w ? w.seconds : FrameTime / 2);
        }

        internal static void Schedule(Component owner, IEnumerator routine, float seconds) => _waiting.Add((owner, routine, Now + seconds));
        internal static void Stop(IEnumerator routine) => _waiting.RemoveAll(w => w.routine == routine);
        internal static void Destroy(Object obj) => _doomed.Add(obj);

        /// <summary>OnEnable or OnDisable for the woken scripts of an object and its active children.</summary>
        internal static void Toggle(GameObject go, bool on)
        {
            foreach (var c in go.components.Where(c => c.awoken).ToList())
            {
                Send(c, on ? "OnEnable" : "OnDisable");
                if (!on) _waiting.RemoveAll(w => w.owner == c);
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Toggle(child.gameObject, on);
        }

        static void Remove(Object obj)
        {
            if (obj is GameObject go && !go.destroyed)
            {
                if (go.activeInHierarchy) Toggle(go, false);
                // No OnDestroy message is sent here, unlike Unity.
                foreach (var g in go.Tree().ToList())
                {
                    g.components.ForEach(c => c.destroyed = true);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            obj.destroyed = true;
        }

        internal static void Clear()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) Remove(go);
            _contacts.Clear();
            _waiting.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Scenes are built by code that the start registers under each scene's name.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> _builders = new();
        static string _active, _loading;

        public static void Register(string name, Action build) => _builders[name] = build;
        public static void LoadScene(string sceneName) => _loading = sceneName;
        public static Scene GetActiveScene() => new Scene { name = _active };

        /// <summary>A scene asked for during the frame replaces the old one at its end.</summary>
        internal static void EndFrame()
        {
            if (_loading == null) return;
            World.Clear();
            _active = _loading;
            _loading = null;
            // An unregistered name throws KeyNotFoundException here, whereas Unity logs an error
            // and loads nothing.
            _builders[_active]();
        }
    }
}
