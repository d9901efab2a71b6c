/*
 * Builds one world matrix per placed object, drawing sizes and angles from a single shared random
 * generator. Type 0 gives an unrotated box, type 1 a box turned to a random Y angle, and any other
 * type a half-scale wheel. Update rebuilds the matrix from scratch with scale 0.5, an X spin and a
 * fixed offset, so calling it on a type 0 or 1 object replaces its random scale.
 */
#region Using Statements
using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace InstancedModelSample
{
    class Edificios
    {
        static Random random = new Random();

        Vector3 posicion;
        float rotacionrueda;

        float altura;
        float anchura;
        float profundidad;

        Matrix transform;

        /// <summary>
        /// Added only in Update, lifting each wheel 20000 up and shifting it 3000 along X.
        /// </summary>
        Vector3 recolocar = new Vector3(3000.0f, 20000.0f, 0.0f);
       

        // This constructor creates a new Edificios object with a random size
        // and orientation at the given position.
        public Edificios(Vector3 posi, int tipo)
        {
            posicion = posi;

            if (tipo == 0)
            {
                //random
                altura = (random.Next(0, 300)) / 1000.0f;


                // Next's upper bound is exclusive, so the Y scale is 0.1 to 0.399, or 0.6 to 0.899
                // within 200000 units of this point.
                if (Vector3.Distance(posicion, new Vector3(277957.0f, 0.0f, -265422.0f)) < 200000.0f)
                    altura += 0.5f;

                // Next(-100, 100) yields -100 to 99, so the X and Z scales fall between 0.9 and
                // 1.099.
                anchura = (random.Next(-100, 100)) / 1000.0f;
                profundidad = (random.Next(-100, 100)) / 1000.0f;
                transform = Matrix.CreateScale(new Vector3(1.0f + anchura, 0.1f + altura, 1.0f + profundidad)) * Matrix.CreateTranslation(posicion);
            }
            else if (tipo == 1)
            {
                //random
                altura = (random.Next(0, 800)) / 1000.0f;


                anchura = (random.Next(-100, 100)) / 1000.0f;
                profundidad = (random.Next(-100, 100)) / 1000.0f;

                 // A whole number of degrees from 0 to 359, converted to radians below.
                 float rotacion = random.Next(0, 360);
                rotacion = MathHelper.ToRadians(rotacion);

                transform = Matrix.CreateScale(new Vector3(1.0f + anchura, 1.0f + altura, 1.0f + profundidad)) * Matrix.CreateRotationY(rotacion) * Matrix.CreateTranslation(posicion);
            }
            else
            {
                //ruedas
                rotacionrueda = MathHelper.ToRadians(random.Next(0, 360));
                // This first matrix has no spin and no recolocar offset until Update runs.
                transform = Matrix.CreateScale(0.5f) * Matrix.CreateTranslation(posicion);

            }
        }


        // This property allows the user to read the current object transform.
        public Matrix Transform
        {
            get { return transform; }
        }


        // The per-frame Update routine spins the object around its X axis
        // and computes its new transform matrix.
        public void Update()
        {
            
            // Each call adds 0.01 radians, so one full turn takes about 628 calls.
            rotacionrueda += 0.01f;
            transform = Matrix.CreateScale(0.5f) * Matrix.CreateRotationX(rotacionrueda) * Matrix.CreateTranslation(posicion) * Matrix.CreateTranslation(recolocar);
        }


        // Helper for picking a random number within the specified range.
        
        static float RandomNumberBetween(float min, float max)
        {
            // NextDouble is below 1, so the result runs from min up to but not including max.
            return MathHelper.Lerp(min, max, (float)random.NextDouble());
        }
    }
}
