/*
 * Keeps the race figures: a lap timer, a countdown, checkpoint flags and the player's race
 * position. actualizar runs each frame with the car position. It starts or stops the lap timer
 * when the car crosses the start plane, runs the countdown down, and adds time the first time each
 * checkpoint is reached. calculoposicion works out the player's position from progress and lap
 * arrays. dibujarnormal draws the flag model at each checkpoint, and cargar must run first to load
 * that model and the checkpoint data.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;

namespace InstancedModelSample
{
    class interfaz
    {
        public TimeSpan tiempo = new TimeSpan(0);
        /// <summary>
        /// Starts at 1 min 30 s and drops by the frame time in actualizar; each checkpoint adds 70
        /// s.
        /// </summary>
        public TimeSpan cuentaatras = new TimeSpan(0, 1, 30);

        /// <summary>
        /// The first two points share the same Y and the third is only raised in Y, so the plane is
        /// vertical; its first point is also the centre of the distance checks in actualizar.
        /// </summary>
        Plane planoinicio = new Plane(new Vector3(80752, 5152, -144967), new Vector3(82713, 5152, -143263), new Vector3(82713, 7152, -143263));
        Model check;
        bool contando;
        /// <summary>
        /// Set false after a crossing and true again only when the car is more than 100000 units
        /// from the start, so a single pass through the line counts only once.
        /// </summary>
        bool lejos = true;
        public int posicioncarrera = 1;
        public int puntoinicial = 1;
        public bool creciendo = true;
        /// <summary>
        /// A set flag is never cleared, so each checkpoint extends the countdown at most once.
        /// </summary>
        bool[] checkpointpasado = new bool[7];

        public Vector3[] posiciones = new Vector3[7];
        float[] rotacion = new float[7];


        /// <summary>
        /// Copies posicionescheck[i] and rotacionescheck[i] for each index, so rotacionescheck must
        /// be at least as long as posicionescheck, and posicionescheck at most 7 long.
        /// </summary>
        public void cargar(ContentManager content, Vector3[] posicionescheck, float[] rotacionescheck)
        {
            check = content.Load<Model>("check");
            for (int i = 0; i < posicionescheck.Length; i++)
            {
                posiciones[i] = posicionescheck[i];
                rotacion[i] = rotacionescheck[i];
            }
        }
        
        public void actualizar(GameTime gametime, Vector3 coche)
        {
            //Empieza a gestionar el tiempo.
            if (Vector3.Distance(coche, new Vector3(80752, 5152, -144967)) < 20000)
            {
                if (lejos)
                {
                    BoundingSphere cocheplano = new BoundingSphere(coche, 200);
                    // A sphere of radius 200 around the car counts as crossing when it touches the
                    // plane.
                    if (cocheplano.Intersects(planoinicio) == PlaneIntersectionType.Intersecting)
                    {
                        // The first crossing starts the timer and the next one stops it; tiempo is
                        // never reset, so time keeps adding up across laps.
                        if (contando == false)
                        {
                            contando = true;
                            lejos = false;

                        }
                        else
                        {
                            contando = false;
                            lejos = false;

                        }
                    }
                }

            }
            else if(Vector3.Distance(coche, new Vector3(80752, 5152, -144967)) > 100000)
            {
                lejos = true;
            }

            if (contando)
            {
                tiempo += gametime.ElapsedGameTime;

            }
            // Runs every frame, even while the lap timer is stopped, and can go below zero.
            cuentaatras -= gametime.ElapsedGameTime;


            //Empieza a gestionar los checkpoints y la cuenta atrás
            for (int i = 0; i < posiciones.Length; i++)
            {
                if (Vector3.Distance(coche, posiciones[i]) < 3000 && !checkpointpasado[i])
                {
                    checkpointpasado[i] = true;
                    cuentaatras += new TimeSpan(0,0,70);
                }
            }
        }

        public void calculoposicion(int[] posiciones, int[] vueltas)
        {
            if (creciendo)
            {

                // Index 0 is the player. Example: with seven rivals all on the player's lap and
                // the player ahead of three of them, the result is 8 - 3 = 5. A rival on a later
                // lap stays ahead whatever its point. This runs only while creciendo is true.
                posicioncarrera = 8;
                for (int i = 1; i < posiciones.Length; i++)
                {
                    if (vueltas[i] > vueltas[0])
                    {
                        continue;
                    }
                    if (vueltas[0] > vueltas[i])
                    {
                        posicioncarrera--;
                    }
                    else
                    {
                        if (posiciones[0] > posiciones[i])
                        {
                            posicioncarrera--;
                        }
                    }
                }
            }
        }

        public void dibujarnormal(Matrix vista, Matrix proyeccion)
        {
            //Dibuja todas las banderas.
            for (int i = 0; i < posiciones.Length; i++)
            {
                Matrix[] absoluteBoneTransforms = new Matrix[check.Bones.Count];
                check.CopyAbsoluteBoneTransformsTo(absoluteBoneTransforms);

                foreach (ModelMesh mesh in check.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        
                        // Each flag is turned by its own Y angle and then moved to its checkpoint.
                        effect.World = absoluteBoneTransforms[mesh.ParentBone.Index] * Matrix.CreateRotationY(rotacion[i]) * Matrix.CreateTranslation(posiciones[i]);
                        effect.View = vista;
                        effect.Projection = proyeccion;
                        effect.EnableDefaultLighting();
                        effect.PreferPerPixelLighting = true;
                    }

                    mesh.Draw();

                }
            }
        }


    }
}
