/*
 * Keeps a car on the track by building two ordered lists of edge points from the track model, then
 * finding on every call the car's nearest segment on each edge. anadiryseparar must fill the lists
 * before detectarcolision runs, and iniciar sets the travel direction. From the nearest segments,
 * detectarcolision hands the points just ahead to car.inteligencia for steering. It pushes the car
 * away from either edge wall through car.backup, snaps car.posicioncoche onto the road plane
 * between the edges and lets car.alinearcoche tilt the car. The car supplies puntocercano, the
 * index around which the nearest-point search runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using carrera;
using NetworkStateManagement;

namespace carrera
{
    class colisiones
    {
        public float altura;

        public bool contacto;

        public int total;

        private int punto1;

        private int punto2;

        private int puntoB1;

        private int puntoB2;

        public float resultado;

        public float resultado2;

        public float resultado3;

        public float resultado4;

        /// <summary>
        /// Points along one edge, taken from every 16th vertex starting at vertex 8 in buffer
        /// order. Consecutive entries form the wall segments, and an index here is treated as
        /// matching the same index in containedPolys2.
        /// </summary>
        public List<Poly> containedPolys = new List<Poly>();

        /// <summary>
        /// Points along the other edge, taken from every 16th vertex starting at vertex 0.
        /// detectarcolision indexes it with the same car.puntocercano as containedPolys.
        /// </summary>
        public List<Poly> containedPolys2 = new List<Poly>();

        public bool muro1;

        public bool muro2;

        public Plane plano1;

        public Plane plano2;

        private Plane planosuelo;

        private BasicEffect basicEffect;

        private float distancia = 5000;

        private short[] lineStripIndices = new short[100];

        private float alfa = 1.0f;

        private bool suma = false;

        /// <summary>
        /// When true, the lookahead point given to car.inteligencia is the next index in the lists.
        /// When false, it is the previous index.
        /// </summary>
        public bool direccion;

        public void iniciar(GraphicsDevice graphics, bool	lado)
        {
            direccion = lado;
            for (int index = 0; index < 100; index++)
                this.lineStripIndices[index] = (short)index;

            this.basicEffect = new BasicEffect(graphics, null);
            this.basicEffect.DiffuseColor = new Vector3(1,1,1);
            this.basicEffect.World = Matrix.Identity;
        }

        public struct Poly
        {
            public Vector3 verts;

            public Poly(Vector3 v1, Vector3 v4normal)
            {
                this.verts = v1;
            }
        }

        /// <summary>
        /// Reads only the first mesh part of the first mesh, with the vertex count taken as buffer
        /// bytes divided by stride. A 160-vertex buffer gives containedPolys indices 8, 24 … 152
        /// and containedPolys2 indices 0, 16 … 144, ten points each, and total becomes 20. The
        /// lists are not cleared first, so a second call appends another copy.
        /// </summary>
        public void anadiryseparar(Model circuito)
        {
            var modelMeshPart = circuito.Meshes[0].MeshParts[0];
            var elements = modelMeshPart.VertexDeclaration.GetVertexElements();
            var vertexStride = modelMeshPart.VertexStride;

            var data = new VertexPositionNormalTexture[circuito.Meshes[0].VertexBuffer.SizeInBytes / modelMeshPart.VertexStride];
            circuito.Meshes[0].VertexBuffer.GetData(data);

            Random random = new Random();
            Vector3 verts;

            total = 0;

            for (int index = 8; index < data.Length; index += 16)
            {
                verts = data[index].Position;
                // Swaps Y and Z, negates the new Z and scales by 2.54, so a model position (1, 2,
                // 3) becomes (2.54, 7.62, -5.08).
                verts = new Vector3(data[index].Position.X * 2.54f, data[index].Position.Z * 2.54f, data[index].Position.Y * -2.54f);

                    Poly polyObject = new Poly(verts, data[index].Normal);
                    containedPolys.Add(polyObject);
                    total++;
            }



            for (int index = 0; index < data.Length; index += 16)
            {
                verts = data[index].Position;
                verts = new Vector3(data[index].Position.X * 2.54f, data[index].Position.Z * 2.54f, data[index].Position.Y * -2.54f);

                Poly polyObject = new Poly(verts, data[index].Normal);
                containedPolys2.Add(polyObject);
                total++;

            }
        }

        /// <summary>
        /// When replay is true, wall pushes and alignment still happen, but there is no steering
        /// and posicioncoche is not snapped to the road. Steering also requires inicio to be 0.
        /// </summary>
        public void detectarcolision(Vector3 coche, coche car, bool replay, int inicio)
        {
            // Only points closer than 40000 can be picked. If none is that close, punto1 keeps its
            // value from the previous call.
            distancia = 40000;

            // Searches only the 17 indices from puntocercano - 8 to puntocercano + 8, wrapping
            // once around the list. With 100 points and puntocercano 3, index -5 becomes 95.
            for (int index = car.puntocercano - 8; index < car.puntocercano + 9; index++)
            {
                int indice = index;
                if (indice < 0)
                {
                    indice += containedPolys.Count;
                }
                if (indice >= containedPolys.Count)
                {
                    indice -= containedPolys.Count;
                }
                if (Vector3.Distance(containedPolys[indice].verts, coche) < distancia)
                {
                    distancia = Vector3.Distance(containedPolys[indice].verts, coche);
                    punto1 = indice;

                }
            }

            int indiceant = punto1 - 1;
            int indiceposter = punto1 + 1;

            if (indiceant < 0)
            {
                indiceant = containedPolys.Count - 1;
            }
            if (indiceposter > containedPolys.Count - 1)
            {
                indiceposter = 0;
            }

            // Steps one unit from the nearest point toward each neighbour. Whichever stepped point
            // is closer to the car shows which adjacent segment the car is alongside, and that
            // neighbour becomes punto2.
            Vector3 anteriordir = containedPolys[indiceant].verts - containedPolys[punto1].verts;
            anteriordir.Normalize();
            Vector3 anteriorpos = containedPolys[punto1].verts + anteriordir;



            Vector3 posteriordir = containedPolys[indiceposter].verts - containedPolys[punto1].verts;
            posteriordir.Normalize();
            Vector3 posteriorpos = containedPolys[punto1].verts + posteriordir;

            if (Vector3.Distance(coche, anteriorpos) < Vector3.Distance(coche, posteriorpos))
            {
                punto2 = indiceant;

            }
            else
            {
                punto2 = indiceposter;

            }

            distancia = 40000;

            // Repeats the nearest-point and segment search on the other edge, again centred on
            // car.puntocercano.
            for (int index = car.puntocercano - 8; index < car.puntocercano + 9; index++)
            {
                int indice = index;
                if (indice < 0)
                {
                    indice += containedPolys2.Count;
                }
                if (indice >= containedPolys2.Count)
                {
                    indice -= containedPolys2.Count;
                }
                if (Vector3.Distance(containedPolys2[indice].verts, coche) < distancia)
                {
                    distancia = Vector3.Distance(containedPolys2[indice].verts, coche);
                    puntoB1 = indice;
                }
            }


             indiceant = puntoB1 - 1;
             indiceposter = puntoB1 + 1;

            if (indiceant < 0)
            {
                indiceant = containedPolys2.Count - 1;
            }
            if (indiceposter > containedPolys2.Count - 1)
            {
                indiceposter = 0;
            }

            anteriordir = containedPolys2[indiceant].verts - containedPolys2[puntoB1].verts;
            anteriordir.Normalize();
            anteriorpos = containedPolys2[puntoB1].verts + anteriordir;



            posteriordir = containedPolys2[indiceposter].verts - containedPolys2[puntoB1].verts;
            posteriordir.Normalize();
            posteriorpos = containedPolys2[puntoB1].verts + posteriordir;

            if (Vector3.Distance(coche, anteriorpos) < Vector3.Distance(coche, posteriorpos))
            {
                puntoB2 = indiceant;

            }
            else
            {
                puntoB2 = indiceposter;

            }



            Vector3 punto1pos = containedPolys[punto1].verts;
            Vector3 punto2pos = containedPolys[punto2].verts;

            Vector3 punto1Bpos = containedPolys2[puntoB1].verts;
            Vector3 punto2Bpos = containedPolys2[puntoB2].verts;

            if (!replay)
            {
                if (inicio == 0)
                {
                    if (direccion)
                    {
                        // The lookahead is the next point on each edge, wrapping to index 0 past
                        // the end. If either nearest point is the last one, both edges use index
                        // 0.
                        if (punto1 + 1 == containedPolys.Count)
                        {
                            car.inteligencia(punto1pos, punto1Bpos, containedPolys[0].verts, containedPolys2[0].verts);
                        }
                        else
                        {
                            if (puntoB1 + 1 == containedPolys2.Count)
                            {




                                car.inteligencia(punto1pos, punto1Bpos, containedPolys[0].verts, containedPolys2[0].verts);

                            }
                            else
                            {
                                car.inteligencia(punto1pos, punto1Bpos, containedPolys[punto1 + 1].verts, containedPolys2[puntoB1 + 1].verts);
                            }
                        }
                    }
                    else
                    {
                        // Going backwards wraps to the last index of each list.
                        if (punto1 - 1 == -1)
                        {
                            car.inteligencia(punto1pos, punto1Bpos, containedPolys[containedPolys.Count - 1].verts, containedPolys2[containedPolys2.Count - 1].verts);
                        }
                        else
                        {
                            if (puntoB1 - 1 == -1)
                            {

                                car.inteligencia(punto1pos, punto1Bpos, containedPolys[containedPolys.Count - 1].verts, containedPolys2[containedPolys2.Count - 1].verts);
                            }
                            else
                            {
                                car.inteligencia(punto1pos, punto1Bpos, containedPolys[punto1 - 1].verts, containedPolys2[puntoB1 - 1].verts);
                            }
                        }
                    }
                }
            }

            // The car counts as touching a wall when a wall plane passes within 300 of it.
            BoundingSphere esfera = new BoundingSphere(coche, 300);
            Vector3 pos = containedPolys[punto1].verts;
            pos.Y = pos.Y + 100;

            // The third point sits 100 above punto1, so the plane is vertical and contains the
            // edge segment. The plane is unbounded, so the test measures against the segment's
            // infinite extension.
            plano1 = new Plane(containedPolys[punto1].verts, containedPolys[punto2].verts, pos);
            Vector3 pos2 = containedPolys2[puntoB1].verts;
            pos2.Y = pos2.Y + 100;
            plano2 = new Plane(containedPolys2[puntoB1].verts, containedPolys2[puntoB2].verts, pos2);
            if (esfera.Intersects(plano1) == PlaneIntersectionType.Intersecting)
            {

                // If a unit step from punto1 along the normal moves away from the car, the normal
                // is passed unchanged; otherwise it is negated. Either way, backup gets the normal
                // roughly facing away from the car's side of the wall.
                if (Vector3.Distance(containedPolys[punto1].verts, coche) < Vector3.Distance(containedPolys[punto1].verts + plano1.Normal, coche))
                {
                    car.backup(plano1.Normal);
                }
                else
                {
                    car.backup(plano1.Normal * -1);
                }
            }
            if (esfera.Intersects(plano2) == PlaneIntersectionType.Intersecting)
            {

                if (Vector3.Distance(containedPolys2[puntoB1].verts, coche) < Vector3.Distance(containedPolys2[puntoB1].verts + plano2.Normal, coche))
                {
                    car.backup(plano2.Normal);
                }
                else
                {
                    car.backup(plano2.Normal * -1);
                }
            }
            // The road surface is the plane through the nearest segment on the first edge and the
            // nearest point on the second edge.
            planosuelo = new Plane(containedPolys[punto1].verts, containedPolys[punto2].verts, containedPolys2[puntoB1].verts);

            planosuelo.Normalize();

            // Absolute distance from the car to the road plane. After Normalize, the division
            // below divides by a length of about 1.
            float distanciasuelo = planosuelo.DotCoordinate(car.posicioncoche);

            if (distanciasuelo < 0)
            {
                distanciasuelo *= -1;
            }

            float longitudnormal = planosuelo.Normal.X * planosuelo.Normal.X + planosuelo.Normal.Y * planosuelo.Normal.Y + planosuelo.Normal.Z * planosuelo.Normal.Z;
            longitudnormal = (float)Math.Sqrt(longitudnormal);
            distanciasuelo /= longitudnormal;

            if (!replay)
            {
                // From the negative side, moving by the distance along the normal lands the car on
                // the plane. From the positive side it ends twice as far, the check sees more than
                // the distance it started at, and the car is moved back onto the plane: from 5
                // above it ends 10 above and is moved back by 10, from 0.8 above by 1.6.
                car.posicioncoche += distanciasuelo * planosuelo.Normal;

                float comprobar = planosuelo.DotCoordinate(car.posicioncoche);
                if (comprobar < 0)
                {
                    comprobar *= -1;
                }
                comprobar /= longitudnormal;

                if (comprobar > distanciasuelo)
                {
                    car.posicioncoche -= distanciasuelo * 2f * planosuelo.Normal;
                }
                
            }

            // This runs even during replay, using the segment start found on this call.
            car.alinearcoche(punto1, planosuelo.Normal, replay);

        }

        /// <summary>
        /// Uses planosuelo from the latest detectarcolision call. Each pass moves the car in steps
        /// of 1000, 100, 10 and then 1, with sphere radii of half the step, so every pass refines
        /// the position left by the previous one.
        /// </summary>
        BoundingSphere metodoantiguo(coche car, bool replay, BoundingSphere esfera)
        {
            if (!replay)
            {
                for (int i = 0; i < 4; i++)
                {
                    esfera = new BoundingSphere(car.posicioncoche, (float)Math.Pow(10, 3 - i) / 2);
                    while (esfera.Intersects(planosuelo) == PlaneIntersectionType.Intersecting)
                    {
                        car.posicioncoche = car.posicioncoche + (planosuelo.Normal * (float)Math.Pow(10, 3 - i));
                        esfera.Center = car.posicioncoche;
                    }

                    while (esfera.Intersects(planosuelo) == PlaneIntersectionType.Back)
                    {
                        car.posicioncoche = car.posicioncoche - (planosuelo.Normal * (float)Math.Pow(10, 3 - i));
                        esfera.Center = car.posicioncoche;
                    }
                }
            }

            return esfera;
        }


    }
}
