/*
 * Builds and draws the trees placed around the track. cargar turns every vertex of the first mesh
 * of the plano5 layout model into a ground position, and limpiar and eliminardobles then remove
 * positions from that list. dibujar draws every remaining position, using the full tree model near
 * the car and the flat model, tinted green, farther away. All methods share the public
 * posicionarboles list, so cargar must run before the others.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;

namespace carrera
{
    class arboles
    {
        /// <summary>
        /// Tree positions in world space; cargar fills it with Y set to zero, and limpiar and
        /// eliminardobles remove entries from it in place.
        /// </summary>
        public List<Vector3> posicionarboles = new List<Vector3>();

        Model planoarboles;
        Model modeloarboles;
        Model arbol2d;


        public void cargar(ContentManager content)
        {
            planoarboles = content.Load<Model>("planos//plano5");


            ModelMeshPart mesh = planoarboles.Meshes[0].MeshParts[0];
            VertexElement[] vertexElements =
                    mesh.VertexDeclaration.GetVertexElements();
            int vertexStride = mesh.VertexStride;

            // The vertex count is the buffer size divided by the stride, so 3200 bytes at a 32
            // byte stride gives 100 vertices, each read as VertexPositionNormalTexture.
            VertexPositionNormalTexture[] meshVertices = new VertexPositionNormalTexture[
                    planoarboles.Meshes[0].VertexBuffer.SizeInBytes /
                    planoarboles.Meshes[0].MeshParts[0].
                    VertexStride];
            planoarboles.Meshes[0].VertexBuffer.GetData(meshVertices);




            for (int i = 0; i < meshVertices.Length; i++)
            {
                Vector3 posicion = new Vector3(0, 0, 0);
                // Model X becomes world X and model Y becomes world Z with its sign flipped, both
                // scaled by 2.54, so model (10, 20) becomes world (25.4, 0, -50.8).
                posicion.X = meshVertices[i].Position.X * 2.54f;
                posicion.Y = 0;
                posicion.Z = meshVertices[i].Position.Y * -2.54f;
                posicionarboles.Add(posicion);

            }
        }
        public void limpiar(List<Vector3> circuito)
        {
            //Bucle que elimina todo aquello que esté colocado fuera del mapa.
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                // Removes a position when its X lies strictly between -100 and 100.
                if (posicionarboles[i].X < 100 && posicionarboles[i].X > -100)
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }
            }


            for (int i = 0; i < posicionarboles.Count; i++)
            {
                if (posicionarboles[i].Z < 100 && posicionarboles[i].Z > -100)
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }
            }

            //Bucle que elimina todo aquello que esté colocado dentro de la pista.
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                for (int j = 0; j < circuito.Count; j++)
                {
                    // The distance is measured on the ground plane (X and Z only). A tree within
                    // 10000 units of any track point is removed, and the inner loop stops because
                    // index i now holds a different tree, which i steps back to check next.
                    if (Vector2.Distance(new Vector2(posicionarboles[i].X, posicionarboles[i].Z),
                        new Vector2(circuito[j].X, circuito[j].Z)) < 10000)
                    {
                        posicionarboles.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
            //Bucle que elimina todo aquello que esté colocado por debajo de la altura.
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                // cargar always sets Y to zero, so this test removes nothing from the positions
                // cargar creates.
                if (posicionarboles[i].Y < -10000)
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }
            }
            //Bucle que elimina todo aquello que esté colocado fuera del mapa.
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                // The same test as the first pass, but with a wider band of 200 units.
                if (posicionarboles[i].X < 200 && posicionarboles[i].X > -200)
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }
            }


            for (int i = 0; i < posicionarboles.Count; i++)
            {
                if (posicionarboles[i].Z < 200 && posicionarboles[i].Z > -200)
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }
            }



        }
        public void eliminardobles()
        {
            //Bucle que sirve para eliminar las posiciones dobles excepto la inicial.
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                for (int j = i + 1; j < posicionarboles.Count; j++)
                {
                    // A position within 10 units of an earlier kept position is dropped. j steps
                    // back so the item that moves into slot j is still checked. The work grows
                    // with the square of the list size.
                    if (Vector3.Distance(posicionarboles[i], posicionarboles[j]) < 10)
                    {
                        posicionarboles.RemoveAt(j);
                        j--;
                    }
                }
            }
        }
        public void dibujar(Matrix vista, Matrix proyeccion, Vector3 coche)
        {
            //Dibuja los árboles
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                // Trees closer than 50000 units to the car use the full model, and farther trees
                // use the flat one.
                if (Vector3.Distance(posicionarboles[i], coche) < 50000)
                {
                    // The bone transforms are allocated and copied again for every tree drawn.
                    Matrix[] absoluteBoneTransforms = new Matrix[modeloarboles.Bones.Count];
                    modeloarboles.CopyAbsoluteBoneTransformsTo(absoluteBoneTransforms);

                    foreach (ModelMesh mesh in modeloarboles.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {

                            // The model's own bone transform is applied first, then the move to
                            // the tree's position; no rotation or scale is added.
                            effect.World = absoluteBoneTransforms[mesh.ParentBone.Index] * Matrix.CreateTranslation(posicionarboles[i]);
                            effect.View = vista;
                            effect.Projection = proyeccion;
                        }

                        mesh.Draw();


                    }
                }
                else
                {
                    Matrix[] absoluteBoneTransforms = new Matrix[arbol2d.Bones.Count];
                    arbol2d.CopyAbsoluteBoneTransformsTo(absoluteBoneTransforms);

                    foreach (ModelMesh mesh in arbol2d.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {

                            effect.World = absoluteBoneTransforms[mesh.ParentBone.Index] * Matrix.CreateTranslation(posicionarboles[i]);
                            effect.View = vista;
                            effect.Projection = proyeccion;
                            // The flat model's diffuse color is set to pure green each time it is
                            // drawn.
                            effect.DiffuseColor = new Vector3(0, 1, 0);
                        }

                        mesh.Draw();
                    }
                }

            }
        }
    }
}
