// Stand-in for the XNA Framework 3.1: the graphics device (keeps what is set on it, draws nothing).
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat { Color }
    public enum MultiSampleType { None }
    public enum PrimitiveType { PointList = 1, LineList, LineStrip, TriangleList, TriangleStrip }

    public class PresentationParameters
    {
        public int BackBufferWidth = 800;
        public int BackBufferHeight = 600;
        public SurfaceFormat BackBufferFormat = SurfaceFormat.Color;
        public MultiSampleType MultiSampleType = MultiSampleType.None;
        public int MultiSampleQuality = 0;
    }

    public struct Viewport
    {
        public int Width, Height;
    }

    public class VertexStream
    {
        public VertexBuffer VertexBuffer { get; private set; }
        public int OffsetInBytes { get; private set; }
        public int VertexStride { get; private set; }
        public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride)
        {
            VertexBuffer = vertexBuffer; OffsetInBytes = offsetInBytes; VertexStride = vertexStride;
        }
    }

    public class VertexStreamCollection
    {
        /// <summary>
        /// Only stream 0 exists here, and any other index throws, while XNA offers several vertex
        /// streams.
        /// </summary>
        VertexStream[] streams = { new VertexStream() };
        public VertexStream this[int index] { get { return streams[index]; } }
    }

    // The service through which the content manager finds the device (GraphicsDeviceManager offers it).
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }

    public class GraphicsDevice
    {
        RenderTarget2D renderTarget;

        public PresentationParameters PresentationParameters { get; } = new PresentationParameters();
        public RenderState RenderState { get; } = new RenderState();
        public VertexStreamCollection Vertices { get; } = new VertexStreamCollection();
        public IndexBuffer Indices { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }

        internal GraphicsDevice() { }

        // The size of the render target set on index 0, else of the back buffer.
        public Viewport Viewport
        {
            get
            {
                return renderTarget != null ? new Viewport { Width = renderTarget.Width, Height = renderTarget.Height }
                    : new Viewport { Width = PresentationParameters.BackBufferWidth, Height = PresentationParameters.BackBufferHeight };
            }
        }

        /// <summary>
        /// Clear, ResolveBackBuffer and the draw calls do nothing and check no arguments here; in
        /// XNA they render to the target.
        /// </summary>
        public void Clear(Color color) { }
        /// <summary>
        /// The index is ignored here: any index replaces the single target that Viewport reads,
        /// while XNA keeps one target per index.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget) { this.renderTarget = renderTarget; }
        public void ResolveBackBuffer(ResolveTexture2D resolveTarget) { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount) { }
        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct { }
        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, short[] indexData, int indexOffset, int primitiveCount) where T : struct { }
    }
}
