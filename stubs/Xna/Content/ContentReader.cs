// Stand-in for the XNA Framework 3.1: the reader handed to a program's own ContentTypeReader.
namespace Microsoft.Xna.Framework.Content
{
    public abstract class ContentTypeReader<T>
    {
        protected internal abstract T Read(ContentReader input, T existingInstance);
    }

    public sealed class ContentReader
    {
        object modelo;
        internal ContentReader(object modelo) { this.modelo = modelo; }

        // The asset's model (the asset file is an .obj).
        public T ReadObject<T>() { return (T)modelo; }
    }
}
