/*
 * Reads two rails of edge points from a circuit model and uses them each frame to guide, bound and
 * place a car, and to draw the rails as lines. anadiryseparar fills both point lists and must run
 * before detectarcolision, and iniciar must run before dibujarcajas. detectarcolision finds the
 * points nearest the car on each rail and then passes targets to the car, pushes it back from the
 * two wall planes, sets its height from the surface plane and aligns it. A call with numero 0 also
 * records where dibujarcajas centres its drawn window. The nearest indices are kept in fields, so
 * they stay shared between calls.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace carrera
{
    class colisiones
    {
        /// <summary>
        /// One rail point in world space. Only the position is kept from what the constructor is
        /// given.
        /// </summary>
        public struct Poly
        {
            public Vector3 verts;
            public Poly(Vector3 v1, Vector3 v4normal)
            {
                verts = v1;
            }
        };
        public List<Poly> containedPolys = new List<Poly>();
        public List<Poly> containedPolys2 = new List<Poly>();
        private float distancia=5000;
        private Random aleatorio = new Random();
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
        /// The indices 0 to 99 in order, filled by iniciar, so that a 100-vertex line strip can be
        /// drawn with indexed calls.
        /// </summary>
        private short[] lineStripIndices = new short[100];
        public bool muro1;
        public bool muro2;
        public Plane plano1;
        public Plane plano2;
        private Plane planosuelo;
        public Vector3 normalsuelo;
        BasicEffect basicEffect;
        private int posicion1;
        private int posicion2;
        /// <summary>
        /// A pulse value in the range 0 to 1. dibujarcajas moves it by 0.02 on each call and turns
        /// back at either end, with suma giving the direction.
        /// </summary>
        private float alfa=1;
        private bool suma;
        public bool direccion = true;
        public void iniciar(GraphicsDevice graphics)
        {
            for (int i = 0; i < 100; i++)
            {
                lineStripIndices[i] = (short)i;
            }
            basicEffect = new BasicEffect(graphics, null);
            basicEffect.DiffuseColor = new Vector3(1, 1, 0);
            basicEffect.World = Matrix.Identity;
        }
        public void anadiryseparar(Model circuito)
        {

            ModelMeshPart meshPart = circuito.Meshes[0].MeshParts[0];
            VertexElement[] vertexElements = meshPart.VertexDeclaration.GetVertexElements();
            int vertexStride = meshPart.VertexStride;
            // The vertex count is the buffer size divided by the stride, and every vertex is read
            // as VertexPositionNormalTexture.
            VertexPositionNormalTexture[] verts = new VertexPositionNormalTexture[(circuito.Meshes[0].VertexBuffer.SizeInBytes) / (vertexStride)];
            circuito.Meshes[0].VertexBuffer.GetData(verts);
            Vector3 triangle = Vector3.Zero;
            Random a = new Random();
            Vector3 derecho = Vector3.Zero;
            total = 0;
            // One point is taken from every 16 vertices, starting at vertex 8, for the first rail.
            // Model (X, Y, Z) becomes world (2.54X, 2.54Z, -2.54Y), so model (10, 20, 30) gives
            // world (25.4, 76.2, -50.8). total counts the points of both rails.
            for (int i = 0 + 8; i < verts.Length; i = i + 16)
            {
                derecho = verts[i].Position;
                Vector3 verticeajustado = new Vector3((verts[i].Position.X) * 2.54f, (verts[i].Position.Z) * 2.54f, (verts[i].Position.Y) * -2.54f);

                Poly poligono = new
                Poly(verticeajustado, verts[i].Normal);

                
                containedPolys.Add(poligono);
                total = total + 1;

            }

            // The second rail uses the same stride of 16, starting at vertex 0.
            for (int i = 0; i < verts.Length; i = i + 16)
            {
                derecho = verts[i].Position;
                Vector3 verticeajustado = new Vector3((verts[i].Position.X) * 2.54f, (verts[i].Position.Z) * 2.54f, (verts[i].Position.Y) * -2.54f);
                Poly poligono2 = new
                Poly(verticeajustado, verts[i].Normal);
                containedPolys2.Add(poligono2);
                total = total + 1;
            }
        }
        public void detectarcolision(Vector3 coche,coche car,int numero)
        {
            // Only points closer than 9000 units can be picked. If none is that close, punto1
            // keeps the value it had from the last call.
            distancia = 9000;
            for (int a=0;a< containedPolys.Count;a++)
            {
                if (Vector3.Distance(containedPolys[a].verts, coche) < distancia)
                {
                    distancia = Vector3.Distance(containedPolys[a].verts, coche);
                    punto1 = a;
                }
            }
            // The neighbours wrap around, so the rail is treated as a closed loop and the last
            // point is next to the first.
            int punto1detras = punto1 - 1;
            int punto1delante = punto1 + 1;
            if(punto1detras<0)
            {
                punto1detras = containedPolys.Count - 1;
            }
            if(punto1delante> containedPolys.Count-1)
            {
                punto1delante = 0;
            }
            // A unit step is taken from punto1 toward each neighbour. punto2 becomes the neighbour
            // whose step ends nearer the car, which gives the segment of the rail beside the car.
            Vector3 vectorvertices = containedPolys[punto1detras].verts - containedPolys[punto1].verts;
            vectorvertices.Normalize();
            Vector3 punto1detrasmodificado = containedPolys[punto1].verts + vectorvertices;
            Vector3 vectorvertices2 = containedPolys[punto1delante].verts - containedPolys[punto1].verts;
            vectorvertices2.Normalize();
            Vector3 punto1delantemodificado = containedPolys[punto1].verts + vectorvertices2;
            if (Vector3.Distance(coche, punto1detrasmodificado) < Vector3.Distance(coche, punto1delantemodificado))
            {
                punto2 = punto1detras;
            }
            else
            {
                punto2 = punto1delante;
            }
           
            distancia = 9000;
            for (int a=0;a< containedPolys2.Count;a++)
            {
                if (Vector3.Distance(containedPolys2[a].verts, coche) < distancia)
                {
                    distancia = Vector3.Distance(containedPolys2[a].verts, coche);
                    puntoB1 = a;
                }
            }
            // Only a call with numero 0 moves the window that dibujarcajas draws.
            if (numero == 0)
            {
                posicion1 = punto1;
                posicion2 = puntoB1;
            }
            int punto2detras = puntoB1 - 1;
            int punto2delante = puntoB1 + 1;
            if (punto2detras < 0)
            {
                punto2detras = containedPolys2.Count - 1;
            }
            if (punto2delante > containedPolys2.Count-1 )
            {
                punto2delante = 0;
            }
             vectorvertices = containedPolys2[punto2detras].verts - containedPolys2[puntoB1].verts;
            vectorvertices.Normalize();
             punto1detrasmodificado = containedPolys2[puntoB1].verts + vectorvertices;
             vectorvertices2 = containedPolys2[punto2delante].verts - containedPolys2[puntoB1].verts;
            vectorvertices2.Normalize();
             punto1delantemodificado = containedPolys2[puntoB1].verts + vectorvertices2;
            if(Vector3.Distance(coche, punto1detrasmodificado)<Vector3.Distance(coche, punto1delantemodificado))
            {
                puntoB2 = punto2detras;
            }
            else
            {
                puntoB2 = punto2delante;
            }

            Vector3 vectorcentro = containedPolys[punto1].verts;
            Vector3 vectorcentro2 = containedPolys[punto2].verts;
            Vector3 vectorcentroB = containedPolys2[puntoB1].verts;
            Vector3 vectorcentroB2 = containedPolys2[puntoB2].verts;
            // The car is handed the current point on each rail and the next pair of points in the
            // travel direction. When either index sits at the end of its rail, the pair at the
            // other end is used instead.
            if (direccion)
            {
                if (punto1 + 1 == containedPolys.Count)
                {
                    car.inteligencia(vectorcentro, vectorcentroB, containedPolys[0].verts, containedPolys2[0].verts);
                }
                else if (puntoB1 + 1 == containedPolys2.Count)
                {
                    car.inteligencia(vectorcentro, vectorcentroB, containedPolys[0].verts, containedPolys2[0].verts);
                }
                else
                {
                    car.inteligencia(vectorcentro, vectorcentroB, containedPolys[punto1 + 1].verts, containedPolys2[puntoB1 + 1].verts);
                }
            }
            else
            {
                if (punto1 - 1 == -1)
                {
                    car.inteligencia(vectorcentro, vectorcentroB, containedPolys[containedPolys.Count-1].verts, containedPolys2[containedPolys2.Count - 1].verts);
                }
                else if (puntoB1 - 1 == -1)
                {
                    car.inteligencia(vectorcentro, vectorcentroB, containedPolys[containedPolys.Count - 1].verts, containedPolys2[containedPolys2.Count - 1].verts);
                }
                else
                {
                    car.inteligencia(vectorcentro, vectorcentroB, containedPolys[punto1 - 1].verts, containedPolys2[puntoB1 - 1].verts);
                }
            }
            
            // Each wall is a vertical plane built from the segment and a point 100 units above its
            // first point. A sphere of radius 300 around the car counts as touching the wall.
            BoundingSphere bolacoche = new BoundingSphere(coche, 300);
            Vector3 pared1=containedPolys[punto1 ].verts;
            pared1.Y = pared1.Y+100;
            plano1 = new Plane(containedPolys[punto1].verts, containedPolys[punto2].verts, pared1);
            Vector3 pared2 = containedPolys2[puntoB1].verts;
            pared2.Y = pared2.Y + 100;
            plano2 = new Plane(containedPolys2[puntoB1].verts, containedPolys2[puntoB2].verts, pared2);
            if (bolacoche.Intersects(plano1) == PlaneIntersectionType.Intersecting)
            {
                // If the car is nearer the wall point than the wall point moved along the normal,
                // the car lies on the side facing away from the normal. The normal is then passed
                // as it is, and it is passed negated otherwise.
                if (Vector3.Distance(containedPolys[punto1 ].verts, coche) < Vector3.Distance(containedPolys[punto1 ].verts + plano1.Normal, coche))
                {
                    car.backup(plano1.Normal * 1);
                }
                else
                {
                    car.backup(plano1.Normal * -1);
                }
            }
            if (bolacoche.Intersects(plano2) == PlaneIntersectionType.Intersecting)
            {
                if (Vector3.Distance(containedPolys2[puntoB1 ].verts, coche) < Vector3.Distance(containedPolys2[puntoB1 ].verts + plano2.Normal, coche))
                {
                     car.backup(plano2.Normal * 1);
                    
                }
                else
                {
                   
                    car.backup(plano2.Normal * -1);
                }
            }
            bolacoche = new BoundingSphere(car.posicioncoche, 200);
            // The surface plane is built from the two points of the first rail's segment and the
            // nearest point of the second rail.
            planosuelo = new Plane(containedPolys[punto1].verts, containedPolys[punto2].verts, containedPolys2[puntoB1].verts);
            normalsuelo = planosuelo.Normal;
            // The car is raised by 1000 and then moved in steps of the normal's Y until a sphere
            // of radius 400 touches the plane. It is then lowered by 200. For a flat plane at Y 0
            // with an upward unit normal, the car goes up to 1000, steps down to 400 and ends at
            // 200.
            car.posicioncoche.Y = car.posicioncoche.Y + 1000;
            bolacoche = new BoundingSphere(car.posicioncoche, 400);
            while (bolacoche.Intersects(planosuelo) == PlaneIntersectionType.Back)
            {
                car.posicioncoche.Y = car.posicioncoche.Y + planosuelo.Normal.Y;
                bolacoche = new BoundingSphere(car.posicioncoche, 400);
            }
            while (bolacoche.Intersects(planosuelo) == PlaneIntersectionType.Front)
            {
                car.posicioncoche.Y = car.posicioncoche.Y - planosuelo.Normal.Y;
                bolacoche = new BoundingSphere(car.posicioncoche, 400);
            }
             car.posicioncoche.Y = car.posicioncoche.Y - 200;
            car.alinearcoche(punto1,normalsuelo);
        }
        /// <summary>
        /// Blends rail heights into altura using resultado and resultado3. Each proporcion is the
        /// distance to one point over the sum of the distances to both points, so equal distances
        /// give the midpoint of the two heights. The car position is returned unchanged and
        /// contacto is set.
        /// </summary>
        private Vector3 calcularaltura(Vector3 coche)
        {
           
            float distanciaonda1 = (float)Math.Sqrt((resultado * resultado) + (Vector3.Distance(containedPolys[punto1].verts, coche) * Vector3.Distance(containedPolys[punto1].verts, coche)));
            float distanciaonda2 = (float)Math.Sqrt((resultado * resultado) + (Vector3.Distance(containedPolys[punto2].verts, coche) * Vector3.Distance(containedPolys[punto2].verts, coche)));
            float proporcion = distanciaonda1 / (distanciaonda1 + distanciaonda2);
            float distanciaonda3 = (float)Math.Sqrt((resultado3 * resultado3) + (Vector3.Distance(containedPolys[puntoB1].verts, coche) * Vector3.Distance(containedPolys[puntoB1].verts, coche)));
            float distanciaonda4 = (float)Math.Sqrt((resultado3 * resultado3) + (Vector3.Distance(containedPolys[puntoB2].verts, coche) * Vector3.Distance(containedPolys[puntoB2].verts, coche)));
            float proporcion2 = distanciaonda3 / (distanciaonda3 + distanciaonda4);

            float resultado5 = MathHelper.Lerp(containedPolys[punto2].verts.Y, containedPolys[punto1].verts.Y, proporcion);
            float resultado6 = MathHelper.Lerp(containedPolys2[puntoB2].verts.Y, containedPolys2[puntoB1].verts.Y, proporcion2);
            // The heights of the two rails are mixed by resultado over the sum of resultado and
            // resultado3.
            float proporcion3 = (resultado) / (resultado + resultado3);
            altura = MathHelper.Lerp(resultado5, resultado6, proporcion3);
            contacto = true;

            return coche;
        }
        public void dibujarcajas(Matrix vista,Matrix proyeccion,Vector3 coche, GraphicsDevice graphics)
        {
            if (!suma)
            {
                alfa = alfa - 0.02f;
            }
            else
            {
                alfa = alfa + 0.02f;
            }
            if (alfa < 0)
            {
                suma = true;
                alfa = 0;
            }
            if (alfa > 1)
            {
                suma = false;
                alfa = 1;
            }
            // Only the blue part of the colour pulses, so the lines shift between yellow and
            // white.
            basicEffect.DiffuseColor = new Vector3(1, 1, alfa);
            VertexPositionColor[] lineStrip = new VertexPositionColor[100];
            VertexPositionColor[] lineStrip2 = new VertexPositionColor[100];
            int contador = 0;
            basicEffect.View = vista;
            basicEffect.Projection = proyeccion;
            // Collects 100 points, from 50 before posicion1 to 49 after it. Each index outside the
            // list is wrapped once by adding or subtracting the count, so index -3 on a 400-point
            // rail becomes 397.
            for (int a = posicion1-50; a < posicion1 + 50; a++)
            {
                int valor = a;
                if (valor<0)
                {
                    valor=valor+containedPolys.Count;
                }
                if (valor >= containedPolys.Count)
                {
                    valor = valor - containedPolys.Count;
                }
                lineStrip[contador]= new VertexPositionColor(new Vector3(containedPolys[valor].verts.X, containedPolys[valor].verts.Y + 100, containedPolys[valor].verts.Z), Color.Goldenrod);
                contador++;
            }
            int contador2 = 0;
            for (int a = posicion2 - 50; a < posicion2 + 50; a++)
            {
                int valor = a;
                if (valor < 0)
                {
                    valor = valor + containedPolys2.Count;
                }
                if (valor >= containedPolys2.Count)
                {
                    valor = valor - containedPolys2.Count;
                }
                lineStrip2[contador2] = new VertexPositionColor(new Vector3(containedPolys2[valor].verts.X, containedPolys2[valor].verts.Y + 100, containedPolys2[valor].verts.Z), Color.Blue);
                contador2++;
            }
            // Each strip is drawn 24 times, in 3 layers 200 units apart with 8 copies 3 units
            // apart in each layer, so every line shows as a thick band. A strip of contador
            // vertices holds contador - 1 segments.
            for (int c = 0; c < 3; c++)
            {
                for (int i = 0; i < 8; i++)
                {
                    basicEffect.World = Matrix.CreateTranslation(new Vector3(0, (c) * 200 + (3 * i), 0));
                    basicEffect.Begin();
                    foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
                    {
                        pass.Begin();
                        graphics.DrawUserIndexedPrimitives(PrimitiveType.LineStrip, lineStrip, 0, contador, lineStripIndices, 0, contador - 1);
                        graphics.DrawUserIndexedPrimitives(PrimitiveType.LineStrip, lineStrip2, 0, contador2, lineStripIndices, 0, contador2 - 1);
                        pass.End();
                    }
                    basicEffect.End();
                }
            }
        }
    }
}
