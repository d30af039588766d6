// Stand-in for Unity's platform services: time, keys, the application, the log, PlayerPrefs kept
// in a file, Resources read from beside the build, audio that plays for a clip's length, and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float time { get { return (float)Host.time; } }
        public static float deltaTime { get { return Host.inFixedStep ? fixedDeltaTime : Host.frameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Host.frameTime; } }
        public static float realtimeSinceStartup { get { return (float)Host.unscaledTime; } }
    }

    public enum KeyCode { Return = 13, M = 109, V = 118 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
    }

    public static class Application
    {
        /// <summary>A setting: the store id of this build.</summary>
        public static string bundleIdentifier = Environment.GetEnvironmentVariable("BUNDLE_ID") ?? "com.example.birdlife";
        /// <summary>The last address handed to OpenURL.</summary>
        public static string openedURL;

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild = true;

        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception)
        {
            Host.Errors.Add(exception);
            Console.WriteLine(exception);
        }
    }

    /// <summary>Kept in a text file, one "key&lt;tab&gt;value" line each; the file's path is a setting.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        public static string path
        {
            get { return file ?? Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(Path.GetTempPath(), Application.bundleIdentifier + ".prefs"); }
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void Save() { File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value)); }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public sealed class AudioClip : Object
    {
        public float length;
    }

    public static class Resources
    {
        /// <summary>Reads the assets under Resources/&lt;path&gt; beside the build; clips are WAV files.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) != typeof(AudioClip) || !Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder, "*.wav").OrderBy(f => f).Select(f => (T)(Object)ReadWav(f)).ToArray();
        }

        static AudioClip ReadWav(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            int byteRate = BitConverter.ToInt32(data, 28), size = BitConverter.ToInt32(data, 40);
            return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = (float)size / byteRate };
        }
    }

    /// <summary>Plays its clip for the clip's length, in unscaled time.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool mute, loop, playOnAwake = true;
        float startedAt = float.NegativeInfinity;

        public bool isPlaying { get { return clip != null && (loop ? startedAt > float.NegativeInfinity : Time.realtimeSinceStartup - startedAt < clip.length); } }
        public void Play() { startedAt = Time.realtimeSinceStartup; }
    }

    /// <summary>
    /// Fetches http://, https:// and file:// addresses for real; the fetch is done when the
    /// constructor returns, so a coroutine that yields it goes on in the next frame.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            try { bytes = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : client.GetByteArrayAsync(url).GetAwaiter().GetResult(); }
            catch (Exception e) { error = e.Message; bytes = new byte[0]; }
        }

        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>The image's size is read from its PNG header; no pixels are decoded.</summary>
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
            }
        }

        int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }

        public void Dispose() { bytes = new byte[0]; }
    }
}
