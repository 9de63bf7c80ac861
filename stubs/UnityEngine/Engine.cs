// Stand-in for the Unity engine: the host's loop. Sends Awake, OnEnable, OnDisable, Start, Update
// and LateUpdate by name, runs coroutines, destroys at the end of the frame. The player drives it
// through Engine: Load builds a scene, Frame runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int steppedFrame;
        internal float until;
    }

    public static class Engine
    {
        /// <summary>Every scene object, in the order it was made.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int frame;

        /// <summary>The fixed frame time that Frame advances by.</summary>
        public static float FrameTime = 0.02f;
        public static IEnumerable<GameObject> Objects => objects.Where(g => g.inScene && !g.destroyed);

        /// <summary>Builds a scene: messages wait until build ends, then Awake and OnEnable go to every active object.</summary>
        public static void Load(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject g in Objects.Where(g => g.activeInHierarchy).ToArray())
                foreach (Component c in g.components.ToArray()) Wake(c);
        }

        /// <summary>Takes an object and its children out of the scene: a template that Instantiate copies.</summary>
        public static void MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Tree()) g.inScene = false;
        }

        /// <summary>Ends the scene at once, without messages, and starts the clock again.</summary>
        public static void Reset()
        {
            // No OnDisable or OnDestroy is sent here, while Unity sends both to objects when a
            // scene is unloaded.
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear(); coroutines.Clear(); toDestroy.Clear();
            Time.time = 0; frame = 0;
            // The generator is reseeded with 0 here, so each reset replays the same numbers.
            // Unity's Random keeps its state across scene changes.
            Random.rng = new System.Random(0);
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime;
            // Every frame advances by the same FrameTime, while Unity's deltaTime follows the real
            // length of each frame.
            Time.time += FrameTime;
            foreach (Component c in LiveComponents().Where(c => !c.started).ToArray())
                if (Live(c) && !c.started) { c.started = true; Send(c, "Start"); }
            // Per frame, only Start, Update and LateUpdate go out here. FixedUpdate and Unity's
            // other per-frame messages are never sent by Engine.
            Phase("Update");
            Resume(w => w == null || w is WaitForSeconds || w is WWW);
            Phase("LateUpdate");
            Resume(w => w is WaitForEndOfFrame);
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
        }

        static void Phase(string message)
        {
            foreach (Component c in LiveComponents().ToArray())
                if (Live(c) && c.started) Send(c, message);
        }

        static bool Live(Component c) => !c.destroyed && c.enabledSent && c.gameObject.inScene && c.gameObject.activeInHierarchy;
        static IEnumerable<Component> LiveComponents() => Objects.SelectMany(g => g.components).Where(Live);
        internal static IEnumerable<Object> Live(Type type) => LiveComponents().Where(type.IsInstanceOfType);

        /// <summary>Calls the named method if the component's class has one, whatever its access; an exception is logged.</summary>
        internal static void Send(Component c, string message)
        {
            Type t = c.GetType();
            if (!messages.TryGetValue((t, message), out MethodInfo m))
            {
                for (Type k = t; m == null && k != null; k = k.BaseType)
                    m = k.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(t, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            if (loading || !c.gameObject.inScene) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!c.enabledSent && !c.destroyed && c.gameObject.activeInHierarchy) { c.enabledSent = true; Send(c, "OnEnable"); }
        }

        static void Disable(Component c)
        {
            if (!c.enabledSent) return;
            c.enabledSent = false;
            // A deactivated object's coroutines end.
            if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            Send(c, "OnDisable");
        }

        /// <summary>An object became active or inactive in the hierarchy: tells its components and its active children's.</summary>
        internal static void Activation(GameObject go)
        {
            if (loading || !go.inScene) return;
            bool on = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy != on) return;
                if (on) Wake(c); else Disable(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activation(child.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (o && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (GameObject g in go.Tree().Reverse()) foreach (Component c in g.components.ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject g in go.Tree().ToArray()) { g.destroyed = true; objects.Remove(g); }
                return;
            }
            if (!(o is Component comp)) { o.destroyed = true; return; }
            // Only OnDisable goes out here, while Unity also sends OnDestroy to a destroyed
            // component that had been awoken.
            Disable(comp);
            comp.destroyed = true;
            if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
        }

        /// <summary>Copies an object with its children and components and their field values; references inside the copy point at the copy.</summary>
        internal static T Instantiate<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field is copied here, private or not serialized, while Unity's
                        // Instantiate copies only serialized fields. A Material also gets its own
                        // copy rather than being shared as in Unity.
                        object value = f.GetValue(from);
                        if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                        else if (value is Material mat) value = new Material { color = mat.color };
                        f.SetValue(pair.Value, value);
                    }
            }
            place?.Invoke(copy.transform);
            if (!loading && copy.activeInHierarchy) Activation(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasLoading = loading;
            loading = true;
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            foreach (Component c in source.components)
                map[c] = c is Transform ? c is RectTransform ? go.AddComponent(typeof(RectTransform)) : go.transform : go.AddComponent(c.GetType());
            loading = wasLoading;
            Transform t = go.transform, from = source.transform;
            t.parent = parent;
            t.localPosition = from.localPosition; t.localRotation = from.localRotation; t.localScale = from.localScale;
            foreach (Transform child in from.children) Copy(child.gameObject, t, map);
            return go;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && (routine == null || co.routine == routine)) { co.done = true; coroutines.Remove(co); }
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = frame;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more || co.done) { co.done = true; coroutines.Remove(co); return; }
            if (co.routine.Current is WaitForSeconds w) co.until = Time.time + w.seconds;
        }

        static void Resume(Func<object, bool> waitingOn)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                object w = co.routine.Current;
                if (co.done || !waitingOn(w)) continue;
                if (!(w is WaitForEndOfFrame) && co.steppedFrame == frame) continue;
                if (w is WaitForSeconds && Time.time < co.until - 1e-4f) continue;
                // Frames are simulated, so a request in flight holds the frame until it is done.
                (w as WWW)?.Wait();
                Step(co);
            }
        }
    }
}
