/*
 * Builds a list of tree positions from the vertices of a placement model and then thins it. cargar
 * must run first: it reads the first mesh's vertex buffer and turns every vertex into a position.
 * limpiar then drops positions near the X and Z axes, near the given track points or far below,
 * and eliminardobles drops near-duplicates. The result stays in the public posicionarboles list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace carrera
{
    class arboles
    {
        Model planoarboles;

        public List<Vector3> posicionarboles = new List<Vector3>();
       
        public void cargar(ContentManager content, String nombre)
        {
            planoarboles = content.Load<Model>(nombre);
            //coger vertices para posicionar los arboles
            ModelMeshPart part = planoarboles.Meshes[0].MeshParts[0];

            VertexElement[] vertexElements =
                part.VertexDeclaration.GetVertexElements();

            int vertexStride = part.VertexStride;

            // The vertex count is the buffer size divided by the stride; GetData reads the buffer
            // as position-normal-texture vertices.
            VertexPositionNormalTexture[] dataposicion =
                new VertexPositionNormalTexture[planoarboles.Meshes[0].VertexBuffer.SizeInBytes / part.VertexStride];

            planoarboles.Meshes[0].VertexBuffer.GetData<VertexPositionNormalTexture>(dataposicion);

            for (int x = 0; x < dataposicion.Length; x++)
            {
                // Scales by 2.54, takes the model's Z as height and negates its Y as depth.
                // Example: vertex (1, 2, 3) becomes (2.54, 7.62, -5.08).
                Vector3 posi = new Vector3(dataposicion[x].Position.X * 2.54f, dataposicion[x].Position.Z * 2.54f, dataposicion[x].Position.Y * -2.54f);
                posicionarboles.Add(posi);
            }
        }

        /// <summary>
        /// Removes positions inside a 100-unit strip around X = 0 and around Z = 0, within 10000
        /// units of any track point on the XZ plane, or below Y = -10000. It then repeats the strip
        /// tests at 200 units. The track test compares every position with every track point.
        /// </summary>
        public void limpiar(List<Vector3> circuito)
        {
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                if ((posicionarboles[i].X < 100f) && (posicionarboles[i].X > -100f))
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }

            }
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                if ((posicionarboles[i].Z < 100f) && (posicionarboles[i].Z > -100f))
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }

            }
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                for (int t = 0; t < circuito.Count; t++)
                {
                    if (Vector2.Distance(new Vector2(posicionarboles[i].X, posicionarboles[i].Z),
                        new Vector2(circuito[t].X, circuito[t].Z)) < 10000f)
                    {
                        posicionarboles.RemoveAt(i);
                        i--;
                        // Stops checking track points once this position is gone; i steps back so
                        // the position that moves into its slot is checked next.
                        break;
                    }
                }
            }
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                if (posicionarboles[i].Y < -10000f)
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }
   
            }

            //limpiar el doble espacio que deja

            for (int i = 0; i < posicionarboles.Count; i++)
            {
                if ((posicionarboles[i].X < 200f) && (posicionarboles[i].X > -200f))
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }

            }
            for (int i = 0; i < posicionarboles.Count; i++)
            {
                if ((posicionarboles[i].Z < 200f) && (posicionarboles[i].Z > -200f))
                {
                    posicionarboles.RemoveAt(i);
                    i--;
                }

            }

            
        }

        /// <summary>
        /// Removes any later position within 10 units of an earlier one, comparing all pairs.
        /// </summary>
        public void eliminardobles()
        {
            for (int i = 0; i < posicionarboles.Count - 1; i++)
            {
                for (int t = i + 1; t < posicionarboles.Count; t++)
                {
                    if (Vector3.Distance(posicionarboles[i],posicionarboles[t]) < 10f)
                    {
                        posicionarboles.RemoveAt(t);   
                        t--;
                    }
                }
            }          
        }
    }
}
