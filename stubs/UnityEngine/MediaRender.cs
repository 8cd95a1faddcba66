// Stand-in for Unity's rendering types (not the real library): cameras, renderers with per-renderer material copies, textures with pixels, sprites, gizmo records, cursor and terrain data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
        static Cursor() => Host.Resetting += () => { lockState = CursorLockMode.None; visible = true; };
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 unless assigned, unlike Unity, where these read the real window
        /// size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// These six names are fixed here, whereas Unity lists the quality levels set up in the
        /// project.
        /// </summary>
        public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 5;
        static QualitySettings() => Host.Resetting += () => level = 5;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, names.Length - 1);
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static readonly List<(string Shape, Vector3 A, Vector3 B, Color Color, Matrix4x4 Matrix)> Drawn = new List<(string, Vector3, Vector3, Color, Matrix4x4)>();
        static Gizmos() => Host.Resetting += () => { Drawn.Clear(); color = Color.white; matrix = Matrix4x4.identity; };
        /// <summary>
        /// Nothing is drawn: each call is only appended to Drawn with the current colour and
        /// matrix.
        /// </summary>
        public static void DrawRay(Vector3 from, Vector3 direction) => Drawn.Add(("Ray", from, direction, color, matrix));
        public static void DrawCube(Vector3 center, Vector3 size) => Drawn.Add(("Cube", center, size, color, matrix));
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                // When no camera is tagged MainCamera, this falls back to the first enabled,
                // active camera, while Unity returns null.
                return first;
            }
        }

        Vector3 Local(float vx, float vy)
        {
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((vx * 2 - 1) * t * Screen.width / Screen.height, (vy * 2 - 1) * t, 1);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) => transform.position + transform.rotation * (Local(p.x, p.y) * p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, transform.rotation * Local(p.x / Screen.width, p.y / Screen.height));
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader, never null, while Unity returns null for a name it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        bool own;

        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set { mats = (Material[])value.Clone(); own = false; } }
        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; own = false; }
        }
        // Reading material(s) gives this renderer its own copies once, as Unity does.
        public Material[] materials
        {
            get
            {
                if (!own) { mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }); own = true; }
                return (Material[])mats.Clone();
            }
            set => sharedMaterials = value;
        }
        public Material material { get => mats.Length > 0 ? materials[0] : null; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public Color32[] GetPixels32() => Array.ConvertAll(pixels, c => (Color32)c);
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public static Terrain activeTerrain
        {
            get { foreach (var t in FindObjectsOfType<Terrain>()) if (t.enabled && t.gameObject.activeInHierarchy) return t; return null; }
        }
    }

    public class TerrainData : Object
    {
        public Vector3 size = new Vector3(1000, 600, 1000);
        public int alphamapResolution = 16;
        float[,,] maps;
        public int alphamapWidth => alphamapResolution;
        public int alphamapHeight => alphamapResolution;

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            int layers = maps == null ? 0 : maps.GetLength(2);
            var r = new float[height, width, layers];
            for (int j = 0; j < height; j++) for (int i = 0; i < width; i++) for (int l = 0; l < layers; l++) r[j, i, l] = maps[y + j, x + i, l];
            return r;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            if (maps == null || maps.GetLength(0) != alphamapResolution || maps.GetLength(2) != map.GetLength(2))
                maps = new float[alphamapResolution, alphamapResolution, map.GetLength(2)];
            for (int j = 0; j < map.GetLength(0); j++) for (int i = 0; i < map.GetLength(1); i++) for (int l = 0; l < map.GetLength(2); l++) maps[y + j, x + i, l] = map[j, i, l];
        }
    }
}
