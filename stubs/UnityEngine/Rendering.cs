// Stand-in for Unity's rendering, text, GUI, audio, video, timeline and TextMeshPro types, written for this project: keeps state, draws and plays nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum HideFlags
    {
        DontSave = 52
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

        // A *.shader file under Shaders/ beside the program whose first line is Shader "Its/Name"; null if none.
        public static Shader Find(string name)
        {
            Shader shader;
            if (found.TryGetValue(name, out shader)) return shader;

            foreach (string file in Directory.EnumerateFiles(Path.Combine(AppContext.BaseDirectory, "Shaders"), "*.shader", SearchOption.AllDirectories))
            {
                string first;
                using (var reader = new StreamReader(file))
                    first = reader.ReadLine();
                Match m = header.Match(first);
                if (m.Success && m.Groups[1].Value == name)
                {
                    shader = new Shader(name);
                    found[name] = shader;
                    return shader;
                }
            }
            return null;
        }

        // One id per property name, the same for the whole run.
        public static int PropertyToID(string name)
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

    public class Material : Object
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
            textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
        }

        public Shader shader { get; }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(Shader.PropertyToID(name), out v) ? v : 0f;
        }

        public void SetTextureOffset(string name, Vector2 value) { textureOffsets[name] = value; }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            return textureOffsets.TryGetValue(name, out v) ? v : Vector2.zero;
        }
    }

    // Property blocks only change how things are drawn, and nothing is drawn here.
    public sealed class MaterialPropertyBlock
    {
        public void SetFloat(string name, float value) { }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_SharedMaterial;

        // The copy this renderer made on a get of `material`; not copied by Instantiate.
        private Material m_InstanceMaterial;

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

        // This renderer's own material: the first get copies the shared one, which the copy then replaces.
        public Material material
        {
            get
            {
                if (!ReferenceEquals(m_InstanceMaterial, m_SharedMaterial))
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

        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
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
        MiddleCenter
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
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    // Immediate-mode GUI: draws nothing; the labels of the current OnGUI pass are kept for the player program to print.
    public static class GUI
    {
        private static readonly List<string> labels = new List<string>();

        public static IReadOnlyList<string> Labels
        {
            get { return labels; }
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(text);
        }

        // Called by the engine before each OnGUI pass.
        internal static void BeginFrame()
        {
            labels.Clear();
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;

        private bool m_Playing;
        private bool m_Paused;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public float volume { get { return m_Volume; } set { m_Volume = value; } }

        public float pitch { get; set; }

        // True from Play until Stop or Pause (clips have no length here, so they never end by themselves).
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

        // Plays a clip over whatever the source plays; it leaves isPlaying as it was.
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class AudioListener : Behaviour { }

    public class Sprite : Object
    {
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
        private readonly string[] m_SpriteNames;

        internal SpriteAtlas(string atlasName, string[] spriteNames)
        {
            name = atlasName;
            m_SpriteNames = spriteNames;
        }

        // A new sprite of that name for a listed name, else null.
        public Sprite GetSprite(string name)
        {
            return Array.IndexOf(m_SpriteNames, name) >= 0 ? new Sprite(name) : null;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url { get; set; }

        public void Play() { }

        public void Stop() { }
    }
}

namespace UnityEngine.Playables
{
    // A timeline with nothing bound: its time runs (scaled game time) from Play to its duration, then it stops and `stopped` fires.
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

        // Plays from the current time (0 after Stop); resumes a paused director.
        public void Play()
        {
            m_Running = true;
            m_Paused = false;
        }

        public void Pause()
        {
            if (m_Running) m_Paused = true;
        }

        public void Resume()
        {
            if (m_Running) m_Paused = false;
        }

        // Rewinds to 0; `stopped` fires only when it was playing or paused.
        public void Stop()
        {
            bool wasRunning = m_Running;
            m_Running = false;
            m_Paused = false;
            m_Time = 0;
            if (wasRunning && stopped != null) stopped(this);
        }

        // Applies the current time to the bound objects: there are none here.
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
        Center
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
