// Stands in for Unity (UnityEngine): camera, colliders and raycasts, renderers, audio, canvas groups,
// Resources and PlayerPrefs. Plain stand-in code written from the scripts' calls; no engine is rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>A perspective camera looking along its transform's forward axis; fieldOfView is vertical.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null) return c;
                }
                return null;
            }
        }

        float HalfHeight { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        Vector3 Direction(Vector3 screen)
        {
            return transform.rotation * new Vector3((screen.x / Screen.width * 2 - 1) * HalfHeight * Aspect, (screen.y / Screen.height * 2 - 1) * HalfHeight, 1);
        }

        /// <summary>screen.z is the depth along the camera's forward axis.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + Direction(screen) * screen.z; }
        public Ray ScreenPointToRay(Vector3 screen) { return new Ray(transform.position, Direction(screen)); }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = transform.rotation.Inverse() * (world - transform.position);
            return new Vector3((local.x / local.z / (HalfHeight * Aspect) + 1) / 2 * Screen.width, (local.y / local.z / HalfHeight + 1) / 2 * Screen.height, local.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return EngineLoop.Raycast(ray, out hitInfo, maxDistance);
        }
    }

    /// <summary>Every collider is a sphere at its transform: radius times the largest scale.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
        internal Vector3 Center { get { return go.tf.position; } }
        internal float WorldRadius
        {
            get { Vector3 s = go.tf.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class SphereCollider : Collider { }

    public class CapsuleCollider : Collider { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    /// <summary>No sound device: an audio source only keeps its play state.</summary>
    public class AudioSource : Behaviour
    {
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object { }

    /// <summary>Text and sprites come from the Resources folder beside the build; GameObject assets are registered by the host.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        public static void Register(string path, GameObject asset) { assets[path] = asset; }
        internal static void Clear() { assets.Clear(); }

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out GameObject asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".txt")) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            if (File.Exists(file + ".png")) return new Sprite { name = Path.GetFileName(path) };
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    /// <summary>Kept in a file: PLAYERPREFS_PATH, else PlayerPrefs.json beside the build; setting path reloads.</summary>
    public static class PlayerPrefs
    {
        static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> data;

        public static string path { get { return file; } set { file = value; data = null; } }

        static Dictionary<string, string> Data
        {
            get { return data ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>(); }
        }

        static void Set(string key, string value)
        {
            Data[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(Data, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.TryGetValue(key, out string v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, "i:" + value); }
        public static string GetString(string key, string defaultValue = "")
        {
            return Data.TryGetValue(key, out string v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
    }
}
