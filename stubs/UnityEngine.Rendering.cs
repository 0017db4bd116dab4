// Stand-in for Unity's rendering components and assets (Renderer kinds, Sprite, textures, Material, Camera,
// Graphics, Gizmos, SortingLayer, SpriteMask, UnityEngine.Rendering.SortingGroup/SplashScreen): keeps the state
// callers set and does the plain maths callers read back; draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Holds the state that callers set on renderers, sprites, textures, cameras and sorting
    /// settings, and works out sprite bounds, pixel blocks, PNG bytes and orthographic
    /// screen-to-world positions from it; nothing is drawn.
    /// </summary>
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1 }
    public enum TextureFormat { ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0 }   // the format a RenderTexture holds unless made with another

    // Sorting layers are named in the project settings; here each new name gets the next id, "Default" is 0.
    public struct SortingLayer
    {
        private static readonly Dictionary<string, int> sIds = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToID(string name)
        {
            if (name == null) return 0;
            int id;
            if (!sIds.TryGetValue(name, out id)) { id = sIds.Count; sIds[name] = id; }
            return id;
        }
    }

    public class Renderer : Component
    {
        private bool mEnabled = true;
        private Material mShared;
        private Material mOwn;

        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }

        // The material asset is a blank placeholder; reading material gives this renderer its own copy, as in Unity.
        public Material sharedMaterial
        {
            get { if (mShared == null) mShared = new Material(); return mShared; }
        }
        public Material material
        {
            get { if (mOwn == null) { mOwn = new Material { name = sharedMaterial.name }; mShared = mOwn; } return mOwn; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component { }

    public class TrailRenderer : Renderer
    {
        public TrailRenderer() { time = 5f; widthMultiplier = 1f; }
        public float time { get; set; }
        public float widthMultiplier { get; set; }
        /// <summary>
        /// Clear does nothing here, since this stub keeps no trail points; Unity removes the points
        /// the trail has laid down.
        /// </summary>
        public void Clear() { }
    }

    public class SpriteRenderer : Renderer
    {
        public SpriteRenderer() { color = new Color(1f, 1f, 1f, 1f); }
        public Sprite sprite { get; set; }
        public Color color { get; set; }
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        // The sprite's local bounds scaled by the transform's lossy scale and moved to its position (no rotation).
        public Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                Vector3 c = b.center;
                Vector3 size = b.size;
                Vector3 p = transform.position;
                return new Bounds(new Vector3(p.x + c.x * s.x, p.y + c.y * s.y, p.z + c.z * s.z),
                    new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public class SpriteMask : Renderer { }

    public class Texture : Object
    {
        public Texture() { }
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color[] mPixels;

        public Texture2D() : this(1, 1, TextureFormat.ARGB32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            mPixels = new Color[Math.Max(0, width * height)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            mPixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return new Color(0f, 0f, 0f, 0f);
            x = Math.Min(Math.Max(x, 0), width - 1);
            y = Math.Min(Math.Max(y, 0), height - 1);
            return mPixels[y * width + x];
        }

        // Block of pixels, row by row from the bottom-left corner.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture2D.GetPixels: block is outside the texture");
            Color[] ret = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(mPixels, (y + j) * width + x, ret, j * blockWidth, blockWidth);
            return ret;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Texture2D.SetPixels: too few colors for the block");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        /// <summary>
        /// Apply does nothing here, because the pixels exist only in this array; in Unity it
        /// uploads the changed pixels to the texture's GPU copy.
        /// </summary>
        public void Apply() { }

        // 8-bit RGBA PNG of the pixels (top row first, as PNG stores it).
        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[height * (1 + width * 4)];
            int k = 0;
            for (int row = height - 1; row >= 0; row--)
            {
                raw[k++] = 0;
                for (int i = 0; i < width; i++)
                {
                    Color c = mPixels[row * width + i];
                    raw[k++] = ToByte(c.r); raw[k++] = ToByte(c.g); raw[k++] = ToByte(c.b); raw[k++] = ToByte(c.a);
                }
            }
            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                byte[] ihdr = new byte[13];
                WriteBE(ihdr, 0, (uint)width); WriteBE(ihdr, 4, (uint)height);
                ihdr[8] = 8; ihdr[9] = 6;
                WriteChunk(png, "IHDR", ihdr);
                using (MemoryStream z = new MemoryStream())
                {
                    using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
                    WriteChunk(png, "IDAT", z.ToArray());
                }
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static byte ToByte(float f) { return (byte)Math.Round(Math.Min(Math.Max(f, 0f), 1f) * 255f); }

        private static void WriteBE(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteBE(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            for (int i = 0; i < data.Length; i++) crc = Crc(crc, data[i]);
            byte[] tail = new byte[4];
            WriteBE(tail, 0, crc ^ 0xFFFFFFFFu);
            s.Write(tail, 0, 4);
        }

        private static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture() { }
        public RenderTextureFormat format { get; private set; }

        /// <summary>
        /// Each call makes a new texture and ignores depthBuffer, and ReleaseTemporary below does
        /// nothing; Unity hands out temporary textures from a pool and takes them back on release.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            RenderTexture r = new RenderTexture();
            r.width = width; r.height = height; r.format = format;
            return r;
        }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    // A sprite: a rectangle of a texture with a pivot (in pixels from the rectangle's corner); bounds are in world
    // units, pixels / pixelsPerUnit. The blank placeholder is one pixel, centred.
    public class Sprite : Object
    {
        private Rect mRect = new Rect(0f, 0f, 1f, 1f);
        private Vector2 mPivot = new Vector2(0.5f, 0.5f);
        private const float mPixelsPerUnit = 100f;

        public Sprite() { texture = new Texture2D(); }

        public Texture2D texture { get; private set; }
        public Rect textureRect { get { return mRect; } }

        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(mRect.width / mPixelsPerUnit, mRect.height / mPixelsPerUnit, 0f);
                Vector3 center = new Vector3((mRect.width * 0.5f - mPivot.x) / mPixelsPerUnit, (mRect.height * 0.5f - mPivot.y) / mPixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        // The pivot argument is relative to the rectangle (0.5,0.5 = centre), as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.mRect = rect;
            s.mPivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            return s;
        }
    }

    // A material. Nothing here reads a material's values back (nothing is drawn), so they are not kept.
    public class Material : Object
    {
        public void SetFloat(string name, float value) { }
        public void SetColor(string name, Color value) { }
    }

    // An orthographic 2D camera: screen <-> world maths around the camera's position.
    public class Camera : Behaviour
    {
        public Camera() { orthographicSize = 5f; backgroundColor = new Color(0f, 0f, 0f, 1f); }

        public float orthographicSize { get; set; }
        public Color backgroundColor { get; set; }
        public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3(Screen.width > 0 ? p.x / Screen.width : 0f, Screen.height > 0 ? p.y / Screen.height : 0f, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float vx = (w.x - c.x) / (2f * orthographicSize * aspect) + 0.5f;
            float vy = (w.y - c.y) / (2f * orthographicSize) + 0.5f;
            return new Vector3(vx * Screen.width, vy * Screen.height, w.z - c.z);
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both Blit overloads do nothing, so the destination stays as it was; Unity draws the
        /// source into it, through the material when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// These draw calls do nothing here; in Unity they draw wire shapes in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
    }

    public static class SplashScreen
    {
        /// <summary>
        /// This is always true in this stub; Unity gives false while the splash screen is still
        /// showing.
        /// </summary>
        public static bool isFinished { get { return true; } }
    }
}
