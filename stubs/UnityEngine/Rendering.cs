// Stand-in for Unity's rendering, text, GUI, audio, video, timeline and TextMeshPro types, written for this project: keeps state, draws and plays nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        private static readonly Regex header = new Regex("^\\s*Shader\\s+\"([^\"]+)\"");

        internal Shader(string shaderName)
        {
            name = shaderName;
        }

        /// <summary>Finds a shader asset the project holds: a *.shader file under Shaders/ beside the program whose first line is Shader "Its/Name". Null otherwise.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader shader;
            if (found.TryGetValue(name, out shader) && shader) return shader;

            string dir = Path.Combine(AppContext.BaseDirectory, "Shaders");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.EnumerateFiles(dir, "*.shader", SearchOption.AllDirectories))
            {
                string first;
                using (var reader = new StreamReader(file))
                    first = reader.ReadLine();
                if (first == null) continue;
                Match m = header.Match(first.TrimStart('\uFEFF'));
                if (m.Success && m.Groups[1].Value == name)
                {
                    shader = new Shader(name);
                    found[name] = shader;
                    return shader;
                }
            }
            return null;
        }

        /// <summary>One id per property name, the same for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            lock (propertyIds)
            {
                int id;
                if (!propertyIds.TryGetValue(name, out id))
                {
                    id = propertyIds.Count + 1;
                    propertyIds.Add(name, id);
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        private Dictionary<int, float> floats = new Dictionary<int, float>();
        private Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            if (shader) name = shader.name;
        }

        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            m_Shader = source.m_Shader;
            name = source.name;
            floats = new Dictionary<int, float>(source.Floats);
            textureOffsets = new Dictionary<string, Vector2>(source.Offsets);
        }

        private Dictionary<int, float> Floats { get { return floats ?? (floats = new Dictionary<int, float>()); } }
        private Dictionary<string, Vector2> Offsets { get { return textureOffsets ?? (textureOffsets = new Dictionary<string, Vector2>()); } }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public void SetFloat(string name, float value) { Floats[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { Floats[nameID] = value; }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID)
        {
            float v;
            return Floats.TryGetValue(nameID, out v) ? v : 0f;
        }

        public void SetTextureOffset(string name, Vector2 value) { Offsets[name] = value; }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            return Offsets.TryGetValue(name, out v) ? v : Vector2.zero;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public void SetFloat(string name, float value) { floats[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID)
        {
            float v;
            return floats.TryGetValue(nameID, out v) ? v : 0f;
        }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            floats.Clear();
            if (other == null) return;
            foreach (KeyValuePair<int, float> kv in other.floats) floats[kv.Key] = kv.Value;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_SharedMaterial;

        // The copy this renderer made on a get of `material`; not copied by Instantiate.
        private Material m_InstanceMaterial;
        private MaterialPropertyBlock m_PropertyBlock;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; }
        }

        /// <summary>This renderer's own material: the first get copies the shared one, which the copy then replaces.</summary>
        public Material material
        {
            get
            {
                if (m_SharedMaterial == null) return null;
                if (!ReferenceEquals(m_InstanceMaterial, m_SharedMaterial) || !m_InstanceMaterial)
                {
                    m_InstanceMaterial = new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
                    m_SharedMaterial = m_InstanceMaterial;
                }
                return m_InstanceMaterial;
            }
            set
            {
                m_SharedMaterial = value;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                m_PropertyBlock = null;
                return;
            }
            if (m_PropertyBlock == null) m_PropertyBlock = new MaterialPropertyBlock();
            m_PropertyBlock.CopyFrom(properties);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (dest == null) throw new ArgumentNullException(nameof(dest));
            dest.CopyFrom(m_PropertyBlock);
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class Projector : Behaviour { }

    public class Font : Object
    {
        [SerializeField] private Material m_Material;

        public Font() { }

        public Font(string name)
        {
            this.name = name;
        }

        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize;
        [SerializeField] private TextAnchor m_Anchor = TextAnchor.UpperLeft;
        [SerializeField] private Color m_Color = Color.white;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        private GUIStyleState m_Normal = new GUIStyleState();

        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }

        public GUIStyleState normal
        {
            get { return m_Normal; }
            set { m_Normal = value; }
        }
    }

    /// <summary>Immediate-mode GUI: draws nothing; the labels of the current OnGUI pass are kept for the player program to print.</summary>
    public static class GUI
    {
        private static readonly List<string> labels = new List<string>();

        public static IReadOnlyList<string> Labels
        {
            get { return labels; }
        }

        public static void Label(Rect position, string text)
        {
            labels.Add(text ?? "");
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(text ?? "");
        }

        /// <summary>Called by the engine before each OnGUI pass.</summary>
        internal static void BeginFrame()
        {
            labels.Clear();
        }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }

        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;

        private bool m_Playing;
        private bool m_Paused;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }

        /// <summary>True from Play until Stop or Pause (clips have no length here, so they never end by themselves).</summary>
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (m_Playing) m_Paused = true;
        }

        public void UnPause()
        {
            m_Paused = false;
        }

        /// <summary>Plays a clip over whatever the source plays; it leaves isPlaying as it was.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class AudioListener : Behaviour { }

    public class Sprite : Object
    {
        public Sprite() { }

        public Sprite(string name)
        {
            this.name = name;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        [SerializeField] private List<string> m_SpriteNames = new List<string>();

        internal SpriteAtlas() { }

        /// <summary>Builds an atlas holding sprites of these names.</summary>
        internal static SpriteAtlas Create(string atlasName, IEnumerable<string> spriteNames)
        {
            var atlas = new SpriteAtlas { name = atlasName };
            atlas.m_SpriteNames.AddRange(spriteNames);
            return atlas;
        }

        /// <summary>A new sprite of that name for a listed name, else null.</summary>
        public Sprite GetSprite(string name)
        {
            if (name == null || m_SpriteNames == null || !m_SpriteNames.Contains(name)) return null;
            return new Sprite(name);
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        [SerializeField] private string m_Url = "";
        private bool m_Playing;

        public string url { get { return m_Url; } set { m_Url = value; } }

        public bool isPlaying { get { return m_Playing; } }

        public void Play() { m_Playing = true; }

        public void Stop() { m_Playing = false; }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    /// <summary>A timeline with nothing bound: its time runs (scaled game time) from Play to its duration, then it stops and `stopped` fires.</summary>
    public class PlayableDirector : Behaviour
    {
        // The timeline's length, as the scene gives it.
        [SerializeField] private double m_Duration;

        private double m_Time;
        private bool m_Running;   // played and not stopped (playing or paused)
        private bool m_Paused;

        public event Action<PlayableDirector> stopped;

        public double duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public double time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public PlayState state
        {
            get { return m_Running && !m_Paused ? PlayState.Playing : PlayState.Paused; }
        }

        /// <summary>Plays from the current time (0 after Stop); resumes a paused director.</summary>
        public void Play()
        {
            m_Running = true;
            m_Paused = false;
        }

        /// <summary>Pauses a playing director; does nothing to a stopped one.</summary>
        public void Pause()
        {
            if (m_Running) m_Paused = true;
        }

        /// <summary>Resumes a paused director; does nothing to a stopped one.</summary>
        public void Resume()
        {
            if (m_Running) m_Paused = false;
        }

        /// <summary>Rewinds to 0; `stopped` fires only when it was playing or paused.</summary>
        public void Stop()
        {
            bool wasRunning = m_Running;
            m_Running = false;
            m_Paused = false;
            m_Time = 0;
            if (wasRunning)
            {
                Action<PlayableDirector> handler = stopped;
                if (handler != null) handler(this);
            }
        }

        /// <summary>Applies the current time to the bound objects: there are none here.</summary>
        public void Evaluate() { }

        void Update()
        {
            if (!m_Running || m_Paused) return;
            m_Time += Time.deltaTime;
            if (m_Time >= m_Duration) Stop();
        }
    }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(UnityEngine.Object obj)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }
}

namespace TMPro
{
    using UnityEngine;

    public enum TextAlignmentOptions
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : Component
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private float m_fontSize = 36f;
        [SerializeField] private Color m_color = Color.white;
        [SerializeField] private TextAlignmentOptions m_alignment = TextAlignmentOptions.TopLeft;

        public string text { get { return m_text; } set { m_text = value; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public Color color { get { return m_color; } set { m_color = value; } }
        public TextAlignmentOptions alignment { get { return m_alignment; } set { m_alignment = value; } }
    }
}
