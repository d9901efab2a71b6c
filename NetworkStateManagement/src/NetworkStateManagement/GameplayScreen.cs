/*
 * The race. LoadContent builds it from what nivel left in ScreenManager: the track (nivel), the
 * direction, the car (coche, which is also the difficulty), tiempo and distancia. Update runs one
 * of three stages held in estado: 0 races the controlling player's car through the race parts, 1
 * shows the result for three seconds, and 2 plays the recorded race back through the replay mode
 * of camara, colisiones and interfaz, then brings back the menus. The race is one lap: interfaz
 * tests checkpoint 0, the start line, only after the other six, so passing it completes the level,
 * and a countdown that runs out first is game over. A completed lap stores its time in the
 * profile when it beats the one held for that track, direction and difficulty.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using carrera;
using InstancedModelSample;
using Particle3DSample;

namespace NetworkStateManagement
{
    class GameplayScreen : GameScreen
    {
        NetworkSession networkSession;
        ContentManager content;
        GamePadState pad;

        Model circuito;
        coche Coche = new coche();
        colisiones colision = new colisiones();
        camara camera = new camara();
        interfaz Interfaz = new interfaz();
        estela Estela = new estela();
        arboles arbol = new arboles();

        /// <summary>
        /// Trees come from the tree plane, buildings are the city grid that the menu background
        /// shows at a tenth of this size; each list has its own visibilidad at the same indices.
        /// </summary>
        List<Edificios> arbolado = new List<Edificios>();
        List<Edificios> edificios = new List<Edificios>();
        visibilidad visibilidadarboles = new visibilidad();
        visibilidad visibilidadedificios = new visibilidad();
        InstancedModel modeloarbol;
        InstancedModel modeloedificio;
        InstancedModel modeloflecha;
        Edificios flecha = new Edificios(Matrix.Identity);
        Matrix[] instanceTransforms = new Matrix[1];

        ParticleSystem[] particulas = new ParticleSystem[2];
        ParticleEmitter[] emisores = new ParticleEmitter[2];

        /// <summary>
        /// 0 racing, 1 showing the result, 2 replay.
        /// </summary>
        int estado = 0;
        int contador = 0;
        bool completado;
        bool record;
        int mejoranterior;

        /// <summary>
        /// Position and heading of the car in every frame of the race, played back by the replay.
        /// </summary>
        List<Vector3> grabacionposicion = new List<Vector3>();
        List<float> grabaciongiro = new List<float>();
        int fotograma = 0;

        public GameplayScreen(NetworkSession networkSession)
        {
            this.networkSession = networkSession;
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            GraphicsDevice device = ScreenManager.GraphicsDevice;

            // Normal follows the track's own point order, Inverse runs it backwards.
            colision.iniciar(device, !ScreenManager.direccion);
            circuito = content.Load<Model>("circuito//circuitofut" + Convert.ToString(ScreenManager.nivel));
            colision.anadiryseparar(circuito);
            int total = colision.containedPolys.Count;

            // The car starts one point behind the start line, point 0, as car 0 does in carrera,
            // facing along the road.
            int salida = colision.direccion ? total - 1 : 1;
            Coche.cargar(content, 0, colision.containedPolys[salida].verts, colision.containedPolys2[salida].verts);
            Vector3 rumbo = colision.containedPolys[0].verts + colision.containedPolys2[0].verts - colision.containedPolys[salida].verts - colision.containedPolys2[salida].verts;
            Coche.rotacion = (float)Math.Atan2(rumbo.Z, rumbo.X);
            // The model of the car chosen in nivel's carousel: coche 0 Hard, 1 Easy, 2 Normal, 3 Pro.
            string[] modelos = { "coche2", "coche3", "coche1", "coche4" };
            Coche.modelocoche = content.Load<Model>(modelos[ScreenManager.coche]);
            nivel.ChangeEffectUsedByModel(Coche.modelocoche, content.Load<Effect>("CartoonEffect"));

            // Seven checkpoints spread evenly round the lap, checkpoint 0 on the start line.
            Vector3[] puntos = new Vector3[7];
            float[] angulos = new float[7];
            Vector3[] normales = new Vector3[7];
            int[] indices = new int[7];
            int paso = total / puntos.Length;
            for (int p = 0; p < puntos.Length; p++)
            {
                indices[p] = p * paso;
                puntos[p] = (colision.containedPolys2[p * paso].verts + colision.containedPolys[p * paso].verts) / 2;
                Vector3 direccion = colision.containedPolys2[p * paso + 1].verts - colision.containedPolys2[p * paso].verts;
                angulos[p] = (float)Math.Atan2(direccion.X, direccion.Z) + MathHelper.Pi;
                normales[p] = Vector3.Normalize(Vector3.Cross(direccion, colision.containedPolys[p * paso].verts - colision.containedPolys2[p * paso].verts));
                if (normales[p].Y < 0)
                    normales[p] *= -1;
            }
            // A countdown factor of 1 keeps interfaz's 90 seconds.
            Interfaz.cargar(content, puntos, angulos, normales, indices, puntos.Length, ScreenManager.tiempo, device, colision.direccion, 1);

            // Trees on the tree plane, away from the road.
            arbol.cargar(content, "planos//plano5");
            List<Vector3> bordes = new List<Vector3>();
            for (int i = 0; i < total; i++)
            {
                bordes.Add(colision.containedPolys[i].verts);
                bordes.Add(colision.containedPolys2[i].verts);
            }
            arbol.limpiar(bordes);
            arbol.eliminardobles();
            for (int i = 0; i < arbol.posicionarboles.Count; i++)
            {
                arbolado.Add(new Edificios(arbol.posicionarboles[i], 1, 0, 0));
                visibilidadarboles.crear(arbol.posicionarboles[i], 0, 0);
            }
            visibilidadarboles.medias();
            for (int i = 0; i < 20; i++)
            {
                for (int j = 0; j < 20; j++)
                {
                    Vector3 posicion = new Vector3(520000 - i * 53500, 0, 520000 - j * 53800);
                    edificios.Add(new Edificios(posicion, 0, 0, 0));
                    visibilidadedificios.crear(posicion, 0, 0);
                }
            }
            visibilidadedificios.medias();
            modeloarbol = content.Load<InstancedModel>("edificios//arbol");
            modeloarbol.Initialize(device);
            modeloedificio = content.Load<InstancedModel>("edificios//blanco");
            modeloedificio.Initialize(device);
            modeloflecha = content.Load<InstancedModel>("edificios//flecha");
            modeloflecha.Initialize(device);

            Estela.iniciar(device);
            // Two exhaust trails in the colour band of the chosen car.
            for (int i = 0; i < particulas.Length; i++)
            {
                particulas[i] = new ProjectileTrailParticleSystem(ScreenManager.Game, content);
                particulas[i].kolorea = 2 + ScreenManager.coche * 4 + i;
                ScreenManager.Game.Components.Add(particulas[i]);
            }

            // The camera view the gamer's profile asks for: Back chase, Front and Inside near the car.
            camara.perspectiva = (int)ScreenManager.Datos.camara;
        }

        public override void UnloadContent()
        {
            for (int i = 0; i < particulas.Length; i++)
                ScreenManager.Game.Components.Remove(particulas[i]);
            content.Unload();
        }

        /// <summary>
        /// The profile's best times for this direction and difficulty, indexed by track: arrays 1
        /// to 4 are Easy, Normal, Hard and Pro.
        /// </summary>
        int[] tiemposcircuito()
        {
            perfil datos = ScreenManager.Datos;
            if (!ScreenManager.direccion)
            {
                if (ScreenManager.coche == 1) return datos.tiempocircuitoNor1;
                if (ScreenManager.coche == 2) return datos.tiempocircuitoNor2;
                if (ScreenManager.coche == 0) return datos.tiempocircuitoNor3;
                return datos.tiempocircuitoNor4;
            }
            if (ScreenManager.coche == 1) return datos.tiempocircuitoInv1;
            if (ScreenManager.coche == 2) return datos.tiempocircuitoInv2;
            if (ScreenManager.coche == 0) return datos.tiempocircuitoInv3;
            return datos.tiempocircuitoInv4;
        }

        public override void HandleInput(InputState input)
        {
            pad = input.CurrentGamePadStates[(int)ControllingPlayer.Value];
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (!IsActive)
                return;
            int total = colision.containedPolys.Count;

            if (estado == 0)
            {
                Interfaz.actualizar(gameTime, Coche.posicioncoche, false, Coche.puntocercano, total);
                Coche.actualizar2(pad, gameTime);
                colision.detectarcolision(Coche.posicioncoche, Coche, false, 0);
                for (int i = 0; i < emisores.Length; i++)
                {
                    // Each emitter starts where its exhaust is on the first frame.
                    if (emisores[i] == null)
                        emisores[i] = new ParticleEmitter(particulas[i], 1000, Coche.emisor[i]);
                    emisores[i].Update(gameTime, Coche.emisor[i], Coche.direccionparticulas);
                    particulas[i].actualizar(gameTime);
                }
                Estela.actualizar(Coche.posicioncoche, Coche.rotacion * -1 + MathHelper.PiOver2);
                camera.actualizarcamara(pad, Coche, Vector3.Zero, -1, false);
                grabacionposicion.Add(Coche.posicioncoche);
                grabaciongiro.Add(Coche.rotacion);

                // Checkpoint 0 is the start line, tested only once the other six are passed.
                if (Interfaz.checkpointpasado[0])
                {
                    completado = true;
                    int tiempo = (int)Interfaz.tiempototal.TotalMilliseconds;
                    int[] tiempos = tiemposcircuito();
                    mejoranterior = tiempos[ScreenManager.nivel];
                    if (mejoranterior <= 0 || tiempo < mejoranterior)
                    {
                        tiempos[ScreenManager.nivel] = tiempo;
                        record = true;
                    }
                    ScreenManager.Datos.circuitosterminados[ScreenManager.nivel] = true;
                    // salvar also recomputes the unlocks.
                    ScreenManager.Datos.salvar();
                    estado = 1;
                }
                else if (Interfaz.cuentaatras.Ticks <= 0)
                {
                    estado = 1;
                }
            }
            else if (estado == 1)
            {
                contador++;
                if (contador == 180)
                {
                    // The replay starts from the replay camera standing at the start line.
                    camara.perspectiva = 3;
                    estado = 2;
                }
            }
            else if (estado == 2)
            {
                Coche.posicioncoche = grabacionposicion[fotograma];
                Coche.rotacion = grabaciongiro[fotograma];
                colision.detectarcolision(Coche.posicioncoche, Coche, true, 0);
                Interfaz.actualizar(gameTime, Coche.posicioncoche, true, Coche.puntocercano, total);
                Estela.actualizar(Coche.posicioncoche, Coche.rotacion * -1 + MathHelper.PiOver2);
                // Every tenth point the replay camera moves to the outer edge five points ahead.
                int posicion = -1;
                Vector3 nuevacamara = Vector3.Zero;
                if (fotograma == 0 || (Coche.cambiopunto && Coche.puntocercano % 10 == 0))
                {
                    posicion = Coche.puntocercano;
                    int delante = (posicion + (colision.direccion ? 5 : total - 5)) % total;
                    nuevacamara = colision.containedPolys2[delante].verts + new Vector3(0, 1500, 0);
                }
                camera.actualizarcamara(pad, Coche, nuevacamara, posicion, true);
                fotograma++;

                // A skips the rest of the replay.
                if (fotograma == grabacionposicion.Count || pad.IsButtonDown(Buttons.A))
                {
                    if (networkSession != null)
                        networkSession.Dispose();
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen());
                }
            }

            // distancia is in thousands of units.
            visibilidadarboles.calculovisibilidad(camera.fustrum, Coche.posicioncoche, ScreenManager.distancia * 1000, Coche.puntocercano);
            visibilidadedificios.calculovisibilidad(camera.fustrum, Coche.posicioncoche, ScreenManager.distancia * 1000, Coche.puntocercano);

            // The arrow floats over the car, tilted with it, pointing at the next checkpoint.
            if (ScreenManager.Datos.flechas)
            {
                int pasados = 0;
                for (int i = 1; i < Interfaz.checkpointpasado.Length; i++)
                    if (Interfaz.checkpointpasado[i])
                        pasados++;
                int proximo = colision.direccion ? (pasados + 1) % 7 : 6 - pasados;
                Vector3 rumbo = Interfaz.posiciones[proximo] - Coche.posicioncoche;
                flecha.Update(Coche.posicioncoche + Coche.normalmedio * 600, (float)Math.Atan2(rumbo.Z, rumbo.X), Coche.normalmedio);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice device = ScreenManager.GraphicsDevice;
            device.Clear(Color.Gray);
            device.RenderState.DepthBufferEnable = true;
            device.RenderState.DepthBufferWriteEnable = true;
            device.RenderState.AlphaBlendEnable = true;
            device.RenderState.AlphaTestEnable = true;

            for (int i = 0; i < ScreenManager.terreno.Length; i++)
                dibujarnormal(ScreenManager.terreno[i]);
            dibujarnormal(circuito);
            dibujarvisibles(modeloedificio, edificios, visibilidadedificios);
            dibujarvisibles(modeloarbol, arbolado, visibilidadarboles);
            Interfaz.dibujarnormal(camara.vista, camara.proyeccion);

            Coche.dibujar(camara.vista, camara.proyeccion, device, "Toon");
            Coche.dibujarnormal(camara.vista, camara.proyeccion);
            Estela.dibujar(device, new Color(255, 255, 255, 100));
            for (int i = 0; i < particulas.Length; i++)
            {
                particulas[i].SetCamera(camara.vista, camara.proyeccion);
                particulas[i].dibujar();
            }
            if (ScreenManager.Datos.flechas && estado == 0)
                modeloflecha.DrawInstances(new Matrix[] { flecha.Transform }, camara.vista, camara.proyeccion);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            spriteBatch.Begin();
            if (estado != 2)
                spriteBatch.DrawString(font, Convert.ToString(Interfaz.cuentaatras.Seconds + Interfaz.cuentaatras.Minutes * 60), new Vector2(640, 20), Color.White);
            spriteBatch.DrawString(font, Resources.totaltime + " " + formatotiempo((int)Interfaz.tiempototal.TotalMilliseconds), new Vector2(100, 20), Color.White);
            spriteBatch.DrawString(font, Resources.Besttime + " " + formatotiempo(tiemposcircuito()[ScreenManager.nivel]), new Vector2(100, 60), Color.White);
            if (estado != 0)
            {
                if (completado)
                {
                    spriteBatch.DrawString(font, Resources.levelcomplete, new Vector2(500, 300), Color.Yellow);
                    spriteBatch.DrawString(font, Resources.previousfastest + " " + formatotiempo(mejoranterior), new Vector2(500, 350), Color.Yellow);
                    if (record)
                        spriteBatch.DrawString(font, Resources.congratulations, new Vector2(500, 400), Color.Yellow);
                }
                else
                {
                    spriteBatch.DrawString(font, Resources.GameOver, new Vector2(500, 300), Color.Yellow);
                    spriteBatch.DrawString(font, Resources.Tryagain, new Vector2(500, 350), Color.Yellow);
                }
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Milliseconds as nivel shows them, minutes:seconds.thousandths; no time shows dashes.
        /// </summary>
        static string formatotiempo(int tiempo)
        {
            if (tiempo <= 0)
                return "--:--.---";
            int minutos = tiempo / 60000;
            int segundos = (tiempo - minutos * 60000) / 1000;
            int milesimas = tiempo - minutos * 60000 - segundos * 1000;
            return Convert.ToString(minutos) + ":" + segundos.ToString("00") + "." + milesimas.ToString("000");
        }

        void dibujarvisibles(InstancedModel modelo, List<Edificios> lista, visibilidad vis)
        {
            Array.Resize(ref instanceTransforms, vis.totalvisibles);
            int n = 0;
            for (int i = 0; i < lista.Count; i++)
            {
                if (vis.visible[i])
                    instanceTransforms[n++] = lista[i].Transform;
            }
            modelo.DrawInstances(instanceTransforms, camara.vista, camara.proyeccion);
        }

        void dibujarnormal(Model modelo)
        {
            Matrix[] transforms = new Matrix[modelo.Bones.Count];
            modelo.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in modelo.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = transforms[mesh.ParentBone.Index];
                    effect.View = camara.vista;
                    effect.Projection = camara.proyeccion;
                    effect.EnableDefaultLighting();
                }
                mesh.Draw();
            }
        }
    }
}
