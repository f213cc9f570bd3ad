// Stand-in for the Unity engine (not part of this project): value types, assets, plain components,
// static services (time, screen, logging, PlayerPrefs in a JSON file, Resources beside the program)
// and the WWW download that hands on to HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static float Distance(Vector2 a, Vector2 b) { return Vector3.Distance(a, b); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
        public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
    }

    /// <summary>A rotation kept as Euler angles in degrees, each in [0, 360).</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return default; } }
        public static Quaternion Euler(Vector3 e) { return new Quaternion { eulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)) }; }
        static float Wrap(float a) { return (a % 360 + 360) % 360; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>An int from min up to, but not including, max.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Time
    {
        /// <summary>
        /// Plain static fields that outside code sets in this stub, unlike Unity, where deltaTime
        /// and time are read-only values the engine advances each frame.
        /// </summary>
        public static float deltaTime;
        public static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, unlike Unity, where width and height give the
        /// current screen size in pixels.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { WindowsEditor, Android }

    public static class Application
    {
        /// <summary>The folder named by PERSISTENT_DATA_PATH, else ./persistent.</summary>
        public static string persistentDataPath { get { return Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "persistent"); } }
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the program is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// A fixed string in this stub, unlike Unity, which returns the version set in the
        /// project's player settings.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            if (unityLogger.logEnabled) Console.Error.WriteLine(message);
        }
    }

    /// <summary>Preferences kept in playerprefs.json in the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> data;
        static string file;

        static Dictionary<string, JToken> Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (data == null || file != path)
                {
                    file = path;
                    data = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) : new Dictionary<string, JToken>();
                }
                return data;
            }
        }

        static void Set(string key, JToken value)
        {
            Data[key] = value;
            // Each change rewrites the whole file at once here, unlike Unity, which writes
            // preferences to disk on quit or on an explicit PlayerPrefs.Save.
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(data));
        }

        static JToken Get(string key, JTokenType type)
        {
            return Data.TryGetValue(key, out JToken v) && v.Type == type ? v : null;
        }

        public static string GetString(string key, string defaultValue = "") { return (string)Get(key, JTokenType.String) ?? defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return (int?)Get(key, JTokenType.Integer) ?? defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return (float?)Get(key, JTokenType.Float) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, (double)value); }

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() { return text; }
    }

    /// <summary>Loads text files from the Resources folder beside the program; the extension is left out of the path.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*") : new string[0];
            // Takes the first file matching any extension and always returns it as a TextAsset
            // read as text, unlike Unity, which loads the asset as its own kind.
            return found.Length == 0 ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(found[0]) };
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
    }

    public class Material : Object
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetInt(string name, int value) { values[name] = value; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing here ever sets isPlaying back to false, unlike Unity, where it turns false once
        /// the clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    /// <summary>A particle effect that is alive for its duration after it is first asked.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        float start = -1;

        public bool IsAlive()
        {
            if (start < 0) start = Time.time;
            return Time.time - start < duration;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Canvas : Component { }

    public class Camera : Component { }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores the camera and the rect's size, pivot and rotation, and always returns true,
            // unlike Unity, which projects through the camera and returns false when the rect's
            // plane is not hit.
            localPoint = (Vector2)((Vector3)screenPoint - rect.position);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>A web request run by HttpClient; a coroutine polls isDone.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        /// <summary>Cancelled by Host.Reset, so no request of a dropped scene reaches a later server.</summary>
        internal static CancellationTokenSource dropped = new CancellationTokenSource();
        volatile bool done;
        long received, total;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            CancellationToken token = dropped.Token;
            Task.Run(() => Run(url, postData, headers, token));
        }

        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1 : total > 0 ? (float)received / total : 0; } }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public string error { get; private set; }

        async Task Run(string url, byte[] postData, Dictionary<string, string> headers, CancellationToken token)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.Add("Content-Type", headers != null && headers.TryGetValue("Content-Type", out string type) ? type : "application/octet-stream");
                }
                using HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token);
                total = response.Content.Headers.ContentLength ?? 0;
                using Stream stream = await response.Content.ReadAsStreamAsync();
                MemoryStream memory = new MemoryStream();
                byte[] buffer = new byte[8192];
                int n;
                while ((n = await stream.ReadAsync(buffer)) > 0)
                {
                    memory.Write(buffer, 0, n);
                    received += n;
                }
                bytes = memory.ToArray();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is ignored here, unlike Unity, which adds the required component to
        /// the object automatically.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
