// Stand-in for UnityEngine's Mathf, Random, Vector2, Vector3, Quaternion, Rect, Color and ColorUtility
// (Unity engine). Not Unity's code: a plain C# stand-in with the members the game uses.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Log(float f) { return (float)Math.Log(f); }
        public static float Log10(float f) { return (float)Math.Log10(f); }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }

        // t is clamped to [0, 1].
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp(t, 0f, 1f);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Values come from a System.Random seeded by the runtime, not from Unity's own generator,
        /// so no sequence matches Unity's. This stub also has no Random.InitState or state property
        /// to seed or replay it, unlike Unity.
        /// </summary>
        internal static System.Random s_Rng = new System.Random();

        // An int in [minInclusive, maxExclusive); minInclusive when the range is empty.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive == minInclusive)
                return minInclusive;
            if (maxExclusive < minInclusive)
                return maxExclusive + 1 + s_Rng.Next(minInclusive - maxExclusive);
            return s_Rng.Next(minInclusive, maxExclusive);
        }

        // A float in [minInclusive, maxInclusive].
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = (float)(s_Rng.Next(0, 16777217) / 16777216.0);
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
    }

    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return "(" + x.ToString("F2", CultureInfo.InvariantCulture) + ", " + y.ToString("F2", CultureInfo.InvariantCulture) + ")";
        }
    }

    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return "(" + x.ToString("F2", CultureInfo.InvariantCulture) + ", " + y.ToString("F2", CultureInfo.InvariantCulture) + ", " + z.ToString("F2", CultureInfo.InvariantCulture) + ")";
        }
    }

    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }
    }

    [Serializable]
    public struct Rect
    {
        [SerializeField] float m_X;
        [SerializeField] float m_Y;
        [SerializeField] float m_Width;
        [SerializeField] float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
        }

        public float x { get { return m_X; } set { m_X = value; } }
        public float y { get { return m_Y; } set { m_Y = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color gray4 { get { return new Color(0.4f, 0.4f, 0.4f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }
        // web colours
        public static Color darkGreen { get { return new Color(0f, 100f / 255f, 0f, 1f); } }
        public static Color mediumPurple { get { return new Color(147f / 255f, 112f / 255f, 219f / 255f, 1f); } }
        public static Color orange { get { return new Color(1f, 165f / 255f, 0f, 1f); } }
        public static Color orangeRed { get { return new Color(1f, 69f / 255f, 0f, 1f); } }
        public static Color turquoise { get { return new Color(64f / 255f, 224f / 255f, 208f / 255f, 1f); } }

        // Equal when the colours are nearly the same, as Unity compares them.
        public static bool operator ==(Color lhs, Color rhs)
        {
            float dr = lhs.r - rhs.r, dg = lhs.g - rhs.g, db = lhs.b - rhs.b, da = lhs.a - rhs.a;
            return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
        }

        public static bool operator !=(Color lhs, Color rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            return other is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class ColorUtility
    {
        // Reads "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(1f, 1f, 1f, 1f);
            if (string.IsNullOrEmpty(htmlString))
                return false;
            string s = htmlString.Trim();
            if (s[0] != '#')
            {
                switch (s.ToLowerInvariant())
                {
                    case "red": s = "#FF0000"; break;
                    case "cyan": case "aqua": s = "#00FFFF"; break;
                    case "blue": s = "#0000FF"; break;
                    case "darkblue": s = "#0000A0"; break;
                    case "lightblue": s = "#ADD8E6"; break;
                    case "purple": s = "#800080"; break;
                    case "yellow": s = "#FFFF00"; break;
                    case "lime": s = "#00FF00"; break;
                    case "fuchsia": case "magenta": s = "#FF00FF"; break;
                    case "white": s = "#FFFFFF"; break;
                    case "silver": s = "#C0C0C0"; break;
                    case "grey": case "gray": s = "#808080"; break;
                    case "black": s = "#000000"; break;
                    case "orange": s = "#FFA500"; break;
                    case "brown": s = "#A52A2A"; break;
                    case "maroon": s = "#800000"; break;
                    case "green": s = "#008000"; break;
                    case "olive": s = "#808000"; break;
                    case "navy": s = "#000080"; break;
                    case "teal": s = "#008080"; break;
                    default: return false;
                }
            }
            string hex = s.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                string full = "";
                foreach (char ch in hex)
                    full += new string(ch, 2);
                hex = full;
            }
            if (hex.Length != 6 && hex.Length != 8)
                return false;
            uint v;
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
                return false;
            if (hex.Length == 6)
                v = (v << 8) | 0xFF;
            color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }
}
