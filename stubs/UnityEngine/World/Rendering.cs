// Stand-in for UnityEngine graphics: renderers, Material, Shader, Sprite, Camera, ParticleSystem, Gizmos, and the UnityEngine.Rendering/VFX namespaces; they hold state and draw nothing.
namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>Every shader name is known here.</summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; name = source.name; }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>
        /// Unity's getter gives this renderer its own copy, but here it returns the shared material
        /// itself.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        /// <summary>Like Unity's module: a view that reads and writes its particle system.</summary>
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime { get => system.m_Rate; set => system.m_Rate = value; }
        }

        MinMaxCurve m_Rate = 10f;

        public EmissionModule emission => new EmissionModule { system = this };
        public float startSpeed { get; set; } = 5f;

        // Nothing reads whether particles play, and none are drawn here.
        public void Play() { }
        public void Stop() { }
    }

    public static class ColorUtility
    {
        /// <summary>Reads "#RGB", "#RGBA", "#RRGGBB" or "#RRGGBBAA".</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.black;
            // Unity also accepts color names such as red, but here a string without a leading #
            // gives false.
            string h = htmlString != null && htmlString.StartsWith("#") ? htmlString.Substring(1) : "";
            if (h.Length == 3 || h.Length == 4) h = string.Concat(System.Linq.Enumerable.Select(h, ch => new string(ch, 2)));
            if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, System.Globalization.NumberStyles.HexNumber, null, out uint v)) return false;
            if (h.Length == 6) v = (v << 8) | 0xFF;
            color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// This enum is empty here, while Unity defines Off, On, TwoSided and ShadowsOnly.
    /// </summary>
    public enum ShadowCastingMode { }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
    }
}
