// Stand-in for the XNA Framework 3.1: Plane and PlaneIntersectionType.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    public enum PlaneIntersectionType
    {
        Front,
        Back,
        Intersecting
    }

    [Serializable]
    public struct Plane : IEquatable<Plane>
    {
        public Vector3 Normal;
        public float D;


        // the normal follows the winding point1, point2, point3 (right-handed)
        public Plane(Vector3 point1, Vector3 point2, Vector3 point3)
        {
            Normal = Vector3.Normalize(Vector3.Cross(point2 - point1, point3 - point1));
            D = -Vector3.Dot(Normal, point1);
        }

        public void Normalize()
        {
            float l = Normal.Length();
            Normal /= l;
            D /= l;
        }

        public float DotCoordinate(Vector3 value) { return Vector3.Dot(Normal, value) + D; }

        public static bool operator ==(Plane a, Plane b) { return a.Normal == b.Normal && a.D == b.D; }
        public static bool operator !=(Plane a, Plane b) { return !(a == b); }
        public bool Equals(Plane other) { return this == other; }
        public override bool Equals(object obj) { return obj is Plane && this == (Plane)obj; }
        public override int GetHashCode() { return Normal.GetHashCode() ^ D.GetHashCode(); }
        public override string ToString()
        {
            // D is formatted with the invariant culture here, whereas XNA uses the current
            // culture, so under a decimal-comma locale the text differs.
            return string.Format(CultureInfo.InvariantCulture, "{{Normal:{0} D:{1}}}", Normal, D);
        }
    }
}
