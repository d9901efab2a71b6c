/*
 * Holds one world transform for a placed object and rebuilds it according to an integer kind. The
 * constructors scale, turn and place a building, prop or vehicle, drawing random sizes and turns
 * from one seeded generator shared by every instance. Update with an int animates the object after
 * placement: kind 0 spins it about X around an offset point, and kind 1 steps a vehicle along a
 * five-leg loop whose current leg is held in direccion. Update with a position, angle and normal
 * instead aligns the object to a surface. Callers read only Transform, so each call's result
 * replaces the last one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace InstancedModelSample
{
    class Edificios
    {
        /// <summary>
        /// The fixed seed 5 makes every run draw the same sequence, and the generator is shared, so
        /// inserting a construction earlier shifts every later random value.
        /// </summary>
        static public Random random = new Random(5);

        Vector3 posicion;
        float rotacionrueda;
        float altura;
        float anchura;
        float profundidad;
        int direccion;
        /// <summary>
        /// An extra offset added after posicion by Update(0), so the spun object sits at posicion
        /// plus (3500, 33500, 0).
        /// </summary>
        Vector3 recolocar=new Vector3(3500,33500,0);

        Matrix transform;
        public Matrix Transform
        {
            get { return transform; }
        }


        /// <summary>
        /// XNA multiplies row vectors left to right, so the object is scaled in its own axes, then
        /// turned about Y, then moved.
        /// </summary>
        public Edificios(Vector3 posi, int tipo, int direccionaavion,float giro,float tamano)
        {

            posicion = posi;
            rotacionrueda = giro;
            direccion = direccionaavion;
            transform = Matrix.CreateScale(tamano) * Matrix.CreateRotationY(rotacionrueda) * Matrix.CreateTranslation(posicion);
        }

        /// <summary>
        /// Uniform scale 8 with a turn about Y; posicion and direccion keep their default zero
        /// values here.
        /// </summary>
        public Edificios(Vector3 posi, float rotacion)
        {
            transform = Matrix.CreateScale(8f) * Matrix.CreateRotationY(rotacion) * Matrix.CreateTranslation(posi);
        }

        /// <summary>
        /// Adopts the given matrix as is.
        /// </summary>
        public Edificios(Matrix nuevo)
        {
            transform = nuevo;
        }


        public Edificios(Vector3 posi, int tipo, int direccionaavion, float giro)
        {
            posicion = posi;
            if (tipo == 0)//builings
            {
                // Next's upper bound is exclusive, so height is 0.2 to 0.499 and the X and Z
                // scales vary by -0.05 to 0.049 around 2.2. For example, draws of 350 and -20 give
                // a Y scale of 0.45 and an X scale of 2.18.
                altura = (random.Next(200,500) / 1000f);
                // Buildings within 200000 units of this point get 0.4 more height.
                if (Vector3.Distance(posicion, new Vector3(277957, 0, -265422)) < 200000)
                {
                    altura += 0.4f;
                }
                anchura = (random.Next(-50, 50) / 1000f);
                profundidad = (random.Next(-50, 50) / 1000f);
                transform = Matrix.CreateScale(new Vector3(2.2f + anchura, 0.1f + altura, 2.2f + profundidad)) * Matrix.CreateTranslation(posicion);
            }
            else if (tipo == 1)
            {
                float giroy = MathHelper.ToRadians(random.Next(0, 360));
                altura = (random.Next(500, 2500) / 1000f);
                anchura = (random.Next(-100, 50) / 1000f);
                profundidad = (random.Next(-100, 50) / 1000f);
                transform = Matrix.CreateRotationY(giroy) * Matrix.CreateScale(new Vector3(1f + anchura, altura, 1f + profundidad)) * Matrix.CreateTranslation(posicion);
               


            }
            else if (tipo == 2)
            {
                rotacionrueda =MathHelper.ToRadians(random.Next(0, 360));

                transform =  Matrix.CreateScale(0.5f) * Matrix.CreateTranslation(posicion);
            }
            else if (tipo == 3)
            {
                rotacionrueda = giro;
                direccion = direccionaavion;
                // Yields 0, 1 or 2, so the scale is 1, 1.3 or 1.6.
                int tamano = random.Next(0, 3);
                 transform =Matrix.CreateScale(1f+tamano*0.3f) * Matrix.CreateRotationY(rotacionrueda) * Matrix.CreateTranslation(posicion);
            }
            else if (tipo == 4)
            {
                rotacionrueda = giro;

                transform = Matrix.CreateRotationY(rotacionrueda) * Matrix.CreateTranslation(posicion);
            }
            else if (tipo == 5)
            {
                transform = Matrix.CreateScale(1.76f) * Matrix.CreateTranslation(posicion);
            }
            else if (tipo == 6)
            {
                transform = Matrix.CreateScale(1.0f) * Matrix.CreateTranslation(posicion);
            }
        }



        public void Update(int tipo)
        {
            if (tipo == 0)
            {
                rotacionrueda = rotacionrueda + 0.01f;
                // The angle grows by 0.01 radians per call and is never wrapped.
                transform = Matrix.CreateScale(0.5f) * Matrix.CreateRotationX(rotacionrueda) * Matrix.CreateTranslation(posicion)* Matrix.CreateTranslation(recolocar);
            }
            else if (tipo == 1)
            {
                Vector3 normal = Vector3.Zero;
                if (direccion == 1)
                {
                    normal = posicion - new Vector3(600000, 0, 1500000);

                    // Each step is 1000 units and the arrival radius is 1500, so a straight
                    // approach always lands inside the radius before passing the target; from 4200
                    // away the checks see 4200, 3200, 2200, then 1200, which is caught.
                    if (Vector3.Distance(posicion, new Vector3(600000, 0, 1500000)) < 1500)
                    {
                        direccion = 2;
                    }
                    rotacionrueda = MathHelper.ToRadians(90);
                }
                else if (direccion == 2)
                {
                    normal = posicion - new Vector3(1555000, 0, 1500000);

                    if (Vector3.Distance(posicion, new Vector3(1555000, 0, 1500000)) < 1500)
                    {
                        direccion = 3;
                    }
                    rotacionrueda = MathHelper.ToRadians(90);
                }
                else if (direccion == 3)
                {
                    // Turns from the 90 degrees left by leg 2 while moving 1 unit per call along
                    // -X. The window around pi is 0.02 wide, twice the step, so the angle cannot
                    // skip over it; it is reached after about 157 calls.
                    rotacionrueda = rotacionrueda + 0.01f;
                    normal=new Vector3(1,0,0);
                    if (rotacionrueda > MathHelper.Pi - 0.01f && rotacionrueda < MathHelper.Pi + 0.01f)
                    {
                        rotacionrueda = MathHelper.Pi;
                        // Snapping the position back undoes the X drift from the turn, so leg 4
                        // starts exactly at the corner.
                        posicion = new Vector3(1555000, 0, 1500000);
                        direccion = 4;
                    }
                }
                else if (direccion == 4)
                {
                    normal = posicion - new Vector3(1555000, 0, 600000);

                    if (Vector3.Distance(posicion, new Vector3(1555000, 0, 600000)) < 1500)
                    {
                        direccion = 5;
                    }
                    rotacionrueda =MathHelper.Pi  ;
                }
                else if (direccion == 5)
                {
                    normal = posicion - new Vector3(1300000, 720000, -2200000);
                    rotacionrueda = MathHelper.Pi ;
                    if (Vector3.Distance(posicion, new Vector3(1300000, 720000, -2200000)) < 1500)
                    {
                        // Reaching the leg 5 target moves the vehicle straight to the start of leg
                        // 1, which closes the loop.
                        posicion = new Vector3(-2200000, 720000, 1500000);
                        direccion = 1;
                    }
                }

                // normal points from the target toward the object, so subtracting it moves the
                // object toward the target.
                normal.Normalize();
                if (direccion == 3)
                {
                    posicion = posicion -normal ;
                }
                else
                {
                    posicion = posicion  - normal*1000f;
                }

                transform = Matrix.CreateRotationY(rotacionrueda)  * Matrix.CreateTranslation(posicion);
            }
            



        }

        /// <summary>
        /// The posicion parameter hides the field, so the field keeps its old value for any later
        /// Update(1).
        /// </summary>
        public void Update(Vector3 posicion, float giro, Vector3 normalmedio)
        {
            Matrix newWorld = Matrix.CreateRotationY(-giro + MathHelper.PiOver2);
            newWorld.Up = normalmedio;
            // Rebuilds the frame around the given normal: Right from Forward and Up, then Forward
            // from Up and Right. For example, giro pi/2 with normal (0,1,0) gives Forward (0,0,-1)
            // and Right (1,0,0). Up is used as passed in, so the normal must be unit length to
            // keep the transform unscaled.
            newWorld.Right = Vector3.Cross(newWorld.Forward, newWorld.Up);
            newWorld.Right = Vector3.Normalize(newWorld.Right);
            newWorld.Forward = Vector3.Cross(newWorld.Up, newWorld.Right);
            newWorld.Forward = Vector3.Normalize(newWorld.Forward);
            transform = newWorld * Matrix.CreateTranslation(posicion);
        }




    }
}
