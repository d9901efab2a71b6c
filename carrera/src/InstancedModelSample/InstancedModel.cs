/*
 * A model drawn many times, once for each world matrix given to DrawInstances. The content reader
 * below reads its model; Initialize must run before the first draw. Each part's effect is set to
 * the technique named by instancingTechnique. With state batching the part's buffers are set and
 * its effect begun once for all the instances; NoInstancingOrStateBatching sets them again for
 * every instance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace InstancedModelSample
{
    public class InstancedModel
    {
        Model model;
        GraphicsDevice graphicsDevice;

        // No instancing on Windows: each instance is its own draw call.
        InstancingTechnique instancingTechnique = InstancingTechnique.NoInstancing;

        internal InstancedModel(ContentReader input)
        {
            model = input.ReadObject<Model>();
        }

        public void Initialize(GraphicsDevice device)
        {
            graphicsDevice = device;
        }

        public void DrawInstances(Matrix[] instanceTransforms, Matrix view, Matrix projection)
        {
            Matrix[] boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    Effect effect = part.Effect;
                    effect.CurrentTechnique = effect.Techniques[instancingTechnique.ToString()];
                    effect.Parameters["View"].SetValue(view);
                    effect.Parameters["Projection"].SetValue(projection);

                    Matrix bone = boneTransforms[mesh.ParentBone.Index];
                    if (instancingTechnique == InstancingTechnique.NoInstancingOrStateBatching)
                    {
                        for (int i = 0; i < instanceTransforms.Length; i++)
                        {
                            DrawPart(mesh, part, bone, instanceTransforms, i, 1);
                        }
                    }
                    else
                    {
                        DrawPart(mesh, part, bone, instanceTransforms, 0, instanceTransforms.Length);
                    }
                }
            }
        }

        // Sets the part's buffers, begins its effect and draws count instances from first.
        void DrawPart(ModelMesh mesh, ModelMeshPart part, Matrix bone, Matrix[] instanceTransforms, int first, int count)
        {
            graphicsDevice.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
            graphicsDevice.Indices = mesh.IndexBuffer;
            graphicsDevice.VertexDeclaration = part.VertexDeclaration;

            Effect effect = part.Effect;
            effect.Begin();
            effect.CurrentTechnique.Passes[0].Begin();
            for (int i = first; i < first + count; i++)
            {
                effect.Parameters["World"].SetValue(bone * instanceTransforms[i]);
                effect.CommitChanges();
                graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, 0,
                                                     part.NumVertices, part.StartIndex, part.PrimitiveCount);
            }
            effect.CurrentTechnique.Passes[0].End();
            effect.End();
        }
    }

    /// <summary>
    /// Found by the content manager for every InstancedModel asset; the asset holds a model.
    /// </summary>
    public class InstancedModelReader : ContentTypeReader<InstancedModel>
    {
        protected override InstancedModel Read(ContentReader input, InstancedModel existingInstance)
        {
            return new InstancedModel(input);
        }
    }
}
