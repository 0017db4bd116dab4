// Stand-in for Unity's player loop, Time, coroutines and yield instructions. EngineHost is the driver
// that the start program (and tests) call: it registers scenes and prefabs, loads the first scene and
// runs frames: Start, FixedUpdate, Update, coroutines and Invoke, LateUpdate, end-of-frame
// coroutines, destroys, then pending scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // ---- host API ----
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; if (!s_SceneOrder.Contains(name)) s_SceneOrder.Add(name); }
        public static void RegisterPrefab(string path, Action<GameObject> build) { s_PrefabBuilders[path] = build; s_Prefabs.Remove(path); }
        public static void LoadFirstScene(string name) { SceneManager.BuildScene(name); }
        public static bool QuitRequested { get; internal set; }
        public static float FrameDeltaTime { get; set; } = 1f / 60f;
        public static List<Exception> Exceptions { get; } = new List<Exception>();
        public static void PressKey(KeyCode key) { Input.s_Pending.Add(key); }
        public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }        // held from the next frame until released
        public static void SetAxis(string axisName, float value) { Input.SetAxis(axisName, value); }   // GetAxis/GetButton from the next frame

        public static void RunFrame()
        {
            Time.BeginFrame(FrameDeltaTime);
            Input.BeginFrame();
            for (int i = 0; i < s_Behaviours.Count; i++)   // grows while Starts create objects; they start too
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (!mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) { mb.m_Started = true; Call(mb, "Start"); }
            }
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                Broadcast("FixedUpdate");
                ResumeCoroutines(Coroutine.Wait.FixedUpdate);
                Time.s_InFixed = false;
            }
            Broadcast("Update");
            ResumeCoroutines(Coroutine.Wait.Frame);
            RunInvokes();
            Broadcast("LateUpdate");
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);
            ProcessDestroys();
            SceneManager.ApplyPending();
        }

        public static void Reset()
        {
            foreach (Transform t in s_Roots.ToArray()) if (!t.m_Destroyed) DestroyNow(t.m_GameObject);
            foreach (GameObject go in s_Prefabs.Values) go.m_Destroyed = true;
            s_Objects.Clear(); s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear();
            s_Scenes.Clear(); s_SceneOrder.Clear(); s_Prefabs.Clear(); s_PrefabBuilders.Clear();
            s_Deferred = null; s_BuildingPrefab = false;
            SceneManager.ResetState();
            Resources.ResetState();
            Time.ResetState(); Input.ResetState();
            Screen.SetResolution(1280, 720, false);
            QuitRequested = false;
            Exceptions.Clear();
        }

        // ---- world state ----
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();      // live scene objects, creation order
        internal static readonly List<Transform> s_Roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly List<string> s_SceneOrder = new List<string>();
        static readonly Dictionary<string, Action<GameObject>> s_PrefabBuilders = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static List<GameObject> s_Deferred;     // objects created while a scene builds: messages wait until it ends
        static bool s_BuildingPrefab;
        static int s_Stamp;                     // counts resume passes, so a wait set during a pass is not resumed by it

        internal static bool IsLive(GameObject go) { return !go.m_IsAsset && !go.m_Destroyed && s_Deferred == null; }

        internal static void RegisterObject(GameObject go)
        {
            if (s_BuildingPrefab) { go.m_IsAsset = true; return; }
            go.m_Scene = SceneManager.s_Active.handle;
            s_Objects.Add(go);
            s_Roots.Add(go.transform);
            if (s_Deferred != null) s_Deferred.Add(go);
        }

        // Builds a scene: Awake/OnEnable wait until the build returns, then run in creation order.
        internal static void BuildDeferred(Action build)
        {
            var created = new List<GameObject>();
            s_Deferred = created;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { s_Deferred = null; }
            ActivateNew(created);
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject go;
            if (s_Prefabs.TryGetValue(path, out go)) return go;
            Action<GameObject> build;
            if (!s_PrefabBuilders.TryGetValue(path, out build)) return null;
            s_BuildingPrefab = true;
            try { go = new GameObject(path.Substring(path.LastIndexOf('/') + 1)); build(go); }
            finally { s_BuildingPrefab = false; }
            s_Prefabs[path] = go;
            return go;
        }

        // ---- messages ----
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_MessageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // An instance method of that name and parameter count, public or not, anywhere in the class chain.
        internal static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_MessageCache.TryGetValue(type, out byName)) s_MessageCache[type] = byName = new Dictionary<string, MethodInfo>();
            string key = parameters == 0 ? name : name + "/" + parameters;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) { found = m; break; }
            byName[key] = found;
            return found;
        }

        // Calls a message on a behaviour; an exception is printed and collected, and the loop goes on.
        internal static void Call(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMessage(mb.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) Call(mb, message);
        }

        // Awake once, then OnEnable if enabled (the object is active in the hierarchy).
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable"); }
            if (stopCoroutines) StopCoroutines(mb, c => true);
        }

        // The object became active in the hierarchy: wake its behaviours and those of its active children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) Wake(mb);
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (t.m_GameObject.m_Active && go.activeInHierarchy) Activate(t.m_GameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) Sleep(mb, true);
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (t.m_GameObject.m_Active) Deactivate(t.m_GameObject);
        }

        // New objects (a built scene, an instantiated copy): messages in creation order, if active.
        internal static void ActivateNew(List<GameObject> created)
        {
            if (s_Deferred != null) return;   // a scene is building: RegisterObject has listed them
            foreach (GameObject go in created)
                if (!go.m_IsAsset && !go.m_Destroyed && go.activeInHierarchy)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is MonoBehaviour mb) Wake(mb);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float delay) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + delay)); }

        static void ProcessDestroys()
        {
            var due = s_Destroys.FindAll(d => d.Value <= Time.s_Time);
            s_Destroys.RemoveAll(d => d.Value <= Time.s_Time);
            foreach (var d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsDead(obj)) return;
            if (obj is GameObject go) { DestroyTree(go); go.transform.SetParentRaw(null); s_Roots.Remove(go.transform); return; }
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead."); return; }
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                c.m_GameObject.m_Components.Remove(c);
            }
            obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
            foreach (Transform t in go.transform.m_Children.ToArray()) DestroyTree(t.m_GameObject);
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void DestroyBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            Sleep(mb, true);
            if (mb.m_Awoken) Call(mb, "OnDestroy");
            mb.m_Destroyed = true;
            s_Behaviours.Remove(mb);
            s_Invokes.RemoveAll(i => i.Owner == mb);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy || owner.m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines) if (c.m_Owner == owner && match(c)) c.m_Done = true;
        }

        // Runs the coroutine until its next wait (a nested IEnumerator runs at once, as in Unity).
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.m_Done = true; return; }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count > 0) continue;
                    co.m_Done = true;
                    foreach (Coroutine w in s_Coroutines.ToArray())   // a coroutine that waits for this one goes on at once
                        if (!w.m_Done && w.m_Object == co) Step(w);
                    return;
                }
                object y = top.Current;
                co.m_Stamp = s_Stamp;
                co.m_Frame = Time.frameCount;
                co.m_Object = y;
                if (y == null) co.m_Wait = Coroutine.Wait.Frame;
                else if (y is WaitForSeconds ws) { co.m_Wait = Coroutine.Wait.Seconds; co.m_Until = Time.s_Time + ws.m_Seconds; }
                else if (y is WaitForEndOfFrame) co.m_Wait = Coroutine.Wait.EndOfFrame;
                else if (y is WaitForFixedUpdate) co.m_Wait = Coroutine.Wait.FixedUpdate;
                else if (y is CustomYieldInstruction cy) { if (!cy.keepWaiting) continue; co.m_Wait = Coroutine.Wait.Condition; }
                else if (y is Coroutine other) { if (other.m_Done) continue; co.m_Wait = Coroutine.Wait.Condition; }
                else if (y is AsyncOperation op) { if (op.isDone) continue; co.m_Wait = Coroutine.Wait.Condition; }
                else if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                else co.m_Wait = Coroutine.Wait.Frame;
                return;
            }
        }

        static void ResumeCoroutines(Coroutine.Wait phase)
        {
            int stamp = ++s_Stamp;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Stamp >= stamp) continue;
                bool ready;
                switch (co.m_Wait)
                {
                    case Coroutine.Wait.Frame: ready = phase == Coroutine.Wait.Frame && co.m_Frame < Time.frameCount; break;
                    case Coroutine.Wait.Seconds: ready = phase == Coroutine.Wait.Frame && co.m_Frame < Time.frameCount && Time.s_Time >= co.m_Until; break;
                    case Coroutine.Wait.Condition: ready = phase == Coroutine.Wait.Frame && co.ConditionMet(); break;
                    default: ready = co.m_Wait == phase; break;
                }
                if (ready) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- Invoke / InvokeRepeating ----
        internal sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due, Repeat;
            public int Stamp;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.s_Time + delay, Repeat = repeat, Stamp = s_Stamp });
        }

        static void RunInvokes()
        {
            int stamp = ++s_Stamp;
            foreach (InvokeEntry i in s_Invokes.ToArray())
            {
                if (i.Stamp >= stamp || i.Due > Time.s_Time || !s_Invokes.Contains(i)) continue;
                if (i.Repeat > 0f) i.Due += i.Repeat; else s_Invokes.Remove(i);
                if (i.Owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
                if (FindMessage(i.Owner.GetType(), i.Method, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
                else Call(i.Owner, i.Method);
            }
        }
    }

    public static class Time
    {
        internal static float s_Time, s_UnscaledTime, s_DeltaTime, s_FixedTime;
        internal static bool s_InFixed;

        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_DeltaTime = dt * timeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += dt;
        }

        internal static void ResetState()
        {
            s_Time = s_UnscaledTime = s_DeltaTime = s_FixedTime = 0f;
            s_InFixed = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Condition }
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal object m_Object;
        internal float m_Until;
        internal int m_Frame, m_Stamp;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            m_Owner = owner; m_Root = root; m_MethodName = methodName;
            m_Stack.Push(root);
        }

        internal bool ConditionMet()
        {
            if (m_Object is CustomYieldInstruction c) return !c.keepWaiting;
            if (m_Object is Coroutine o) return o.m_Done;
            if (m_Object is AsyncOperation a) return a.isDone;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Until;
        public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_AllowSceneActivation = true;
        internal Action m_OnActivate;   // set for a scene load: run when the operation completes

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get { return m_AllowSceneActivation; } set { m_AllowSceneActivation = value; } }
    }
}
