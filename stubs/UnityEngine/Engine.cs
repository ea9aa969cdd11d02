// Stand-in for the Unity player loop, with the static services the game's scripts call (SceneManager,
// Time, Input, Cursor, Screen, Random, Resources, JsonUtility). Engine is what a host program uses to
// drive it: register scene builders, set input, run frames and hear what the stand-ins report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, GameObject[]> resources = new Dictionary<string, GameObject[]>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static bool building;
        static string pendingScene;
        static int frame;
        static bool endOfFramePhase;

        /// <summary>What the stand-ins report to the player (scene loaded, sounds, conversations, barks, pictures).</summary>
        public static event Action<string> Reported;
        public static string ActiveScene { get; private set; }

        internal static void Report(string message) => Reported?.Invoke(message);

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;

        /// <summary>Keeps an object out of the scene, as a prefab asset: it never wakes and is never found.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            GameObject[] prefab = root.transform.Hierarchy(true);
            foreach (GameObject go in prefab) go.isPrefab = true;
            LeaveScene(prefab);
            return root;
        }

        /// <summary>The prefabs that Resources.LoadAll returns for that path.</summary>
        public static void SetResources(string path, GameObject[] prefabs) => resources[path] = prefabs;

        /// <summary>Unloads everything and sets time and input back, as a fresh start of the player.</summary>
        public static void Reset()
        {
            Unload();
            Reported = null;
            pendingScene = null;
            frame = 0;
            Time.time = 0;
            Input.Clear(true);
            PixelCrushers.DialogueSystem.DialogueManager.Clear();
        }

        /// <summary>Loads a scene at once (the start of the player); SceneManager.LoadScene waits for the end of the frame.</summary>
        public static void LoadScene(string name)
        {
            Unload();
            ActiveScene = name;
            building = true;
            try { sceneBuilders[name](); }
            finally { building = false; }
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToArray()) ChangeActive(root, true);
            Report("scene loaded: " + name);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        static void Unload()
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToArray()) ChangeActive(root, false);
            MarkDestroyed(objects.ToArray());
            routines.Clear();
            destroyQueue.Clear();
            touching.Clear();
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && Input.held.Add(key)) Input.down.Add(key);
            if (!down && Input.held.Remove(key)) Input.up.Add(key);
        }

        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetMousePosition(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        /// <summary>One frame: triggers, Start where due, Update, coroutines, end of frame, destroys, scene change.</summary>
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            UpdateTriggers();
            foreach (MonoBehaviour b in Running()) if (!b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Running()) if (b.started && Running(b)) Call(b, "Update");
            foreach (Coroutine r in routines.ToArray()) if (!r.endOfFrame && r.readyFrame <= frame && Time.time >= r.wakeTime) Resume(r);
            endOfFramePhase = true;
            foreach (Coroutine r in routines.ToArray()) if (r.endOfFrame && r.readyFrame <= frame) Resume(r);
            endOfFramePhase = false;
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.Clear(false);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static MonoBehaviour[] Running() => behaviours.Where(Running).ToArray();
        static bool Running(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void ChangeActive(GameObject o, bool active)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.enabled) continue;
                if (active) Enable(b); else Disable(b);
            }
            foreach (Transform child in o.transform.children.ToArray()) if (child.gameObject.activeSelf) ChangeActive(child.gameObject, active);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Disable(MonoBehaviour b)
        {
            // Stopping the coroutines here also happens when only the behaviour's enabled flag is
            // turned off, since Behaviour.enabled calls Disable; Unity stops coroutines when the
            // object is deactivated or destroyed, not when the behaviour is disabled.
            foreach (Coroutine r in routines.Where(r => r.owner == b)) r.stopped = true;
            routines.RemoveAll(r => r.owner == b);
            Call(b, "OnDisable");
        }

        static void DestroyNow(Object o)
        {
            // A destroyed component is only flagged: it stays in its object's component list and
            // gets no OnDisable, unlike Unity, which removes it and calls OnDisable and OnDestroy.
            if (o.destroyed || !(o is GameObject go)) { o.destroyed = true; return; }
            if (go.Live && go.activeInHierarchy) ChangeActive(go, false);
            // No OnDestroy message reaches the destroyed objects' behaviours, here or when a scene
            // unloads, unlike Unity.
            MarkDestroyed(go.transform.Hierarchy(true));
            go.transform.parent?.children.Remove(go.transform);
        }

        static void MarkDestroyed(GameObject[] gameObjects)
        {
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            LeaveScene(gameObjects);
        }

        /// <summary>Takes the objects out of the lists that frames, rays and searches go through.</summary>
        static void LeaveScene(GameObject[] gameObjects)
        {
            HashSet<GameObject> leaving = new HashSet<GameObject>(gameObjects);
            objects.RemoveAll(leaving.Contains);
            behaviours.RemoveAll(b => leaving.Contains(b.gameObject));
            colliders.RemoveAll(c => leaving.Contains(c.gameObject));
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo method)) return method;
            for (Type t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = method;
        }

        /// <summary>Calls a message method where the behaviour has one; an exception is reported and the frame goes on, as in Unity.</summary>
        internal static void Call(MonoBehaviour b, string name, object value = null)
        {
            MethodInfo method = FindMethod(b.GetType(), name);
            if (method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Report($"error in {b.GetType().Name}.{name}: {e.InnerException.GetType().Name}: {e.InnerException.Message}"); }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, string name, IEnumerator enumerator)
        {
            Coroutine routine = new Coroutine { owner = owner, name = name, enumerator = enumerator };
            routines.Add(routine);
            Resume(routine);
            return routine;
        }

        static void Resume(Coroutine r)
        {
            bool more;
            try { more = !r.stopped && r.enumerator.MoveNext(); }
            catch (Exception e) { Report($"error in {r.owner.GetType().Name}.{r.name}: {e.GetType().Name}: {e.Message}"); more = false; }
            if (!more || r.stopped) { routines.Remove(r); return; }
            object yielded = r.enumerator.Current;
            r.endOfFrame = yielded is WaitForEndOfFrame;
            r.readyFrame = r.endOfFrame && !endOfFramePhase ? frame : frame + 1;
            r.wakeTime = yielded is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        static void UpdateTriggers()
        {
            Collider[] active = colliders.Where(c => c.gameObject.activeInHierarchy).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Any overlap where one collider is a trigger raises the trigger messages, once per
            // frame; Unity also needs a Rigidbody on one of the two and sends them from its
            // physics step.
            for (int i = 0; i < active.Length; i++)
                for (int j = i + 1; j < active.Length; j++)
                    if ((active[i].isTrigger || active[j].isTrigger) && active[i].Overlaps(active[j])) now.Add((active[i], active[j]));
            foreach ((Collider a, Collider b) in now.Except(touching)) { a.gameObject.SendMessage("OnTriggerEnter", b); b.gameObject.SendMessage("OnTriggerEnter", a); }
            foreach ((Collider a, Collider b) in touching.Except(now).Where(p => active.Contains(p.Item1) && active.Contains(p.Item2)))
            {
                a.gameObject.SendMessage("OnTriggerExit", b);
                b.gameObject.SendMessage("OnTriggerExit", a);
            }
            touching = now;
        }

        /// <summary>
        /// Object.Instantiate: a copy of the whole hierarchy. Every component's fields are copied; references to
        /// objects inside the hierarchy point at the copy's counterparts; arrays, lists and [Serializable]
        /// classes are deep-copied. An active copy wakes at once, outside a scene's build.
        /// </summary>
        internal static GameObject Clone(GameObject original, Action<Transform> place)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
            place?.Invoke(copy.transform);
            if (!building && copy.activeSelf) ChangeActive(copy, true);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag, layer = original.layer, activeSelfValue = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            if (parent != null) { copy.transform.parent = parent; parent.children.Add(copy.transform); }
            foreach (Component component in original.components.Where(c => !(c is Transform)))
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in original.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            // Every instance field is copied, private ones included, unless it is marked
            // NonSerialized; Unity copies only serialized fields, so a clone's other private
            // fields start at their defaults there.
            for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false)) field.SetValue(to, Copy(field.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                // Unity does not serialize delegates, so its clones get none; here each call is
                // kept and rebound to the copy's counterpart when its target lies inside the
                // hierarchy.
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(call =>
                        call.Target != null && map.TryGetValue(call.Target, out object target) ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call).ToArray());
                case string _: return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(Copy(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(Copy(item, map));
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            object copy = RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, copy, type, map);
            return copy;
        }

        /// <summary>Unity's serialized defaults: null public arrays, lists, strings and [Serializable] classes get empty values.</summary>
        internal static T WithSerializedDefaults<T>(T target)
        {
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) != null) continue;
                if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type == typeof(string)) field.SetValue(target, "");
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(target, Activator.CreateInstance(type));
                else if (type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false))
                    field.SetValue(target, WithSerializedDefaults(Activator.CreateInstance(type)));
            }
            return target;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at one sixtieth of a second, so Time.time grows by exactly that each frame; Unity
        /// gives the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public enum KeyCode { None, Mouse0, Mouse1, Mouse2 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Axes come only from Engine.SetAxis and last one frame; an unknown name gives 0 here,
        /// where Unity throws for an axis missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        /// <summary>Ends what lasts one frame (key presses and releases, axes); all of it on a reset.</summary>
        internal static void Clear(bool all)
        {
            down.Clear();
            up.Clear();
            axes.Clear();
            if (all) { held.Clear(); mousePosition = Vector3.zero; }
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        /// <summary>
        /// A plain field here, so setting it does nothing else; in Unity it locks or frees the
        /// system cursor.
        /// </summary>
        public static CursorLockMode lockState;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run gives the same numbers; Unity's sequence differs between
        /// runs unless a seed is set.
        /// </summary>
        static readonly System.Random random = new System.Random(0);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Resources
    {
        /// <summary>
        /// Only prefabs handed to Engine.SetResources are found, and a T other than GameObject or
        /// Object gives an empty array; Unity loads assets from Resources folders.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
            => Engine.resources.TryGetValue(path, out GameObject[] prefabs) ? prefabs.OfType<T>().ToArray() : new T[0];
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
