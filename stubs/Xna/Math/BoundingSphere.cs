// Stand-in for the XNA Framework 3.1: BoundingSphere.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct BoundingSphere : IEquatable<BoundingSphere>
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius) { Center = center; Radius = radius; }

        public PlaneIntersectionType Intersects(Plane plane)
        {
            float distancia = plane.DotCoordinate(Center);
            if (distancia > Radius)
                return PlaneIntersectionType.Front;
            if (distancia < -Radius)
                return PlaneIntersectionType.Back;
            return PlaneIntersectionType.Intersecting;
        }

        public static bool operator ==(BoundingSphere a, BoundingSphere b) { return a.Center == b.Center && a.Radius == b.Radius; }
        public static bool operator !=(BoundingSphere a, BoundingSphere b) { return !(a == b); }
        public bool Equals(BoundingSphere other) { return this == other; }
        public override bool Equals(object obj) { return obj is BoundingSphere && this == (BoundingSphere)obj; }
        public override int GetHashCode() { return Center.GetHashCode() ^ Radius.GetHashCode(); }
        public override string ToString()
        {
            // The radius is formatted with the invariant culture here, whereas XNA uses the
            // current culture, so under a decimal-comma locale the text differs.
            return string.Format(CultureInfo.InvariantCulture, "{{Center:{0} Radius:{1}}}", Center, Radius);
        }
    }
}
