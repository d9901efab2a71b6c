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

namespace carrera
{
    public class camara
    {

        Vector3 posicionfutura, posicionactual, objetivo;
        public Matrix vista;
        public Matrix proyeccion;
        Vector3 normalcamara;
        float rotacioncamara;
        int perspectiva;

        GamePadState oldpad;

        public camara()
        {
            
            posicionfutura = new Vector3(1000.0f, 10.0f, 1000.0f);
            posicionactual = new Vector3(1000.0f, 10.0f, 1000.0f);
            objetivo = new Vector3(0, 0.0f, 0);


            normalcamara = Vector3.Up;
            vista = Matrix.CreateLookAt(new Vector3(100000f, 10000.0f, 1000.0f), Vector3.Zero, Vector3.Up);
            proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, 16.0f / 9.0f, 1.0f, 4000000.0f);
            
        }

        //Actualiza la posicion de la cámara y se reajusta a la del coche en cada frame.
        public void actualizarcamara(GamePadState pad, Vector3 normalsuelo, coche Coche)
        {
            //Movimiendo de camara relativo al coche
            rotacioncamara = pad.ThumbSticks.Right.X * -(MathHelper.Pi);

            if (pad.IsButtonDown(Buttons.RightShoulder) && oldpad.IsButtonUp(Buttons.RightShoulder))
            {
                if (perspectiva == 1) perspectiva = 0;
                else perspectiva = 1;
            }


            if (normalsuelo.Y > 0.0f)
                normalcamara = normalsuelo;
            else normalcamara = normalsuelo * -1.0f;

            //Cálculo de la nueva posición de la cámara, hacia la posición del coche, orientada relativa a la pendiente del terreno.
            if (rotacioncamara == 0.0f)
            {
                posicionfutura.X = Coche.posicioncoche.X - (float)Math.Cos(Coche.rotacion + rotacioncamara) * (100.0f + (700.0f * ((400.0f - Coche.inercia.Length()) / 400.0f)));
                posicionfutura.Z = Coche.posicioncoche.Z - (float)Math.Sin(Coche.rotacion + rotacioncamara) * (100.0f + (700.0f * ((400.0f - Coche.inercia.Length()) / 400.0f)));
                posicionfutura.Y = Coche.posicioncoche.Y + 600.0f+ (float)Math.Sin(Coche.angulofinal1) * 1000.0f;
            }
            else
            {
                posicionfutura.X = Coche.posicioncoche.X - (float)Math.Cos(Coche.rotacion + rotacioncamara) * (1200.0f);
                posicionfutura.Z = Coche.posicioncoche.Z - (float)Math.Sin(Coche.rotacion + rotacioncamara) * (1200.0f);
                posicionfutura.Y = Coche.posicioncoche.Y + 600.0f + (float)Math.Sin(Coche.angulofinal1) * 1000.0f;
            }
            
            

            //Interpolación exponencial para mejor movimiento de cámara.
            Vector3 diferencia = (posicionfutura - posicionactual) / 4.0f;

            if (rotacioncamara == 0.0f)
                posicionactual = posicionactual + diferencia;
                else posicionactual = posicionfutura;

            if (perspectiva == 0)
            {
                vista = Matrix.CreateLookAt(posicionactual, Coche.posicioncoche + new Vector3(0.0f, 200.0f, 0.0f), normalcamara);
                proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, 16.0f / 9.0f, 1.0f, 8000000.0f);
            }
            else if (perspectiva == 1)
            {
                vista = Matrix.CreateLookAt((Coche.rueda[2] + Coche.rueda[3]) / 2.0f + new Vector3(0.0f, 400.0f, 0.0f),
                    (Coche.rueda[0] + Coche.rueda[1]) / 2.0f + new Vector3(0.0f, 400.0f, 0.0f), normalcamara);
                proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, 16.0f / 9.0f, 1.0f, 8000000.0f);
            }
            oldpad = pad;
        }
    }
#if WINDOWS || XBOX
    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
#endif
}
