// Stand-in for Unity's scene management (UnityEngine.SceneManagement): scenes are built by the
// builders the start registers with EngineHost.RegisterScene; a load applies at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<string> s_PendingLoads = new List<string>();
        static readonly List<(AsyncOperation op, int frame, string scene)> s_PendingAsync = new List<(AsyncOperation op, int frame, string scene)>();

        public static void LoadScene(string sceneName)
        {
            string found = Find(sceneName);
            if (found != null) s_PendingLoads.Add(found);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            string found = Find(sceneName);
            if (found == null) return null;
            var op = new AsyncOperation();
            s_PendingAsync.Add((op, Time.frameCount, found));
            return op;
        }

        // "Scenes/sceneX" and "sceneX" name the same scene.
        static string Find(string sceneName)
        {
            if (sceneName != null)
            {
                if (EngineHost.s_Scenes.ContainsKey(sceneName)) return sceneName;
                foreach (string n in EngineHost.s_Scenes.Keys)
                    if (LastSegment(n) == LastSegment(sceneName)) return n;
            }
            Debug.LogError("SceneManager: no scene named '" + sceneName + "' is registered.");
            return null;
        }
        static string LastSegment(string s) { return s.Substring(s.LastIndexOf('/') + 1); }

        // End of frame: finished async loads (progress 0.9 one frame after the request, then done
        // when activation is allowed), then plain loads in the order they were asked.
        internal static void ApplyPending()
        {
            foreach (var p in s_PendingAsync.ToArray())
            {
                p.op.progress = 0.9f;
                if (p.frame >= Time.frameCount || !p.op.allowSceneActivation) continue;
                s_PendingAsync.Remove(p);
                BuildScene(p.scene);
                p.op.progress = 1f;
                p.op.isDone = true;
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
                if (!t.m_Destroyed && !t.m_GameObject.m_DontDestroy) EngineHost.DestroyNow(t.m_GameObject);
            EngineHost.BuildDeferred(EngineHost.s_Scenes[found]);
        }

        internal static void ResetState()
        {
            s_PendingLoads.Clear();
            s_PendingAsync.Clear();
        }
    }
}
