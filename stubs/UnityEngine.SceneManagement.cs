// Stand-in for Unity's scene management (UnityEngine.SceneManagement): scenes are built by the
// builders the start registers with EngineHost.RegisterScene; a load applies at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal const int DontDestroyHandle = -1;
        internal int handle;
        string m_Name;
        int m_BuildIndex;

        internal Scene(int handle, string name, int buildIndex) { this.handle = handle; m_Name = name; m_BuildIndex = buildIndex; }

        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_BuildIndex; } }
    }

    public static class SceneManager
    {
        internal static Scene s_Active = new Scene(0, "", -1);
        static int s_NextHandle;
        static readonly List<string> s_PendingLoads = new List<string>();
        static readonly List<KeyValuePair<AsyncOperation, int>> s_PendingAsync = new List<KeyValuePair<AsyncOperation, int>>();

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string sceneName)
        {
            string found = Find(sceneName);
            if (found != null) s_PendingLoads.Add(found);
        }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            string found = Find(sceneName);
            if (found == null) return null;
            var op = new AsyncOperation();
            op.m_OnActivate = () => BuildScene(found);
            s_PendingAsync.Add(new KeyValuePair<AsyncOperation, int>(op, Time.frameCount));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }

        static string NameOf(int index)
        {
            return index >= 0 && index < EngineHost.s_SceneOrder.Count ? EngineHost.s_SceneOrder[index] : "#" + index;
        }

        // "Scenes/sceneX" and "sceneX" name the same scene.
        static string Find(string sceneName)
        {
            if (sceneName != null)
            {
                if (EngineHost.s_Scenes.ContainsKey(sceneName)) return sceneName;
                foreach (string n in EngineHost.s_SceneOrder)
                    if (LastSegment(n) == LastSegment(sceneName)) return n;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return null;
        }
        static string LastSegment(string s) { return s.Substring(s.LastIndexOf('/') + 1); }

        // End of frame: finished async loads (progress 0.9 one frame after the request, then done
        // when activation is allowed), then plain loads in the order they were asked.
        internal static void ApplyPending()
        {
            foreach (var p in s_PendingAsync.ToArray())
            {
                AsyncOperation op = p.Key;
                bool ready = p.Value < Time.frameCount;
                op.progress = 0.9f;
                if (!ready || !op.allowSceneActivation) continue;
                s_PendingAsync.Remove(p);
                op.m_OnActivate();
                op.progress = 1f;
                op.isDone = true;
            }
            string[] loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            foreach (string name in loads) BuildScene(name);
        }

        // Single mode: every object not kept by DontDestroyOnLoad goes, then the new scene is built.
        internal static void BuildScene(string sceneName)
        {
            string found = Find(sceneName);
            if (found == null) return;
            foreach (Transform t in EngineHost.s_Roots.ToArray())
                if (!t.m_Destroyed && t.m_GameObject.m_Scene != Scene.DontDestroyHandle) EngineHost.DestroyNow(t.m_GameObject);
            s_Active = new Scene(++s_NextHandle, LastSegment(found), EngineHost.s_SceneOrder.IndexOf(found));
            EngineHost.BuildDeferred(EngineHost.s_Scenes[found]);
        }

        internal static void ResetState()
        {
            s_Active = new Scene(0, "", -1);
            s_PendingLoads.Clear();
            s_PendingAsync.Clear();
        }
    }
}
