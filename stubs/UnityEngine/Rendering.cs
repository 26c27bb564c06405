// Stand-in for the Unity engine's rendering types and assets (UnityEngine): textures, sprites,
// materials, renderers, projectors, light probes, the particle system's force module and the scene's
// render settings. Nothing is drawn; each holds the values the game gives it.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        /// <summary>The part of the texture it shows, in pixels.</summary>
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object
    {
        public Material(Material source) { name = source != null ? source.name : ""; }
    }

    public class Renderer : Component
    {
        Material[] list = new Material[0];

        /// <summary>The materials, as a new array each time (setting replaces them all).</summary>
        public Material[] materials
        {
            get { return (Material[])(list ?? new Material[0]).Clone(); }
            set { list = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    /// <summary>Projects a material (the animals' blob shadows); here a switch.</summary>
    public class Projector : Behaviour { }

    public sealed class LightProbeGroup : Behaviour
    {
        public Vector3[] probePositions { get; set; } = new Vector3[0];
    }

    public sealed class ParticleSystem : Component
    {
        internal MinMaxCurve forceX, forceY, forceZ;

        /// <summary>The force applied to the particles over their lifetime (a handle onto this system,
        /// as in Unity: setting its curves changes the system).</summary>
        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(this); } }

        public struct ForceOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal ForceOverLifetimeModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve x { get { return system.forceX; } set { system.forceX = value; } }
            public MinMaxCurve y { get { return system.forceY; } set { system.forceY = value; } }
            public MinMaxCurve z { get { return system.forceZ; } set { system.forceZ = value; } }
        }

        /// <summary>A value the particle system reads; here only the constant form.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }

    public static class RenderSettings
    {
        public static float fogDensity { get; set; } = 0.01f;

        internal static void Reset() { fogDensity = 0.01f; }
    }
}
