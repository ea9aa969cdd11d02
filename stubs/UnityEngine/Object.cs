// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): only what the game's scripts use, with Unity's rules for cloning, null checks of
// destroyed objects, activation and messages. Unity itself cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>Clones the whole hierarchy as Unity does (see Engine.Clone).</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
            => Engine.Clone(original, t => { t.position = position; t.rotation = rotation; });

        /// <summary>Removed at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        /// <summary>The active components of type T in the scene, in the scene's order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
            => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isPrefab;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A Transform type among the components (RectTransform) takes the place of the Transform.</summary>
        public GameObject(string name = "New Game Object", params Type[] componentTypes)
        {
            this.name = name;
            Type transformType = componentTypes.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(transformType));
            foreach (Type type in componentTypes.Where(t => t != transformType)) Attach((Component)Activator.CreateInstance(type));
            Engine.objects.Add(this);
        }

        internal bool Live => !isPrefab && !destroyed && !Engine.building;

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (isPrefab) return component;
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            if (component is Collider collider) Engine.colliders.Add(collider);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Attach(Engine.WithSerializedDefaults(Activator.CreateInstance<T>()));
            if (Live && activeInHierarchy && component is MonoBehaviour behaviour) Engine.Enable(behaviour);
            return component;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            if (Live && wasActive != activeInHierarchy) Engine.ChangeActive(this, !wasActive);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => transform.Hierarchy(includeInactive).SelectMany(o => o.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null) return component;
            }
            return default;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>Calls the method of that name on each MonoBehaviour, with the value where it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message with no receiver does nothing here, and it is sent even to inactive
            // objects; Unity by default logs an error for a missing receiver and sends no message
            // to inactive objects.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(behaviour, methodName, value);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        /// <summary>
        /// Matches the whole name only; Unity also takes a path through the hierarchy written with
        /// slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                if (this is MonoBehaviour behaviour && gameObject.Live && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Enable(behaviour); else Engine.Disable(behaviour);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, null, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            return Engine.StartRoutine(this, methodName, (IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine routine in Engine.routines.Where(r => r.owner == this && r.name == methodName)) routine.stopped = true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator enumerator;
        internal int readyFrame;
        internal float wakeTime;
        internal bool endOfFrame, stopped;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { }
}
