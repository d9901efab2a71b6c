/*
 * Tracks lap progress around a ring of checkpoints. cargar places one instanced marker per
 * checkpoint and sets the countdown. actualizar runs once per frame: it ticks the clocks, tests
 * for the next checkpoint and estimates arrival. dibujarnormal draws the markers. Checkpoints must
 * be passed in order, in the direction fixed at load time, because only the one after the last
 * passed is ever tested. The car's progress arrives as an integer point index, and how fast that
 * index changes drives the averages behind factorllegada.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NetworkStateManagement;

namespace InstancedModelSample
{
    class interfaz
    {
        public TimeSpan tiempototal = new TimeSpan(0);
        /// <summary>
        /// cargar replaces this with 90 seconds times mult, truncated to whole seconds; for
        /// example, mult 1.5 gives 135 s.
        /// </summary>
        public TimeSpan cuentaatras = new TimeSpan(0, 1, 30);
        public int puntoinicial=1;
        public bool[] checkpointpasado = new bool[7];
        public int[] puntocheckpoint = new int[7];
        public Vector3[] posiciones = new Vector3[7];
        float[] rotacion = new float[7];
        Matrix[] orientation = new Matrix[7];
        /// <summary>
        /// Durations between successive changes of the car's point index, keeping only the newest
        /// 20.
        /// </summary>
        List<TimeSpan> tiempos = new List<TimeSpan>();
        /// <summary>
        /// Point indices covered per sample, with a sample taken about every 5 seconds; only the
        /// newest 50 are kept.
        /// </summary>
        List<int> puntos = new List<int>();
        TimeSpan ultimotiempo=new TimeSpan(0);
        TimeSpan ultimotiempo2=new TimeSpan(0);
        public float tiempoañadido;
        /// <summary>
        /// Compares the remaining countdown with the projected time for the rest of the run; it is
        /// computed at the end of actualizar.
        /// </summary>
        public float factorllegada = 1;
        
      
        private int ultimopunto = 0;
        private int ultimopunto2=0;
        public float media;
        public int media2;
        /// <summary>
        /// Index of the last checkpoint passed. Because it starts at 0, the first checkpoint tested
        /// is index 1 going forward, or the last index in reverse.
        /// </summary>
        int ultimo = 0;
        bool direccion;
        List<Edificios>[] instances = new List<Edificios>[1];
        Matrix[] instanceTransforms = new Matrix[1];

        InstancedModel[] instancedModel = new InstancedModel[1];
        /// <summary>
        /// posicionescheck, rotacionescheck, normalescheck and puntoscheck give each checkpoint's
        /// position, heading, up vector and point index. numero must be at least
        /// posicionescheck.Length, and the other arrays at least that long, or the loop indexes
        /// past them. tiempo is the seconds added per checkpoint, and direccion2
        /// sets the driving direction.
        /// </summary>
        public void cargar(ContentManager content,Vector3[] posicionescheck, float[] rotacionescheck,Vector3[]normalescheck, int[] puntoscheck,int numero,float tiempo,GraphicsDevice device, bool direccion2,float mult)
        {
            direccion = direccion2;
            checkpointpasado = new bool[numero];
            posiciones = new Vector3[numero];
            rotacion = new float[numero];
            orientation = new Matrix[numero];
            puntocheckpoint = new int[numero];
            instances[0] = new List<Edificios>();
            instancedModel[0] = content.Load<InstancedModel>("edificios//check2");
            for (int i = 0; i < posicionescheck.Length; i++)
            {
                posiciones[i] = posicionescheck[i];
                rotacion[i] = rotacionescheck[i];
                orientation[i] = Matrix.CreateRotationY(rotacionescheck[i]);
                // Tilts the heading rotation to the given up vector: Up is replaced, Right is
                // rebuilt as Forward × Up, then Forward as Up × Right. The axes end up
                // perpendicular while the marker keeps its heading.
                orientation[i].Up = normalescheck[i];
                orientation[i].Right = Vector3.Cross(orientation[i].Forward, orientation[i].Up);
                orientation[i].Right = Vector3.Normalize(orientation[i].Right);
                orientation[i].Forward = Vector3.Cross(orientation[i].Up, orientation[i].Right);
                orientation[i].Forward = Vector3.Normalize(orientation[i].Forward);
                puntocheckpoint[i] = puntoscheck[i];
                // Each marker's world transform rotates first, then moves to the checkpoint
                // position.
                instances[0].Add(new Edificios(orientation[i] * Matrix.CreateTranslation(posiciones[i])));
                
            }
            instancedModel[0].Initialize(device);
            tiempoañadido = tiempo;
            cuentaatras = new TimeSpan(0, 0, (int)(90*mult));
        }
        public void actualizar(GameTime gametime, Vector3 coche,bool replay,int puntocoche,int total)
        {
            // The countdown drops by a fixed 166666 ticks (about 1/60 s) per call rather than by
            // the measured frame time, so its pace follows the update rate.
            cuentaatras -= new TimeSpan(166666);
            if (replay == false)
            {
                // Total race time stops during replays, while the countdown keeps running.
                tiempototal = tiempototal.Add(new TimeSpan(166666));
            }
            // Oldest entries are dropped before new ones are added, so the lists never exceed 50
            // and 20 entries.
            if (puntos.Count == 50)
            {
                puntos.RemoveAt(0);
            }
            if (tiempos.Count == 20)
            {
                tiempos.RemoveAt(0);
            }
            
            // Records how long the car took to move from one point index to the next.
            if (puntocoche != ultimopunto)
            {
                tiempos.Add(gametime.TotalGameTime - ultimotiempo);
                ultimopunto = puntocoche;
                ultimotiempo = gametime.TotalGameTime;
            }
            // Takes a sample once more than 5 s have passed, or when game time has gone back by
            // more than 5 s.
            if (gametime.TotalGameTime.TotalSeconds - ultimotiempo2.TotalSeconds > 5 || gametime.TotalGameTime.TotalSeconds - ultimotiempo2.TotalSeconds < -5)
            {
                int diferencia = ultimopunto2 - puntocoche;
                if(diferencia<0)
                {
                    diferencia *= -1;
                }
                // A difference above 500 indices is stored as 0 rather than as a large jump.
                if (diferencia > 500)
                {
                    diferencia = 0;
                }
                ultimotiempo2 = gametime.TotalGameTime;
                ultimopunto2 = puntocoche;
                puntos.Add(diferencia);
            }

            if (tiempos.Count != 0)
            {
                // media becomes the mean milliseconds per point-index change over the kept
                // samples; while tiempos is empty it keeps its old value.
                media = 0;
                for (int i = 0; i < tiempos.Count; i++)
                {
                    media += (float)tiempos[i].TotalMilliseconds;
                }
                media /= tiempos.Count;
            }
            if (puntos.Count != 0)
            {
                media2 = 0;
                for (int i = 0; i < puntos.Count; i++)
                {
                    media2 += puntos[i];
                }
                // Integer division truncates the mean; for example, samples 3, 4 and 4 give 3.
                media2 /= puntos.Count;
            }
            int puntosrestantes = 500;


            // Only the checkpoint after the last one passed, in the driving direction, is tested.
            // The two checks below wrap the index at both ends of the array.
            int siguiente = ultimo;
            if (direccion == true)
            {
                siguiente++;
            }
            else
            {
                siguiente--;
            }
            if (siguiente < 0)
            {
                siguiente += posiciones.Length;
            }
            if (siguiente == posiciones.Length)
            {
                siguiente = 0;
            }
            // A checkpoint counts as passed within 3000 units; the next update then tests the one
            // after it.
            if (Vector3.Distance(posiciones[siguiente], coche) < 3000)
            {

                checkpointpasado[siguiente] = true;
                // Added time is truncated to whole seconds, so a tiempoañadido of 7.8 adds 7.
                cuentaatras = cuentaatras + new TimeSpan(0, 0, (int)tiempoañadido);
                ultimo = siguiente;
            }
            if (puntosrestantes < 0)
            {
                puntosrestantes *= -1;
            }
            if (puntosrestantes > 1000)
            {
                puntosrestantes -=  total;
            }
            if (puntosrestantes < 0)
            {
                puntosrestantes *= -1;
            }
                
            // With puntosrestantes at 500 this equals 2 minus 500·media over the remaining
            // milliseconds.
            // For example, 60000 ms left and media 100 give 1 + (60000 − 50000)/60000 ≈ 1.17. A
            // value above 1 means more time remains than 500 more point changes would take.
            factorllegada = 1 + ((float)cuentaatras.TotalMilliseconds - puntosrestantes * media) / (float)cuentaatras.TotalMilliseconds;
        }
        public void dibujarnormal(Matrix vista, Matrix proyeccion)
        {
            // Tell the instancedModel where to draw.
            Array.Resize(ref instanceTransforms, instances[0 ].Count);
            // The transform array is resized to the marker count and refilled on every draw.
            for (int i = 0; i < instances[0].Count; i++)
            {
                instanceTransforms[i] = instances[0] [i].Transform;
            }
            this.instancedModel[0].DrawInstances(instanceTransforms, vista, proyeccion);
        }
    }
}
