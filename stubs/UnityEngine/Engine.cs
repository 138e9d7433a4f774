// Stand-in of the Unity engine: the player loop a host steps one frame at a time, coroutines, time and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it steps the player loop with a fixed frame time and reads back what scripts
    /// did. Scripts never call it.
    /// </summary>
    public static class Engine
    {
        /// <summary>Real seconds that one frame lasts.</summary>
        public static float FrameTime = 0.02f;
        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> Operations = new List<AsyncOperation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static bool inFrame;
        static float fixedAccumulator;
        internal static int pendingScene = -1;
        static readonly List<Action> nextFrame = new List<Action>();

        /// <summary>For the service stand-ins: runs the action at the start of the next frame, as a service's reply arrives.</summary>
        public static void NextFrame(Action action) => nextFrame.Add(action);

        /// <summary>Clears the whole engine: objects, time, scene and the ad, sign-in and prefs state kept in memory.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Scene.ToList()) Destroy(g, true);
            Scene.Clear(); Coroutines.Clear(); nextFrame.Clear(); Operations.Clear(); toDestroy.Clear(); Errors.Clear();
            pendingScene = -1; fixedAccumulator = 0; inFrame = false; FrameTime = 0.02f;
            Time.ResetClock();
            SceneManager.active = 0;
            GUI.Reset(); Input.Reset(); Screen.Reset();
            QualitySettings.level = 3;
            AudioListener.volume = 1f;
            Advertisements.Advertisement.Reset();
            Social.Reset();
            OnReset?.Invoke();
        }
        /// <summary>Other stand-ins that keep state hook their own reset here.</summary>
        public static event Action OnReset;

        /// <summary>Runs frames until the given scaled seconds have passed (at least one frame).</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            int guard = 0;
            do { Step(); } while (Time.time < end - 1e-4f && Time.timeScale > 0 && ++guard < 1000000);
        }
        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            inFrame = true;
            LoadPendingScene();
            Time.Advance(FrameTime);
            foreach (Action a in nextFrame.ToList()) { nextFrame.Remove(a); Guard(a); }
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null); }
            fixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Message("FixedUpdate");
                foreach (Component c in ActiveComponents().ToList()) Guard(c.OnEngineFixedStep);
                Time.inFixedStep = false;
            }
            Message("Update");
            foreach (AsyncOperation op in Operations.ToList()) op.Progress();
            foreach (Component c in ActiveComponents().ToList()) Guard(c.OnEngineFrame);
            ResumeCoroutines(false);
            Message("LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs twice a frame, as in the engine: a layout event, then a repaint event.
            foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = type };
                Message("OnGUI");
            }
            Event.current = null;
            GUI.EndFrame();
            ResumeCoroutines(true);
            inFrame = false;
            foreach (Object o in toDestroy.ToList()) Destroy(o, true);
            toDestroy.Clear();
            LoadPendingScene();
            PlayerPrefs.Flush();
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, name, null);
        }

        internal static IEnumerable<Component> ActiveComponents() =>
            Scene.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).Where(c => !c.destroyed);
        static List<MonoBehaviour> Behaviours() => ActiveComponents().OfType<MonoBehaviour>().ToList();

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        /// <summary>Sends a message by name to one behaviour, as the engine does: private methods included.</summary>
        public static object Call(Component target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour b) StartCoroutine(b, routine, name);
                return result;
            }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        /// <summary>For the service stand-ins: sends a message to every awake behaviour on an active object.</summary>
        public static void Broadcast(string name, object arg = null)
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.awakened && !b.destroyed) Call(b, name, arg);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }
        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- activation ----
        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in root.transform.SelfAndDescendants().ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awakened)
            {
                c.awakened = true;
                Guard(c.OnEngineAwake);
                if (c is MonoBehaviour) Call(c, "Awake", null);
            }
            if (c is MonoBehaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject g in root.transform.SelfAndDescendants().ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(c => c.owner == b);
                    if (b.awakened && b.enabled) Call(b, "OnDisable", null);
                }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, bool now)
        {
            if (obj is null || obj.destroyed) return;
            if (!now && inFrame) { toDestroy.Add(obj); return; }
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (GameObject g in go.transform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (Component c in g.components.ToList()) DestroyComponent(c, wasActive);
                    g.destroyed = true;
                    Scene.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component comp) { DestroyComponent(comp, comp.gameObject.activeInHierarchy); comp.gameObject.components.Remove(comp); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                StopCoroutines(r => r.owner == b);
                if (wasActive && b.awakened && b.enabled) Call(b, "OnDisable", null);
                if (b.awakened) Call(b, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Action<Transform> place)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An Object that is neither a GameObject nor a Component comes back as the same
            // instance, uncopied, whereas Unity's Instantiate returns a new copy of it.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            place?.Invoke(copy.transform);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
            if (copy.activeInHierarchy) Activate(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.self = source.self;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            if (parent != null) ct.SetParent(parent, false);
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                // All fields are copied here, private and unserialized ones included, whereas
                // Unity copies only serialized fields; references into the cloned tree are then
                // remapped only when held directly in a field, not inside lists or arrays as Unity
                // does.
                Component cc = c.ShallowCopy();
                cc.Attach(copy); cc.awakened = false; cc.started = false; cc.destroyed = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children.ToList()) CloneTree(child.gameObject, ct, map);
            return copy;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = name };
            // On an inactive object the routine is dropped without running and without any error,
            // whereas Unity logs an error when a coroutine is started there.
            if (!owner.gameObject.activeInHierarchy) return c;
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in Coroutines.Where(c => which(c)).ToList()) { c.done = true; Coroutines.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; Coroutines.Remove(c); return; }
            object wait = c.routine.Current;
            if (wait is IEnumerator nested) wait = StartCoroutine(c.owner, nested, null);
            c.wait = wait;
            c.frame = Time.frameCount;
            c.resumeAt = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (c.done || !Coroutines.Contains(c)) continue;
                object w = c.wait;
                bool ready = endOfFrame ? w is WaitForEndOfFrame : w switch
                {
                    WaitForEndOfFrame _ => false,
                    WaitForSeconds s => Time.time >= c.resumeAt - 1e-5f,
                    AsyncOperation op => op.isDone,
                    Coroutine inner => inner.done,
                    _ => Time.frameCount > c.frame,
                };
                if (ready) Advance(c);
            }
        }

        // ---- scenes ----
        internal static void RequestScene(int index)
        {
            pendingScene = index;
            if (!inFrame) LoadPendingScene();
        }

        static void LoadPendingScene()
        {
            if (pendingScene < 0) return;
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in Scene.Where(g => g.transform.parent == null && !g.root().keptOnLoad).ToList()) Destroy(g, true);
            SceneManager.active = index;
            Time.timeSinceLevelLoad = 0;
            Console.WriteLine("[engine] scene " + index + " loaded");
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnLevelWasLoaded", index);
        }
        static GameObject root(this GameObject g) => g.transform.root.gameObject;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Nothing resumes this after a physics step: ResumeCoroutines sends it to the default case, so
    /// the routine goes on in the next frame after Update, whereas Unity resumes it right after
    /// FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
        internal int scene;

        /// <summary>Loading rises a tenth a frame up to 0.9; the scene then waits for allowSceneActivation.</summary>
        internal void Progress()
        {
            if (isDone) return;
            // Progress here is made up rather than following real loading as in Unity: it rises
            // 0.1 a frame, so it reaches 0.9 after 9 frames, and the scene is requested on the
            // first later frame that finds allowSceneActivation true.
            if (progress < 0.9f - 1e-4f) { progress = Math.Min(0.9f, progress + 0.1f); return; }
            if (!allowSceneActivation) return;
            progress = 1f;
            isDone = true;
            Engine.Operations.Remove(this);
            Engine.RequestScene(scene);
        }
    }

    public static class Time
    {
        static float timeScaleValue = 1f, fixedDelta = 0.02f, frameDelta;
        internal static bool inFixedStep;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDelta : frameDelta;
        public static float fixedDeltaTime { get => fixedDelta; set => fixedDelta = value; }
        public static float timeScale { get => timeScaleValue; set => timeScaleValue = Math.Max(0f, value); }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>
        /// Here smoothDeltaTime is just deltaTime, with none of the smoothing over recent frames
        /// that Unity applies.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            frameDelta = frame * timeScaleValue;
            time += frameDelta;
            unscaledTime += frame;
            // realtimeSinceStartup moves by the host's frame time, not by the wall clock as in
            // Unity: at the default 0.02 seconds, 50 frames make it 1 however long they really
            // took.
            realtimeSinceStartup += frame;
            timeSinceLevelLoad += frameDelta;
        }
        internal static void ResetClock()
        {
            time = unscaledTime = unscaledDeltaTime = frameDelta = realtimeSinceStartup = timeSinceLevelLoad = 0;
            frameCount = 0; timeScaleValue = 1f; fixedDelta = 0.02f;
        }
    }
}
