// Stand-in of Unity's engine: time, screen, application, scenes, web requests, the renderer's
// textures, sound and animation components, Unity's old network, the Android bridge, PlayerPrefs
// and the sign-in service (Social). Each holds or prints what it is given; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Game time: 0.02 s a frame.</summary>
        public static float time;
        public static float deltaTime { get { return Host.FrameTime; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 480 by 800 in this stub, where Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 480; } }
        public static int height { get { return 800; } }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>
        /// Always false here, so no key, Escape included, ever reaches the scripts; Unity returns
        /// true on the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public enum SystemLanguage { English, Korean }

    public static class Application
    {
        public static int targetFrameRate;
        public static SystemLanguage systemLanguage
        {
            // Only Korean or English in this stub, picked from the current UI culture; Unity
            // reports the device language from a longer list.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English; }
        }
        /// <summary>
        /// Prints the address where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        /// <summary>Ends the host's command loop, not the process.</summary>
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    /// <summary>A real HTTP POST of the form's fields; the reply is in when the constructor returns.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string error { get; private set; }
        public string data { get; private set; }
        internal bool isDone { get { return true; } }

        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage reply = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                data = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Once set here, isPlaying stays true; Unity's read-only isPlaying turns false when the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        /// <summary>The active object tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Host.ActiveObjects().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
        /// <summary>
        /// Draws nothing, unlike Unity, which renders the camera's view into its target.
        /// </summary>
        public void Render() { }
    }

    public class RenderTexture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { }
    }

    /// <summary>A pixel array; the stand-in screen that ReadPixels copies is blank.</summary>
    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Color GetPixel(int x, int y) { return pixels == null ? new Color() : pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color)
        {
            if (pixels == null) pixels = new Color[width * height];
            pixels[y * width + x] = color;
        }
        public void ReadPixels(Rect source, int destX, int destY) { pixels = null; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public enum RPCMode { Server, Others, All }

    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute { }

    public struct NetworkPlayer { }

    /// <summary>Unity's old network: carries nothing.</summary>
    public static class Network
    {
        public static NetworkPlayer[] connections = new NetworkPlayer[1];
        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification) { }
    }

    public class NetworkView : Behaviour
    {
        public void RPC(string name, RPCMode mode, params object[] args) { }
    }

    /// <summary>The Android bridge: each call prints what it got.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { Print(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return default(T); }
        public T GetStatic<T>(string fieldName)
        {
            string field = className + "." + fieldName;
            // Gives the dotted field name, as a string or wrapped in a new object, where Unity's
            // bridge reads the Java field's value.
            return (T)(typeof(T) == typeof(string) ? (object)field : new AndroidJavaObject(field));
        }
        void Print(string methodName, object[] args)
        {
            Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a)) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Kept in the file PlayerPrefs.txt in the current directory, a key and value a line.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1].Replace("\\n", "\n"))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static void Save() { System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n"))); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    /// <summary>The sign-in service: authenticates at once as GAME_USER_ID (default: the OS user name).</summary>
    public class LocalUser
    {
        public string id { get { return Environment.GetEnvironmentVariable("GAME_USER_ID") ?? Environment.UserName; } }
        public void Authenticate(Action<bool> callback) { callback(true); }
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : UnityEngine.MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame: the host's builder for the scene makes its objects.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
    }
}
