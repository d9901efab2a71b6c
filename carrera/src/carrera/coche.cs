using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace carrera
{
    public class coche
    {
        public Vector3 posicioncoche = new Vector3(59357, 170, -6590);
        public Vector3 inercia = Vector3.Zero;
        Vector3 velocidadvectorial = Vector3.Zero;
        public Model modelocoche;
        Model escudo;
        Texture2D texturas;
        public float rotacion;
        float velocidad;
        float rozamiento;
        public Vector3 posicionanterior;
        public Vector3[] rueda = new Vector3[4];
        public Vector3[] emisor = new Vector3[2];
        public Vector3 eje1;
        public Vector3 eje2;
        public Vector3 ejeemisor;
        public Vector3 direccionparticulas = Vector3.Zero;

        //IA
        public bool IA = true;
        public Vector3 direccion = Vector3.Forward;
        public float angulo1;
        public float angulo2;
        public float angulofinal1;
        public float angulofinal2;
        public float rotaciongiro;
        int velocidadIA = 250;

        float rotacionventilador;
        Matrix eje1vent;
        Matrix eje2vent;
        int puntoinicial = 1;
        public float factorcamino; //factor que indica en que parte del camino se halla el coche IA, hay dos colines por los que van los coches, tambien es un factor de aleatoriedad
        public float cambiofactor; // el factor cambia con el tiempo, para que no sigan la misma linea continuamente, hay 10000 milisegundos por cada valor de cambiofactor
        Random aleatorio;
        TimeSpan tiempocambio;         

        // Alinear coche con el plano
        Vector3 normal1 = Vector3.Up;
        Vector3 normal2 = Vector3.Up;
        public Vector3 normalmedio = Vector3.Up;
        public float blend = 10;
        public int puntocercano;
        private int puntoanterior = 0;
        public int numerovueltas=0;

        // Colisiones y choques
        int tiempoparado=0;
        public Matrix orientation;
        public Vector3 direccionluz = Vector3.Zero;
        

        public bool cambiopunto; // bool que informa al pilar de que está en un cambio de punto entre el uno y el dos o viceversa
               

        public void cargar(ContentManager Content, int i, Vector3 uno, Vector3 dos) // uno y dos son los puntos en el plano entre los que se mueve cada coche
        {
            if (i == 0) 
            {
                IA = false; // si es el primer coche se mueve con el mando
            }
            modelocoche = Content.Load<Model>("cochef1lowb");
            escudo = Content.Load<Model>("escudo");
            switch (i)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                    factorcamino = 0.4f;
                    break;
                default:
                    factorcamino = 0.6f;
                    break;
            }

            cambiofactor = factorcamino;

            aleatorio = new Random(i);
            tiempocambio = new TimeSpan(0, 0, 0, 0, aleatorio.Next(0, 10000)); // se grenera un numero aleatorio entre 0 y 10 segundos para que no cambien todos a la vez
            velocidadIA = aleatorio.Next(230, 260); // velocidad aleatoria de cada coche

            posicioncoche = Vector3.Lerp(uno, dos, factorcamino);

            texturas = Content.Load<Texture2D>("animacion//escudo2");

        }

        // ACTUALIZACION PARA EL MODO 
        public void actualizar(GamePadState pad)
        {
            posicionanterior = posicioncoche;

            if (pad.ThumbSticks.Left.X != 0)
            {
                rotacion += (pad.ThumbSticks.Left.X * (float)Math.PI) / 30;
                if (pad.ThumbSticks.Left.X > 0)
                {
                    rozamiento = 1 - (pad.ThumbSticks.Left.X * 0.15f);
                }
                else
                {
                    rozamiento = 1 + (pad.ThumbSticks.Left.X * 0.15f);
                }
            }
            else
            {
                rozamiento = 0.99f;
            }

            inercia *= rozamiento;

            velocidad = 0;
            velocidad += pad.Triggers.Right * 3;
            if (velocidad > 0)
            {
                velocidad = velocidad * (1 - pad.Triggers.Left * 0.3f);
                if (velocidad < 0)
                {
                    velocidad = 0;
                }
            }
            else
            {
                velocidad -= pad.Triggers.Left * 3;
            }

            velocidadvectorial.X = velocidad * (float)Math.Cos(rotacion);
            velocidadvectorial.Z = velocidad * (float)Math.Sin(rotacion);

            inercia += velocidadvectorial;

            posicioncoche += inercia;

            eje1 = new Vector3(posicioncoche.X + 450 * (float)Math.Cos(rotacion), posicioncoche.Y, posicioncoche.Z + 450 * (float)Math.Sin(rotacion));
            eje2 = new Vector3(posicioncoche.X - 450 * (float)Math.Cos(rotacion), posicioncoche.Y, posicioncoche.Z - 450 * (float)Math.Sin(rotacion));

            rueda[0] = new Vector3(eje1.X + 200 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje1.Z + 200 * (float)Math.Cos(rotacion * -1));
            rueda[1] = new Vector3(eje1.X - 200 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje1.Z - 200 * (float)Math.Cos(rotacion * -1));
            rueda[2] = new Vector3(eje2.X + 200 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje2.Z + 200 * (float)Math.Cos(rotacion * -1));
            rueda[3] = new Vector3(eje2.X - 200 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje2.Z - 200 * (float)Math.Cos(rotacion * -1));

            emisor[0] = new Vector3(eje2.X + 100 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje2.Z + 100 * (float)Math.Cos(rotacion * -1));
            emisor[1] = new Vector3(eje2.X - 100 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje2.Z - 100 * (float)Math.Cos(rotacion * -1));
        }

        // ACTUALIZACION PARA EL MODO 2 CONDUCCION
        public void actualizar2(GamePadState pad, GameTime time)
        {
            // FACTOR CAMINO
            tiempocambio -= time.ElapsedGameTime;
            if (tiempocambio.TotalMilliseconds < 0) // Las ia cambian el sitio de conduccion cada vez que se pone negativa la variable tiempo de cambio
            {
                // El valor de cambiofactor 0,5 es el medio entre los dos colines
                cambiofactor = (aleatorio.Next(35, 65))/100.0f;
                tiempocambio = new TimeSpan(0, 0, 0, 0, aleatorio.Next(0, 10000));
                velocidadIA = aleatorio.Next(230, 260);
            }
            
            // Cambia el valor de factorcamino hasta que es igual que el de cambiofactor
            // El valor de la variable factorcamino está comprendido entre 0 y 1, siendo 0 el punto inicial y uno el punto final
            // Es el valor que se pasa en la función lerp para conseguir el punto entre la recta (punto 1 a punto 2) que está entre los dos colines a la altura a la que se encuentra el coche
            if (factorcamino > cambiofactor)
            {
                factorcamino -= 0.001f;
            }
            if (factorcamino < cambiofactor)
            {
                factorcamino += 0.001f;
            }


            rotacionventilador -= 15 * (float)(Math.PI / 180); // la rotacion del ventilador debe ser la misma para todos


            if (IA == false) // Movimiento del jugador
            {
                // La inercia perderá porcentaje de su valor cada actualización
                inercia *= 0.995f;

                posicionanterior = posicioncoche;
                rotaciongiro = 0;
                if (pad.ThumbSticks.Left.X != 0)
                {
                    if (Vector2.Distance(pad.ThumbSticks.Left, Vector2.Zero) > 0.1f)
                    {
                        rotaciongiro = pad.ThumbSticks.Left.X * pad.ThumbSticks.Left.X * pad.ThumbSticks.Left.X * (((12 * 35) - inercia.Length()) / (12 * 35)) * (float)Math.PI / 40;
                        inercia *= (1 - Vector2.Distance(pad.ThumbSticks.Left, Vector2.Zero) * 0.002f); // hace perder inercia cuanto más se pulsa el stick
                    }
                }

                velocidad = 0;

                // Se calcula la velocidad que debe llevar la inercia siguiente
                velocidad += pad.Triggers.Right * 2.1f;
                // La perdida de inercia por ir en la dirección contraria a la de la inercia es mucho más gradual
                Vector3 a = inercia * -1;
                a.Normalize();
                if (inercia.Length() > 1)
                {
                    inercia += pad.Triggers.Left * a;
                }

                // Se convierte en 0 cualquier valor de velocidad muy pequeño
                if (velocidad < 1)
                {
                    velocidad = 0;
                }

                // Se calcula la influencia de la velocidad en la inercia final, la inercia es un vector que determina la velocidad y la dirección del coche
                velocidadvectorial = Vector3.Transform(new Vector3(1, 0, 0), Matrix.CreateRotationY(rotacion * -1));
                velocidadvectorial *= velocidad;
                velocidadvectorial = Vector3.Transform(velocidadvectorial, Matrix.CreateRotationY(rotaciongiro * -1 / 2)); // hace girar tambien un poco a la inercia para mayor realismo en la conduccion
                inercia += velocidadvectorial;

                // Se calcula la rotacion final del coche, cuanto más rapido vaya menor cambio de direccion tendrá
                if (rotaciongiro > 0)
                {
                    rotacion += 0.025f * (1200 - inercia.Length()) / 800;
                }
                if (rotaciongiro < 0)
                {
                    rotacion -= 0.025f * (1200 - inercia.Length()) / 800;
                }                
            }

            // Se calcula la posición de los ejes de las ruedas,el emisor y se ponen los emiso y las ruedas en posición
            eje1 = new Vector3(posicioncoche.X + 450 * (float)Math.Cos(rotacion), posicioncoche.Y, posicioncoche.Z + 450 * (float)Math.Sin(rotacion));
            eje2 = new Vector3(posicioncoche.X - 450 * (float)Math.Cos(rotacion), posicioncoche.Y, posicioncoche.Z - 450 * (float)Math.Sin(rotacion));
            ejeemisor = new Vector3(posicioncoche.X - (480 - inercia.Length()) * (float)Math.Cos(rotacion), posicioncoche.Y, posicioncoche.Z - (480 - inercia.Length()) * (float)Math.Sin(rotacion));

            rueda[0] = new Vector3(eje1.X + 200 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje1.Z + 200 * (float)Math.Cos(rotacion * -1));
            rueda[1] = new Vector3(eje1.X - 200 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje1.Z - 200 * (float)Math.Cos(rotacion * -1));
            rueda[2] = new Vector3(eje2.X + 200 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje2.Z + 200 * (float)Math.Cos(rotacion * -1));
            rueda[3] = new Vector3(eje2.X - 200 * (float)Math.Sin(rotacion * -1), posicioncoche.Y, eje2.Z - 200 * (float)Math.Cos(rotacion * -1));

            emisor[0] = new Vector3(ejeemisor.X + 100 * (float)Math.Sin(rotacion * -1), rueda[2].Y, ejeemisor.Z + 100 * (float)Math.Cos(rotacion * -1));
            emisor[1] = new Vector3(ejeemisor.X - 100 * (float)Math.Sin(rotacion * -1), rueda[3].Y, ejeemisor.Z - 100 * (float)Math.Cos(rotacion * -1));

            // Guarda la inercia en la variable dirección, es usado para calcular la luz de la noche cuando el coche disminuye inercia por una colision
            direccion = inercia;
            
            // Almacena la inercia en una variable y la ortonormaliza, después ajusta la inercia en la dirección del coche.
            // podria estar sin ifs de control, pero al ser una variable float, redondeaba un poco y se iban desajustando las coordenas de los vehiculos en plena autopista
            if (IA == false)
            {
                if (tiempoparado == 0)
                {
                    float l = inercia.Length();
                    Vector3 c = eje1 - eje2;
                    c.Normalize();
                    inercia = c * l;
                    posicioncoche += inercia; // NECESARIO

                }
                else
                {
                    posicioncoche += inercia; // NECESARIO
                }
            }

            // Actualiza la posición de las particulas de fuego en vuelo
            if (inercia.Length() < 40)
            {
                direccionparticulas = eje2 - eje1;
                direccionparticulas.Normalize();
                direccionparticulas *= 500;
            }
            else
            {
                direccionparticulas = Vector3.Zero;
            }

            
            if (tiempoparado > 0)
            {
                tiempoparado--; // Cada vez que se coloca el coche en la dirección de su inercia, se decrementa el contador
            }
        }

        // Calcula los datos cuando los coches colisionan con los vallados
        public void backup(Vector3 normal)
        {
            tiempoparado = 90;
            posicioncoche += normal;
            if (inercia.Length() > 50) // Si llevan velocidad, La magnitud de la colisión decrementa el valor de la inercia para terminar con una parada más rapida
            {
                inercia *= 0.4f;
                inercia -= normal * inercia.Length() / 2;
            }
            else // Puede que la inercia no se detenga completamente, pero si la decrementa de forma que parecerá que el coche se para
            {
                inercia -= normal * inercia.Length() * 2;
            }

            factorcamino = (aleatorio.Next(40, 60)) / 100.0f;

            direccionluz = normal * -5;
        }

        // Inteligencia artificial del movimiento del coche 
        public void inteligencia(Vector3 actual1, Vector3 actual2, Vector3 futuro1, Vector3 futuro2)
        {            
            if (IA == true)
            {
               
                // Los puntos actual1 y actual2 son los vectores que tiene el coche a su altura para usar como extremos de la función lerp.
                // La información se almacena en el pilar.

                // Inercia se almacena en la dirección actual y se ajusta en control

                inercia *= 0.99f;

                // Se calcula la dirección hacia el punto futuro
                Vector3 futuro = Vector3.Lerp(futuro1, futuro2, factorcamino);

                Vector3 diractual = Vector3.Lerp(actual1, actual2, factorcamino); 
                Vector3 dirfutura = futuro - diractual;
                dirfutura.Normalize();

                // La dirección hacia donde va la suma de inercias
                Vector3 dircoche = futuro - posicioncoche;
                dircoche.Normalize();

                // Se decrementa la inercia en las curvas en función de la velocidad
                if (Vector3.Distance(dirfutura, dircoche) > (0.5))
                {
                    inercia *= 0.97f;
                }
                else if (Vector3.Distance(dirfutura, dircoche) > (0.3))
                {
                    inercia *= 0.98f;
                }
                else if (Vector3.Distance(dirfutura, dircoche) > (0.15))
                {
                    inercia *= 0.995f - (0.005f * (inercia.Length() / 400));
                }                
                
                inercia += dircoche * 4;

                posicioncoche += inercia;

                // El angulo de rotación del vector se calcula con la función inversa de la tangente
                float anguloaux = (float)(-1 * Math.Atan2(dirfutura.X, dirfutura.Z)) + (float)(Math.PI / 2);

                if (tiempoparado > 0)
                {
                    tiempoparado--; // Cada vez que se coloca el coche en la dirección de su inercia, se decrementa el contador
                }

                rotacion = anguloaux;
            }
        }

        // Calcula los datos cuando los coches colisionan entre si
        public void colisionentrecoches(coche otrocoche)
        {
            if (Vector3.Distance(posicioncoche, otrocoche.posicioncoche) < 500)
            {
                tiempoparado = 90;
                inercia *= 0.7f;
                Vector3 normal = posicioncoche - otrocoche.posicioncoche;
                normal.Normalize(); 

                inercia += normal * otrocoche.inercia.Length() / 2;
                posicioncoche += normal * 50; // control

                otrocoche.inercia *= 0.7f;
                normal = otrocoche.posicioncoche - posicioncoche;
                normal.Normalize(); 

                otrocoche.inercia += normal * inercia.Length() / 2;
                otrocoche.posicioncoche += normal * 50;

                otrocoche.tiempoparado = 90;

                direccionluz = normal * -5;
                otrocoche.direccionluz = normal * 5;
            }
        }

        // Alinea el coche 

        public void alinearcoche(int punto, Vector3 normalsuelo, bool replay = false)
        {

            // Las normales son vectores siempre perpendiculares al plano, al no ser el circuito un plano el valor de la normal variará

            if (blend < 10) // la velocidad de cambio de valor de la normal medida en unidad de BLEND
            {
                blend++;
            }

            if (blend == 10)
            {
                normal1 = normal2;
                normal2 = normalsuelo;
                // en los cambios de ángulo la normal da un salto en su signo haciendo que la suavidad se vea interrumpida, este if corrige esos saltos
                if (normal2.Y < 0)
                {
                    normal2 *= -1;
                }
                blend = 0;
            }

            normalmedio = Vector3.Lerp(normal1, normal2, blend / 10);

            if (puntocercano == punto)
            {
                cambiopunto = false ;
            }
            else
            {
                puntocercano = punto;
                cambiopunto = true;
            }
        }
        
        // Dibuja el modelo del coche
        public void dibujar(Matrix vista, Matrix proyeccion, GraphicsDevice graphics, string effectTechniqueName)
        {
            orientation = Matrix.CreateRotationY(rotacion * -1 + (float)(Math.PI / 2));
            orientation.Up = normalmedio;
            orientation.Right = Vector3.Cross(orientation.Forward, orientation.Up);
            orientation.Right = Vector3.Normalize(orientation.Right);
            orientation.Forward = Vector3.Cross(orientation.Up, orientation.Right);
            orientation.Forward = Vector3.Normalize(orientation.Forward);

            RenderState rs = graphics.RenderState;
            rs.AlphaBlendEnable = false;
            rs.AlphaTestEnable = false;
            rs.DepthBufferEnable = true;

            Matrix[] transforms = new Matrix[modelocoche.Bones.Count];
            modelocoche.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in modelocoche.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                { 
                    effect.CurrentTechnique = effect.Techniques[effectTechniqueName];

                    Matrix world = transforms[mesh.ParentBone.Index] *
                    orientation *
                    Matrix.CreateTranslation(posicioncoche);

                    effect.Parameters["World"].SetValue(world);
                    effect.Parameters["View"].SetValue(vista);
                    effect.Parameters["Projection"].SetValue(proyeccion);
                }
                mesh.Draw();
            }

        }

        // Dibuja las ruedas, No USADO
        private void dibujarruedas(ref Matrix vista, ref Matrix proyeccion, Model caja, ref Matrix[] transforms)
        {
            for (int i = 0; i < rueda.Length; i++)
            {
                transforms = new Matrix[caja.Bones.Count];
                caja.CopyAbsoluteBoneTransformsTo(transforms);
                foreach (ModelMesh mesh in caja.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.World = transforms[mesh.ParentBone.Index] *
                        Matrix.CreateRotationY(-rotacion) *
                        Matrix.CreateTranslation(rueda[i]);
                        effect.View = vista;
                        effect.Projection = proyeccion;

                        effect.EnableDefaultLighting();
                    }
                    mesh.Draw();
                }
            }           
        }

        // Dibuja el escudo 3d que aparece cuando hace colision de los coches
        public void dibujarnormal(Matrix vista, Matrix proyeccion)
        {
            if (tiempoparado != 0)
            {
                Matrix[] transforms = new Matrix[escudo.Bones.Count];
                escudo.CopyAbsoluteBoneTransformsTo(transforms);
                foreach (ModelMesh mesh in escudo.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.World = transforms[mesh.ParentBone.Index] *
                            orientation *
                        Matrix.CreateTranslation(posicioncoche);
                        effect.View = vista;
                        effect.Projection = proyeccion;
                        effect.TextureEnabled = true;
                        effect.Texture = texturas;
                        effect.EnableDefaultLighting();
                        effect.PreferPerPixelLighting = true;
                        effect.DirectionalLight0.Enabled = true;
                        effect.DirectionalLight0.Direction = direccionluz;
                        effect.Alpha = 0.3f + ((tiempoparado - 45) * 0.01f);
                    }
                    mesh.Draw();
                }
            }
        }

        // Calcula las vueltas que dan los coches
        public void calculovueltas()
        {
            if (puntoanterior == 1)
            {
                if (puntocercano == 2)
                {
                    numerovueltas++;
                }
                else if (puntocercano == 0)
                {
                    numerovueltas--;
                }
            }

            puntoanterior = puntocercano;
        }
        
        
    }
}
