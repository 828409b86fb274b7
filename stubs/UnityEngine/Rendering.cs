// Stand-in for the engine's rendering types: renderers, materials, textures, sprites, cameras,
// lights, render settings, particle systems. They keep their values and draw nothing.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace UnityEngine
{
    // As in the engine, reading material(s) gives this renderer its own copies of the shared materials
    // first; a copy made by Instantiate shares them until it does the same.
    public class Renderer : Component
    {
        static readonly ConditionalWeakTable<Renderer, object> owning = new ConditionalWeakTable<Renderer, object>();
        Material[] mats = { new Material() };
        public bool enabled { get; set; } = true;
        Material[] Own()
        {
            if (!owning.TryGetValue(this, out _)) { mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m)); owning.AddOrUpdate(this, null); }
            return mats;
        }
        public Material material { get => Own().Length > 0 ? mats[0] : null; set { Own(); if (mats.Length > 0) mats[0] = value; else mats = new[] { value }; } }
        public Material[] materials { get => (Material[])Own().Clone(); set { owning.AddOrUpdate(this, null); mats = (Material[])value.Clone(); } }
    }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth = 1, endWidth = 1;
        public void SetVertexCount(int count) { Array.Resize(ref points, count); }
        public void SetPositions(Vector3[] p) { for (int i = 0; i < p.Length && i < points.Length; i++) points[i] = p[i]; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Shader : Object { }
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader = new Shader { name = "" };
        public Material() { }
        public Material(Material source)
        {
            name = source.name; shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets); keywords = new HashSet<string>(source.keywords);
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public void SetColor(string name, Color c) { colors[name] = c; }
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetFloat(string name, float v) { floats[name] = v; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public void SetTextureOffset(string name, Vector2 v) { offsets[name] = v; }
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
        public void EnableKeyword(string k) { keywords.Add(k); }
    }

    public class Texture : Object { public int width, height; }
    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture() { }
        public RenderTexture(int w, int h, int depth) { width = w; height = h; this.depth = depth; }
        public void DiscardContents() { }
    }
    public class Sprite : Object { public Rect rect; }

    // A perspective camera: the viewport/screen conversions are plain projection math.
    public class Camera : Behaviour
    {
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.tag == "MainCamera");
        public RenderTexture targetTexture { get; set; }
        public float fieldOfView { get; set; } = 60;
        /// <summary>
        /// Always the whole screen or target texture, as there is no viewport rect, which Unity's
        /// pixelWidth and pixelHeight take into account.
        /// </summary>
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        /// <summary>
        /// Read-only, always the pixel ratio, while in Unity code can also set an aspect that
        /// overrides it.
        /// </summary>
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1;
        /// <summary>
        /// There is no orthographic mode, so every conversion below projects through this
        /// perspective half-angle, unlike Unity's orthographic cameras.
        /// </summary>
        float TanHalf => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = TanHalf * l.z;
            return h == 0 ? new Vector3(0.5f, 0.5f, l.z) : new Vector3(0.5f + l.x / (h * aspect) / 2, 0.5f + l.y / h / 2, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = TanHalf * v.z;
            return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * h * aspect, (v.y * 2 - 1) * h, v.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            float t = TanHalf;
            Vector3 d = new Vector3((s.x / pixelWidth * 2 - 1) * t * aspect, (s.y / pixelHeight * 2 - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    /// <summary>
    /// Empty body, while Unity refreshes realtime global illumination from the renderer's
    /// materials; nothing is lit here.
    /// </summary>
    public static class DynamicGI { public static void UpdateMaterials(Renderer renderer) { } }

    public class Light : Behaviour { public float intensity = 1; }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Rendering.AmbientMode ambientMode;
        public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor, fogColor;
        public static float ambientIntensity = 1, fogStartDistance, fogEndDistance = 300, fogDensity = 0.01f;
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
    }
    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public class ParticleSystem : Component
    {
        internal MinMaxCurve velY, size = new MinMaxCurve(1);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule { ps = this };
        public SizeOverLifetimeModule sizeOverLifetime => new SizeOverLifetimeModule { ps = this };
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float c) { constantMin = constantMax = c; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
        }
        public struct VelocityOverLifetimeModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve y { get => ps.velY; set => ps.velY = value; }
        }
        public struct SizeOverLifetimeModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve size { get => ps.size; set => ps.size = value; }
        }
    }
}
namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}
