// Stand-in for Unity's player loop, Time, coroutines and WaitForSeconds. EngineHost is the driver
// that the start program (and tests) call: it registers scenes and prefabs, loads the first scene and
// runs frames: Start, FixedUpdate and the physics step, Update, coroutines, LateUpdate, destroys, then
// pending scene loads.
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
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void RegisterPrefab(string path, Action<GameObject> build) { s_PrefabBuilders[path] = build; s_Prefabs.Remove(path); }
        public static void LoadFirstScene(string name) { SceneManager.BuildScene(name); }
        public static bool QuitRequested { get; internal set; }
        public static float FrameDeltaTime { get; set; } = 1f / 60f;
        public static List<Exception> Exceptions { get; } = new List<Exception>();
        public static void PressKey(KeyCode key) { Input.s_Pending.Add(key); }
        public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }        // held from the next frame until released
        public static void SetMousePosition(Vector3 screenPixels) { Input.s_MousePosition = screenPixels; }
        // Pads: connecting takes the first free slot (returned; the pad's buttons are the key codes
        // Joystick<slot+1>Button<n>); each stick is as pushed, right and up positive, from -1 to 1:
        // the first moves, the second aims.
        public static int ConnectPad(string name) { return Input.ConnectPad(name); }
        public static void DisconnectPad(int slot) { Input.DisconnectPad(slot); }
        public static void SetPadStick(int slot, float x, float y) { Input.s_Sticks[slot] = new Vector2(x, y); }
        public static void SetPadStick2(int slot, float x, float y) { Input.s_Sticks2[slot] = new Vector2(x, y); }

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
                Physics2D.Step(Time.fixedDeltaTime);
                Time.s_InFixed = false;
            }
            Broadcast("Update");
            ResumeCoroutines();
            Broadcast("LateUpdate");
            ProcessDestroys();
            SceneManager.ApplyPending();
        }

        public static void Reset()
        {
            foreach (Transform t in s_Roots.ToArray()) if (!t.m_Destroyed) DestroyNow(t.m_GameObject);
            foreach (GameObject go in s_Prefabs.Values) go.m_Destroyed = true;
            s_Objects.Clear(); s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Destroys.Clear();
            s_Scenes.Clear(); s_Prefabs.Clear(); s_PrefabBuilders.Clear();
            s_Deferred = null; s_BuildingPrefab = false;
            SceneManager.ResetState();
            Resources.ResetState();
            Time.ResetState(); Input.ResetState(); Physics2D.ResetState();
            Screen.SetResolution(1280, 720, false);
            QuitRequested = false;
            Exceptions.Clear();
        }

        // ---- world state ----
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();      // live scene objects, creation order
        internal static readonly List<Transform> s_Roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Action<GameObject>> s_PrefabBuilders = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static List<GameObject> s_Deferred;     // objects created while a scene builds: messages wait until it ends
        static bool s_BuildingPrefab;

        internal static bool IsLive(GameObject go) { return !go.m_IsAsset && !go.m_Destroyed && s_Deferred == null; }

        internal static void RegisterObject(GameObject go)
        {
            if (s_BuildingPrefab) { go.m_IsAsset = true; return; }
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

        // An instance method of that name, public or not, anywhere in the class chain: parameterless, or
        // for a message with an argument (OnTriggerEnter2D(Collider2D)) taking it, as Unity lets it leave out.
        static MethodInfo FindMessage(Type type, string name, bool withArg)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_MessageCache.TryGetValue(type, out byName)) s_MessageCache[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= (withArg ? 1 : 0) && !m.IsGenericMethodDefinition) { found = m; break; }
            byName[name] = found;
            return found;
        }

        // Calls a message on a behaviour; an exception is printed and collected, and the loop goes on.
        static void Call(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMessage(mb.GetType(), message, arg != null);
            if (m == null) return;
            try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null); }
            catch (Exception e) { Report(e); }
        }

        // A physics message to every behaviour of the object, disabled ones too, as Unity sends them.
        internal static void SendPhysics(GameObject go, string message, object arg)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Call(mb, message, arg);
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
            if (stopCoroutines) foreach (Coroutine c in s_Coroutines) if (c.m_Owner == mb) c.m_Done = true;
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
            if (obj is Transform) { Debug.LogError("Destroy: the Transform of '" + obj.name + "' goes only with its GameObject."); return; }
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
        }

        // ---- coroutines ----
        // A coroutine runs to its first yield at once; then a WaitForSeconds holds it until that much game time
        // has passed (and at least one frame), anything else for one frame. It is resumed after Update.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy || owner.m_Destroyed)
            {
                Debug.LogError("StartCoroutine: '" + owner.name + "' is inactive or destroyed, so the coroutine does not start.");
                return null;
            }
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; return; }
            bool moved;
            try { moved = co.m_Routine.MoveNext(); }
            catch (Exception e) { Report(e); co.m_Done = true; return; }
            if (!moved) { co.m_Done = true; return; }
            WaitForSeconds ws = co.m_Routine.Current as WaitForSeconds;
            co.m_Frame = Time.frameCount;
            co.m_Until = ws != null ? Time.s_Time + ws.m_Seconds : float.NegativeInfinity;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && co.m_Frame < Time.frameCount && Time.s_Time >= co.m_Until) Step(co);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }
    }

    public static class Time
    {
        internal static float s_Time, s_UnscaledTime, s_DeltaTime, s_FixedTime;
        internal static bool s_InFixed;

        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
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

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_Frame;       // frame of the last step: the next is in a later frame
        internal float m_Until;     // game time the current wait ends

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
