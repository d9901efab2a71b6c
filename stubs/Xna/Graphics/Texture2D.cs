// Stand-in for the XNA Framework 3.1: textures and render targets (their size only, no pixels).
namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D
    {
        public int Width { get; }
        public int Height { get; }
        internal Texture2D(int width, int height) { Width = width; Height = height; }
    }

    public class ResolveTexture2D : Texture2D
    {
        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format) : base(width, height) { }
    }

    public class RenderTarget2D
    {
        Texture2D textura;
        public GraphicsDevice GraphicsDevice { get; }
        public int Width { get { return textura.Width; } }
        public int Height { get { return textura.Height; } }

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
            GraphicsDevice = graphicsDevice; textura = new Texture2D(width, height);
        }

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
            : this(graphicsDevice, width, height, numberLevels, format) { }

        public Texture2D GetTexture() { return textura; }
        /// <summary>
        /// Dispose releases nothing here, and the target stays usable afterwards, unlike XNA, where
        /// a disposed target throws when used.
        /// </summary>
        public void Dispose() { }
    }
}
