// Stand-in for the XNA Framework 3.1: loads the placeholder content by the type asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        Dictionary<string, object> cargados = new Dictionary<string, object>();
        IServiceProvider serviceProvider;
        public string RootDirectory { get; set; } = "";

        public ContentManager(IServiceProvider serviceProvider) { this.serviceProvider = serviceProvider; }
        public ContentManager(IServiceProvider serviceProvider, string rootDirectory) { this.serviceProvider = serviceProvider; RootDirectory = rootDirectory; }

        GraphicsDevice Device
        {
            get
            {
                IGraphicsDeviceService servicio = serviceProvider == null ? null : serviceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
                return servicio == null ? null : servicio.GraphicsDevice;
            }
        }

        // Loads an asset once per name; the format follows the type asked for.
        public virtual T Load<T>(string assetName)
        {
            object o;
            if (cargados.TryGetValue(assetName, out o)) return (T)o;
            // Source files (.obj, .png and the like) are read here, not the compiled .xnb files
            // XNA loads.
            if (typeof(T) == typeof(Model)) o = LeerModelo(Buscar(assetName, ".obj"));
            else if (typeof(T) == typeof(Texture2D)) o = LeerTextura(Buscar(assetName, ".png"));
            else if (typeof(T) == typeof(SpriteFont)) { Buscar(assetName, ".spritefont"); o = new SpriteFont(); }
            else if (typeof(T) == typeof(Effect)) { Buscar(assetName, ".fx"); o = new Effect(Device); }
            else o = LeerPropio<T>(LeerModelo(Buscar(assetName, ".obj")));
            cargados[assetName] = o;
            return (T)o;
        }

        /// <summary>
        /// This only forgets the cached assets; XNA's Unload also disposes the loaded assets that
        /// are disposable.
        /// </summary>
        public virtual void Unload() { cargados.Clear(); }

        // Finds <name>.* under the root, whatever the case; the extension of the type first.
        string Buscar(string assetName, string extension)
        {
            int corte = assetName.LastIndexOfAny(new[] { '/', '\\' });
            string carpeta = FilePaths.Find(RootDirectory + "/" + assetName.Substring(0, corte + 1)), nombre = assetName.Substring(corte + 1), hallado = null;
            if (Directory.Exists(carpeta))
                foreach (string fichero in Directory.GetFiles(carpeta))
                    if (string.Equals(Path.GetFileNameWithoutExtension(fichero), nombre, StringComparison.OrdinalIgnoreCase)
                        && (hallado == null || string.Equals(Path.GetExtension(fichero), extension, StringComparison.OrdinalIgnoreCase)))
                        hallado = fichero;
            // A missing asset throws FileNotFoundException here; XNA throws ContentLoadException.
            if (hallado == null) throw new FileNotFoundException("Content not found: " + assetName, Path.Combine(carpeta, nombre + extension));
            return hallado;
        }

        // .png: only the width and height of the IHDR header.
        Texture2D LeerTextura(string fichero)
        {
            byte[] b = File.ReadAllBytes(fichero);
            // No pixels are read, only the size, big-endian at bytes 16 and 20: bytes 0, 0, 1, 0
            // at 16 give a width of 256.
            return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
        }

        // .obj: v/vn/vt lines in vertex-buffer order; one bone, one mesh, one part with a BasicEffect.
        Model LeerModelo(string fichero)
        {
            List<Vector3> v = new List<Vector3>(), vn = new List<Vector3>();
            List<Vector2> vt = new List<Vector2>();
            foreach (string linea in File.ReadAllLines(fichero))
            {
                string[] p = linea.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length < 3 || (p[0] != "v" && p[0] != "vn" && p[0] != "vt")) continue;
                float x = float.Parse(p[1], CultureInfo.InvariantCulture), y = float.Parse(p[2], CultureInfo.InvariantCulture);
                float z = p.Length > 3 ? float.Parse(p[3], CultureInfo.InvariantCulture) : 0f;
                if (p[0] == "v") v.Add(new Vector3(x, y, z));
                else if (p[0] == "vn") vn.Add(new Vector3(x, y, z));
                else vt.Add(new Vector2(x, y));
            }
            int n = v.Count;
            VertexPositionNormalTexture[] vertices = new VertexPositionNormalTexture[n];
            for (int i = 0; i < n; i++)
            {
                vertices[i] = new VertexPositionNormalTexture(v[i], i < vn.Count ? vn[i] : Vector3.Zero, i < vt.Count ? vt[i] : Vector2.Zero);
            }
            GraphicsDevice device = Device;
            VertexBuffer vertexBuffer = new VertexBuffer(device, n * VertexPositionNormalTexture.SizeInBytes, BufferUsage.None);
            vertexBuffer.SetData(vertices);
            IndexBuffer indexBuffer;
            if (n <= ushort.MaxValue)
            {
                short[] indices = new short[n];
                for (int i = 0; i < n; i++) indices[i] = (short)i;
                indexBuffer = new IndexBuffer(device, typeof(short), n, BufferUsage.None);
                indexBuffer.SetData(indices);
            }
            else
            {
                int[] indices = new int[n];
                for (int i = 0; i < n; i++) indices[i] = i;
                indexBuffer = new IndexBuffer(device, typeof(int), n, BufferUsage.None);
                indexBuffer.SetData(indices);
            }
            // Face lines are ignored: the indices run 0 to n-1, so each three vertices in file
            // order make a triangle, and n / 3 drops the remainder (7 vertices give 2 triangles).
            ModelMeshPart part = new ModelMeshPart
            {
                Effect = new BasicEffect(device, null),
                VertexDeclaration = new VertexDeclaration(device, VertexPositionNormalTexture.VertexElements),
                VertexStride = VertexPositionNormalTexture.SizeInBytes,
                NumVertices = n,
                PrimitiveCount = n / 3
            };
            ModelBone root = new ModelBone(0, null);
            ModelMesh mesh = new ModelMesh(root, new[] { part }, vertexBuffer, indexBuffer);
            return new Model(new[] { root }, new[] { mesh });
        }

        // Another type: the program's own ContentTypeReader<T> (entry assembly, then T's, then the rest) reads the asset's model.
        T LeerPropio<T>(Model modelo)
        {
            List<Assembly> ensamblados = new List<Assembly>();
            if (Assembly.GetEntryAssembly() != null) ensamblados.Add(Assembly.GetEntryAssembly());
            ensamblados.Add(typeof(T).Assembly);
            ensamblados.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly ensamblado in ensamblados)
                foreach (Type tipo in ensamblado.GetTypes())
                    if (!tipo.IsAbstract && typeof(ContentTypeReader<T>).IsAssignableFrom(tipo))
                    {
                        ContentTypeReader<T> lector = (ContentTypeReader<T>)Activator.CreateInstance(tipo, true);
                        return lector.Read(new ContentReader(modelo), default(T));
                    }
            throw new InvalidOperationException("No ContentTypeReader for " + typeof(T).FullName);
        }
    }
}
