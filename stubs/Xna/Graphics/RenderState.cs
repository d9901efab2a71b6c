// Stand-in for the XNA Framework 3.1: render states (each keeps the value set on it).
namespace Microsoft.Xna.Framework.Graphics
{
    public enum CullMode { None = 1, CullClockwiseFace, CullCounterClockwiseFace }
    public enum FillMode { Point = 1, WireFrame, Solid }

    /// <summary>
    /// Each setter only stores its value; in XNA, setting a state changes how the device draws.
    /// </summary>
    public class RenderState
    {
        public bool AlphaBlendEnable { get; set; }
        public bool AlphaTestEnable { get; set; }
        public bool DepthBufferEnable { get; set; } = true;
        public bool DepthBufferWriteEnable { get; set; } = true;
        public float DepthBias { get; set; }
        public float PointSize { get; set; } = 1f;
        public CullMode CullMode { get; set; } = CullMode.CullCounterClockwiseFace;
        public FillMode FillMode { get; set; } = FillMode.Solid;
    }
}
