/*
 * Runs a three-stage selection screen driven by the integer estado: stage 0 scrolls a wheel of
 * fourteen track labels, stage 1 toggles the driving direction while listing saved best times, and
 * stage 2 spins a four-car carousel and launches the race. Update reads the pad once per frame and
 * compares it with the previous frame's state, so every action fires on the press edge only. Each
 * stage writes its choices into ScreenManager fields (elegido, direccion, nivel, tiempo,
 * distancia, coche, estadomenu, colormenu) rather than returning them. Draw switches on the same
 * estado: stages 0 and 1 are plain SpriteBatch text, while stage 2 renders the cars into
 * off-screen targets and composites them through a cartoon post-process. LoadContent must run
 * before either, because it loads the models, swaps their effects and creates the render targets.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using InstancedModelSample;
using NonPhotoRealistic;


namespace NetworkStateManagement
{
    /// <summary>
    /// A GameScreen whose behaviour hangs entirely off estado (0 track, 1 direction, 2 car); B
    /// steps back one stage, and only the B in stage 0 leaves the screen.
    /// </summary>
    class nivel : GameScreen
    {
        /// <summary>
        /// Full-screen image drawn only in stage 2, stretched to 1280 by 720 behind the cars inside
        /// the scene render target.
        /// </summary>
        Texture2D backgroundTexture;
        
        /// <summary>
        /// Highlight box drawn behind the current entry: fixed under the track wheel at (80, 340),
        /// moved between the two direction entries in stage 1, and scaled to 250 by 100 behind the
        /// difficulty label in stage 2.
        /// </summary>
        Texture2D recuadro;
        /// <summary>
        /// Index of the highlighted track, kept in 0..13 by wrap-around in Update. It also indexes
        /// circlibre, circuitosterminados and every best-time array, so each of those must hold at
        /// least numero.Length entries.
        /// </summary>
        int elegido=0;
        /// <summary>
        /// Maps a wheel slot to a track number. LoadContent fills it so numero[i] == i, which makes
        /// the shown label numero[i] + 1 and the nivel handed over in stage 1 equal to the slot.
        /// Its length of 14 sets the wheel size, the wrap points and the angle step in Draw.
        /// </summary>
        int[] numero = new int[14];
      
       

       

        /// <summary>
        /// Created lazily in LoadContent, so a repeated call reuses the same manager instead of
        /// making a second one.
        /// </summary>
        ContentManager content;

        /// <summary>
        /// Current pad state; a button counts as pressed only when it is down here and up in
        /// oldpad.
        /// </summary>
        GamePadState pad;
        /// <summary>
        /// Previous frame's pad state, overwritten at the very end of every Update and reseeded in
        /// LoadContent and in no.
        /// </summary>
        GamePadState oldpad;
        /// <summary>
        /// Current stage: 0 picks the track, 1 the direction, 2 the car. Update and Draw both
        /// branch on it.
        /// </summary>
        int estado = 0;
        /// <summary>
        /// false selects the Normal entry and the Nor best-time arrays; true selects the Inverse
        /// entry and the Inv arrays.
        /// </summary>
        bool direccion = false;

    
        /// <summary>
        /// Car models in carousel slot order; after LoadContent their mesh parts use clones of the
        /// cartoon effect instead of BasicEffect.
        /// </summary>
        Model[] coches = new Model[4];
        Model pedestal;
        /// <summary>
        /// Carousel slot in front of the camera, kept in 0..3. It starts at 1, so stage 2 opens on
        /// the slot labelled Normal.
        /// </summary>
        int cocheelegido = 1;
        Vector3 cam= new Vector3(0, 0, 0);
        /// <summary>
        /// Y rotation in radians of the front car, advanced by 0.01 per Update while stage 2 runs
        /// and never reset, so the spin resumes where it stopped when stage 2 is entered again.
        /// </summary>
        float giro = 0;

        /// <summary>
        /// Set while a message box opened by this screen is up. It only gates the B button, so the
        /// screen cannot be left underneath the box; no clears it.
        /// </summary>
        bool enespera;
       


        /// <summary>
        /// Full-screen effect that ApplyPostprocess runs over the scene texture; its technique is
        /// chosen there from Settings.
        /// </summary>
        Effect postprocessEffect;
        
        /// <summary>
        /// Colour image of background, cars and pedestals in stage 2, later drawn to the back
        /// buffer through postprocessEffect.
        /// </summary>
        RenderTarget2D sceneRenderTarget;
       
        /// <summary>
        /// Output of the NormalDepth technique for the cars only. ApplyPostprocess samples it for
        /// edge detection, so the pedestals, which never go into it, get no outline from it.
        /// </summary>
        RenderTarget2D normalDepthRenderTarget;
        
        /// <summary>
        /// Always returns preset 0, so the technique ApplyPostprocess picks is the same on every
        /// frame.
        /// </summary>
        NonPhotoRealisticSettings Settings
        {
            get
            {
                return NonPhotoRealisticSettings.PresetSettings[0];
            }
        }
        public nivel(  )
        {
            

        }
        /// <summary>
        /// Loads assets, swaps the car effects and sizes the render targets to the back buffer;
        /// stage 2 of Draw depends on all three having happened.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // The order of these loads decides which model sits in which carousel slot and so
            // which label Draw shows under it (slot 0 Hard, 1 Normal, 2 Easy, 3 Pro).
            coches[0] = content.Load<Model>("coche2");
            coches[1] = content.Load<Model>("coche1");
            coches[2] = content.Load<Model>("coche3");
            coches[3] = content.Load<Model>("coche4");
            // The pedestal is not passed through ChangeEffectUsedByModel, so it keeps its
            // BasicEffect, which dibujarpedestal relies on when it casts each effect to BasicEffect.
            pedestal = content.Load<Model>("pedestal");



            backgroundTexture = content.Load<Texture2D>("2");
            recuadro = content.Load<Texture2D>("recuadro");


            // Identity mapping: every wheel slot carries its own index as track number.
            numero[0] = 0;
            numero[1] = 1;
            numero[2] = 2;
            numero[3] = 3;
            numero[4] = 4;
            numero[5] = 5;
            numero[6] = 6;
            numero[7] = 7;
            numero[8] = 8;
            numero[9] = 9;
            numero[10] = 10;
            numero[11] = 11;
            numero[12] = 12;
            numero[13] = 13;
            
            // Seeding oldpad with the pad as it is now stops a button still held from the previous
            // screen from counting as a new press on the first Update. ControllingPlayer must be
            // set before this runs, since .Value on a null PlayerIndex? throws.
            oldpad = GamePad.GetState(ControllingPlayer.Value);



            // Loaded once and cloned per car effect below, so the original is never drawn with
            // itself.
            postprocessEffect = content.Load<Effect>("PostprocessEffect");
            Effect replacementEffect = content.Load<Effect>("CartoonEffect");
            // Only the four cars get the cartoon effect; it supplies the NormalDepth and Lambert
            // techniques that dibujar selects by name.
            for (int i = 0; i < 4; i++)
                ChangeEffectUsedByModel(coches[i], replacementEffect);


            PresentationParameters pp =
                ScreenManager.GraphicsDevice.PresentationParameters;

            // Same width, height, format and multisampling as the back buffer with a single level,
            // so the post-process draw at Vector2.Zero covers the screen pixel for pixel.
            sceneRenderTarget = new RenderTarget2D(
                ScreenManager.GraphicsDevice, pp.BackBufferWidth,
                pp.BackBufferHeight, 1, pp.BackBufferFormat,
                pp.MultiSampleType, pp.MultiSampleQuality);

            // Matched to the scene target, so the ScreenResolution that ApplyPostprocess takes
            // from the scene target is also the size of the normal-depth texture.
            normalDepthRenderTarget = new RenderTarget2D(
                ScreenManager.GraphicsDevice,
                pp.BackBufferWidth, pp.BackBufferHeight,
                1, pp.BackBufferFormat,
                pp.MultiSampleType, pp.MultiSampleQuality);


        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Replaces every BasicEffect on a model with a clone of replacementEffect that carries
        /// over the texture and its enabled flag. Each BasicEffect maps to exactly one clone
        /// through effectMapping, so mesh parts that shared an effect still share one afterwards.
        /// Every effect on the model must still be a BasicEffect or the foreach cast throws, so a
        /// model can pass through here only once.
        /// </summary>
        internal static void ChangeEffectUsedByModel(Model model,
                                            Effect replacementEffect)
        {
            Dictionary<Effect, Effect> effectMapping =
                new Dictionary<Effect, Effect>();

            foreach (ModelMesh mesh in model.Meshes)
            {
                // A mesh lists each of its effects, and several meshes can share one, so the
                // ContainsKey test keeps a shared effect from being cloned twice.
                foreach (BasicEffect meshEffect in mesh.Effects)
                {
                    if (!effectMapping.ContainsKey(meshEffect))
                    {
                        // Each clone has its own parameter block, so setting the texture of one
                        // part does not change the texture of another.
                        Effect clone = replacementEffect.Clone(
                            replacementEffect.GraphicsDevice);

                        // The replacement effect must declare parameters named Texture and
                        // TextureEnabled for these two copies to work.
                        clone.Parameters["Texture"].SetValue(
                            meshEffect.Texture);

                        clone.Parameters["TextureEnabled"].SetValue(
                            meshEffect.TextureEnabled);

                        effectMapping.Add(meshEffect, clone);
                    }
                }

                // Parts are remapped only after all of the mesh's effects have clones, so the
                // dictionary lookup always finds the part's current effect.
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    meshPart.Effect = effectMapping[meshPart.Effect];
            }
        }
        /// <summary>
        /// Runs one step of the stage machine: reads the pad, applies the current stage's
        /// press-edge actions and publishes state to ScreenManager. otherScreenHasFocus and
        /// coveredByOtherScreen are not consulted, so input is read even while a message box is on
        /// top.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Overwritten with the track index at the start of every Update, so a 100 written
            // later in a frame lasts only until the next Update unless the screen has gone by
            // then.
            ScreenManager.elegido = elegido;


            pad = GamePad.GetState(ControllingPlayer.Value);

            // Stage 0: scroll the track wheel and try to open the highlighted track.
            if (estado == 0)
            {
                ScreenManager.estadomenu = 0;
                // Down moves to the next track and wraps from 13 to 0. The wrap tests
                // numero.Length, so resizing numero resizes the wheel.
                if (pad.IsButtonDown(Buttons.DPadDown) && oldpad.IsButtonUp(Buttons.DPadDown))
                {
                    elegido += 1;

                   
                    if (elegido == numero.Length)
                    {
                        elegido = 0;
                    }
                }
                // Up moves to the previous track and wraps from 0 to 13.
                if (pad.IsButtonDown(Buttons.DPadUp) && oldpad.IsButtonUp(Buttons.DPadUp))
                {
                    elegido -= 1;
                    if (elegido == -1)
                    {
                        elegido = numero.Length-1;
                    }
                }
                // The stick acts like a button: it fires once when its deflection first passes 0.2
                // and again only after it has gone back inside that radius. Example: (0, 0.5)
                // after (0, 0.1) moves up one track; holding (0, 0.5) does nothing more, and (0.5,
                // 0) fires but moves nowhere because Y is 0.
                if (Vector2.Distance(pad.ThumbSticks.Left, Vector2.Zero) > .2f &&
                 Vector2.Distance(oldpad.ThumbSticks.Left, Vector2.Zero) <= .2f)
                {
                    if (pad.ThumbSticks.Left.Y > 0f)
                    {
                        elegido -= 1;
                    }
                    else if (pad.ThumbSticks.Left.Y < 0f)
                    {
                        elegido += 1;
                    }



                    // A single step can leave the range by only one, so testing for exactly
                    // numero.Length and -1 is enough to keep elegido in 0..13.
                    if (elegido == numero.Length)
                    {
                        elegido = 0;
                    }
                    if (elegido == -1)
                    {
                        elegido = numero.Length - 1;
                    }
                }
                // A either advances to stage 1 or opens a message box, depending on trial mode and
                // the save data.
                if (pad.IsButtonDown(Buttons.A) && oldpad.IsButtonUp(Buttons.A))
                {
                    // In trial mode the save data is not consulted: slots 0 to 2 open, and any
                    // other slot shows the marketplace box, whose Accepted handler swaps this
                    // screen for upsell.
                    if (Guide.IsTrialMode)
                    {
                        if (elegido < 3)
                        {
                            estado = 1;
                        }
                        else
                        {
                    // enespera holds back B until the box answers. Cancelled resets it through no;
                    // Accepted removes this screen instead.
                    enespera = true;
                    MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(Resources.ConfirmMarketplace);

                    confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
                    confirmQuitMessageBox.Cancelled += no;

                    ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);                    
                        }
                    }
                    else if (ScreenManager.Datos.circlibre[elegido])
                    {
                        // Outside trial mode the unlock flag of the highlighted track in circlibre
                        // decides whether stage 1 begins.
                        estado = 1;
                    }
                    else
                    {
                        // Both outcomes of this box go to no, so it only informs; the selection
                        // stays in stage 0.
                        enespera = true;
                        MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(Resources.locked,false);

                        confirmQuitMessageBox.Accepted += no;
                        confirmQuitMessageBox.Cancelled += no;

                        ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer); 
                    }
                    
                }
                // Ignored while enespera is set. Otherwise it publishes 100, exits this screen and
                // opens MainMenuScreen for Datos.jugadorbase rather than for ControllingPlayer.
                if (pad.IsButtonDown(Buttons.B) && oldpad.IsButtonUp(Buttons.B)&&!enespera ) 
                {
                    ScreenManager.elegido= 100;
                    this.ExitScreen();
                        ScreenManager.AddScreen(new MainMenuScreen(), ScreenManager.Datos.jugadorbase);
                }
                // Tells ScreenManager which stage's colouring to use; stage 1 sets 1 and stage 2
                // sets 2.
                ScreenManager.colormenu = 0;
            }
            else if (estado == 1)
            {
                // Stage 1: choose the driving direction for the highlighted track.
                ScreenManager.estadomenu = 0;
                // With only two entries, down, up and any fresh stick deflection all simply flip
                // direccion, whatever way the stick points.
                if (pad.IsButtonDown(Buttons.DPadDown) && oldpad.IsButtonUp(Buttons.DPadDown))
                {
                        if (direccion)
                        {
                            direccion = false;
                        }
                    else
                        {
                            direccion = true;
                        }
                    
                }
                if (pad.IsButtonDown(Buttons.DPadUp) && oldpad.IsButtonUp(Buttons.DPadUp))
                {
                    if (direccion)
                    {
                        direccion = false;
                    }
                    else
                    {
                        direccion = true;
                    }
                }
                if (Vector2.Distance(pad.ThumbSticks.Left, Vector2.Zero) > .2f &&
                Vector2.Distance(oldpad.ThumbSticks.Left, Vector2.Zero) <= .2f)
                {
                    if (direccion)
                    {
                        direccion = false;
                    }
                    else
                    {
                        direccion = true;
                    }
                }
                // Written every frame, so ScreenManager follows the highlighted direction before A
                // confirms it.
                ScreenManager.direccion = direccion;
                if (pad.IsButtonDown(Buttons.A) && oldpad.IsButtonUp(Buttons.A))
                {
                   

                    // numero[elegido] is the track number handed over as nivel. Each branch below
                    // pairs it with its own tiempo and distancia constants; a track number outside
                    // 0..13 would leave both at their previous values.
                    ScreenManager.nivel = numero[elegido];
                    if (numero[elegido] == 0)
                    {
                        ScreenManager.tiempo = 52;
                        ScreenManager.distancia = 280;
                    }
                    else if (numero[elegido] == 1)
                    {
                        ScreenManager.tiempo = 32;
                        ScreenManager.distancia = 300;
                    }
                    else if (numero[elegido] == 2)
                    {
                        ScreenManager.tiempo = 53;
                        ScreenManager.distancia = 280;
                    }
                    else if (numero[elegido] == 3)
                    {
                        ScreenManager.tiempo = 56;
                        ScreenManager.distancia = 300;
                    }
                    else if (numero[elegido] == 4)
                    {
                        ScreenManager.tiempo = 64;
                        ScreenManager.distancia = 280;
                    }
                    else if (numero[elegido] == 5)
                    {
                        ScreenManager.tiempo = 56;
                        ScreenManager.distancia = 300;
                    }
                    else if (numero[elegido] == 6)
                    {
                        ScreenManager.tiempo = 46;
                        ScreenManager.distancia = 280;
                    }
                    else if (numero[elegido] == 7)
                    {
                        ScreenManager.tiempo = 51;
                        ScreenManager.distancia = 340;
                    }
                    else if (numero[elegido] == 8)
                    {
                        ScreenManager.tiempo = 36;
                        ScreenManager.distancia = 400;
                    }
                    else if (numero[elegido] == 9)
                    {
                        ScreenManager.tiempo = 56;
                        ScreenManager.distancia = 500;
                    }
                    else if (numero[elegido] == 10)
                    {
                        ScreenManager.tiempo = 50;
                        ScreenManager.distancia = 600;
                    }
                    else if (numero[elegido] == 11)
                    {
                        ScreenManager.tiempo = 40;
                        ScreenManager.distancia = 300;
                    }
                    else if (numero[elegido] == 12)
                    {
                        ScreenManager.tiempo = 50;
                        ScreenManager.distancia = 300;
                    }
                    else if (numero[elegido] == 13)
                    {
                        ScreenManager.tiempo = 55;
                        ScreenManager.distancia = 300;
                    }



                    // Written again here so the confirmed direction is the last value published
                    // before the stage changes.
                    ScreenManager.direccion = direccion;
                        ScreenManager.elegido = 100;
                        // Enters the car choice; elegido stays as it was, so stage 1 can be
                        // re-entered on the same track.
                        estado = 2;
                       
                }
                // B goes back to the track wheel with elegido unchanged, so the same track stays
                // highlighted.
                if (pad.IsButtonDown(Buttons.B) && oldpad.IsButtonUp(Buttons.B))
                {
                    estado = 0;
                }
                ScreenManager.colormenu = 1;

            }
            else if (estado == 2)
            {
                // Stage 2: rotate the front car and pick a slot from the carousel.
                ScreenManager.colormenu = 2;
                // The front car turns a further 0.01 radians every Update, so a full turn takes
                // about 629 updates.
                giro = giro + 0.01f;
                ScreenManager.estadomenu = 1;
                // Down and right step to the next slot, up and left to the previous one, wrapping
                // within 0..3.
                if (pad.IsButtonDown(Buttons.DPadDown) && oldpad.IsButtonUp(Buttons.DPadDown))
                {

                    cocheelegido += 1;
                    if (cocheelegido == 4)
                    {
                        cocheelegido = 0;
                    }
                }
                if (pad.IsButtonDown(Buttons.DPadRight) && oldpad.IsButtonUp(Buttons.DPadRight))
                {
                    cocheelegido += 1;
                    if (cocheelegido == 4)
                    {
                        cocheelegido = 0;
                    }
                }
                if (pad.IsButtonDown(Buttons.DPadUp) && oldpad.IsButtonUp(Buttons.DPadUp))
                {
                    cocheelegido -= 1;
                    if (cocheelegido == -1)
                    {
                        cocheelegido = 3;
                    }
                }
                if (pad.IsButtonDown(Buttons.DPadLeft) && oldpad.IsButtonUp(Buttons.DPadLeft))
                {
                    
                    cocheelegido -=1;
                    if (cocheelegido == -1)
                    {
                        cocheelegido = 3;
                    }
                }
                // On the stick, pushing right (X > 0) steps back a slot and pushing left steps
                // forward, the opposite of the D-pad; Y is ignored here.
                if (Vector2.Distance(pad.ThumbSticks.Left, Vector2.Zero) > .2f &&
                    Vector2.Distance(oldpad.ThumbSticks.Left, Vector2.Zero) <= .2f)
                {
                    if (pad.ThumbSticks.Left.X > 0f)
                    {
                        cocheelegido -= 1;
                    }
                    else if (pad.ThumbSticks.Left.X < 0f)
                    {
                        cocheelegido += 1;
                    }
                    if (cocheelegido == 4)
                    {
                        cocheelegido = 0;
                    }
                    if (cocheelegido == -1)
                    {
                        cocheelegido = 3;
                    }
                }
                // Slots 1 and 2 are swapped when handing over coche, while slots 0 and 3 pass
                // through: slot 1 (labelled Normal) sets coche 2, slot 2 (Easy) sets coche 1, slot
                // 3 (Pro) sets coche 3.
                if (pad.IsButtonDown(Buttons.A) && oldpad.IsButtonUp(Buttons.A))
                {
                    if (cocheelegido == 1)
                    {
                        ScreenManager.coche = 2;
                    }
                    else if (cocheelegido == 2)
                    {
                        ScreenManager.coche = 1;
                    }
                    else
                    {
                        ScreenManager.coche = cocheelegido;
                    }
                    ScreenManager.estadomenu = 0;
                    ScreenManager.elegido = 100;
                    
                    // cambiomusica runs before LoadingScreen.Load builds GameplayScreen(null);
                    // this screen does not call ExitScreen itself.
                    ScreenManager.cambiomusica();
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new GameplayScreen(null));

                }
                // B returns to the direction choice and resets estadomenu, which stage 2 sets to 1
                // every frame.
                if (pad.IsButtonDown(Buttons.B) && oldpad.IsButtonUp(Buttons.B))
                {
                    estado = 1;
                    ScreenManager.estadomenu = 0;
                }
            }

            // Saved last so every check above compared against the same previous frame; an early
            // return above this line would leave oldpad stale and let a held button fire again.
            oldpad = pad;
           
        }
        /// <summary>
        /// Stages 0 and 1 draw text in one SpriteBatch pass; stage 2 draws the 3D carousel through
        /// render targets and then the difficulty label on top.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {


            if (estado != 2)
            {
                ScreenManager.SpriteBatch.Begin();
              
                // The box never moves: the wheel rotates so the highlighted track always lands on
                // it.
                ScreenManager.SpriteBatch.Draw(recuadro, new Vector2(80, 340), Color.White);
                for (int i = 0; i < numero.Length; i++)
                {

                    // The step is 2π / (2 × 14) = π/14, so neighbours sit π/14 apart on a half
                    // circle and the highlighted track (i == elegido) gets -π/2.
                    float Angulo = (-MathHelper.PiOver2 + ((i - elegido) * ((MathHelper.Pi * 2) / (numero.Length * 2))));
                    // The two corrections shift by π to keep the angle within -π..0. Example with
                    // elegido 0: i 13 gives -π/2 + 13π/14 = 6π/14, which is above 0, so it becomes
                    // -8π/14 and is drawn just above the highlight instead of off the arc.
                    if (Angulo < -MathHelper.Pi)
                        Angulo = Angulo + MathHelper.Pi;
                    if (Angulo > 0)
                        Angulo = Angulo - MathHelper.Pi;
                    // Rotating (0, 360) by θ gives (-360 sin θ, 360 cos θ); with the (-270, 360)
                    // offset the highlight (θ = -π/2) lands at (90, 360) on the box, the next
                    // track (θ = -6π/14) at about (81, 440), and the wrapped track 13 (θ = -8π/14)
                    // at about (81, 280).
                    Vector2 centro = Vector2.Transform(new Vector2(0, 360), Matrix.CreateRotationZ(Angulo));
                    centro = centro + new Vector2(-270, 360);
                   Color color=Color.White;


                    // Red marks tracks whose unlock flag is false, which are the ones Update
                    // refuses on A outside trial mode.
                    if (!ScreenManager.Datos.circlibre[i])
                        color = Color.Red;
                    else if (ScreenManager.Datos.circuitosterminados[i])
                        color = Color.White;
                    else color = Color.White;
                    // In trial mode slots 3 and up are red whatever the save data says, the same
                    // cut-off as the elegido < 3 test in Update.
                    if (Guide.IsTrialMode && i > 2)
                        color = Color.Red;

                    // Labels are 1-based: slot 0 shows Resources.Map followed by 1.
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Map + " " + Convert.ToString(numero[i] + 1), centro, color);

                }
                
                // Stage 1 adds the direction choice and the best times for the highlighted
                // direction only.
                if (estado == 1)
                {
                    if (!direccion)
                    {
                        
                        // The box at y 315 sits behind the Normal entry at y 325; the Inverse
                        // branch moves it to 365, behind y 375.
                        ScreenManager.SpriteBatch.Draw(recuadro, new Vector2(215, 315), Color.White);
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Normal, new Vector2(225, 325), Color.White);
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Inverse, new Vector2(225, 375), Color.White);
                   
                        // Times sit in a column at x 1000, heading at y 150, each difficulty label
                        // at 200 + 100i and its time 50 pixels lower.
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Besttime, new Vector2(1000, 150), Color.Blue);
                        // Rows follow the difficulty order Easy, Normal, Hard, Pro, reading arrays
                        // 1 to 4 of the Nor set at index elegido.
                        for (int i = 0; i < 4; i++)
                        {
                            if (i == 0)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Easy, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // A stored time of zero or less means no record and shows the
                                // dashed placeholder.
                                if (ScreenManager.Datos.tiempocircuitoNor1[elegido] > 0)
                                {

                                    // Stored times are milliseconds split into minutes, seconds
                                    // and thousandths. Example 83045: 83045 / 60000 = 1 minute,
                                    // 23045 / 1000 = 23 seconds, 45 left over.
                                    int minutos = ScreenManager.Datos.tiempocircuitoNor1[elegido] / 60000;
                                    int segundos = (ScreenManager.Datos.tiempocircuitoNor1[elegido] - (minutos * 60000)) / 1000;
                                    int milesimas = ScreenManager.Datos.tiempocircuitoNor1[elegido] - (minutos * 60000) - (segundos * 1000);
                                    // Seconds below 10 get a leading 0 and thousandths are padded
                                    // to three digits, so 83045 shows 1:23.045 and 65007 shows
                                    // 1:05.007; minutes are not padded.
                                    if (segundos > 9)
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }
                                    else
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }

                                }
                                else
                                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "--:--.---", new Vector2(1000, 250 + (100 * i)), Color.Blue);
                            }
                            else if (i == 1)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Normal, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Same split and padding as the Easy row, read from the Normal
                                // array.
                                if (ScreenManager.Datos.tiempocircuitoNor2[elegido] > 0)
                                {
                                    int minutos = ScreenManager.Datos.tiempocircuitoNor2[elegido] / 60000;
                                    int segundos = (ScreenManager.Datos.tiempocircuitoNor2[elegido] - (minutos * 60000)) / 1000;
                                    int milesimas = ScreenManager.Datos.tiempocircuitoNor2[elegido] - (minutos * 60000) - (segundos * 1000);
                                    if (segundos > 9)
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }
                                    else
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }


                                }
                                else
                                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "--:--.---", new Vector2(1000, 250 + (100 * i)), Color.Blue);
                            }
                            else if (i == 2)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Hard, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Same split and padding, read from the Hard array.
                                if (ScreenManager.Datos.tiempocircuitoNor3[elegido] > 0)
                                {
                                    int minutos = ScreenManager.Datos.tiempocircuitoNor3[elegido] / 60000;
                                    int segundos = (ScreenManager.Datos.tiempocircuitoNor3[elegido] - (minutos * 60000)) / 1000;
                                    int milesimas = ScreenManager.Datos.tiempocircuitoNor3[elegido] - (minutos * 60000) - (segundos * 1000);
                                    if (segundos > 9)
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }
                                    else
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }


                                }
                                else
                                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "--:--.---", new Vector2(1000, 250 + (100 * i)), Color.Blue);
                            }
                            else if (i == 3)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Pro, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Same split and padding, read from the Pro array.
                                if (ScreenManager.Datos.tiempocircuitoNor4[elegido] > 0)
                                {
                                    int minutos = ScreenManager.Datos.tiempocircuitoNor4[elegido] / 60000;
                                    int segundos = (ScreenManager.Datos.tiempocircuitoNor4[elegido] - (minutos * 60000)) / 1000;
                                    int milesimas = ScreenManager.Datos.tiempocircuitoNor4[elegido] - (minutos * 60000) - (segundos * 1000);
                                    if (segundos > 9)
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }
                                    else
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }

                                }
                                else
                                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "--:--.---", new Vector2(1000, 250 + (100 * i)), Color.Blue);
                            }
                        }
                    }
                    else
                    {
                        
                        // Inverse is highlighted: the box moves down to 365 and the times come
                        // from the Inv arrays instead.
                        ScreenManager.SpriteBatch.Draw(recuadro, new Vector2(215, 365), Color.White);
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Normal, new Vector2(225, 325), Color.White);
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Inverse, new Vector2(225, 375), Color.White);
                        
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Besttime, new Vector2(1000, 150), Color.Blue);
                        for (int i = 0; i < 4; i++)
                        {
                            if (i == 0)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Easy, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Same layout and formatting as the Normal-direction block, now
                                // for the inverse Easy record.
                                if (ScreenManager.Datos.tiempocircuitoInv1[elegido] > 0)
                                {
                                    int minutos = ScreenManager.Datos.tiempocircuitoInv1[elegido] / 60000;
                                    int segundos = (ScreenManager.Datos.tiempocircuitoInv1[elegido] - (minutos * 60000)) / 1000;
                                    int milesimas = ScreenManager.Datos.tiempocircuitoInv1[elegido] - (minutos * 60000) - (segundos * 1000);
                                    if (segundos > 9)
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }
                                    else
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }

                                }
                                else
                                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "--:--.---", new Vector2(1000, 250 + (100 * i)), Color.Blue);
                            }
                            else if (i == 1)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Normal, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Inverse Normal record, same formatting.
                                if (ScreenManager.Datos.tiempocircuitoInv2[elegido] > 0)
                                {
                                    int minutos = ScreenManager.Datos.tiempocircuitoInv2[elegido] / 60000;
                                    int segundos = (ScreenManager.Datos.tiempocircuitoInv2[elegido] - (minutos * 60000)) / 1000;
                                    int milesimas = ScreenManager.Datos.tiempocircuitoInv2[elegido] - (minutos * 60000) - (segundos * 1000);
                                    if (segundos > 9)
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }
                                    else
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }

                                }
                                else
                                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "--:--.---", new Vector2(1000, 250 + (100 * i)), Color.Blue);
                            }
                            else if (i == 2)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Hard, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Inverse Hard record, same formatting.
                                if (ScreenManager.Datos.tiempocircuitoInv3[elegido] > 0)
                                {
                                    int minutos = ScreenManager.Datos.tiempocircuitoInv3[elegido] / 60000;
                                    int segundos = (ScreenManager.Datos.tiempocircuitoInv3[elegido] - (minutos * 60000)) / 1000;
                                    int milesimas = ScreenManager.Datos.tiempocircuitoInv3[elegido] - (minutos * 60000) - (segundos * 1000);
                                    if (segundos > 9)
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }
                                    else
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }

                                }
                                else
                                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "--:--.---", new Vector2(1000, 250 + (100 * i)), Color.Blue);
                            }
                            else if (i == 3)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Pro, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Inverse Pro record, same formatting.
                                if (ScreenManager.Datos.tiempocircuitoInv4[elegido] > 0)
                                {
                                    int minutos = ScreenManager.Datos.tiempocircuitoInv4[elegido] / 60000;
                                    int segundos = (ScreenManager.Datos.tiempocircuitoInv4[elegido] - (minutos * 60000)) / 1000;
                                    int milesimas = ScreenManager.Datos.tiempocircuitoInv4[elegido] - (minutos * 60000) - (segundos * 1000);
                                    if (segundos > 9)
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }
                                    else
                                    {
                                        if (milesimas > 99)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else if (milesimas > 9)
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                        else
                                            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    }

                                }
                                else
                                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "--:--.---", new Vector2(1000, 250 + (100 * i)), Color.Blue);
                            }
                        }
                    }
                }
                else
                {
                    // Stage 0 shows, per difficulty, the better of the two directions for the
                    // highlighted track.
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Besttime, new Vector2(1000, 150), Color.Blue);
                    for (int i = 0; i < 4; i++)
                    {
                        // Stays 0 when neither direction has a record, which later selects the
                        // placeholder.
                        int tiempo=0;
                        
                            if (i == 0)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Easy, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Picks the smaller positive time of the two directions. Example:
                                // Nor 70000 and Inv 65000 gives 65000; Nor 0 and Inv 65000 fails
                                // the first two tests and falls to Inv, giving 65000; both 0
                                // leaves tiempo at 0.
                                if (ScreenManager.Datos.tiempocircuitoNor1[elegido] > ScreenManager.Datos.tiempocircuitoInv1[elegido] && ScreenManager.Datos.tiempocircuitoInv1[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoInv1[elegido];
                                else if (ScreenManager.Datos.tiempocircuitoNor1[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoNor1[elegido];
                                else if (ScreenManager.Datos.tiempocircuitoInv1[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoInv1[elegido];
                            }
                            else if (i == 1)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Normal, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Same choice for the Normal difficulty.
                                if (ScreenManager.Datos.tiempocircuitoNor2[elegido] > ScreenManager.Datos.tiempocircuitoInv2[elegido] && ScreenManager.Datos.tiempocircuitoInv2[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoInv2[elegido];
                                else if (ScreenManager.Datos.tiempocircuitoNor2[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoNor2[elegido];
                                else if (ScreenManager.Datos.tiempocircuitoInv2[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoInv2[elegido];
                            }
                            else if (i == 2)
                            {
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Hard, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Same choice for the Hard difficulty.
                                if (ScreenManager.Datos.tiempocircuitoNor3[elegido] > ScreenManager.Datos.tiempocircuitoInv3[elegido] && ScreenManager.Datos.tiempocircuitoInv3[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoInv3[elegido];
                                else if (ScreenManager.Datos.tiempocircuitoNor3[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoNor3[elegido];
                                else if (ScreenManager.Datos.tiempocircuitoInv3[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoInv3[elegido];
                            }
                            else if (i == 3)
                            {
                                
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Pro, new Vector2(1000, 200 + (100 * i)), Color.Blue);
                                // Same choice for the Pro difficulty.
                                if (ScreenManager.Datos.tiempocircuitoNor4[elegido] > ScreenManager.Datos.tiempocircuitoInv4[elegido] && ScreenManager.Datos.tiempocircuitoInv4[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoInv4[elegido];
                                else if (ScreenManager.Datos.tiempocircuitoNor4[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoNor4[elegido];
                                else if (ScreenManager.Datos.tiempocircuitoInv4[elegido] > 0)
                                    tiempo = ScreenManager.Datos.tiempocircuitoInv4[elegido];
                            }

                            // Same millisecond split as in stage 1, done once after the row's time
                            // is chosen.
                            int minutos = tiempo / 60000;
                            int segundos = (tiempo - (minutos * 60000)) / 1000;
                            int milesimas = tiempo - (minutos * 60000) - (segundos * 1000);
                            // Only a positive pick is formatted; 0 shows the dashed placeholder.
                            if (tiempo != 0)
                            {
                                if (segundos > 9)
                                {
                                    if (milesimas > 99)
                                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    else if (milesimas > 9)
                                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    else
                                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                }
                                else
                                {
                                    if (milesimas > 99)
                                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + "." + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    else if (milesimas > 9)
                                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".0" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                    else
                                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Convert.ToString(minutos) + ":0" + Convert.ToString(segundos) + ".00" + Convert.ToString(milesimas), new Vector2(1000, 250 + (100 * i)), Color.Blue);
                                }

                            }
                            else
                                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "--:--.---", new Vector2(1000, 250 + (100 * i)), Color.Blue);
                        
                    }
                }
                // One End closes the batch opened at the top for both text stages.
                ScreenManager.SpriteBatch.End();

            }
            else
            {
                // First pass: normals and depth of the cars go into their own target, cleared to
                // black so pixels without a car read as empty in the edge pass.
                ScreenManager.GraphicsDevice.SetRenderTarget(0, normalDepthRenderTarget);
                ScreenManager.GraphicsDevice.Clear(Color.Black);
                // All four cars are drawn every frame; only the front one is spun.
                for (int i = 0; i < coches.Length; i++)
                    dibujar(ScreenManager.GraphicsDevice, "NormalDepth",i);
                    

                // Second pass: the colour scene goes into sceneRenderTarget, starting with the
                // background.
                ScreenManager.GraphicsDevice.SetRenderTarget(0, sceneRenderTarget);
                // SpriteBlendMode.None writes the background opaque, and SaveStateMode.SaveState
                // puts back the render state that SpriteBatch changes, so the cars drawn next
                // start from the state in force before Begin.
                ScreenManager.SpriteBatch.Begin(SpriteBlendMode.None,SpriteSortMode.BackToFront,SaveStateMode.SaveState);
                ScreenManager.SpriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);
                ScreenManager.SpriteBatch.End();
                // Cars again, now with the Lambert technique, drawn over the background in the
                // scene target.
                for (int i = 0; i < coches.Length; i++)
                    dibujar(ScreenManager.GraphicsDevice, "Lambert", i);

                // dibujar leaves alpha blending and alpha test off; they are switched back on,
                // with depth writes, before the pedestals so those depth-test against the cars
                // already in the target.
                ScreenManager.GraphicsDevice.RenderState.DepthBufferEnable = true;
                ScreenManager.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
                ScreenManager.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                ScreenManager.GraphicsDevice.RenderState.AlphaTestEnable = true;

                // One pedestal per slot, placed and spun with the same rules as the car in that
                // slot.
                for (int i = 0; i < coches.Length; i++)
                    dibujarpedestal(pedestal,i);
                
                // Unbinding the scene target returns drawing to the back buffer and makes the
                // scene texture available to ApplyPostprocess.
                sceneRenderTarget.GraphicsDevice.SetRenderTarget(0, null);
                // Draws the scene through the post-process onto the back buffer; the label below
                // goes on top unprocessed.
                ApplyPostprocess();
                ScreenManager.SpriteBatch.Begin();
                // The box is scaled from the full texture into a 250 by 100 rectangle behind the
                // label.
                ScreenManager.SpriteBatch.Draw(recuadro, new Rectangle(500, 500, 250, 100), new Rectangle(0, 0, recuadro.Width, recuadro.Height), Color.White);
                // The label names the front slot: 0 Hard, 1 Normal, 2 Easy, 3 Pro; this is the
                // order of the car models as LoadContent filled them.
                if (cocheelegido==0)
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Hard, new Vector2(550, 530), Color.BlanchedAlmond);
                else if (cocheelegido==1)
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Normal , new Vector2(550, 530), Color.BlanchedAlmond);
                else if (cocheelegido==2)
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Easy, new Vector2(550, 530), Color.BlanchedAlmond);
                else if (cocheelegido==3)
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.Pro , new Vector2(550, 530), Color.BlanchedAlmond);
                
                
                ScreenManager.SpriteBatch.End();
             }
        }

      /// <summary>
      /// Draws modelo once at carousel slot i using BasicEffect lighting. Draw uses it for the
      /// pedestal under every car, so it repeats the slot position, camera and spin rule of
      /// dibujar; changing one without the other separates pedestals from cars.
      /// </summary>
      public void dibujarpedestal(Model modelo,int i)
        {
      
      
          
                // Slots sit a quarter turn apart round the vertical axis. The front slot (i ==
                // cocheelegido) stays at (1500, 0, 1500), on the camera's side; a slot two steps
                // away turns by π to (-1500, 0, -1500), behind the origin.
                Vector3 position= Vector3.Transform(new Vector3(1500,0,1500), Matrix.CreateFromAxisAngle(Vector3.Up, (i-cocheelegido) * (MathHelper.Pi / 2)));

                // The camera sits beyond the front slot at (3000, 500, 3000) and looks down toward
                // (0, -1200, 0), so the front car is the nearest and largest.
                Matrix view = Matrix.CreateLookAt(new Vector3(3000, 500, 3000), new Vector3(0, -1200, 0), Vector3.Up);
                

                // Aspect 1.7777 matches the 1280 by 720 layout the background is drawn at.
                Matrix projection = Matrix.CreatePerspectiveFieldOfView(
                                                MathHelper.ToRadians(51.4257f), 1.77777777f,1,//ASPECTO
                                                4000000);
        // Absolute bone transforms put every mesh in its place within the model before the slot
        // transform moves the whole model.
        Matrix[] absoluteBoneTransforms = new Matrix[modelo.Bones.Count];
            modelo.CopyAbsoluteBoneTransformsTo(absoluteBoneTransforms);

            foreach (ModelMesh mesh in modelo.Meshes)
            {
                // Casting to BasicEffect needs a model whose effects were never replaced, which
                // holds for the pedestal only.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // Spin is applied in model space before translation, so the front pedestal
                    // turns in place under its car.
                    if (i == cocheelegido)
                    {
                        effect.World = absoluteBoneTransforms[mesh.ParentBone.Index] * Matrix.CreateRotationY(giro) * Matrix.CreateTranslation(position);
                    }
                    else
                    {
                        effect.World = absoluteBoneTransforms[mesh.ParentBone.Index] * Matrix.CreateTranslation(position);
                    }
                    effect.View = view;
                    effect.Projection = projection;
                    // Lighting is reset on every call, with no other light settings made here.
                    effect.EnableDefaultLighting();
                   
                }
                mesh.Draw();
            }





        }

        
      /// <summary>
      /// World matrix of the mesh currently being drawn by dibujar, recomputed per effect.
      /// </summary>
      Matrix world;
       /// <summary>
       /// Draws car i at its carousel slot with the named technique of its cartoon effect. Draw
       /// calls it for every car with NormalDepth into the normal-depth target and then with
       /// Lambert into the scene target; both calls must give the same transforms or the edges will
       /// not line up with the cars.
       /// </summary>
       public void dibujar(GraphicsDevice graphics, string effectTechniqueName,int i)
        {

            // Same slot placement as in dibujarpedestal: front slot at (1500, 0, 1500), the others a
            // quarter turn apart.
            Vector3 position= Vector3.Transform(new Vector3(1500,0,1500), Matrix.CreateFromAxisAngle(Vector3.Up, (i-cocheelegido) * (MathHelper.Pi / 2)));

                Matrix view = Matrix.CreateLookAt(new Vector3(3000, 500, 3000), new Vector3(0, -1200, 0), Vector3.Up);
                

                Matrix projection = Matrix.CreatePerspectiveFieldOfView(
                                                MathHelper.ToRadians(51.4257f), 1.77777777f, 1,//ASPECTO
                                                4000000);


                // Blending and alpha test are switched off and depth testing on before each car,
                // which is why Draw restores them for the pedestals afterwards.
                RenderState renderState = graphics.RenderState;
                renderState.AlphaBlendEnable = false;
                renderState.AlphaTestEnable = false;
                renderState.DepthBufferEnable = true;

           
             
                // The array is sized from the model's own bone count on every call.
                Matrix[] absoluteBoneTransforms = new Matrix[coches[i].Bones.Count];
            coches[i].CopyAbsoluteBoneTransformsTo(absoluteBoneTransforms);


            foreach (ModelMesh mesh in coches[i].Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // The technique name must exist in the cartoon effect; Draw only passes
                    // NormalDepth and Lambert.
                    effect.CurrentTechnique = effect.Techniques[effectTechniqueName];
                    // Only the front car gets the giro rotation, applied before translation so it
                    // spins in place.
                    if (i == cocheelegido)
                    {
                        world = absoluteBoneTransforms[mesh.ParentBone.Index] * Matrix.CreateRotationY(giro) * Matrix.CreateTranslation(position);
                    }
                    else
                    {
                        world = absoluteBoneTransforms[mesh.ParentBone.Index] * Matrix.CreateTranslation(position);
                    }
                    // World, View and Projection must be named this way in the cartoon effect,
                    // since they are set by name on each clone.
                    effect.Parameters["World"].SetValue(world);
                    effect.Parameters["View"].SetValue(view);
                    effect.Parameters["Projection"].SetValue(projection);
                }

                mesh.Draw();
            }


        }



       /// <summary>
       /// Draws the scene texture to the current target through postprocessEffect, choosing a
       /// technique from Settings and feeding it the normal-depth texture when edges are enabled.
       /// Draw calls it after unbinding the scene target, so the result lands on the back buffer.
       /// </summary>
       void ApplyPostprocess()
       {
           EffectParameterCollection parameters = postprocessEffect.Parameters;

           string technique;

           // Sketch parameters are set only when sketching is on; otherwise the effect keeps
           // whatever values it already holds.
           if (Settings.EnableSketch)
           {
               parameters["SketchThreshold"].SetValue(Settings.SketchThreshold);
               parameters["SketchBrightness"].SetValue(Settings.SketchBrightness);
           }

           // Edge detection needs the scene size and the normal-depth texture, both taken from the
           // render targets filled earlier in Draw.
           if (Settings.EnableEdgeDetect)
           {
               Vector2 resolution = new Vector2(sceneRenderTarget.Width,
                                                sceneRenderTarget.Height);

               Texture2D normalDepthTexture =
                   normalDepthRenderTarget.GetTexture();

               parameters["EdgeWidth"].SetValue(Settings.EdgeWidth);
               parameters["EdgeIntensity"].SetValue(Settings.EdgeIntensity);
               parameters["ScreenResolution"].SetValue(resolution);
               parameters["NormalDepthTexture"].SetValue(normalDepthTexture);

               // Technique table: edges with sketch give EdgeDetectColorSketch or
               // EdgeDetectMonoSketch by SketchInColor, edges alone give EdgeDetect, and no edges
               // give ColorSketch or MonoSketch.
               if (Settings.EnableSketch)
               {
                   if (Settings.SketchInColor)
                       technique = "EdgeDetectColorSketch";
                   else
                       technique = "EdgeDetectMonoSketch";
               }
               else
               {
                   technique = "EdgeDetect";
               }
           }
           else
           {
               // Without edge detection a sketch technique is chosen even when EnableSketch is
               // false.
               if (Settings.SketchInColor)
                   technique = "ColorSketch";
               else
                   technique = "MonoSketch";
           }

           // The technique name must exist in the post-process effect, otherwise this lookup
           // yields no technique to run.
           postprocessEffect.CurrentTechnique = postprocessEffect.Techniques[technique];

           // Immediate mode with no blending: the sprite batch sets its own states at Begin and
           // draws each sprite at once, and the scene texture replaces what is on the back buffer.
           ScreenManager.SpriteBatch.Begin(SpriteBlendMode.None,
                                      SpriteSortMode.Immediate,
                                      SaveStateMode.None);

           // The effect and its first pass are begun after SpriteBatch.Begin, so the sprite is
           // drawn with the post-process shader instead of the default sprite shader.
           postprocessEffect.Begin();
           postprocessEffect.CurrentTechnique.Passes[0].Begin();

           ScreenManager.SpriteBatch.Draw(sceneRenderTarget.GetTexture(),
                                     Vector2.Zero, Color.White);

           ScreenManager.SpriteBatch.End();

           // Pass and effect are ended in the reverse order of Begin, after the sprite batch has
           // flushed.
           postprocessEffect.CurrentTechnique.Passes[0].End();
           postprocessEffect.End();
       }

        

        /// <summary>
        /// Accepted handler of the marketplace box: publishes 100, opens upsell for
        /// Datos.jugadorbase and removes this screen, so enespera is never cleared on this path.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
       {
            ScreenManager.elegido = 100;
           ScreenManager.AddScreen(new upsell(), ScreenManager.Datos.jugadorbase);
            ScreenManager.RemoveScreen(this);

        }
        /// <summary>
        /// Handler for every other box outcome: releases the B guard and reseeds oldpad, so the
        /// button that closed the box does not also act on this screen in the next Update.
        /// </summary>
        void no(object sender, PlayerIndexEventArgs e)
        {
           enespera = false;
            oldpad = GamePad.GetState(ControllingPlayer.Value);
        }
    }
   }
