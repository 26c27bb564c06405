// Stand-in for the Unity engine's Color, Color32 and Gradient (UnityEngine): plain C#, Unity's semantics.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>, IFormattable
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

        public static Color Lerp(Color a, Color b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
        public static Color LerpUnclamped(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static bool operator ==(Color lhs, Color rhs)
        {
            float dr = lhs.r - rhs.r, dg = lhs.g - rhs.g, db = lhs.b - rhs.b, da = lhs.a - rhs.a;
            return dr * dr + dg * dg + db * db + da * da < 0.00001f * 0.00001f;
        }
        public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }

        public override bool Equals(object other) { return other is Color && Equals((Color)other); }
        public bool Equals(Color other) { return r == other.r && g == other.g && b == other.b && a == other.a; }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

        public override string ToString() { return ToString(null, null); }
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format)) format = "F3";
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            return "RGBA(" + UnityFormat.Float(r, format, formatProvider) + ", " + UnityFormat.Float(g, format, formatProvider) + ", " +
                   UnityFormat.Float(b, format, formatProvider) + ", " + UnityFormat.Float(a, format, formatProvider) + ")";
        }
    }

    public struct Color32 : IFormattable
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public override string ToString() { return ToString(null, null); }
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            return "RGBA(" + r.ToString(format, formatProvider) + ", " + g.ToString(format, formatProvider) + ", " +
                   b.ToString(format, formatProvider) + ", " + a.ToString(format, formatProvider) + ")";
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys =
            { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys =
            { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        /// <summary>Keeps the keys with their times clamped to 0..1, in time order (a stable sort).</summary>
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = (colorKeys ?? new GradientColorKey[0]).Select(k => new GradientColorKey(k.color, Mathf.Clamp01(k.time))).OrderBy(k => k.time).ToArray();
            m_AlphaKeys = (alphaKeys ?? new GradientAlphaKey[0]).Select(k => new GradientAlphaKey(k.alpha, Mathf.Clamp01(k.time))).OrderBy(k => k.time).ToArray();
        }

        /// <summary>Blends the colour keys and the alpha keys on either side of the time (white, opaque without keys).</summary>
        public Color Evaluate(float time)
        {
            time = Mathf.Clamp01(time);
            int a, b;
            float t;
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                Between(m_ColorKeys.Length, i => m_ColorKeys[i].time, time, out a, out b, out t);
                // This stub always blends between keys; Unity's Gradient does so only in its
                // default Blend mode and steps between keys in Fixed mode.
                c = Color.LerpUnclamped(m_ColorKeys[a].color, m_ColorKeys[b].color, t);
            }
            c.a = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                Between(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, time, out a, out b, out t);
                c.a = m_AlphaKeys[a].alpha + (m_AlphaKeys[b].alpha - m_AlphaKeys[a].alpha) * t;
            }
            return c;
        }

        // The keys on either side of time and how far it lies from the first to the second; before the
        // first key or after the last, both are that key.
        static void Between(int n, Func<int, float> timeOf, float time, out int a, out int b, out float t)
        {
            int i = 0;
            while (i < n && timeOf(i) < time) i++;
            a = Math.Max(i - 1, 0);
            b = Math.Min(i, n - 1);
            float span = timeOf(b) - timeOf(a);
            t = span > 0f ? (time - timeOf(a)) / span : 1f;
        }
    }
}
