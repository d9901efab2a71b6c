// Stand-in for the XNA Framework 3.1: effects, parameters, techniques and passes (keep values, draw nothing).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class EffectPool
    {
    }

    public class EffectParameter
    {
        internal object Valor;
        public string Name { get; }
        internal EffectParameter(string name) { Name = name; }

        public void SetValue(bool value) { Valor = value; }
        public void SetValue(int value) { Valor = value; }
        public void SetValue(float value) { Valor = value; }
        public void SetValue(float[] value) { Valor = value; }
        public void SetValue(Vector2 value) { Valor = value; }
        public void SetValue(Vector2[] value) { Valor = value; }
        public void SetValue(Vector3 value) { Valor = value; }
        public void SetValue(Vector4 value) { Valor = value; }
        public void SetValue(Matrix value) { Valor = value; }
        public void SetValue(Texture2D value) { Valor = value; }
    }

    public class EffectParameterCollection : IEnumerable<EffectParameter>
    {
        List<EffectParameter> lista = new List<EffectParameter>();

        public EffectParameter this[string name]
        {
            // An unknown name adds and returns a new, empty parameter here, while XNA's collection
            // gives null for it.
            get
            {
                foreach (EffectParameter p in lista)
                    if (p.Name == name) return p;
                EffectParameter nuevo = new EffectParameter(name);
                lista.Add(nuevo);
                return nuevo;
            }
        }

        public IEnumerator<EffectParameter> GetEnumerator() { return lista.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return lista.GetEnumerator(); }
    }

    public class EffectPass
    {
        /// <summary>
        /// Begin and End apply nothing here; in XNA they set the pass's shaders and states on the
        /// device.
        /// </summary>
        public void Begin() { }
        public void End() { }
    }

    public class EffectPassCollection : IEnumerable<EffectPass>
    {
        List<EffectPass> lista = new List<EffectPass>();
        internal EffectPassCollection(params EffectPass[] passes) { lista.AddRange(passes); }
        public EffectPass this[int index] { get { return lista[index]; } }
        public IEnumerator<EffectPass> GetEnumerator() { return lista.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return lista.GetEnumerator(); }
    }

    public class EffectTechnique
    {
        public string Name { get; }
        public EffectPassCollection Passes { get; }
        internal EffectTechnique(string name) { Name = name; Passes = new EffectPassCollection(new EffectPass()); }
    }

    public class EffectTechniqueCollection : IEnumerable<EffectTechnique>
    {
        List<EffectTechnique> lista = new List<EffectTechnique>();

        public EffectTechnique this[string name]
        {
            // An unknown name adds and returns a new technique here, while XNA gives null for it.
            get
            {
                foreach (EffectTechnique t in lista)
                    if (t.Name == name) return t;
                EffectTechnique nuevo = new EffectTechnique(name);
                lista.Add(nuevo);
                return nuevo;
            }
        }

        public EffectTechnique this[int index] { get { return lista[index]; } }
        public int Count { get { return lista.Count; } }
        public IEnumerator<EffectTechnique> GetEnumerator() { return lista.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return lista.GetEnumerator(); }
    }

    public class Effect
    {
        EffectTechnique currentTechnique;
        public GraphicsDevice GraphicsDevice { get; }
        public EffectParameterCollection Parameters { get; } = new EffectParameterCollection();
        public EffectTechniqueCollection Techniques { get; } = new EffectTechniqueCollection();

        internal Effect(GraphicsDevice graphicsDevice) { GraphicsDevice = graphicsDevice; }

        // The first technique, created under the name "Default" when none was looked up yet.
        public EffectTechnique CurrentTechnique
        {
            get { return currentTechnique ?? (currentTechnique = Techniques.Count > 0 ? Techniques[0] : Techniques["Default"]); }
            set { currentTechnique = value; }
        }

        // A new effect holding the same parameter values and technique names.
        public Effect Clone(GraphicsDevice device)
        {
            Effect copia = new Effect(device);
            foreach (EffectParameter p in Parameters) copia.Parameters[p.Name].Valor = p.Valor;
            foreach (EffectTechnique t in Techniques) _ = copia.Techniques[t.Name];
            copia.currentTechnique = currentTechnique == null ? null : copia.Techniques[currentTechnique.Name];
            return copia;
        }

        /// <summary>
        /// Begin, End and CommitChanges do nothing here, so parameter values set on the effect
        /// never reach a device.
        /// </summary>
        public void Begin() { }
        public void End() { }
        public void CommitChanges() { }
    }

    public class BasicDirectionalLight
    {
        public bool Enabled { get; set; }
        public Vector3 Direction { get; set; } = Vector3.Down;
    }

    public class BasicEffect : Effect
    {
        public Matrix World { get; set; } = Matrix.Identity;
        public Matrix View { get; set; } = Matrix.Identity;
        public Matrix Projection { get; set; } = Matrix.Identity;
        public Texture2D Texture { get; set; }
        public bool TextureEnabled { get; set; }
        public bool VertexColorEnabled { get; set; }
        public bool LightingEnabled { get; set; }
        public bool PreferPerPixelLighting { get; set; }
        public Vector3 DiffuseColor { get; set; } = Vector3.One;
        public float SpecularPower { get; set; } = 16f;
        public float Alpha { get; set; } = 1f;
        public BasicDirectionalLight DirectionalLight0 { get; } = new BasicDirectionalLight();

        public BasicEffect(GraphicsDevice device, EffectPool effectPool) : base(device) { CurrentTechnique = Techniques["BasicEffect"]; }

        // Switches lighting on (no light is computed here).
        public void EnableDefaultLighting() { LightingEnabled = true; DirectionalLight0.Enabled = true; }
    }
}
