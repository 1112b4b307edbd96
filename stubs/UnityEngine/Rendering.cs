// Stand-in for the game engine (UnityEngine): cameras, renderers, materials, sprites, particles
// and resources. Renderers keep what is set and draw nothing; the orthographic camera maps screen
// and world points for real; Resources reads text assets and gives blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public float orthographicSize = 5f;
        public bool orthographic = true;

        public Camera() { s_Cameras.Add(this); }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c.m_Destroyed);
                foreach (var c in s_Cameras)
                    if (c.gameObject != null && c.tag == "MainCamera" && c.isActiveAndEnabled) return c;
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Ignores the camera's rotation and the orthographic flag and always maps as an unrotated
        /// orthographic view, while Unity also handles rotated and perspective cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(
                p.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                p.y + (position.y / Screen.height * 2f - 1f) * orthographicSize,
                p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(
                ((position.x - p.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                ((position.y - p.y) / orthographicSize + 1f) / 2f * Screen.height,
                position.z - p.z);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name, whereas Unity returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;

        public Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; }
        /// <summary>
        /// Copies only the shader, color and name, not the values set with SetColor or SetFloat,
        /// unlike Unity, which copies every property.
        /// </summary>
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }

        public void SetColor(string name, Color value) { m_Values[name] = value; if (name == "_Color") color = value; }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return m_Values.TryGetValue(name, out var v) && v is float f ? f : 0f; }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
    }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        public bool enabled = true;
        public int sortingOrder;

        /// <summary>The renderer's own material; a blank one when none was set.</summary>
        public Material material
        {
            get { if (m_Material == null) m_Material = new Material((Shader)null); return m_Material; }
            set { m_Material = value; }
        }
        /// <summary>
        /// Here material and sharedMaterial are the same object, so a change through either reaches
        /// both; Unity's material getter gives the renderer its own copy of the shared material.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { m_Material = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 1f;
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration { get; set; }
            public bool loop { get; set; }
            public float startDelayMultiplier { get; set; }
            public float startLifetimeMultiplier { get; set; }
        }

        public struct EmissionModule
        {
            public bool enabled { get; set; }
            public float rateOverDistanceMultiplier { get; set; }
        }

        /// <summary>
        /// Each read builds a fresh struct, so values set on it are lost; in Unity the module
        /// writes through to the particle system.
        /// </summary>
        public MainModule main { get { return new MainModule { duration = 1f }; } }
        public EmissionModule emission { get { return new EmissionModule { enabled = true }; } }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public static class Resources
    {
        /// <summary>The folder assets are read from: beside the running program.</summary>
        public static string root = AppContext.BaseDirectory;

        static readonly string[] s_TextExtensions = { ".txt", ".bytes", ".json" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// A text asset is read from its file; every other asset (prefab, sprite, material, clip,
        /// skeleton data) is art or scene data that is not here, so a blank placeholder stands in.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in s_TextExtensions)
                {
                    var file = Path.Combine(root, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            return Placeholder.Asset(path, type);
        }
    }
}
