// Stand-in for the XNA Framework 3.1: Color (in Microsoft.Xna.Framework.Graphics, as in 3.1).
using System;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Graphics
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        private byte r, g, b, a;

        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public byte R { get { return r; } set { r = value; } }
        public byte G { get { return g; } set { g = value; } }
        public byte B { get { return b; } set { b = value; } }
        public byte A { get { return a; } set { a = value; } }

        public Vector4 ToVector4() { return new Vector4(r / 255f, g / 255f, b / 255f, a / 255f); }

        private static readonly string[] nombres = { "Black", "White", "Blue", "Red", "Yellow", "Gray", "Goldenrod", "BlanchedAlmond" };
        private static readonly Color[] colores = { Black, White, Blue, Red, Yellow, Gray, Goldenrod, BlanchedAlmond };

        /// <summary>
        /// Only eight of the framework's named colours are defined here.
        /// </summary>
        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Blue { get { return new Color(0, 0, 255, 255); } }
        public static Color Red { get { return new Color(255, 0, 0, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0, 255); } }
        public static Color Gray { get { return new Color(128, 128, 128, 255); } }
        public static Color Goldenrod { get { return new Color(218, 165, 32, 255); } }
        public static Color BlanchedAlmond { get { return new Color(255, 235, 205, 255); } }

        /// <summary>
        /// Not a framework member: gives the name of the first listed colour equal to this one,
        /// else R,G,B,A in invariant digits; for example (218,165,32,255) gives Goldenrod.
        /// </summary>
        internal string ScreenName()
        {
            for (int i = 0; i < colores.Length; i++)
                if (colores[i] == this)
                    return nombres[i];
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", r, g, b, a);
        }

        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public bool Equals(Color other) { return this == other; }
        public override bool Equals(object obj) { return obj is Color && this == (Color)obj; }
        public override int GetHashCode() { return r | g << 8 | b << 16 | a << 24; }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{{R:{0} G:{1} B:{2} A:{3}}}", r, g, b, a);
        }
    }
}
