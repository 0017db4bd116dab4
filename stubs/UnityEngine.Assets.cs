// Stand-in for Unity's loaded assets (AssetBundle and its async request, TextAsset, TextMesh, WWW): bundles open
// only from data that exists and hand out blank placeholders (art types, TextAsset); WWW's bytes are the real
// file contents.
using System;
using System.IO;

namespace UnityEngine
{
    // Only ever a blank placeholder here (a bundle's data is not), so it holds no text and no bytes.
    public class TextAsset : Object
    {
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; }
    }

    // An opened bundle. Its contents are not known here: art types come back as blank placeholders named as asked,
    // prefabs and components (which a placeholder cannot stand for) as null.
    public class AssetBundle : Object
    {
        private bool mUnloaded;

        private AssetBundle() { }

        // As in Unity, a file that does not exist gives null.
        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
            return new AssetBundle { name = Path.GetFileName(path) };
        }

        // No data gives null, as Unity does for data it cannot read.
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length == 0) return null;
            return new AssetBundle();
        }

        // Loading finishes at once.
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(LoadFromMemory(binary));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            if (mUnloaded) return null;
            Type t = typeof(T);
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t.IsAbstract) return null;
            if (t.GetConstructor(Type.EmptyTypes) == null) return null;
            T asset = (T)Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects) { mUnloaded = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; isDone = true; progress = 1f; }
        public AssetBundle assetBundle { get; private set; }
    }

    // Reads a file:// URL or a plain path from disk at once; a missing file gives no bytes.
    public class WWW
    {
        private readonly byte[] mBytes;

        public WWW(string url)
        {
            string path = url ?? "";
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(7);
                // "file:///C:/x" names C:/x on Windows and /C:/x elsewhere; keep the leading slash only where it
                // does not precede a drive letter.
                if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            }
            path = Uri.UnescapeDataString(path);
            mBytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        public byte[] bytes { get { return mBytes; } }
    }
}
