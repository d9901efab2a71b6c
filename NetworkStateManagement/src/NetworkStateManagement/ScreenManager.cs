/*
 * Keeps the ordered stack of menu and game screens and drives them each frame. Update copies the
 * stack and walks it from top to bottom, so only the topmost active screen receives input and
 * screens below a non-popup learn they are covered; Draw then paints from bottom to top. The
 * manager also owns shared drawing resources, nine terrain models, the XACT audio engine and the
 * player's saved profile, whose music and effect volumes are reapplied every frame. Background
 * music chains random tracks whose index always changes from one track to the next. LoadContent
 * has to run before Update, because Update uses the cues, categories and profile that LoadContent
 * creates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using NetworkStateManagement;



namespace NetworkStateManagement
{
/// <summary>
/// The screen manager is a component which manages one or more GameScreen
/// instances. It maintains a stack of screens, calls their Update and Draw
/// methods at the appropriate times, and automatically routes input to the
/// topmost active screen.
/// </summary>
public class ScreenManager : DrawableGameComponent
{
    /// <summary>
    /// Set during Draw to the 1-based position of the screen being drawn, counting hidden screens,
    /// and left equal to the number of screens afterwards.
    /// </summary>
    public int contador=0;
    //
    // Fields
    //

    List<GameScreen> screens = new List<GameScreen>();
    /// <summary>
    /// Working copy used for one Update pass; RemoveScreen also takes screens out of it.
    /// </summary>
    List<GameScreen> screensToUpdate = new List<GameScreen>();
    public Texture2D mando;

    InputState input = new InputState();

    SpriteBatch spriteBatch;
    SpriteFont font;
    Texture2D blankTexture;

    /// <summary>
    /// Set only after base.Initialize returns. Since LoadContent runs inside that call, screens
    /// added before or during it are loaded by the loop in LoadContent, and screens added later are
    /// loaded by AddScreen.
    /// </summary>
    bool isInitialized;

    bool traceEnabled;

    public int nivel = 0;
    public int tiempo = 55;
    public int distancia = 650;
    public bool direccion = true;

    public AudioEngine engine;
    public SoundBank soundBank;
    WaveBank waveBank;
    public Texture2D linea;

    private Cue musica;
    /// <summary>
    /// Index 0 to 4 of the current track, in the order quantum, endless, start, sweet, boling;
    /// it starts at boling, the track LoadContent plays first.
    /// </summary>
    private int cancionactual = 4;
    private bool posicion = false;
    private Random aleatorio;

    private perfil datosjugador;

    public int elegido = 100;

    public int estadomenu = 0;
    public int coche=0;
    public int colormenu=0;


    // Variables para el control de los volumenes de sonido
    AudioCategory musicCategory;
    AudioCategory efectsCategory;

    //
    // Properties
    //


    /// <summary>
    /// A default SpriteBatch shared by all the screens. This saves
    /// each screen having to bother creating their own local instance.
    /// </summary>
    public SpriteBatch SpriteBatch
    {
        get { return spriteBatch; }
    }

    public perfil Datos
    {
        get { return datosjugador; }
    }


    /// <summary>
    /// A default font shared by all the screens. This saves
    /// each screen having to bother loading their own local copy.
    /// </summary>
    public SpriteFont Font
    {
        get { return font; }
    }
    
    public Model[] terreno=new Model[9];
   
    
    /// <summary>
    /// If true, the manager prints out a list of all the screens
    /// each time it is updated. This can be useful for making sure
    /// everything is being added and removed at the right times.
    /// </summary>
    public bool TraceEnabled
    {
        get { return traceEnabled; }
        set { traceEnabled = value; }
    }


    //
    // Constructors
    //


    public ScreenManager(Game game)
        : base(game)
    {
    }


    //
    // Initialization
    //
    
    public override void Initialize()
    {
        base.Initialize();

        isInitialized = true;
    }
    
    


    /// <summary>
    /// Load your graphics content.
    /// </summary>
    protected override void LoadContent()
    {
        aleatorio = new Random();
        // Load content belonging to the screen manager.
        ContentManager content = Game.Content;

        Model modelocargando1 = content.Load<Model>("cuadrados//cuadrado1");
        Model modelocargando2 = content.Load<Model>("cuadrados//cuadrado2");
        Model modelocargando3 = content.Load<Model>("cuadrados//cuadrado3");
        Model modelocargando4 = content.Load<Model>("cuadrados//cuadrado4");
        Model modelocargando5 = content.Load<Model>("cuadrados//cuadrado5");
        Model modelocargando6 = content.Load<Model>("cuadrados//cuadrado6");
        Model modelocargando7 = content.Load<Model>("cuadrados//cuadrado7");
        Model modelocargando8 = content.Load<Model>("cuadrados//cuadrado8");
        Model modelocargando9 = content.Load<Model>("cuadrados//cuadrado9");

        // Slots 0 to 8 hold cuadrado1 to cuadrado9 in order.
        terreno[0] = modelocargando1;
        terreno[1] = modelocargando2;
        terreno[2] = modelocargando3;
        terreno[3] = modelocargando4;
        terreno[4] = modelocargando5;
        terreno[5] = modelocargando6;
        terreno[6] = modelocargando7;
        terreno[7] = modelocargando8;
        terreno[8] = modelocargando9;
        spriteBatch = new SpriteBatch(GraphicsDevice);
        font = content.Load<SpriteFont>("screens//menufont");
        blankTexture = content.Load<Texture2D>("screens//blank");
        mando = content.Load<Texture2D>("mando");
        linea = content.Load<Texture2D>("linea");

        engine = new AudioEngine("content\\efecto.xgs");

        soundBank = new SoundBank(engine, "Content\\Sound Bank.xsb");
        waveBank = new WaveBank(engine, "Content\\Wave Bank.xwb");

        musica = soundBank.GetCue("boling");

        // inicialización de los controles de volumen

        musicCategory = engine.GetCategory("Music");


        efectsCategory = engine.GetCategory("Default");
        

        // The first track starts before the profile exists; its category volume is first set by
        // the next Update.
        musica.Play();


        // Tell each of the screens to load their content.
        foreach (GameScreen screen in screens)
        {
            screen.LoadContent();
        }

        // The profile is created after the screens' LoadContent calls, so Datos is null while
        // those calls run.
        datosjugador = new perfil();
        datosjugador.cargar();
    }
    


    /// <summary>
    /// Unload your graphics content.
    /// </summary>
    protected override void UnloadContent()
    {
        // Tell each of the screens to unload their content.
        foreach (GameScreen screen in screens)
        {
            screen.UnloadContent();
        }
    }


    //
    // Update and Draw
    //


    /// <summary>
    /// Allows each screen to run logic.
    /// </summary>
    public override void Update(GameTime gameTime)
    {
        // Read the keyboard and gamepad.
        input.Update();

        // Called every frame so that a new track starts as soon as the current one finishes.
        gestionmusica();

        // Volumenes de
        musicCategory.SetVolume((float)datosjugador.volumenmusica / 7);
        // Saved volumes are divided by 7, so a value of 7 gives full volume 1.0 and 3 gives about
        // 0.43. A changed profile takes effect on the next frame.
        efectsCategory.SetVolume((float)datosjugador.volumensonido / 7);


        // Make a copy of the master screen list, to avoid confusion if
        // the process of updating one screen adds or removes others.
        screensToUpdate.Clear();

        foreach (GameScreen screen in screens)
            screensToUpdate.Add(screen);

        // An inactive game window counts as focus held elsewhere, so no screen handles input while
        // the window is inactive.
        bool otherScreenHasFocus = !Game.IsActive;
        bool coveredByOtherScreen = false;

        // Loop as long as there are screens waiting to be updated.
        while (screensToUpdate.Count > 0)
        {
            // Pop the topmost screen off the waiting list.
            GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

            // Taking screens from the end visits the most recently added screen first.
            screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

            // Update the screen.
            screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (screen.ScreenState == ScreenState.TransitionOn ||
                screen.ScreenState == ScreenState.Active)
            {
                // If this is the first active screen we came across,
                // give it a chance to handle input.
                if (!otherScreenHasFocus)
                {
                    // Only the first screen that is transitioning on or active gets input; setting
                    // the flag keeps every screen below it from handling the same frame's input.
                    screen.HandleInput(input);

                    otherScreenHasFocus = true;
                }

                // If this is an active non-popup, inform any subsequent
                // screens that they are covered by it.
                if (!screen.IsPopup)
                    coveredByOtherScreen = true;
            }
        }

        // Print debug trace?
        if (traceEnabled)
            TraceScreens();
    }


    /// <summary>
    /// Prints a list of all the screens, for debugging.
    /// </summary>
    void TraceScreens()
    {
        List<string> screenNames = new List<string>();

        foreach (GameScreen screen in screens)
            screenNames.Add(screen.GetType().Name);

        System.Diagnostics.Trace.WriteLine(string.Join(", ", screenNames.ToArray()));
    }


    /// <summary>
    /// Tells each screen to draw itself.
    /// </summary>
    public override void Draw(GameTime gameTime)
    {
        // Screens draw in list order, so later screens appear over earlier ones; hidden screens
        // are skipped but still counted.
        contador = 0;
        foreach (GameScreen screen in screens)
        {
           
                contador += 1;
            

            if (screen.ScreenState == ScreenState.Hidden)
                continue;

            screen.Draw(gameTime);
        }
    }




    public void gestionmusica()
    {
        // IsPreparing is checked so that a cue still being loaded is not treated as a finished
        // one.
        if (musica.IsStopped && !musica.IsPreparing)
        {

        // Next(1, 5) gives 1 to 4, and the sum is at most 8, so one subtraction of 5 wraps it into
        // 0 to 4; for example, index 3 plus 4 becomes 2. A step of 1 to 4 modulo 5 always lands on
        // a different index.
        this.cancionactual += aleatorio.Next(1, 5);
        if (this.cancionactual > 4)
        {
            this.cancionactual -= 5;
        }
            if (this.cancionactual == 0)
            {
                musica = this.soundBank.GetCue("quantum");
            }
            else if (cancionactual == 1)
            {
                musica = this.soundBank.GetCue("endless");
            }
            else if (cancionactual == 2)
            {
                musica = this.soundBank.GetCue("start");
            }
            else if (cancionactual == 3)
            {
                musica = this.soundBank.GetCue("sweet");
            }
            else if (cancionactual == 4)
            {
                musica = this.soundBank.GetCue("boling");
            }
            // A new cue is fetched each time because an XACT cue instance is played only once.
            musica.Play();
       }
    }

    public void cambiomusica()
    {
        if (musica.IsPlaying)
        {
            // AsAuthored lets the cue stop the way its sound bank defines, such as with a release
            // fade, instead of cutting off at once.
            musica.Stop(AudioStopOptions.AsAuthored);
        }

        // Same step and wrap as gestionmusica, so a forced change also moves to a different track
        // index.
        this.cancionactual += aleatorio.Next(1, 5);
        if (this.cancionactual > 4)
        {
            this.cancionactual -= 5;
        }

        if (this.cancionactual == 0)
        {
            musica = this.soundBank.GetCue("quantum");
        }
        else if (cancionactual == 1)
        {
            musica = this.soundBank.GetCue("endless");
        }
        else if (cancionactual == 2)
        {
            musica = this.soundBank.GetCue("start");
        }
        else if (cancionactual == 3)
        {
            musica = this.soundBank.GetCue("sweet");
        }
        else if (cancionactual == 4)
        {
            musica = this.soundBank.GetCue("boling");
        }
        musica.Play();

    }
    /// <summary>
    /// Adds a new screen to the screen manager.
    /// </summary>
    public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
    {
        screen.ControllingPlayer = controllingPlayer;
        screen.ScreenManager = this;
        screen.IsExiting = false;

        // If we have a graphics device, tell the screen to load content.
        if (isInitialized)
        {
            // Before initialization, content is loaded by the loop in LoadContent instead, so each
            // screen loads once either way.
            screen.LoadContent();
        }

        screens.Add(screen);
    }


    /// <summary>
    /// Removes a screen from the screen manager. You should normally
    /// use GameScreen.ExitScreen instead of calling this directly, so
    /// the screen can gradually transition off rather than just being
    /// instantly removed.
    /// </summary>
    public void RemoveScreen(GameScreen screen)
    {
        // If we have a graphics device, tell the screen to unload content.
        if (isInitialized)
        {
            screen.UnloadContent();
        }

        // Removing the screen from screensToUpdate as well stops a screen removed during Update
        // from being updated later in the same pass.
        screens.Remove(screen);
        screensToUpdate.Remove(screen);
    }


    /// <summary>
    /// Expose an array holding all the screens. We return a copy rather
    /// than the real master list, because screens should only ever be added
    /// or removed using the AddScreen and RemoveScreen methods.
    /// </summary>
    public GameScreen[] GetScreens()
    {
        // ToArray returns a new array, so changes to it do not alter the stack.
        return screens.ToArray();
    }



    /// <summary>
    /// Helper draws a translucent black fullscreen sprite, used for fading
    /// screens in and out, and for darkening the background behind popups.
    /// </summary>
    public void FadeBackBufferToBlack(int alpha)
    {
        Viewport viewport = GraphicsDevice.Viewport;

        spriteBatch.Begin();

        // alpha is cast to byte, so callers pass 0 to 255: 0 leaves the scene unchanged and 255
        // covers it in black.
        spriteBatch.Draw(blankTexture,
                         new Rectangle(0, 0, viewport.Width, viewport.Height),
                         new Color(0, 0, 0, (byte)alpha));

        spriteBatch.End();
    }
    /// <summary>
    /// Reinicia el perfil del jugador volviéndolo a cargar.
    /// </summary>
    public void reiniciarperfil()
    {
        // Replaces the in-memory profile with a freshly loaded one, so any unsaved changes are
        // dropped, and the reloaded volumes apply on the next Update.
        datosjugador = new perfil();
        datosjugador.cargar();
    }

    /// <summary>
    /// Cierra el juego.
    /// </summary>
    public void fin()
    {
        this.Game.Exit();
    }
}    
}
