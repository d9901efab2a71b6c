/*
 * Draws the menu backdrop in two layers: first a full-screen picture faded by the screen
 * transition, then, while the shared menu state estadomenu is 0, a 3D scene of nine ground pieces,
 * a 20 by 20 grid of instanced buildings and the fourteen track models. LoadContent must run
 * first, because it fills every model, texture and instance list that Update and Draw read. Update
 * moves a camera that orbits the origin, or climbs overhead once ScreenManager.elegido holds a
 * track index instead of 100, and stores the result in vista and proyeccion for Draw. Draw and its
 * two helpers pick each track's texture from the saved progress in ScreenManager.Datos.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using System.Linq;
using System.Collections.Generic;
#endregion

namespace NetworkStateManagement
{
    /// <summary>
    /// The background screen sits behind all the other menu screens.
    /// It draws a background image that remains fixed in place regardless
    /// of whatever transitions the screens on top of it may be doing.
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        #region Fields

        ContentManager content;
        Texture2D backgroundTexture;

        /// <summary>
        /// Indexed by track number 0 to 13; when ScreenManager.elegido is not 100 it picks one of
        /// these entries, so it must stay below 14.
        /// </summary>
        Model[] circuitos = new Model[14];
        Model[] cuadrados = new Model[9];
        /// <summary>
        /// Track tints: color3 marks a locked track, color2 an unlocked one and color4 a finished
        /// one (see dibujarnormal for the extra time check); color is the plain white used for the
        /// ground pieces.
        /// </summary>
        Texture2D color;
        Texture2D color2;
        Texture2D color3;
        Texture2D color4;

        /// <summary>
        /// Written by Update and read by Draw; they hold default all-zero matrices until the first
        /// Update in menu state 0.
        /// </summary>
        Matrix vista;
        Matrix proyeccion;

        Vector3[] colores = new Vector3[14];

        /// <summary>
        /// Orbit angle in radians around the vertical axis; LoadContent overwrites this start
        /// value.
        /// </summary>
        float rotacion = 1;
        /// <summary>
        /// The camera's X and Z both equal radio before rotation, so its horizontal distance from
        /// the origin is radio times the square root of two, about 84853 for 60000.
        /// </summary>
        float altura = 20000;
        float radio = 60000;
        /// <summary>
        /// Direction flags for the height and radius oscillations in Update; true means growing.
        /// </summary>
        bool creciendo1 = true;
        bool creciendo2 = true;

        /// <summary>
        /// Arrays of length one, so the loops in LoadContent cover a single building type, and
        /// index 0 is the only one used.
        /// </summary>
        List<InstancedModelSample.Edificios>[] instances = new List<InstancedModelSample.Edificios>[1];
        Matrix[] instanceTransforms = new Matrix[1];
        InstancedModelSample.InstancedModel[] instancedModel = new InstancedModelSample.InstancedModel[1];
        Matrix vista2 = Matrix.CreateLookAt(new Vector3(0, 0, 0),
                                           Vector3.Zero, Vector3.Up);
        Vector3 camcoche = new Vector3(0,10,0);
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public BackgroundScreen()
        {
            // These durations set how fast TransitionAlpha ramps, and that value fades the
            // background picture in Draw.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Loads graphics content for this screen. The background texture is quite
        /// big, so we use our own local ContentManager to load it. This allows us
        /// to unload before going from the menus into the game itself, wheras if we
        /// used the shared ContentManager provided by the Game class, the content
        /// would remain loaded forever.
        /// </summary>
        public override void LoadContent()
        {
            // Reused if LoadContent runs again, so one manager owns every asset this screen loads.
            if (content == null)
              content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Each building list must exist before the grid below fills it.
            for (int i = 0; i < instancedModel.Length; i++)
            {
                instances[i] = new List<InstancedModelSample.Edificios>();
            }


            // Fixed seed: every run yields the same track colours and the same starting orbit
            // angle.
            Random random = new Random(3);
            backgroundTexture = content.Load<Texture2D>("2");
            color = content.Load<Texture2D>("blanco");
            color2 = content.Load<Texture2D>("azul");
            color3 = content.Load<Texture2D>("rojo");
            color4 = content.Load<Texture2D>("azul");
            instancedModel[0] = content.Load<InstancedModelSample.InstancedModel>("edificios//blanco");

            // Maps each slot to its asset number, so slot i loads circuitofut i; changing an entry
            // changes which model a track index shows.
            int[] numerocircuito = new int[14]{0,1,2,3,4,5,6,7,8,9,10,11,12,13};
            // Lays out 400 buildings 53500 apart in X and 53800 apart in Z. X runs from 520000
            // down to -496500 and Z from 520000 down to -502200, which the 0.1 scale in Draw turns
            // into about 52000 to -49650 and 52000 to -50220.
            for (int i = 0; i < 20; i++)
            {
                for (int j = 0; j < 20; j++)
                {
                instances[0].Add(new InstancedModelSample.Edificios(new Vector3(520000 - i * 53500, 0, 520000 - j * 53800), 0, 0, 0));
                }
            }

            instancedModel[0].Initialize(ScreenManager.GraphicsDevice);


     

            // Asset names are numbered from 1, so slot i loads cuadrado i+1.
            for (int i = 0; i < cuadrados.Length; i++)
            {
                cuadrados[i] = content.Load<Model>("cuadrados//cuadrado" + Convert.ToString(i + 1));
            }
            for (int i = 0; i < circuitos.Length; i++)
            {
                circuitos[i] = content.Load<Model>("circuito//circuitofut" + Convert.ToString(numerocircuito[i]));
                // Each channel is a whole number 0 to 99 divided by 100, giving 0.00 to 0.99; for
                // example 37 becomes 0.37.
                float col1 = random.Next(0,100);
                float col2 = random.Next(0, 100);
                float col3 = random.Next(0, 100);
                col1 = col1 / 100;
                col2 = col2 / 100;
                col3 = col3 / 100;
                colores[i] = new Vector3(col1, col2, col3);
            }

            // Whole-number start angle from 0 to 99 radians. The wrap in Update subtracts only one
            // full turn per update, so a start of 50 takes about seven updates to fall within two
            // pi, while the view angle stays the same.
            rotacion = random.Next(0, 100);
          
        }


        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases every asset loaded through this screen's own manager, including the tracks,
            // the ground pieces and the buildings.
            content.Unload();
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the background screen. Unlike most screens, this should not
        /// transition off even if it has been covered by another screen: it is
        /// supposed to be covered, after all! This overload forces the
        /// coveredByOtherScreen parameter to false in order to stop the base
        /// Update method wanting to transition off.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Menu state 0 drives the camera and state 1 only advances camcoche; any other value
            // leaves the camera unchanged.
            if (this.ScreenManager.estadomenu == 0)
            {
                // 100 means no track is chosen; any other value is a track index, and it switches
                // the camera to the overhead approach.
                if (this.ScreenManager.elegido == 100)
                {
                    // At 0.001 radians per update a full circle takes about 6283 updates, roughly
                    // 105 seconds at 60 updates per second.
                    rotacion -= 0.001f;
                    // Keeps the angle in the range from just above zero up to two pi, which also
                    // brings back the negative angle left by the overhead approach.
                    if (rotacion <= 0) rotacion += MathHelper.TwoPi;
                    if (rotacion > MathHelper.TwoPi) rotacion -= MathHelper.TwoPi;
                    // Any height above 16020, such as the start value of 20000 or the height left
                    // by the overhead view, drops by 4000 per update. Otherwise it moves by 10:
                    // from 20000 it falls to 16000, climbs to 16010, then turns downward until it
                    // reaches 1990.
                    if (creciendo1)
                    {
                        if (altura > 16020)
                        {
                            altura -= 4000;
                        }
                        else
                        {
                            altura += 10;
                        }
                    }
                    else
                    {
                        if (altura > 16020)
                        {
                            altura -= 4000;
                        }
                        else
                        {
                            altura -= 10;
                        }
                    }

                    // Any radius below 55000, such as the 1000 left by the overhead view, grows by
                    // 4000 per update. Otherwise it moves by 30 per update, between about 56990
                    // and 120030.
                    if (creciendo2)
                    {
                        if (radio < 55000)
                        {
                            radio += 4000;
                        }
                        else
                        {
                            radio += 30;
                        }
                    }
                    else
                    {
                        if (radio < 55000)
                        {
                            radio += 4000;
                        }
                        else
                        {
                            radio -= 30;
                        }
                    }
                    // The flags flip after the step, so each limit is overshot by one step before
                    // the direction reverses.
                    if (altura > 16000)
                    {
                        creciendo1 = false;
                    }
                    else if (altura < 2000)
                    {
                        creciendo1 = true;
                    }
                    if (radio > 120000)
                    {
                        creciendo2 = false;
                    }
                    else if (radio < 57000)
                    {
                        creciendo2 = true;
                    }


                    // Starts on the diagonal between the X and Z axes at height altura, then turns
                    // about the vertical axis by rotacion, so the camera circles the origin while
                    // always looking at it.
                    Vector3 cameraPosition = new Vector3(radio, altura, radio);
                    cameraPosition = Vector3.Transform(cameraPosition, Matrix.CreateFromAxisAngle(Vector3.Up, rotacion));
                    vista = Matrix.CreateLookAt(cameraPosition,
                                                          Vector3.Zero, Vector3.Up);
                    // 1.7777778 is 16 by 9, and the far plane of 4000000 lies far beyond the
                    // scaled city and the highest overhead height.
                    proyeccion = Matrix.CreatePerspectiveFieldOfView(
                                    MathHelper.PiOver4,
                                    1.7777778f,
                                    1, 4000000);
                }
                else
                {
                    // The height climbs 4000 per update until it is at least 450000 (from 16000
                    // that takes 109 updates and ends at 452000), and the radius shrinks 1000 per
                    // update down to 1000, so the camera ends almost straight above the origin.
                    if (altura < 450000)
                    {
                        altura += 4000;
                    }
                    if (radio > 1000)
                    {
                        radio -= 1000;
                    }
                    // Eases rotacion toward the fixed angle by one twentieth of the remaining gap
                    // per update. From 3 the gap is about 8.5, so the first step removes about
                    // 0.42, and each later step is smaller as the gap shrinks.
                    if (rotacion != -5.4977875f)
                    {
                        float c = rotacion + 5.4977875f;
                        c = c / 20;
                        rotacion -= c;
                    }
                    Vector3 cameraPosition = new Vector3(radio, altura, radio);
                    cameraPosition = Vector3.Transform(cameraPosition, Matrix.CreateFromAxisAngle(Vector3.Up, rotacion));
                    vista = Matrix.CreateLookAt(cameraPosition,
                                                          Vector3.Zero, Vector3.Up);
                    proyeccion = Matrix.CreatePerspectiveFieldOfView(
                                    MathHelper.PiOver4,
                                    1.7777778f,
                                    1, 4000000);
                }
            }
            else if (this.ScreenManager.estadomenu == 1)
            {
                camcoche.X = camcoche.X + 10;
                camcoche.Y = camcoche.Y + 10;
            }
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Draws the background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0,
                                                 viewport.Width, viewport.Height);

            // TransitionAlpha is used as a grey level, not as transparency, so the opaque picture
            // fades to black during transitions.
            byte fade = TransitionAlpha;

            // SpriteBlendMode.None draws the picture opaquely, replacing whatever is already in
            // the back buffer.
            spriteBatch.Begin(SpriteBlendMode.None);

            spriteBatch.Draw(backgroundTexture, fullscreen,
                             new Color(fade, fade, fade));

            spriteBatch.End();

            if (this.ScreenManager.estadomenu == 0)
            {
                // SpriteBatch turns off the depth buffer and changes blend states, so these must
                // be set again, or the 3D models would overlap in draw order.
                ScreenManager.GraphicsDevice.RenderState.DepthBufferEnable = true;
                ScreenManager.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
                ScreenManager.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                ScreenManager.GraphicsDevice.RenderState.AlphaTestEnable = true;


                // The ground pieces use mode 1 of dibujarnormal (white texture with default
                // lighting), so the track number 0 passed here has no effect.
                for (int i = 0; i < cuadrados.Length; i++)
                {
                    dibujarnormal(vista, proyeccion, cuadrados[i], 1, 0);
                }

                // Keeps the matrix array as long as the building list. Each matrix is the
                // instance's own transform followed by the 0.1 scale, so positions shrink as well.
                Array.Resize(ref instanceTransforms, instances[0].Count);
                // Draw the instanced models.
                for (int x = 0; x < instances[0].Count; x++)
                {
                    instanceTransforms[x] = instances[0][x].Transform * Matrix.CreateScale(0.1f);
                }
                instancedModel[0].DrawInstances(instanceTransforms, vista, proyeccion);

                if (this.ScreenManager.elegido == 100)
                {
                    // DepthBias is set in both branches because render state carries over from one
                    // frame to the next.
                    ScreenManager.GraphicsDevice.RenderState.DepthBias = 0;
                    for (int i = 0; i < circuitos.Length; i++)
                    {
                        dibujarnormal(vista, proyeccion, circuitos[i], 0, i);
                    }
                }
                else
                {
                    ScreenManager.GraphicsDevice.RenderState.DepthBias = 1;
                    // Only the chosen track is drawn, tiled by the 3-by-3 drawer and tinted by the
                    // same rules as the full set.
                    dibujarnormalancho(vista, proyeccion, circuitos[this.ScreenManager.elegido], 0, this.ScreenManager.elegido);
                }
            }
        }
        #endregion
        /// <summary>
        /// Draws one model with every mesh scaled by 0.1. When i is 0 it picks the track texture
        /// from saved progress for track numcircuito; when i is 1 it gives the plain white look;
        /// other values leave the effects as they were last set.
        /// </summary>
        public void dibujarnormal(Matrix vista, Matrix proyeccion, Model modelo, int i, int numcircuito)
        {
            // Absolute bone transforms place each mesh relative to the model root, and the 0.1
            // scale is applied after them.
            Matrix[] transforms = new Matrix[modelo.Bones.Count];
            modelo.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in modelo.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(0.1f);
                    effect.View = vista;
                    effect.Projection = proyeccion;
                    effect.PreferPerPixelLighting = true;
                    if (i == 0)
                    {
                        effect.TextureEnabled = true;
                        // Texture order: a locked track gets color3, and an unlocked but
                        // unfinished one gets color2. A finished track gets color4 when colormenu
                        // is 0; otherwise it gets color4 only if one of the four recorded times
                        // for the current direction is positive, else color2.
                        if (!this.ScreenManager.Datos.circlibre[numcircuito])
                        {
                            effect.Texture = color3;
                        }
                        else if (this.ScreenManager.Datos.circuitosterminados[numcircuito])
                        {
                            if (this.ScreenManager.colormenu == 0)
                            {
                                effect.Texture = color4;
                            }
                            else
                            {
                                // When direccion is false the Nor times are read, and when it is
                                // true the Inv times; a time of 0 or less counts as no record.
                                if (!this.ScreenManager.direccion)
                                {
                                    if (this.ScreenManager.Datos.tiempocircuitoNor1[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoNor2[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoNor3[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoNor4[numcircuito] > 0)
                                    {
                                        effect.Texture = color4;
                                    }
                                    else
                                    {
                                        effect.Texture = color2;
                                    }
                                }
                                else
                                {
                                    if (this.ScreenManager.Datos.tiempocircuitoInv1[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoInv2[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoInv3[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoInv4[numcircuito] > 0)
                                    {
                                        effect.Texture = color4;
                                    }
                                    else
                                    {
                                        effect.Texture = color2;
                                    }
                                }
                            }
                        }
                        else
                        {
                                effect.Texture = color2;
                        }
                    }
                    else if(i==1)
                    {
                        // Effects keep their settings, so lighting enabled here stays on for these
                        // meshes in later frames.
                        effect.EnableDefaultLighting();
                        effect.TextureEnabled = true;

                        effect.Texture = color;
                        effect.DiffuseColor = new Vector3(1,1,1);
                    }
                }
                mesh.Draw();
            }

        }
        /// <summary>
        /// Draws the same model nine times on a 3-by-3 grid, using the texture rules of
        /// dibujarnormal plus zero specular power. The offset -400 + 400 * r gives -800, -400 and 0
        /// for r = -1, 0 and 1, and f does the same along Z, so the grid extends toward negative X
        /// and Z from the model's own position.
        /// </summary>
        public void dibujarnormalancho(Matrix vista, Matrix proyeccion, Model modelo, int i, int numcircuito)
        {
            for (int r = -1; r < 2; r++)
            {
                for (int f = -1; f < 2; f++)
                {
                    Matrix[] transforms = new Matrix[modelo.Bones.Count];
                    modelo.CopyAbsoluteBoneTransformsTo(transforms);
                    foreach (ModelMesh mesh in modelo.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            // The translation comes after the 0.1 scale, so the offsets are in
                            // world units and are not shrunk.
                            effect.World = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(0.1f)*Matrix.CreateTranslation(new Vector3(-400 + 400 * r, 0, -400 + 400 * f));
                            effect.View = vista;
                            effect.Projection = proyeccion;
                            effect.PreferPerPixelLighting = true;
                            if (i == 0)
                            {
                                effect.TextureEnabled = true;
                                effect.SpecularPower = 0;
                                if (!this.ScreenManager.Datos.circlibre[numcircuito])
                                {
                                    effect.Texture = color3;
                                }
                                else if (this.ScreenManager.Datos.circuitosterminados[numcircuito])
                                {
                                    if (this.ScreenManager.colormenu == 0)
                                    {
                                        effect.Texture = color4;
                                    }
                                    else
                                    {
                                        if (!this.ScreenManager.direccion)
                                        {
                                            if (this.ScreenManager.Datos.tiempocircuitoNor1[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoNor2[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoNor3[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoNor4[numcircuito] > 0)
                                            {
                                                effect.Texture = color4;
                                            }
                                            else
                                            {
                                                effect.Texture = color2;
                                            }
                                        }
                                        else
                                        {
                                            if (this.ScreenManager.Datos.tiempocircuitoInv1[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoInv2[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoInv3[numcircuito] > 0 || this.ScreenManager.Datos.tiempocircuitoInv4[numcircuito] > 0)
                                            {
                                                effect.Texture = color4;
                                            }
                                            else
                                            {
                                                effect.Texture = color2;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    effect.Texture = color2;
                                }
                            }
                            else if (i == 1)
                            {
                                // Unlike dibujarnormal, mode 1 here does not turn on default
                                // lighting.
                                effect.TextureEnabled = true;

                                effect.Texture = color;
                                effect.DiffuseColor = new Vector3(1, 1, 1);
                            }
                        }
                        mesh.Draw();
                    }
                }
            }
        }
    }
}
