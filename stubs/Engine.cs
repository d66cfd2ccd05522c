// Stand-in for the Unity engine's player loop: the host calls that run frames, press keys and empty
// the scene. Messages are found by name, as the engine finds them. There is no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Repeat> repeats = new List<Repeat>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static int frame;

        internal class Repeat { public MonoBehaviour owner; public string method; public float next, rate; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float wait; public bool endOfFrame; public int frame; }

        /// <summary>Every object in the scene, active or not.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.gone);

        /// <summary>The key reads as down in the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>Empties the scene: objects, coroutines, repeats, tweens, keys and time.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects) o.gone = true;
            objects.Clear(); routines.Clear(); repeats.Clear(); pressed.Clear(); keysDown.Clear();
            frame = 0; Time.time = 0; Time.deltaTime = 0;
            LeanTween.reset();
            Purchasing.UnityPurchasing.Reset();
        }

        /// <summary>Runs frames of the given length until seconds have passed.</summary>
        public static void Run(float seconds, float frameLength = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameLength) RunFrame(frameLength);
        }

        public static void RunFrame(float deltaTime)
        {
            frame++;
            keysDown = pressed; pressed = new HashSet<KeyCode>();
            Time.deltaTime = deltaTime; Time.time += deltaTime;

            List<MonoBehaviour> live = Live();
            // Awake waits for the start of the next frame here, then runs for every live script
            // not yet awoken; Unity calls it as soon as an active object gets the script.
            foreach (MonoBehaviour script in live.Where(s => !s.awoken)) { script.awoken = true; Call(script, "Awake"); }
            foreach (MonoBehaviour script in Live().Where(s => s.awoken && !s.started && s.enabled)) { script.started = true; Call(script, "Start"); }
            foreach (MonoBehaviour script in Live().Where(s => s.started && s.enabled)) Call(script, "Update");

            LeanTween.update(deltaTime);

            foreach (Routine r in routines.ToList().Where(r => !r.endOfFrame && r.frame < frame))
            {
                if (r.wait > 0) { r.wait -= deltaTime; if (r.wait > 1e-4f) continue; }
                Advance(r);
            }

            foreach (Repeat repeat in repeats.ToList())
            {
                if (repeat.owner.gameObject.gone || !repeat.owner.gameObject.activeInHierarchy || Time.time < repeat.next - 1e-4f) continue;
                repeat.next += repeat.rate;
                Call(repeat.owner, repeat.method);
            }

            foreach (Routine r in routines.ToList().Where(r => r.endOfFrame)) Advance(r);

            foreach (GameObject o in objects.Where(o => o.destroyed).ToList())
            {
                o.gone = true;
                objects.Remove(o);
                o.transform.parent?.children.Remove(o.transform);
            }
            routines.RemoveAll(r => r.owner.gameObject.gone);
            repeats.RemoveAll(r => r.owner.gameObject.gone);
        }

        static List<MonoBehaviour> Live() =>
            objects.Where(o => !o.gone && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static void Call(MonoBehaviour script, string message)
        {
            if (!messages.TryGetValue((script.GetType(), message), out MethodInfo method))
                messages[(script.GetType(), message)] = method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(script, null);
        }

        /// <summary>Runs the coroutine at once up to its first yield.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine r)
        {
            // A coroutine ends here only when its body finishes or its object leaves the scene;
            // Unity also stops it when the object is deactivated.
            if (r.owner.gameObject.gone || !r.body.MoveNext()) { routines.Remove(r); return; }
            r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.frame = frame;
        }

        internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                var clone = (Component)component.CloneFields();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform)
            {
                Transform childCopy = CopyTree(child.gameObject, map).transform;
                childCopy.parent = copy.transform;
                childCopy.localPosition = child.localPosition;
            }
            return copy;
        }

        /// <summary>References to objects inside the copied tree point at their copies.</summary>
        internal static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object copy))
                        field.SetValue(component, copy);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// Only these four keys exist, unlike Unity's KeyCode, which lists every key.
    /// </summary>
    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    /// <summary>Values live in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to System.Diagnostics.Trace listeners, not to a Unity console or log.
        /// </summary>
        public static void Log(object message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
