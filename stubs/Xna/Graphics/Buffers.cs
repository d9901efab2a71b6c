// Stand-in for the XNA Framework 3.1: vertex and index buffers (they keep their data as bytes).
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum BufferUsage { None = 0, WriteOnly = 8 }

    public class VertexBuffer
    {
        byte[] datos;
        public int SizeInBytes { get { return datos.Length; } }

        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage) { datos = new byte[sizeInBytes]; }

        public void SetData<T>(T[] data) where T : struct { MemoryMarshal.AsBytes(data.AsSpan()).CopyTo(datos); }

        /// <summary>
        /// GetData works here even on a WriteOnly buffer, unlike XNA, which throws for it.
        /// </summary>
        public void GetData<T>(T[] data) where T : struct
        {
            Span<byte> destino = MemoryMarshal.AsBytes(data.AsSpan());
            datos.AsSpan(0, destino.Length).CopyTo(destino);
        }

        public void Dispose() { }
    }

    public class IndexBuffer
    {
        byte[] datos;

        public IndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int elementCount, BufferUsage usage) { datos = new byte[Marshal.SizeOf(indexType) * elementCount]; }

        public void SetData<T>(T[] data) where T : struct { MemoryMarshal.AsBytes(data.AsSpan()).CopyTo(datos); }
    }
}
