// Stand-in for the XNA Framework 3.1: BoundingFrustum (only built from a view * projection matrix by the callers).
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public class BoundingFrustum : IEquatable<BoundingFrustum>
    {
        public BoundingFrustum(Matrix value) { Matrix = value; }

        public Matrix Matrix { get; set; }

        public bool Equals(BoundingFrustum other) { return other != null && Matrix == other.Matrix; }
        public override bool Equals(object obj) { return Equals(obj as BoundingFrustum); }
        public override int GetHashCode() { return Matrix.GetHashCode(); }
        public override string ToString() { return Matrix.ToString(); }
    }
}
