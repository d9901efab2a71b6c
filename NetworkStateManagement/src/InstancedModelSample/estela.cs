/*
 * Builds a ribbon trail behind the car from its recent positions. actualizar is called with each
 * new position and heading and stores offset points on either side of it, keeping only the newest
 * 90. dibujar turns the upper pair of offsets into a triangle strip drawn in one colour. iniciar
 * must run first, because it creates the effect and vertex declaration that dibujar uses.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace InstancedModelSample
{
    class estela
    {
        Matrix worldMatrix;
        Matrix viewMatrix;
        Matrix projectionMatrix;
        BasicEffect basicEffect;
        short[] lineStripIndices;
        short[] triangleStripIndices;
        VertexDeclaration vertexDeclaration;
        VertexPositionColor[] pointList;
        VertexBuffer vertexBuffer;
        /// <summary>
        /// These lists run in parallel: entry i of each belongs to the same sample, so they are
        /// always added to and trimmed together.
        /// </summary>
        List<Vector3> posicionbase = new List<Vector3>();
        List<Vector3> cuadrante1 = new List<Vector3>();
        List<Vector3> cuadrante2 = new List<Vector3>();
        List<Vector3> cuadrante3 = new List<Vector3>();
        List<Vector3> cuadrante4 = new List<Vector3>();
        /// <summary>
        /// Maximum number of samples kept, which limits the ribbon to 180 vertices.
        /// </summary>
        int duracion = 90;
        public void iniciar(GraphicsDevice graphics)
        {


            viewMatrix = Matrix.CreateLookAt(new Vector3(0, 0, 1), Vector3.Zero, Vector3.Up);
            // The screen-space 1280×720 matrices set here are replaced by the camera's matrices on
            // every draw.
            projectionMatrix = Matrix.CreateOrthographicOffCenter(0, 1280, 720, 0, 1, 1000);
            vertexDeclaration = new VertexDeclaration(graphics, VertexPositionColor.VertexElements);
            basicEffect = new BasicEffect(graphics, null);

            basicEffect.VertexColorEnabled = true;

            worldMatrix = Matrix.Identity;
            basicEffect.World = worldMatrix;
            basicEffect.View = viewMatrix;
            basicEffect.Projection = projectionMatrix;
        }
        public void actualizar(Vector3 nuevaposicion, float rotacion)
        {
            // A zero position is ignored and adds no sample.
            if (nuevaposicion != Vector3.Zero)
            {

                posicionbase.Add(nuevaposicion);

                // Offsets are rotated about the vertical axis by the heading, and the copies
                // rotated by π land on the opposite side. With heading 0, the first pair sits at
                // (100, 50, 0) and (−100, 50, 0) from the car.
                Vector3 offset1 = new Vector3(100, 50, 0);
                Vector3 rotacionoffset1 = Vector3.Transform(offset1, Matrix.CreateFromAxisAngle(Vector3.Up, rotacion));

                Vector3 offset2 = new Vector3(100, 50, 0);
                Vector3 rotacionoffset2 = Vector3.Transform(offset2, Matrix.CreateFromAxisAngle(Vector3.Up, rotacion + (float)Math.PI));

                // The second pair mirrors the first, 50 units below the car instead of 50 above.
                Vector3 offset3 = new Vector3(100, -50, 0);
                Vector3 rotacionoffset3 = Vector3.Transform(offset3, Matrix.CreateFromAxisAngle(Vector3.Up, rotacion));

                Vector3 offset4 = new Vector3(100, -50, 0);
                Vector3 rotacionoffset4 = Vector3.Transform(offset4, Matrix.CreateFromAxisAngle(Vector3.Up, rotacion + (float)Math.PI));



                cuadrante1.Add(nuevaposicion + rotacionoffset1);
                cuadrante2.Add(nuevaposicion + rotacionoffset2);
                cuadrante3.Add(nuevaposicion + rotacionoffset3);
                cuadrante4.Add(nuevaposicion + rotacionoffset4);

                // Once more than 90 samples exist, the oldest is dropped from all five lists.
                if (posicionbase.Count > duracion)
                {
                    posicionbase.RemoveAt(0);
                    cuadrante1.RemoveAt(0);
                    cuadrante2.RemoveAt(0);
                    cuadrante3.RemoveAt(0);
                    cuadrante4.RemoveAt(0);
                }

            }
        }
        public void dibujar(GraphicsDevice graphics, Microsoft.Xna.Framework.Graphics.Color Kolor)
        {
            // Uses the view and projection of carrera.camara so the trail is drawn in world space.
            basicEffect.View = carrera.camara.vista;
            basicEffect.Projection = carrera.camara.proyeccion;
            basicEffect.Begin();
            foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
            {
                pass.Begin();

                // At least three samples are needed; with fewer, nothing is drawn.
                if (cuadrante1.Count > 2)
                {
                    // Resizing data arrays.
                    pointList = new VertexPositionColor[cuadrante1.Count+cuadrante2.Count];
                    lineStripIndices = new short[cuadrante1.Count + cuadrante2.Count];
                    triangleStripIndices = new short[cuadrante1.Count+cuadrante2.Count];

                    vertexBuffer = new VertexBuffer(graphics, VertexPositionColor.SizeInBytes * pointList.Length, BufferUsage.None);
                    vertexBuffer.SetData<VertexPositionColor>(pointList);
                    graphics.VertexDeclaration = vertexDeclaration;


                    // At this point we creating all indecies for strips.
                    for (int i = 0; i < cuadrante1.Count+cuadrante2.Count; i++)
                    {
                        triangleStripIndices[i] = (short)(i);
                    }





                    // Vertices interleave the two upper offsets, even slots from cuadrante1 and
                    // odd from cuadrante2, so each consecutive pair adds one quad to the ribbon.
                    for (int i = 0; i < cuadrante1.Count; i++)
                    {
                        pointList[i * 2] = new VertexPositionColor(cuadrante1[i], Kolor);
                        pointList[i * 2 + 1] = new VertexPositionColor(cuadrante2[i], Kolor);
                        lineStripIndices[i] = (short)(i);
                    }

                    // Alpha blending is enabled so the alpha of Kolor takes effect, using whatever
                    // blend factors the device already has.
                    graphics.RenderState.AlphaBlendEnable = true;
                   
                    graphics.RenderState.PointSize = 10000;
                    // Culling is off so the ribbon shows from both sides; these render states stay
                    // set after the call.
                    graphics.RenderState.CullMode = CullMode.None;
                    // A strip of n vertices draws n − 2 triangles; 90 samples give 180 vertices
                    // and 178 triangles. Vertices and indices are passed straight from the arrays.
                    graphics.DrawUserIndexedPrimitives<VertexPositionColor>(PrimitiveType.TriangleStrip, pointList, 0, pointList.Length, triangleStripIndices, 0, pointList.Length - 2);
                    // The buffer is made anew on every draw, so this one is released here.
                    vertexBuffer.Dispose();
                }
                graphics.RenderState.FillMode = FillMode.Solid;

                pass.End();
            }
            basicEffect.End();
        }
    }
}
