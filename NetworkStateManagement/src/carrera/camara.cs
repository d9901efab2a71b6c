/*
 * Computes the view and projection matrices for one car every frame from gamepad input. It offers
 * a smoothed chase view, two views fixed near the car, a replay view from a supplied point, and a
 * free-flying view that overrides all of them. actualizarcamara is meant to run once per frame;
 * between calls it keeps the previous pad state for button presses, a decaying look-around offset
 * and the previous position used for velocidad. The view, projection and top-down matrices and the
 * view index are static, so every instance writes the same shared values, while the two frustums
 * are rebuilt each call with shorter far planes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


namespace carrera
{
    public sealed class camara
    {
        public static Vector3 diferencia;
        Vector3 posicionfutura=new Vector3(1000f, 10f, 1000f);
        public static Vector3 posicionactual = new Vector3(1000f, 10f, 1000f);
        Vector3 objetivo = new Vector3(0f, 0f, 0f);
        Vector3 normalcamara= Vector3.Up;
        private float variaciony;
        private float rotacioncamara;
        public float variacionrotacion;

        public static Matrix vista = Matrix.CreateLookAt(new Vector3(100000f, 10000f, 1000f), Vector3.Zero, Vector3.Up);
        public static Matrix proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, 16.0f / 9.0f, 1.0f, 4000000.0f);
        public static Matrix proyeccionlimitada = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2/1.5000f, 16.0f / 9.0f, 1.0f, 1000000.0f);
        public static Matrix proyeccionmuylimitada = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2 / 1.5000f, 16.0f / 9.0f, 1.0f, 250000.0f);
        public static Matrix vistacenital = Matrix.CreateLookAt(new Vector3(100000f, 10000f, 1000f), Vector3.Zero, Vector3.Up);
        public BoundingFrustum fustrum = new BoundingFrustum(vista * proyeccion);
        public BoundingFrustum fustrumcorto = new BoundingFrustum(vista * proyeccion);
        /// <summary>
        /// Active view: 0 is chase, 1 and 2 sit near the car, and 3 is replay.
        /// </summary>
        public static int perspectiva = 0;
        public int punto = 0;
        private float factorcambio = 0f;

        public bool camaralibre = false;
        bool fijarcoche = false;
        public Vector3 posicionlibre;
        Vector3 objetivolibre;

        public Vector3 camarareplay = Vector3.Zero;

        private float rotacionX;
        private float rotacionY;

        private float buffercamara = 0;

        public Vector3 velocidad = Vector3.Zero;
        Vector3 posicionanterior = Vector3.Zero;

        private GamePadState oldpad;

        /// <summary>
        /// Actualiza la posición y la vista de la cámara.
        /// </summary>
        /// <param name="pad"> Mandos del jugador</param>
        /// <param name="Coche">Coche de referencia</param>
        /// <param name="nuevacamara"> Posición de la camara de repetición</param>
        /// <param name="posicion"> Punto de la repetición; -1 si no cambia</param>
        /// <param name="replay"> Si es guardado o en vivo</param>
        public void actualizarcamara(GamePadState pad, coche Coche, Vector3 nuevacamara, int posicion, bool replay)
        {
            // Right-stick input beyond a 0.1 dead zone feeds the look-around buffer; full right
            // deflection (X = 1) subtracts π/9 per frame.
            if (pad.ThumbSticks.Right.Length() > .1f)
            {
                buffercamara += pad.ThumbSticks.Right.X * -MathHelper.Pi / 9;
            }
            rotacioncamara = variacionrotacion;

            if (pad.IsButtonDown(Buttons.Y))
            {
                buffercamara += MathHelper.Pi / 9;
            }

            // The buffer shrinks by 10% per call, so once input stops the view swings back: a
            // single π/9 push is down to about 0.35 of that after 10 frames (0.9^10). While the
            // buffer is non-zero it replaces variacionrotacion.
            buffercamara *= 0.9f;

            if (buffercamara != 0)
            {
                rotacioncamara = buffercamara;
            }
            // Comparing with oldpad makes one press advance one step, so holding the button does
            // not cycle. Replay allows views 0 to 3, live play only 0 to 2, so a live press from
            // the replay view goes back to 0.
            if (pad.IsButtonDown(Buttons.RightShoulder) && oldpad.IsButtonUp(Buttons.RightShoulder))
            {
                perspectiva++;
                if (replay)
                {
                    if (perspectiva == 4)
                    {
                        perspectiva = 0;
                    }
                }
                else
                {
                    if (perspectiva >= 3)
                    {
                        perspectiva = 0;
                    }
                }
            }

            if (camaralibre)
            {
                rotacionX += pad.ThumbSticks.Right.Y / 30f;
                rotacionY -= pad.ThumbSticks.Right.X / 10f;

                Vector3 forward = Vector3.Transform(Vector3.Forward, Matrix.CreateRotationX(rotacionX) * Matrix.CreateRotationY(rotacionY));
                forward.Normalize();

                Vector3 derecha = Vector3.Cross(forward, Vector3.Up);
                derecha.Normalize();


                // The left stick flies the camera up to 1000 units per frame along the look
                // direction and sideways along derecha.
                posicionlibre += pad.ThumbSticks.Left.Y * forward * 1000 + pad.ThumbSticks.Left.X  * derecha*1000;

                // X toggles following the car. While following is on, the camera also moves by the
                // car's displacement since its previous position, so it keeps the same offset from
                // a moving car.
                if (pad.IsButtonDown(Buttons.X) && oldpad.IsButtonUp(Buttons.X))
                {
                    if (!fijarcoche)
                        fijarcoche = true;
                    else
                        fijarcoche = false;
                }

                if (fijarcoche)
                {
                    posicionlibre += Coche.posicioncoche - Coche.posicionanterior;
                }
            }

            // The car's averaged normal is negated when its Y is not positive, so the camera's up
            // vector always has a Y of zero or more.
            Vector3 normalmedio = Coche.normalmedio;
            if (normalmedio.Y > 0)
                normalcamara = normalmedio;
            else
                normalcamara = normalmedio * -1;

            // With a level car (normal = Up) this side vector is (-1, 0, 0); it is the base
            // direction that is rotated around the normal to place or aim the camera.
            Vector3 posicion1 = Vector3.Cross(normalcamara, Vector3.Forward);
            posicion1.Normalize();

            if (perspectiva == 0)
            {
                posicion1 *= 1200f;
                // Chase target: 800 units along the normal plus 1200 units of the side vector,
                // turned by the car's heading plus the look-around rotation.
                posicionfutura = Coche.posicioncoche + ((Coche.normalmedio * 800f) + Vector3.Transform(posicion1, Matrix.CreateFromAxisAngle(normalcamara, (Coche.rotacion + rotacioncamara) * -1)));
            }
            else if (perspectiva == 1)
            {
                // The near-car views put the camera 250 units above the car plus 100 along its
                // normal, set directly with no smoothing.
                posicionactual = Coche.posicioncoche + new Vector3(0f, 250f, 0f) + Coche.normalmedio * 100;
            }
            else if (perspectiva == 2)
            {
                posicionactual = Coche.posicioncoche + new Vector3(0f, 250f, 0f) + Coche.normalmedio * 100;
            }

            // A value of -1 means no new replay point, so the last replay camera position and
            // punto are kept.
            if (posicion != -1)
            {
                camarareplay = nuevacamara;
                punto = posicion;
            }

            if (perspectiva == 0)
            {
                // Moving half the gap each frame eases the camera in: a gap of 1000 becomes 500,
                // then 250. While the stick or Y is steering the view, the camera jumps straight
                // to the target instead. Height is copied from the target either way, so it never
                // lags.
                diferencia = (posicionfutura - posicionactual) / 2;

                if (pad.ThumbSticks.Right.Length() < 0.1f && pad.IsButtonUp(Buttons.Y))
                {
                    posicionactual += diferencia;
                }
                else
                {
                    posicionactual = posicionfutura;
                }

                posicionactual.Y = posicionfutura.Y;
            }

            if (perspectiva == 0)
            {
                // The chase view looks at a point 450 units above the car, with the corrected
                // normal as up.
                vista = Matrix.CreateLookAt(posicionactual, Coche.posicioncoche + new Vector3(0f, 450f, 0f), normalcamara);
                proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2 / 1.5f, 16.0f / 9.0f, 1.0f, 8000000.0f);
            }
            else if (perspectiva == 1)
            {

                posicion1.Normalize();
                posicion1 *= -200f;
                // posicion1 is still unit length here, so the look point lies 200 units from the
                // camera along the negated side vector, turned by look-around minus car heading.
                vista = Matrix.CreateLookAt(posicionactual, posicionactual + Vector3.Transform(posicion1, Matrix.CreateFromAxisAngle(Coche.normalmedio, (rotacioncamara) + (Coche.rotacion * -1f))), Coche.normalmedio);
                proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2 / 1.5f, 16.0f / 9.0f, 1.0f, 8000000.0f);
            }
            else if (perspectiva == 2)
            {

                posicion1.Normalize();
                posicion1 *= -200f;
                posicion1 *= 2f;
                // The eye moves 400 units along the heading-only direction, while the look point
                // is 800 units along the direction that also includes look-around, so look-around
                // pans the view without moving the eye.
                Vector3 cogercoche = posicionactual + Vector3.Transform(posicion1, Matrix.CreateFromAxisAngle(Coche.normalmedio, (Coche.rotacion * -1f)));
                posicion1 *= 2f;
                Vector3 mirar = posicionactual + Vector3.Transform(posicion1, Matrix.CreateFromAxisAngle(Coche.normalmedio, (rotacioncamara) + (Coche.rotacion * -1f)));

                vista = Matrix.CreateLookAt(cogercoche, mirar, Coche.normalmedio);

                proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2 / 1.5f, 16.0f / 9.0f, 1.0f, 8000000.0f);
            }
            else if (perspectiva == 3)
            {
                // The replay view stands at the last point passed with a position other than -1
                // and tracks the car with world up.
                vista = Matrix.CreateLookAt(camarareplay, Coche.posicioncoche, Vector3.Up); //CAMARA REPLAYYYY
                proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2 / 1.5f, 16.0f / 9.0f, 1.0f, 8000000.0f);
            }

            // The free camera is applied last, so it replaces whichever view was set above.
            if (camaralibre)
            {

                objetivolibre = posicionlibre + Vector3.Transform(Vector3.Forward, Matrix.CreateRotationX(rotacionX) * Matrix.CreateRotationY(rotacionY));

                
                vista = Matrix.CreateLookAt(posicionlibre, objetivolibre, Vector3.Up);
                proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2 / 1.5f, 16.0f / 9.0f, 1.0f, 8000000.0f);
            }
            

            
            
            // Top-down view from 700000 units above. Up is -Z because world up would be parallel
            // to the straight-down look direction, which CreateLookAt cannot use as an up vector.
            vistacenital = Matrix.CreateLookAt(Coche.posicioncoche + new Vector3(0f, 700000f, 0f), Coche.posicioncoche, new Vector3(0f, 0f, -1f));
            proyeccionlimitada = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2 / 1.5f, 16.0f / 9.0f, 1.0f, 1000000.0f);
            proyeccionmuylimitada = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2 / 1.5f, 16.0f / 9.0f, 1.0f, 250000.0f);

            // Both frustums are built from posicionactual and the car rather than from vista, so
            // they ignore the free camera. They differ only in their far planes, 1,000,000 and
            // 250,000.
            fustrum = new BoundingFrustum(Matrix.CreateLookAt(posicionactual, Coche.posicioncoche + new Vector3(0f, 250f, 0f), normalcamara) * proyeccionlimitada);

            fustrumcorto = new BoundingFrustum(Matrix.CreateLookAt(posicionactual, Coche.posicioncoche + new Vector3(0f, 250f, 0f), normalcamara) * proyeccionmuylimitada);

            // oldpad is kept for the next call's press checks, and velocidad is how far
            // posicionactual moved since the previous call.
            oldpad = pad;

            velocidad = posicionactual - posicionanterior;
            posicionanterior = posicionactual;
        }
    }
}
