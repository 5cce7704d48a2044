// Stand-in for Unity's platform services (Application, Debug, QualitySettings, PlayerPrefs, JsonUtility, Resources, WWW, Texture2D), written for this project: local files and the console stand for the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine.U2D;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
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
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        private static string persistentPath;
        private static string cachePath;

        /// <summary>Android when UNITY_PLATFORM is "Android", IPhonePlayer when it is "IPhonePlayer", else LinuxPlayer.</summary>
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

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>UNITY_PERSISTENT_DATA_PATH when set, else a folder under the user's local application data. Created on first use.</summary>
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

        /// <summary>From the system's UI culture (or, where .NET runs without cultures, the LC_ALL / LC_MESSAGES / LANG variables).</summary>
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

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        /// <summary>There is no browser: prints "[Application] OpenURL url".</summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[Application] OpenURL " + url);
        }
    }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    /// <summary>Log and LogWarning write to stdout, LogError to stderr, all only while unityLogger.logEnabled.</summary>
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

        public static void LogWarning(object message)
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
        public static int pixelLightCount { get; set; } = 4;
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath: read on first use, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> data;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Data
        {
            get
            {
                if (data == null) data = Load();
                return data;
            }
        }

        private static Dictionary<string, object> Load()
        {
            var d = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return d;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        switch (p.Value.ValueKind)
                        {
                            case JsonValueKind.String:
                                d[p.Name] = p.Value.GetString();
                                break;
                            case JsonValueKind.Number:
                                int i;
                                if (p.Value.TryGetInt32(out i)) d[p.Name] = i;
                                else d[p.Name] = (float)p.Value.GetDouble();
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
            return d;
        }

        private static void Write()
        {
            string path = FilePath;
            var buffer = new MemoryStream();
            using (var w = new Utf8JsonWriter(buffer, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, object> kv in Data)
                {
                    if (kv.Value is string s) w.WriteString(kv.Key, s);
                    else if (kv.Value is int i) w.WriteNumber(kv.Key, i);
                    else if (kv.Value is float f) w.WriteNumber(kv.Key, f);
                }
                w.WriteEndObject();
            }
            string tmp = path + ".tmp";
            File.WriteAllBytes(tmp, buffer.ToArray());
            File.Move(tmp, path, true);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Data.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data[key] = value ?? "";
            Write();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Data.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data[key] = value;
            Write();
        }

        public static bool HasKey(string key)
        {
            return Data.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Write();
        }

        public static void Save()
        {
            Write();
        }
    }

    /// <summary>
    /// JSON of an object's serializable fields, through System.Text.Json: public fields and [SerializeField]
    /// private ones (not properties, not [NonSerialized], not UnityEngine.Object references), enums as numbers.
    /// As Unity writes them, null strings come out as "", null lists and arrays as [], and null
    /// [Serializable] objects (also inside lists and arrays) as objects holding their defaults.
    /// </summary>
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        [ThreadStatic] private static int depth;

        private static readonly JsonSerializerOptions compact = MakeOptions(false);
        private static readonly JsonSerializerOptions pretty = MakeOptions(true);

        private static JsonSerializerOptions MakeOptions(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityFields);
            var options = new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                AllowTrailingCommas = true,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                TypeInfoResolver = resolver
            };
            if (indented) options.IndentSize = 4;
            return options;
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return "";
            depth = 0;
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default(T);
            try
            {
                return JsonSerializer.Deserialize<T>(json, compact);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;

            var names = new HashSet<string>();
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                FieldInfo f = info.Properties[i].AttributeProvider as FieldInfo;
                if (f == null || !IsSerializedField(f)) info.Properties.RemoveAt(i);
                else names.Add(info.Properties[i].Name);
            }

            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(SerializeField), true) || !IsSerializedField(f) || !names.Add(f.Name)) continue;
                    FieldInfo field = f;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                    p.AttributeProvider = field;
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(p);
                }
            }

            foreach (JsonPropertyInfo p in info.Properties)
            {
                Type ft = p.PropertyType;
                Func<object, object> get = p.Get;
                if (get != null && NeedsFilling(ft)) p.Get = o => Filled(get(o), ft);
            }

            info.OnSerializing = o => depth++;
            info.OnSerialized = o => depth--;
        }

        private static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (IsList(t)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType) return !t.IsGenericType || Nullable.GetUnderlyingType(t) == null;
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            return IsSerializableClass(t);
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !t.IsArray && !typeof(IEnumerable).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool NeedsFilling(Type t)
        {
            return t == typeof(string) || t.IsArray || IsList(t) || IsSerializableClass(t);
        }

        private static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        /// <summary>What Unity writes for a value: nulls replaced by empty or default values.</summary>
        private static object Filled(object value, Type t)
        {
            if (depth >= MaxDepth) return value;
            if (value == null)
            {
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                return Activator.CreateInstance(t);
            }
            if ((t.IsArray || IsList(t)) && IsSerializableClass(ElementType(t)))
            {
                Type et = ElementType(t);
                IList list = (IList)value;
                bool hasNull = false;
                foreach (object e in list) if (e == null) { hasNull = true; break; }
                if (!hasNull) return value;
                IList copy = t.IsArray ? (IList)Array.CreateInstance(et, list.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < list.Count; i++)
                {
                    object e = list[i] ?? Activator.CreateInstance(et);
                    if (t.IsArray) copy[i] = e; else copy.Add(e);
                }
                return copy;
            }
            if ((t.IsArray || IsList(t)) && ElementType(t) == typeof(string))
            {
                IList list = (IList)value;
                bool hasNull = false;
                foreach (object e in list) if (e == null) { hasNull = true; break; }
                if (!hasNull) return value;
                IList copy = t.IsArray ? (IList)Array.CreateInstance(typeof(string), list.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < list.Count; i++)
                {
                    object e = list[i] ?? "";
                    if (t.IsArray) copy[i] = e; else copy.Add(e);
                }
                return copy;
            }
            return value;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Loads a placeholder asset the project holds under Resources/ beside the program. Only sprite atlases
        /// exist: PATH.spriteatlas, a text file with one sprite name a line. Anything else is null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (path == null || !typeof(T).IsAssignableFrom(typeof(SpriteAtlas))) return null;

            Object cached;
            if (loaded.TryGetValue(path, out cached) && cached) return cached as T;

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".spriteatlas");
            if (!File.Exists(file)) return null;

            var names = new List<string>();
            foreach (string line in File.ReadAllLines(file))
            {
                string n = line.Trim().TrimStart('\uFEFF');
                if (n.Length > 0) names.Add(n);
            }
            SpriteAtlas atlas = SpriteAtlas.Create(Path.GetFileName(path), names);
            loaded[path] = atlas;
            return atlas as T;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    /// <summary>Loads a local file (a path or a file:// URL) at once, in the constructor; there is no network.</summary>
    public class WWW : IDisposable
    {
        private readonly string m_Url;
        private readonly byte[] m_Bytes;
        private readonly string m_Error;

        public WWW(string url)
        {
            m_Url = url;
            m_Bytes = Array.Empty<byte>();
            string path = url;
            if (url == null)
            {
                m_Error = "No URL";
                return;
            }
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                try { path = new Uri(url).LocalPath; }
                catch (UriFormatException) { path = url.Substring("file://".Length); }
            }
            else if (url.Contains("://"))
            {
                m_Error = "Cannot connect to destination host";
                return;
            }
            try
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                m_Error = "Couldn't open file " + path;
            }
        }

        public string url { get { return m_Url; } }

        public bool isDone { get { return true; } }

        public string error { get { return m_Error; } }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        /// <summary>A new texture holding the downloaded bytes.</summary>
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(m_Bytes);
                return tex;
            }
        }

        public void Dispose() { }
    }

    /// <summary>A placeholder texture: it keeps the image file's bytes and encodes nothing.</summary>
    public class Texture2D : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;
        [SerializeField] private byte[] m_Data;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Data = Array.Empty<byte>();
        }

        public int width { get { return m_Width; } }

        public int height { get { return m_Height; } }

        /// <summary>Keeps the bytes; a PNG's size is read from its header. False for no data.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            m_Data = (byte[])data.Clone();
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }

        /// <summary>The bytes it holds, unencoded.</summary>
        public byte[] EncodeToJPG()
        {
            return m_Data == null ? Array.Empty<byte>() : (byte[])m_Data.Clone();
        }
    }
}
