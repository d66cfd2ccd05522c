// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour, as the scripts in src/ use them. Not the engine: a plain scene of objects in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed, gone;

        public virtual string name { get => objectName; set => objectName = value; }

        internal Object CloneFields() => (Object)MemberwiseClone();

        /// <summary>Copies the object, its children and their components' fields; the copy is active.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.CopyTree(original, map);
            foreach (Component component in map.Values.OfType<Component>())
                Engine.Remap(component, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Unity gives the copy the original's active state; this stub always sets the copy
            // active, even when the original is inactive.
            copy.SetActive(true);
            return copy;
        }

        /// <summary>The object and its children leave the scene at the frame's end.</summary>
        public static void Destroy(Object obj)
        {
            // Destroying a component here destroys its whole object and children; Unity's Destroy
            // on a component removes only that component.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            go.destroyed = true;
            foreach (Transform child in go.transform) Destroy(child.gameObject);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.gone, bNull = b is null || b.gone;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        /// <summary>The object first, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null && child.gameObject.active) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);

        /// <summary>Calls the named method, public or private, on every script of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A component without the method is skipped silently; Unity's default SendMessage logs
            // an error when no component receives the message.
            foreach (Component component in components.ToList())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null) continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Length == 0 ? null : new[] { value is IConvertible && !parameters[0].ParameterType.IsInstanceOfType(value) ? Convert.ChangeType(value, parameters[0].ParameterType) : value };
                method.Invoke(component, args);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal bool awoken, started;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.repeats.Add(new Engine.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
