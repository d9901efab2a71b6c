/*
 * Runs an eight-car race on the XNA Game loop. LoadContent loads the track, sky, terrain and
 * scenery, and builds car start slots, interface markers and a band of roadside trees from the
 * paired point lists in colision; it also swaps the track's effects for a toon shader. Each Update
 * reads the first gamepad, moves every car, settles ground and car-to-car contact, gathers lap
 * data, feeds two trail particle systems per car, pulls distant rivals back near car 0 and slides
 * the tree band along with car 0. Draw renders the scene, into an off-screen target when
 * edge-detect or sketch post-processing is on, then overlays collision boxes and debug text. Car 0
 * drives the camera, the trees and the relocation of the other cars.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using InstancedModelSample;
using Particle3DSample;
#endregion

namespace carrera
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Model circuito;
        GamePadState pad;
        /// <summary>
        /// Race interface; each frame it gets car 0's position, and every car's nearest track point
        /// and lap count.
        /// </summary>
        interfaz Interfaz = new interfaz();
        SpriteFont fuente;
        Model terreno;
        Model cielo;
        /// <summary>
        /// Eight cars; index 0 drives the camera, the tree band and the relocation of the other
        /// seven.
        /// </summary>
        coche[] Coche = new coche[8];
        /// <summary>
        /// Collision state shared by every car: detectarcolision leaves its result in altura and
        /// contacto. containedPolys and containedPolys2 hold paired points at matching indices,
        /// which the marker and relocation code average into a midpoint.
        /// </summary>
        colisiones colision = new colisiones();
        camara camera;
        BloomPostprocess.BloomComponent bloom;
        /// <summary>
        /// Slot i of instancedModel is drawn with the transforms of instances[i]; slots 0 to 2 hold
        /// building models, and slots 3 and 4 hold the two parts of the windmill grid.
        /// </summary>
        InstancedModel[] instancedModel = new InstancedModel[5];
        List<Edificios>[] instances = new List<Edificios>[5];
        /// <summary>
        /// Roadside trees, added in blocks of eight (four on each side of one track point);
        /// recalculararboles swaps whole blocks.
        /// </summary>
        List<Edificios> arboles = new List<Edificios>();
        /// <summary>
        /// Scratch buffer reused for every instanced draw; Draw resizes it to each list's count, so
        /// its initial length of five has no effect.
        /// </summary>
        Matrix[] instanceTransforms = new Matrix[5];
        InstancedModel instancedModelarbol;
        Matrix instanceTransformsarbol = new Matrix();
        arboles arbol = new arboles();
        /// <summary>
        /// Start index in arboles of the next block of eight trees to remove; recalculararboles
        /// keeps it between 0 and 799.
        /// </summary>
        int borrar;
        /// <summary>
        /// Two trail systems and two projectiles per car: car n owns indices 2n and 2n+1.
        /// </summary>
        ParticleSystem[] projectileTrailParticles = new ParticleSystem[8*2];
        Projectile[] projectiles = new Projectile[8*2];
        Random random = new Random();

        /// <summary>
        /// frameCounter counts Draw calls; Update copies it into frameRate and resets it each time
        /// elapsedTime passes one second.
        /// </summary>
        int frameRate = 0;
        int frameCounter = 0;
        TimeSpan elapsedTime = TimeSpan.Zero;

        // Postprocess effect for toon style rendering, plus textures for
        // sketchy hand-drawn outlines. Also a render target that we use
        // to store the normal and depth information needed for edge detection.
        Effect postprocessEffect;

        Texture2D sketchTexture;

        Vector2 sketchJitter;

        TimeSpan timeToNextJitter;

        RenderTarget2D sceneRenderTarget;

        RenderTarget2D normalDepthRenderTarget;


        // Currently selected toon style settings.
        int settingsIndex = 0;

        /// <summary>
        /// Nothing in this class changes settingsIndex, so the first preset decides whether edge
        /// detection and sketching run.
        /// </summary>
        NonPhotoRealistic.NonPhotoRealisticSettings Settings
            {
            get { return NonPhotoRealistic.NonPhotoRealisticSettings.PresetSettings[settingsIndex]; }
            }

        /// <summary>
        /// Constructor that initializes all local variables.
        /// </summary>
        public Game1()
        {
            // Requests a 1280 by 720 back buffer; the render targets made in LoadContent copy
            // whatever size the device actually gets.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;
            camera = new camara();
            // Each instance list must exist before LoadContent adds to it.
            for (int i = 0; i < instancedModel.Length; i++)
            {
                instances[i] = new List<Edificios>();

            }
            // Added here so that base.Initialize initializes the bloom component along with the
            // game.
            bloom = new BloomPostprocess.BloomComponent(this);
            Components.Add(bloom);
        }

        /// <summary>
        /// Method to initialize our game.
        /// </summary>
        protected override void Initialize()
        {
            // Builds one trail system per projectile and gives kolorea the slot index. Each system
            // is added to Components before base.Initialize, so the framework initializes, loads,
            // updates and draws it with the game.
            for (int i = 0; i < projectileTrailParticles.Length; i++)
            {
                projectileTrailParticles[i] = new ProjectileTrailParticleSystem(this, Content);
                projectileTrailParticles[i].kolorea = i;
                projectiles[i] = new Projectile(projectileTrailParticles[i]);
                Components.Add(projectileTrailParticles[i]);
            }
            // colision gets the device before LoadContent asks it to process the track.
            colision.iniciar(GraphicsDevice);

            // Selects bloom preset 6 from the bloom preset table.
            bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[6];

            base.Initialize();
        }

        /// <summary>
        /// Loads the models, fonts, effects and render targets, and places
        /// the buildings, the cars and the race interface on the track.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            circuito = Content.Load<Model>("circuito//circuitofut0");
            cielo = Content.Load<Model>("cielo");
            terreno = Content.Load<Model>("suelo9");
            fuente = Content.Load<SpriteFont>("gamefont");
            arbol.cargar(Content);
            // The track goes to colision before anything reads containedPolys or containedPolys2,
            // because car starts, interface markers and trees are all built from those lists.
            colision.anadiryseparar(circuito);
            arbol.eliminardobles();

            int i, tipo;
            // Each position in arbol.posicionarboles becomes one instance of a randomly chosen
            // model. Next(0, 3) yields 0, 1 or 2, so tipo always matches a branch. ContentManager
            // caches assets by name, so repeating the Load for every position returns the same
            // instanced model.
            for (i = 0; i < arbol.posicionarboles.Count; i++)
            {
                tipo = random.Next(0, 3);
                if (tipo == 0)
                {
                    instances[0].Add(new Edificios(arbol.posicionarboles[i], 0));
                    instancedModel[0] = Content.Load<InstancedModel>("edificios//fachada");
                }
                else if (tipo == 1)
                {
                    instances[1].Add(new Edificios(arbol.posicionarboles[i], 0));
                    instancedModel[1] = Content.Load<InstancedModel>("edificios//edificio2");
                }
                else if (tipo == 2)
                {
                    instances[2].Add(new Edificios(arbol.posicionarboles[i], 0));
                    instancedModel[2] = Content.Load<InstancedModel>("edificios//edificio4");
                }
            }

            int x, z;
            // A 20 by 20 windmill grid spaced 45000 apart, at Y 500. X runs from 590000 to 1445000
            // and Z runs from 540000 down to -315000. The body (slot 3) and the rotor (slot 4)
            // share each position.
            for (x = 0; x < 20; x++)
            {
                for (z = 0; z < 20; z++)
                {
                    instancedModel[3] = Content.Load<InstancedModel>("edificios//molino");
                    instances[3].Add(new Edificios(new Vector3(590000 + 45000 * x, 500, 540000 - 45000 * z), 2));
                    instancedModel[4] = Content.Load<InstancedModel>("edificios//molinorueda");
                    instances[4].Add(new Edificios(new Vector3(590000 + 45000 * x, 500, 540000 - 45000 * z), 2));
                }
            }

            // Every slot is initialized here, so each one must have been assigned by the loops
            // above.
            for (i = 0; i < instancedModel.Length; i++)
            {
                instancedModel[i].Initialize(GraphicsDevice);
            }
            instancedModelarbol = Content.Load<InstancedModel>("edificios//arbol");
            instancedModelarbol.Initialize(GraphicsDevice);

            // Cars start 12 track points apart. When colision.direccion is set they count back
            // from the end of the lists, otherwise forward from index 1; with 800 points, car 2
            // starts at 775 or at 25. Each car gets the point at that index from both lists.
            for (i = 0; i < Coche.Length; i++)
            {
                Coche[i] = new coche();
                if (colision.direccion)
                {
                    Coche[i].cargar(Content, i, colision.containedPolys[colision.containedPolys.Count - 1 - i * 12].verts, colision.containedPolys2[colision.containedPolys2.Count - 1 - i * 12].verts);
                }
                else
                {
                    Coche[i].cargar(Content, i, colision.containedPolys[1 + i * 12].verts, colision.containedPolys2[1 + i * 12].verts);
                }
            }

            postprocessEffect = Content.Load<Effect>("PostprocessEffect");
            Effect cartoonEffect = Content.Load<Effect>("CartoonEffect");
            // Only the track and car 0's model get cartoon effects; DrawModel sets techniques by
            // name, which needs these replacement effects on the track.
            ChangeEffectUsedByModel(circuito, cartoonEffect);
            ChangeEffectUsedByModel(Coche[0].modelocoche, cartoonEffect);

            // Both targets match the back buffer's size, format and multisampling, so
            // ApplyPostprocess can draw the scene texture at the origin and fill the screen.
            PresentationParameters pp = graphics.GraphicsDevice.PresentationParameters;
            sceneRenderTarget = new RenderTarget2D(graphics.GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, 1, pp.BackBufferFormat, pp.MultiSampleType, pp.MultiSampleQuality);
            normalDepthRenderTarget = new RenderTarget2D(graphics.GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, 1, pp.BackBufferFormat, pp.MultiSampleType, pp.MultiSampleQuality);

            // One marker per interface position, spread evenly by index: with 800 track points and
            // 8 positions, paso is 100 and the markers sit at 0, 100, ..., 700. Each marker is the
            // midpoint of the paired points. It faces along containedPolys2 towards the next
            // point, turned by pi.
            Vector3[] puntos = new Vector3[Interfaz.posiciones.Length];
            float[] angulos = new float[Interfaz.posiciones.Length];
            int paso = colision.containedPolys.Count / puntos.Length;
            for (int p = 0; p < puntos.Length; p++)
            {
                puntos[p] = (colision.containedPolys2[p * paso].verts + colision.containedPolys[p * paso].verts) / 2;
                Vector3 direccion = colision.containedPolys2[p * paso + 1].verts - colision.containedPolys2[p * paso].verts;
                angulos[p] = (float)Math.Atan2(direccion.X, direccion.Z) + MathHelper.Pi;
            }
            Interfaz.cargar(Content, puntos, angulos);
            // Runs last because it reads car 0's nearest point, which exists only once the cars
            // are loaded.
            calculararboles();
        }

        private void posiciones()
        {
            List<Vector3> lista = new List<Vector3>();
            for (int i = 0; i < 100; i++)
            {
                for (int j = 0; j < 100; j++)
                {
                    lista.Add(new Vector3(-1000000 + 20000 * i, -1000, -1000000 + 20000 * j));
                }
            }
            for (int i = 0; i < lista.Count; i++)
            {
                for (int j = 0; j < colision.containedPolys.Count; j++)
                {
                    if (Vector2.Distance(new Vector2(lista[i].X, lista[i].Z), new Vector2(colision.containedPolys[j].verts.X, colision.containedPolys[j].verts.Z)) < 15000)
                    {
                        lista.RemoveAt(i);
                    }
                    else if (Vector2.Distance(new Vector2(lista[i].X, lista[i].Z), new Vector2(colision.containedPolys2[j].verts.X, colision.containedPolys2[j].verts.Z)) < 15000)
                    {
                        lista.RemoveAt(i);
                    }
                }
            }
            for (int i = 0; i < lista.Count; i++)
            {
                random.Next(0, 2);
            }
        }

        protected override void UnloadContent()
        {
            // Nulling each target after Dispose means a second unload skips it instead of
            // disposing it twice.
            if (sceneRenderTarget != null)
            {
                sceneRenderTarget.Dispose();
                sceneRenderTarget = null;
            }
            if (normalDepthRenderTarget != null)
            {
                normalDepthRenderTarget.Dispose();
                normalDepthRenderTarget = null;
            }
        }

        /// <summary>
        /// Replaces each BasicEffect on the model with a clone of replacementEffect that keeps the
        /// old texture and its enabled flag. The dictionary maps an effect shared by several mesh
        /// parts to one shared clone. Mesh parts are reassigned only after all of the mesh's
        /// effects are mapped. The foreach cast needs every effect to still be a BasicEffect, so a
        /// model can go through this only once.
        /// </summary>
        static void ChangeEffectUsedByModel(Model model, Effect replacementEffect)
            {
            Dictionary<Effect, Effect> effectMapping = new Dictionary<Effect, Effect>();

            foreach (ModelMesh mesh in model.Meshes)
                {
                foreach (BasicEffect oldEffect in mesh.Effects)
                    {
                    if (!effectMapping.ContainsKey(oldEffect))
                        {
                        Effect newEffect = replacementEffect.Clone(replacementEffect.GraphicsDevice);

                        newEffect.Parameters["Texture"].SetValue(oldEffect.Texture);
                        newEffect.Parameters["TextureEnabled"].SetValue(oldEffect.TextureEnabled);

                        effectMapping.Add(oldEffect, newEffect);
                        }
                    }

                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    {
                    meshPart.Effect = effectMapping[meshPart.Effect];
                    }
                }
            }

        /// <summary>
        /// The main game loop.
        /// </summary>
        /// <param name="gameTime">Elapsed game time.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            pad = GamePad.GetState(PlayerIndex.One);
            // Example: if elapsedTime reaches 1.02 s after 58 Draw calls, frameRate becomes 58 and
            // 0.02 s carries into the next second.
            elapsedTime += gameTime.ElapsedGameTime;
            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
            // Only the windmill rotors (slot 4) are updated per frame; buildings, windmill bodies
            // and trees keep their transforms.
            for (int i= 0; i < instances[4].Count; i++)
            {
                instances[4][i].Update();
            }
            // Interfaz gets car 0's position from before the cars move this frame.
            Interfaz.actualizar(gameTime, Coche[0].posicioncoche);
            int n, j, k;
            // Every car receives the same first-player pad state.
            for ( j = 0; j < Coche.Length; j++)
            {
                Coche[j].actualizar2(pad, gameTime);
            }
            // Each detectarcolision call overwrites altura and contacto, so they are read for car
            // n straight after its own call. A car below the contact height is lifted onto it and
            // loses its vertical inertia.
            for ( n = 0; n < Coche.Length; n++)
            {
                colision.detectarcolision(Coche[n].posicioncoche, Coche[n], n);
                if(Coche[n].posicioncoche.Y < colision.altura && colision.contacto)
                {
                    Coche[n].posicioncoche.Y = colision.altura;
                    Coche[n].inercia.Y = 0;
                }
            }
            // Tests each unordered pair once: 28 pairs for eight cars.
            for (n = 0; n < Coche.Length -1 ; n++)
            {
                for (  k = n +1; k < Coche.Length; k++)
                {
                    Coche[n].colisionentrecoches(Coche[k]);
                }
            }
            int[] cercanos = new int[Coche.Length];
            int[] vueltasdadas = new int[Coche.Length];
            // calculovueltas runs before puntocercano and numerovueltas are read, so the interface
            // gets this frame's values.
            for ( n = 0; n < Coche.Length; n++)
            {
                Coche[n].calculovueltas();
                cercanos[n] = Coche[n].puntocercano;
                vueltasdadas[n] = Coche[n].numerovueltas;
            }
            Interfaz.calculoposicion(cercanos, vueltasdadas);
            // Car n's two emitters drive its trail pair 2n and 2n+1, both along the car's particle
            // direction.
            for ( n = 0; n < Coche.Length; n++)
            {
                projectiles[2 * n].Update(gameTime, Coche[n].emisor[0], Coche[n].direccionparticulas);
                projectileTrailParticles[2 * n].actualizar(gameTime);
                projectiles[2 * n + 1].Update(gameTime, Coche[n].emisor[1], Coche[n].direccionparticulas);
                projectileTrailParticles[2 * n + 1].actualizar(gameTime);
            }

            // Relocation, camera and tree updates run after the cars have moved, so they use car
            // 0's current state.
            recolocar();

            camera.actualizarcamara(pad, Coche[0].normalmedio, Coche[0]);

            recalculararboles();

            // base.Update updates the bloom and particle components.
            base.Update(gameTime);
        }
        /// <summary>
        /// Slides the tree band one block at a time. Whenever car 0's nearest point changes, it
        /// takes the point 50 further along in the order direccion selects (+50 when set, -50
        /// otherwise) and wraps it into range once. If that point's containedPolys2 entry lies
        /// where Z &gt; 540000 and -540000 &lt; X &lt; 540000, the eight trees at borrar are
        /// removed and eight for the new point are appended. borrar then steps back 8 when
        /// direccion is set and forward 8 otherwise, wrapping within 0 to 799.
        /// </summary>
        private void recalculararboles()
        {
            if (Coche[0].cambiopunto)
            {
                if (colision.direccion)
                {
                    // Example with 800 points: a nearest point of 780 gives 830, which wraps to
                    // 30.
                    int numero = Coche[0].puntocercano + 50;
                    if (numero < 0)
                    {
                        numero += colision.containedPolys.Count;
                    }
                    if (numero >= colision.containedPolys.Count)
                    {
                        numero -= colision.containedPolys.Count;
                    }
                    if (colision.containedPolys2[numero].verts.Z > 540000 && colision.containedPolys2[numero].verts.X > -540000 && colision.containedPolys2[numero].verts.X < 540000)
                    {
                        // RemoveRange needs arboles to hold at least borrar + 8 entries.
                        arboles.RemoveRange(borrar, 8);
                        borrar = borrar - 8;

                        // diferencia is 30% of the span from one edge point to the other. Example:
                        // edges at X 0 and X 10 give a step of 3, so trees sit at X -3, -6, -9,
                        // -12 and 13, 16, 19, 22, all at the lower edge's height.
                        Vector3 diferencia = colision.containedPolys2[numero].verts - colision.containedPolys[numero].verts;
                        diferencia *= 0.3f;
                        for (int i = 1; i < 5; i++)
                        {
                            Vector3 posicion = colision.containedPolys[numero].verts - (diferencia * i);
                            if (colision.containedPolys[numero].verts.Y < colision.containedPolys2[numero].verts.Y)
                            {
                                posicion.Y = colision.containedPolys[numero].verts.Y;
                                
                            }
                            else
                            {
                                posicion.Y = colision.containedPolys2[numero].verts.Y;
                            }
                            arboles.Add(new Edificios(posicion, 1));
                            posicion = colision.containedPolys2[numero].verts + (diferencia * i);
                            if (colision.containedPolys[numero].verts.Y < colision.containedPolys2[numero].verts.Y)
                            {
                                posicion.Y = colision.containedPolys[numero].verts.Y;

                            }
                            else
                            {
                                posicion.Y = colision.containedPolys2[numero].verts.Y;
                            }
                            arboles.Add(new Edificios(posicion, 1));
                        }
                    }
                }
                else
                {
                    // Same steps as the branch above, looking 50 points back instead of ahead.
                    int numero = Coche[0].puntocercano - 50;
                    if (numero < 0)
                    {
                        numero += colision.containedPolys.Count;
                    }
                    if (numero >= colision.containedPolys.Count)
                    {
                        numero -= colision.containedPolys.Count;
                    }
                    if (colision.containedPolys2[numero].verts.Z > 540000 && colision.containedPolys2[numero].verts.X > -540000 && colision.containedPolys2[numero].verts.X < 540000)
                    {
                        arboles.RemoveRange(borrar, 8);
                        borrar = borrar + 8;

                        Vector3 diferencia = colision.containedPolys2[numero].verts - colision.containedPolys[numero].verts;
                        diferencia *= 0.3f;
                        for (int i = 1; i < 5; i++)
                        {
                            Vector3 posicion = colision.containedPolys[numero].verts - (diferencia * i);
                            if (colision.containedPolys[numero].verts.Y < colision.containedPolys2[numero].verts.Y)
                            {
                                posicion.Y = colision.containedPolys[numero].verts.Y;

                            }
                            else
                            {
                                posicion.Y = colision.containedPolys2[numero].verts.Y;
                            }
                            arboles.Add(new Edificios(posicion, 1));
                            posicion = colision.containedPolys2[numero].verts + (diferencia * i);
                            if (colision.containedPolys[numero].verts.Y < colision.containedPolys2[numero].verts.Y)
                            {
                                posicion.Y = colision.containedPolys[numero].verts.Y;

                            }
                            else
                            {
                                posicion.Y = colision.containedPolys2[numero].verts.Y;
                            }
                            arboles.Add(new Edificios(posicion, 1));
                        }
                    }
                }
                // 800 is the size of the full band that calculararboles lays out: 100 points with
                // eight trees each.
                if (borrar >= 800)
                {
                    borrar -= 800;
                }
                if (borrar < 0)
                {
                    borrar += 800;
                }
            }
        }
        /// <summary>
        /// Lays out the initial band. It covers the 100 track points from 50 before to 49 after car
        /// 0's nearest point, each wrapped once into the list. A point gets eight trees if it lies
        /// in the same area recalculararboles tests, placed with the same outward steps at the
        /// lower edge's height.
        /// </summary>
        private void calculararboles()
        {
            
            // Example with 800 points: a nearest point of 10 starts at -40, which wraps to 760.
            for (int i = Coche[0].puntocercano - 50; i < Coche[0].puntocercano + 50; i++)
            {
                int numero = i;
                if (numero < 0)
                {
                    numero += colision.containedPolys.Count;
                }
                if (numero >= colision.containedPolys.Count)
                {
                    numero -= colision.containedPolys.Count;
                }
                if(colision.containedPolys2[numero].verts.Z > 540000 && colision.containedPolys2[numero].verts.X > -540000 && colision.containedPolys2[numero].verts.X < 540000)
                {
                    Vector3 diferencia = colision.containedPolys2[numero].verts - colision.containedPolys[numero].verts;
                    diferencia *= 0.3f;
                    for (int j = 1; j < 5; j++)
                    {
                        Vector3 posicion = colision.containedPolys[numero].verts - (diferencia * j);
                        if (colision.containedPolys[numero].verts.Y < colision.containedPolys2[numero].verts.Y)
                        {
                            posicion.Y = colision.containedPolys[numero].verts.Y;

                        }
                        else
                        {
                            posicion.Y = colision.containedPolys2[numero].verts.Y;
                        }
                        arboles.Add(new Edificios(posicion, 1));
                        posicion = colision.containedPolys2[numero].verts + (diferencia * j);
                        if (colision.containedPolys[numero].verts.Y < colision.containedPolys2[numero].verts.Y)
                        {
                            posicion.Y = colision.containedPolys[numero].verts.Y;

                        }
                        else
                        {
                            posicion.Y = colision.containedPolys2[numero].verts.Y;
                        }
                        arboles.Add(new Edificios(posicion, 1));
                    }
                }
            }
            // With direccion set, removal starts at the last block (792 to 799); otherwise borrar
            // keeps its default of 0 and removal starts at the first block.
            if(colision.direccion)
            {
                borrar = 792;
            }

        }
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Elapsed game time.</param>
        protected override void Draw(GameTime gameTime)
        {
            // If we are doing edge detection, first off we need to render the
            // normals and depth of our cars into a special rendertarget.
            if (Settings.EnableEdgeDetect)
            {
                // Only the cars are written to the normal-depth target, so edge detection outlines
                // the cars and nothing else.
                GraphicsDevice.SetRenderTarget(0, normalDepthRenderTarget);

                GraphicsDevice.Clear(Color.Black);

                for (int i = 0; i < Coche.Length; i++)
                {
                    Coche[i].dibujar(camera.vista, camera.proyeccion, graphics.GraphicsDevice, "NormalDepth");
                }
            }

            // By default we want to render directly to the back buffer, so any objects
            // that do not use the edge detection effect will show up normally. If the
            // edge detection effect is active, we change this default later by explicitly
            // switching to the scene render target before drawing our scene.
            if (Settings.EnableEdgeDetect || Settings.EnableSketch)
                GraphicsDevice.SetRenderTarget(0, sceneRenderTarget);
            else
                GraphicsDevice.SetRenderTarget(0, null);

            GraphicsDevice.Clear(Color.Gray);
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
            graphics.GraphicsDevice.RenderState.AlphaTestEnable = true;
            // The sky is drawn without lighting and the terrain with default per-pixel lighting.
            dibujarnormal(camera.vista, camera.proyeccion, cielo, false);
            dibujarnormal(camera.vista, camera.proyeccion, terreno, true);

            // Draw the model, using whichever effect technique is currently selected.
            DrawModel(circuito, Matrix.Identity, camera.vista, camera.proyeccion, "Lambert");
            // DrawModel turns alpha blending and testing off, so they are switched back on for the
            // scenery.
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
            graphics.GraphicsDevice.RenderState.AlphaTestEnable = true;
            
            // Each slot copies its instances' transforms into the shared buffer, resized to that
            // slot's count, before one instanced draw.
            for (int i = 0; i < instancedModel.Length; i++)
            {
                Array.Resize(ref instanceTransforms, instances[i].Count);
                for (int j = 0; j < instances[i].Count; j++)
                {
                    instanceTransforms[j] = instances[i][j].Transform;

                }
                instancedModel[i].DrawInstances(instanceTransforms, camera.vista, camera.proyeccion);
            }
            for (int i = 0; i < Coche.Length; i++)
            {
                Coche[i].dibujar(camera.vista, camera.proyeccion, graphics.GraphicsDevice,"Toon");
            }

            Interfaz.dibujarnormal(camera.vista, camera.proyeccion);
            graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
            graphics.GraphicsDevice.RenderState.AlphaTestEnable = true;
            graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;

            for (int i = 0; i < projectileTrailParticles.Length; i++)
            {
                projectileTrailParticles[i].SetCamera(camera.vista, camera.proyeccion);
                projectileTrailParticles[i].dibujar();
            }

            graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
                // Trees are drawn with alpha test but no blending, so cut-out texels are discarded
                // and the trees need no back-to-front sorting.
                graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
                graphics.GraphicsDevice.RenderState.AlphaTestEnable = true;
                Array.Resize(ref instanceTransforms, arboles.Count);
                for (int j = 0; j < arboles.Count; j++)
                {
                    instanceTransforms[j] = arboles[j].Transform;

                }
                instancedModelarbol.DrawInstances(instanceTransforms, camera.vista, camera.proyeccion);
            graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
            graphics.GraphicsDevice.RenderState.AlphaTestEnable = true;
            graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;

            for (int i = 0; i < Coche.Length; i++)
            {
                Coche[i].dibujarnormal(camera.vista, camera.proyeccion);
            }


            // If we are using any image effects, this is where we apply them. The
            // scene will currently have been rendered into our sceneRenderTarget,
            // so all we have to do here is to pass that texture through the
            // postprocess pipeline, which will ultimately copy the final results
            // into the main backbuffer.
            if (Settings.EnableEdgeDetect || Settings.EnableSketch)
            {
                // Switching back to the back buffer before ApplyPostprocess lets the scene target
                // be read as a texture.
                GraphicsDevice.SetRenderTarget(0, null);

                ApplyPostprocess();
            }
            graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
            // Collision boxes and the text below are drawn after post-processing, so the filter
            // does not touch them.
            colision.dibujarcajas(camera.vista, camera.proyeccion, Coche[0].posicioncoche, GraphicsDevice);

            spriteBatch.Begin();
            // Debug readouts: car 0's position, car 1's nearest point, the tree count, car 0's
            // blend value and car 0's speed.
            spriteBatch.DrawString(fuente, Convert.ToString(Coche[0].posicioncoche), new Vector2(100, 100), Color.White);
            spriteBatch.DrawString(fuente, Convert.ToString(Coche[1].puntocercano), new Vector2(100, 150), Color.White);
            spriteBatch.DrawString(fuente, Convert.ToString(arboles.Count), new Vector2(100, 200), Color.White);
            spriteBatch.DrawString(fuente, Convert.ToString(Coche[0].blend), new Vector2(100, 250), Color.White);
            spriteBatch.DrawString(fuente, Convert.ToString(Coche[0].inercia.Length()), new Vector2(100, 300), Color.White);

            spriteBatch.DrawString(fuente, Convert.ToString(frameRate), new Vector2(100, 650), Color.Black);
            spriteBatch.DrawString(fuente, Convert.ToString(frameRate), new Vector2(100, 650), Color.White);
            // Countdown in whole seconds with hours ignored: 1 minute 5 seconds shows as 65.
            spriteBatch.DrawString(fuente, Convert.ToString(Interfaz.cuentaatras.Seconds + Interfaz.cuentaatras.Minutes * 60), new Vector2(640, 20), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);

            spriteBatch.End();
            // Counts this frame for the once-a-second frame rate in Update.
            frameCounter += 1;
            // base.Draw draws the bloom and particle components after the scene.
            base.Draw(gameTime);
        }


        /// <summary>
        /// Draws a model whose effects expose World, View and Projection parameters and the named
        /// technique; the track meets this after ChangeEffectUsedByModel. It leaves alpha blending
        /// and testing off and depth testing on for whatever draws next. Each mesh's world matrix
        /// is its bone's absolute transform followed by world.
        /// </summary>
        void DrawModel(Model modelo, Matrix world, Matrix view, Matrix projection, string effectTechniqueName)
        {
            RenderState renderState = graphics.GraphicsDevice.RenderState;
            renderState.AlphaBlendEnable = false;
            renderState.AlphaTestEnable = false;

            renderState.DepthBufferEnable = true;

            // Look up the bone transform matrices.
            Matrix[] transforms = new Matrix[modelo.Bones.Count];
            modelo.CopyAbsoluteBoneTransformsTo(transforms);

            // Draw the model.
            foreach (ModelMesh mesh in modelo.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    effect.CurrentTechnique = effect.Techniques[effectTechniqueName];

                    Matrix localWorld = transforms[mesh.ParentBone.Index] * world;

                    effect.Parameters["World"].SetValue(localWorld);
                    effect.Parameters["View"].SetValue(view);
                    effect.Parameters["Projection"].SetValue(projection);
                  
                }
                mesh.Draw();
            }
        }


        /// <summary>
        /// Sets the postprocessing effect parameters (for either bloom or toon
        /// rendering), then draws a fullscreen quad to apply the postprocess.
        /// </summary>
        void ApplyPostprocess()
        {
            // If the user has selected one of the toon style effects, we need to populate
            // the parameters that control the postprocessing shader.
            EffectParameterCollection parameters = postprocessEffect.Parameters;
            // Sketch parameters are set only when sketching is on.
            if (Settings.EnableSketch)
                {
                parameters["SketchThreshold"].SetValue(Settings.SketchThreshold);
                parameters["SketchBrightness"].SetValue(Settings.SketchBrightness);


                // The bigger the random jitter amounts are, the more wobble there
                // will be in our sketch line strokes. Normally this (subtle) level
                // of wobble will add a nice hand drawn style, but if you turn it up
                // too far it just ends up distracting from the underlying image.
                parameters["SketchJitter"].SetValue(sketchJitter);

                parameters["SketchTexture"].SetValue(sketchTexture);
                }



            // Edge detect with sketch gives EdgeDetectColorSketch or EdgeDetectMonoSketch, chosen
            // by SketchInColor. Edge detect alone gives EdgeDetect, and sketch alone gives
            // ColorSketch or MonoSketch. Draw calls this only when at least one of the two is on.
            string techniqueName;

            // Is edge detection enabled?
            if (Settings.EnableEdgeDetect)
                {
                // Update shader parameters with the user selected edge detect
                // settings.
                Vector2 screenResolution = new Vector2(sceneRenderTarget.Width,
                                                       sceneRenderTarget.Height);

                // The normal-depth texture is read here, after Draw has switched away from that
                // target.
                Texture2D normalDepthTexture = normalDepthRenderTarget.GetTexture();

                parameters["EdgeWidth"].SetValue(Settings.EdgeWidth);
                parameters["EdgeIntensity"].SetValue(Settings.EdgeIntensity);

                parameters["ScreenResolution"].SetValue(screenResolution);
                parameters["NormalDepthTexture"].SetValue(normalDepthTexture);

                // Is sketch mode enabled? If not, we skip the color rendering pass.
                if (Settings.EnableSketch)
                    {
                    if (Settings.SketchInColor)
                        techniqueName = "EdgeDetectColorSketch";
                    else
                        techniqueName = "EdgeDetectMonoSketch";
                    }
                else
                    {
                    techniqueName = "EdgeDetect";
                    }
                }
            else
                {
                // Edge detection is off. Pick a technique based on whether
                // or not the sketch is drawn in color.
                if (Settings.SketchInColor)
                    techniqueName = "ColorSketch";
                else
                    techniqueName = "MonoSketch";
                }

            // Activate the appropriate effect technique.
            postprocessEffect.CurrentTechnique = postprocessEffect.Techniques[techniqueName];

            // Draw a fullscreen sprite to apply the postprocessing effect.
            spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);

            // The sprite batch is begun in immediate mode before the effect pass starts, so the
            // pass's shader applies to the one sprite that copies the scene texture onto the back
            // buffer.
            postprocessEffect.Begin();
            postprocessEffect.CurrentTechnique.Passes[0].Begin();

            spriteBatch.Draw(sceneRenderTarget.GetTexture(), Vector2.Zero, Color.White);

            spriteBatch.End();

            postprocessEffect.CurrentTechnique.Passes[0].End();
            postprocessEffect.End();
        }
        /// <summary>
        /// Draws a BasicEffect model at its bone transforms with the given view and projection.
        /// With luz false, the lighting settings are left as they are rather than switched off.
        /// </summary>
        public void dibujarnormal(Matrix vista, Matrix proyeccion, Model modelo, bool luz)
        {
            Matrix[] transforms = new Matrix[modelo.Bones.Count];
            modelo.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in modelo.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = transforms[mesh.ParentBone.Index];
                    effect.View = vista;
                    effect.Projection = proyeccion;
                    if (luz)
                    {
                        effect.EnableDefaultLighting();
                        effect.PreferPerPixelLighting = true;
                    }
                }
                mesh.Draw();
            }
        }
        /// <summary>
        /// Moves rival cars that have fallen far from car 0 to the point 50 further along from it
        /// (+50 when direccion is set, -50 otherwise). A car stays put if its nearest point is
        /// within 49 of car 0's. It also stays put if its own nearest point is below 50 or above
        /// Count - 50, near the ends of the list where the raw index difference does not reflect
        /// the wrap.
        /// </summary>
        public void recolocar()
        {
            for (int i = 1; i < Coche.Length; i++)
            {
                bool colocar = true;
                if(Coche[i].puntocercano - Coche[0].puntocercano > -50 && Coche[i].puntocercano - Coche[0].puntocercano < 50)
                {
                    colocar = false;
                }
                if (Coche[i].puntocercano < 50)
                {
                    colocar = false;
                }
                else if(Coche[i].puntocercano > colision.containedPolys.Count - 50)
                {
                    colocar = false;
                }
                if (colocar)
                {
                    // Every relocated car lands on the same midpoint with zero inertia. Example
                    // with 800 points and direccion set: car 0 at 780 sends them to index 30.
                    Coche[i].inercia = Vector3.Zero;
                    if(colision.direccion)
                    {
                        if (Coche[0].puntocercano + 50 < colision.containedPolys.Count)
                        {
                            Coche[i].posicioncoche = (colision.containedPolys[Coche[0].puntocercano + 50].verts + colision.containedPolys2[Coche[0].puntocercano + 50].verts) / 2;
                            Coche[i].inercia = Vector3.Zero;
                        }
                        else
                        {
                            Coche[i].posicioncoche = (colision.containedPolys[Coche[0].puntocercano + 50 - colision.containedPolys.Count].verts + colision.containedPolys2[Coche[0].puntocercano + 50 - colision.containedPolys.Count].verts) / 2;
                            Coche[i].inercia = Vector3.Zero;
                        }
                    }
                    else 
                    {
                        if (Coche[0].puntocercano - 50 >= 0)
                        {
                            Coche[i].posicioncoche = (colision.containedPolys[Coche[0].puntocercano - 50].verts + colision.containedPolys2[Coche[0].puntocercano - 50].verts) / 2;
                            Coche[i].inercia = Vector3.Zero;
                        }
                        else
                        {
                            Coche[i].posicioncoche = (colision.containedPolys[Coche[0].puntocercano - 50 + colision.containedPolys.Count].verts + colision.containedPolys2[Coche[0].puntocercano - 50 + colision.containedPolys.Count].verts) / 2;
                            Coche[i].inercia = Vector3.Zero;
                        }
                    }
                }
                
               
            }
        }
    }
    }
