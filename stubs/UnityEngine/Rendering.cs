// Stand-in for Unity's camera, screen and rendering components. Nothing is drawn: each keeps only
// the values that a caller sets or reads back (sizes, colors, triggers fired, textures held).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// The new size applies at once, while in Unity the switch happens at the end of the
        /// current frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5;
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public static Camera main =>
            Host.LiveObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float HalfWidth => orthographicSize * pixelWidth / pixelHeight;

        /// <summary>
        /// Treats every camera as orthographic and unrotated, looking along +z. Unity also handles
        /// perspective and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * HalfWidth, c.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * pixelWidth, ((p.y - c.y) / orthographicSize + 1) / 2 * pixelHeight, p.z - c.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] int m_SortingOrder;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        /// <summary>
        /// A zero-size box at the transform position, which LineRenderer inherits. Unity's bounds
        /// enclose what the renderer draws.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class Sprite : Object
    {
        public readonly Vector2 size;
        /// <summary>A blank placeholder sprite of the given size in world units.</summary>
        public Sprite(string name = "blank", float width = 1, float height = 1) { objName = name; size = new Vector2(width, height); }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public override Bounds bounds
        {
            get { var s = transform.lossyScale; var z = m_Sprite == null ? Vector2.zero : m_Sprite.size; return new Bounds(transform.position, new Vector3(z.x * System.Math.Abs(s.x), z.y * System.Math.Abs(s.y), 0)); }
        }
    }

    public class LineRenderer : Renderer
    {
        public readonly List<Vector3> positions = new List<Vector3>();
        /// <summary>
        /// Grows the list to reach any index. In Unity, an index at or past positionCount logs an
        /// error and sets nothing.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] bool m_ApplyRootMotion;
        /// <summary>The triggers set so far, in order, for the host to read.</summary>
        public readonly List<string> firedTriggers = new List<string>();
        public bool applyRootMotion { get => m_ApplyRootMotion; set => m_ApplyRootMotion = value; }
        public void SetTrigger(string name) => firedTriggers.Add(name);
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] float m_Volume = 1;
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays true from then on, while Unity's isPlaying turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Light : Behaviour
    {
        [SerializeField] float m_Intensity = 1;
        public float intensity { get => m_Intensity; set => m_Intensity = value; }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] bool m_EmissionEnabled = true;
        [SerializeField] float m_RateOverTime = 10, m_StartSize = 1;
        public EmissionModule emission => new EmissionModule { ps = this };
        public MainModule main => new MainModule { ps = this };

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float f) => new MinMaxCurve { constant = f };
        }
        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get => ps.m_EmissionEnabled; set => ps.m_EmissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.m_RateOverTime; set => ps.m_RateOverTime = value.constant; }
        }
        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve startSize { get => ps.m_StartSize; set => ps.m_StartSize = value.constant; }
        }
    }

    public class Material : Object
    {
        /// <summary>How many blits went through this material.</summary>
        public int blits;
        /// <summary>The source of the last blit through this material (Blit sets it as _MainTex).</summary>
        public RenderTexture mainTexture;
    }

    public class RenderTexture : Object
    {
        /// <summary>Temporary textures taken and not yet released, for the host to read.</summary>
        public static readonly List<RenderTexture> held = new List<RenderTexture>();
        public readonly int width, height;
        public RenderTexture(int width, int height) { this.width = width; this.height = height; }
        public static RenderTexture GetTemporary(int width, int height) { var t = new RenderTexture(width, height); held.Add(t); return t; }
        public static void ReleaseTemporary(RenderTexture t) => held.Remove(t);
    }

    public static class Graphics
    {
        /// <summary>
        /// No pixels are copied, only the material's counters change. Without a material nothing
        /// happens, while Unity copies source into dest.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat = null) { if (mat != null) { mat.blits++; mat.mainTexture = source; } }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
