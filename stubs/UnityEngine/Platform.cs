// Stand-in for Unity's platform services (Application, Debug, QualitySettings, PlayerPrefs, JsonUtility, Resources, WWW, Texture2D), written for this project: local files and the console stand for the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine.U2D;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum SystemLanguage
    {
        Arabic,
        Chinese,
        Dutch,
        English,
        French,
        German,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Unknown
    }

    public enum ThreadPriority
    {
        Normal,
        High
    }

    public static class Application
    {
        private static string persistentPath;
        private static string cachePath;

        // Android when UNITY_PLATFORM is "Android", IPhonePlayer when it is "IPhonePlayer", else LinuxPlayer.
        public static RuntimePlatform platform
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
                if (v == "Android") return RuntimePlatform.Android;
                if (v == "IPhonePlayer") return RuntimePlatform.IPhonePlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        // UNITY_PERSISTENT_DATA_PATH when set, else a folder under the user's local application data; created on first use.
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                string path;
                if (!string.IsNullOrEmpty(env))
                {
                    path = Path.GetFullPath(env);
                }
                else
                {
                    if (persistentPath == null)
                    {
                        string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
                        persistentPath = Path.Combine(root, "UnityStandIn", "PersistentData");
                    }
                    path = persistentPath;
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                if (cachePath == null)
                    cachePath = Path.Combine(Path.GetTempPath(), "UnityStandIn-" + Environment.UserName, "Cache");
                Directory.CreateDirectory(cachePath);
                return cachePath;
            }
        }

        // From the UI culture, or where .NET runs without cultures from LC_ALL / LC_MESSAGES / LANG.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                if (string.IsNullOrEmpty(code) || code == "iv")
                {
                    code = null;
                    foreach (string var in new[] { "LC_ALL", "LC_MESSAGES", "LANG" })
                    {
                        string v = Environment.GetEnvironmentVariable(var);
                        if (string.IsNullOrEmpty(v)) continue;
                        code = v.Length >= 2 ? v.Substring(0, 2).ToLowerInvariant() : v;
                        break;
                    }
                }
                switch (code)
                {
                    case "ar": return SystemLanguage.Arabic;
                    case "zh": return SystemLanguage.Chinese;
                    case "nl": return SystemLanguage.Dutch;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ru": return SystemLanguage.Russian;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; }

        // There is no browser: prints "[Application] OpenURL url".
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[Application] OpenURL " + url);
        }
    }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    // Log writes to stdout, LogError to stderr, both only while unityLogger.logEnabled.
    public static class Debug
    {
        private static readonly Logger logger = new Logger();

        public static Logger unityLogger
        {
            get { return logger; }
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            if (logger.logEnabled) Console.Out.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            if (logger.logEnabled) Console.Error.WriteLine(Text(message));
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Only keeps the number; setting it changes no lighting, unlike Unity.
        /// </summary>
        public static int pixelLightCount { get; set; } = 4;
    }

    // Kept in PlayerPrefs.json under Application.persistentDataPath: read on first use, written on every change.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> data;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Data
        {
            get
            {
                if (data == null) data = Load();
                return data;
            }
        }

        private static Dictionary<string, string> Load()
        {
            var d = new Dictionary<string, string>();
            string path = FilePath;
            if (!File.Exists(path)) return d;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        if (p.Value.ValueKind == JsonValueKind.String) d[p.Name] = p.Value.GetString();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
            return d;
        }

        /// <summary>
        /// Unity's PlayerPrefs reaches disk on PlayerPrefs.Save or when the application quits; here
        /// every SetString rewrites the whole file at once, by writing a .tmp file and moving it
        /// over the old one.
        /// </summary>
        private static void Write()
        {
            string path = FilePath;
            var buffer = new MemoryStream();
            using (var w = new Utf8JsonWriter(buffer, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, string> kv in Data) w.WriteString(kv.Key, kv.Value);
                w.WriteEndObject();
            }
            string tmp = path + ".tmp";
            File.WriteAllBytes(tmp, buffer.ToArray());
            File.Move(tmp, path, true);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Data.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data[key] = value;
            Write();
        }
    }

    // JSON of an object's public fields, through System.Text.Json. As Unity writes them, null strings
    // come out as "", null arrays as [], and null entries of object arrays as objects holding their defaults.
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions compact = MakeOptions(false);
        private static readonly JsonSerializerOptions pretty = MakeOptions(true);

        private static JsonSerializerOptions MakeOptions(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FillNulls);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                IndentSize = 4,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                TypeInfoResolver = resolver
            };
        }

        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility skips, and
        /// private fields marked with SerializeField are left out here though Unity writes them.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, compact);
        }

        private static void FillNulls(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            foreach (JsonPropertyInfo p in info.Properties)
            {
                Type t = p.PropertyType;
                Func<object, object> get = p.Get;
                if (t == typeof(string)) p.Get = o => get(o) ?? "";
                else if (t.IsArray) p.Get = o => Filled((Array)get(o), t.GetElementType());
            }
        }

        private static Array Filled(Array array, Type elementType)
        {
            if (array == null) return Array.CreateInstance(elementType, 0);
            if (!elementType.IsClass || elementType == typeof(string) || Array.IndexOf(array, null) < 0) return array;
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++)
                if (copy.GetValue(i) == null) copy.SetValue(Activator.CreateInstance(elementType), i);
            return copy;
        }
    }

    public static class Resources
    {
        // Only sprite atlases exist: Resources/PATH.spriteatlas beside the program, one sprite name a line.
        public static T Load<T>(string path) where T : Object
        {
            // A T other than SpriteAtlas yields null even when the file exists, since the as cast
            // fails, where Unity would load an asset of that type.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".spriteatlas");
            if (!File.Exists(file)) return null;
            return new SpriteAtlas(Path.GetFileName(path), File.ReadAllLines(file)) as T;
        }

        /// <summary>
        /// Frees nothing, where Unity unloads the assets nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    // Loads a local file at once, in the constructor; there is no network.
    public class WWW : IDisposable
    {
        private readonly byte[] m_Bytes;

        /// <summary>
        /// Unity's WWW loads in the background and reports a failure in its error text; here the
        /// file is read before the constructor returns, and a read that throws an IOException just
        /// leaves empty bytes, with nothing to show it failed.
        /// </summary>
        public WWW(string url)
        {
            try { m_Bytes = File.ReadAllBytes(url); }
            catch (IOException) { m_Bytes = Array.Empty<byte>(); }
        }

        public bool isDone { get { return true; } }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

        public Texture2D texture { get { return new Texture2D(m_Bytes); } }

        public void Dispose() { }
    }

    // A placeholder texture: it keeps the image file's bytes and encodes nothing.
    public class Texture2D : Object
    {
        private readonly byte[] m_Data;

        internal Texture2D(byte[] data)
        {
            m_Data = data;
        }

        /// <summary>
        /// Gives back the loaded file's bytes unchanged, so a PNG file comes back as PNG data,
        /// where Unity encodes the texture's pixels as JPG.
        /// </summary>
        public byte[] EncodeToJPG()
        {
            return m_Data;
        }
    }
}
