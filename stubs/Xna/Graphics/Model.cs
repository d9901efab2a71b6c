// Stand-in for the XNA Framework 3.1: models, their meshes, parts and bones.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public class ModelBone
    {
        public int Index { get; }
        public ModelBone Parent { get; }
        public Matrix Transform { get; set; } = Matrix.Identity;
        internal ModelBone(int index, ModelBone parent) { Index = index; Parent = parent; }
    }

    public class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> bones) : base(bones) { }
    }

    public class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes) : base(meshes) { }
    }

    public class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> parts) : base(parts) { }
    }

    public class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> effects) : base(effects) { }
    }

    public class ModelMeshPart
    {
        public Effect Effect { get; set; }
        public VertexDeclaration VertexDeclaration { get; internal set; }
        public int StreamOffset { get; internal set; }
        public int VertexStride { get; internal set; }
        public int BaseVertex { get; internal set; }
        public int NumVertices { get; internal set; }
        public int StartIndex { get; internal set; }
        public int PrimitiveCount { get; internal set; }
        internal ModelMeshPart() { }
    }

    public class ModelMesh
    {
        public ModelBone ParentBone { get; }
        public ModelMeshPartCollection MeshParts { get; }
        public VertexBuffer VertexBuffer { get; }
        public IndexBuffer IndexBuffer { get; }

        internal ModelMesh(ModelBone parentBone, IList<ModelMeshPart> parts, VertexBuffer vertexBuffer, IndexBuffer indexBuffer)
        {
            ParentBone = parentBone; MeshParts = new ModelMeshPartCollection(parts);
            VertexBuffer = vertexBuffer; IndexBuffer = indexBuffer;
        }

        // The distinct effects of the parts, in part order.
        public ModelEffectCollection Effects
        {
            get
            {
                List<Effect> efectos = new List<Effect>();
                foreach (ModelMeshPart part in MeshParts)
                    if (part.Effect != null && !efectos.Contains(part.Effect)) efectos.Add(part.Effect);
                return new ModelEffectCollection(efectos);
            }
        }

        /// <summary>
        /// Draw does nothing here; XNA draws each part with its effect.
        /// </summary>
        public void Draw() { }
    }

    public class Model
    {
        public ModelBoneCollection Bones { get; }
        public ModelMeshCollection Meshes { get; }

        internal Model(IList<ModelBone> bones, IList<ModelMesh> meshes)
        {
            Bones = new ModelBoneCollection(bones); Meshes = new ModelMeshCollection(meshes);
        }

        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            foreach (ModelBone bone in Bones)
                destinationBoneTransforms[bone.Index] = bone.Parent == null ? bone.Transform : bone.Transform * destinationBoneTransforms[bone.Parent.Index];
        }
    }
}
