/*
 * Holds the in-process rules of FS Racing, plus InviteTests, which plays the built program. Juego
 * builds the game with its screen manager and advances it one Tick at a time, setting the pad
 * before each frame and collecting the drawn lines after it. The rules checked are unlocks, saving
 * and loading the profile, the track wheel, menu wrap, the screen stack, music, the background
 * camera, invites and network error text. Sign-in, trial mode, the pad and the storage root are
 * process-wide, so the tests either set them and restore trial mode to true in finally, or run in
 * the shared collection.
 */
extern alias fs;

using System.Reflection;
using fs::NetworkStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace Tests;

// The invite through the built program: an accepted invite tells why it cannot start the race.
public class InviteTests
{
    [Fact]
    public void InviteInTheTrialShowsTheTrialMessageAndAClosesIt()
    {
        // After the menu, the screens are: invite, wait 30 (p[^3], with the box), A, then wait 30
        // (p[^1]).
        string[] p = RacingTests.Jugar(RacingTests.Menu + "invite\nwait 30\nA\nwait 30\n");
        Assert.Contains("240,344 White Online play is not available in the trial version.\n", p[^3]);
        Assert.Contains("100,300 Yellow Single Player\n", p[^1]);
        Assert.DoesNotContain("Online play", p[^1]);
        // No screen of the run shows anyone joining.
        Assert.DoesNotContain("joined", string.Concat(p));
    }

    [Fact]
    public void InviteBeforeSignInShowsTheNetworkErrorAndTheTitleUnderItWaits()
    {
        string[] p = RacingTests.Jugar("wait 200\ninvite\nwait 30\nStart\nwait 30\nStart\nwait 30\nStart\nwait 30\nA\nwait 30\n");
        // The box keeps Start from the title under it: three presses would sign in, load and open the menu.
        Assert.Equal("600,150 White FS racing\n240,344 White Online play is not available in the trial version.\n", p[^3].Split('\n', 2)[1]);
        // After A closes the box, only the title is left under the frame header.
        Assert.Equal("600,150 White FS racing\n", p[^1].Split('\n', 2)[1]);
    }
}

// FS Racing's game with its screen manager, run frame by frame in-process, without Game.Run.
sealed class Juego : Game
{
    /// <summary>
    /// Pushed as a component, so every Tick updates and draws the screens.
    /// </summary>
    internal readonly ScreenManager Pantallas;
    internal string Texto = "";

    internal Juego()
    {
        var graficos = new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 1280, PreferredBackBufferHeight = 720 };
        graficos.CreateDevice();
        Content.RootDirectory = "Content";
        Pantallas = new ScreenManager(this);
        Components.Add(Pantallas);
        // Called here because Game.Run is never called; tests call AddScreen only after this.
        Initialize();
    }

    void Fotograma(Buttons botones)
    {
        // The pad state is set before Tick, so the screens read it during that frame's update.
        GamePad.One = new GamePadState(botones, Vector2.Zero, Vector2.Zero, 0, 0);
        Tick();
        // Keeps only the last frame's drawn lines, each ended by a newline.
        Texto = string.Concat(SpriteBatch.Screen.Select(linea => linea + "\n"));
    }

    // Each button pressed for one frame and released for one; the last frame's text.
    internal string Pulsar(params Buttons[] botones)
    {
        // The release frame between presses makes each entry a fresh press, not a held one.
        foreach (Buttons boton in botones) { Fotograma(boton); Fotograma(0); }
        return Texto;
    }

    internal string Esperar(int fotogramas)
    {
        for (int i = 0; i < fotogramas; i++) Fotograma(0);
        return Texto;
    }
}

// Rules the game rests on. Sign-in, trial mode, the pad, the frame count and XNA_STORAGE_ROOT are
// shared static state: every in-process test that touches them belongs to this collection.
[Collection("XNA static state")]
public class RacingRulesTests
{
    /// <summary>
    /// Reads a non-public instance field of the object's runtime type by name.
    /// </summary>
    static T Campo<T>(object objeto, string nombre) =>
        (T)objeto.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objeto);

    [Fact]
    public void UnlocksAreThreeTracksPlusOnePerFinishedOneAndCarsByProgress()
    {
        // Track 1 has a Normal time; the Inverse time is on track inv + 1.
        perfil Libres(int terminados, int inv = 1)
        {
            var p = new perfil();
            for (int i = 0; i < terminados; i++) p.circuitosterminados[i] = true;
            p.tiempocircuitoNor1[0] = p.tiempocircuitoInv1[inv] = 60000;
            p.calculolibres();
            return p;
        }
        bool[] Abiertos(int n) => Enumerable.Range(0, 30).Select(i => i < n).ToArray();
        // Open tracks are 3 plus one per finished track, capped at 30: 0 gives 3, 8 gives 11, 28
        // gives 30.
        Assert.Equal(Abiertos(3), Libres(0).circlibre);
        Assert.Equal(new[] { false, false, false }, Libres(0).cochelibre);
        Assert.Equal(Abiertos(4), Libres(1).circlibre);
        Assert.Equal(new[] { true, false, false }, Libres(1).cochelibre);
        // Car 1 opens between 7 and 8 finished tracks.
        Assert.False(Libres(7).cochelibre[1]);
        Assert.Equal(Abiertos(11), Libres(8).circlibre);
        Assert.True(Libres(8).cochelibre[1]);
        Assert.Equal(Abiertos(30), Libres(28).circlibre);
        // An Inverse time on track 1 opens car 2, even with nothing finished; on track 2 it does
        // not.
        Assert.Equal(new[] { false, false, true }, Libres(0, inv: 0).cochelibre);
    }

    [Fact]
    public void ProfileReadsBackWhatItSavedAndKeepsItsValuesWhenTheSaveIsUnreadable()
    {
        string antes = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT"), almacen = RacingTests.Almacen();
        // Points the storage at a fresh folder; the finally restores the previous value, including
        // null.
        Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", almacen);
        try
        {
            Guide.ShowSignIn(1, false);
            perfil Cargado()
            {
                var p = new perfil();
                // Loading can take several calls; up to 10 are tried until partidacargada is set.
                for (int i = 0; i < 10 && !p.partidacargada; i++) p.cargarperfil(PlayerIndex.One);
                return p;
            }
            int[][] Tiempos(perfil p) => new[] { p.tiempocircuitoNor1, p.tiempocircuitoInv1, p.tiempocircuitoNor2, p.tiempocircuitoInv2,
                p.tiempocircuitoNor3, p.tiempocircuitoInv3, p.tiempocircuitoNor4, p.tiempocircuitoInv4 };

            perfil guardado = Cargado();
            // Each of the eight lists gets a distinct value at a distinct index, 60000 + k at
            // index k, so a mix-up between lists shows.
            for (int k = 0; k < 8; k++) Tiempos(guardado)[k][k] = 60000 + k;
            guardado.circuitosterminados[5] = true;
            guardado.volumenmusica = 2; guardado.volumensonido = 6; guardado.flechas = false;
            guardado.salvar();

            perfil leido = Cargado();
            Assert.Equal(Tiempos(guardado), Tiempos(leido));
            Assert.Equal(guardado.circuitosterminados, leido.circuitosterminados);
            Assert.Equal((2, 6, false, false), (leido.volumenmusica, leido.volumensonido, leido.flechas, leido.errorcarga));
            // One finished track gives 3 + 1 open tracks, so index 3 opens on reading.
            Assert.True(leido.circlibre[3]);

            File.WriteAllText(Path.Combine(almacen, "FSRacing", "savegame.sav"), "garbage");
            perfil roto = Cargado();
            // An unreadable save sets errorcarga and leaves the defaults: music 5, effects 7,
            // arrows on, and all times 0.
            Assert.Equal((5, 7, true, true), (roto.volumenmusica, roto.volumensonido, roto.flechas, roto.errorcarga));
            Assert.Equal(new int[30], roto.tiempocircuitoNor1);
        }
        finally
        {
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", antes);
        }
    }

    // The track screen over a profile that has finished track 1 (tracks 1 to 4 unlocked).
    static Juego Rueda(bool prueba, params Buttons[] botones)
    {
        Guide.SimulateTrialMode = prueba;
        try
        {
            var juego = new Juego();
            // One finished track opens tracks 1 to 4 under the unlock rule.
            juego.Pantallas.Datos.circuitosterminados[0] = true;
            juego.Pantallas.Datos.calculolibres();
            juego.Pantallas.AddScreen(new nivel(), PlayerIndex.One);
            juego.Pulsar(botones);
            return juego;
        }
        finally
        {
            // Trial mode is put back to true, which the other tests expect.
            Guide.SimulateTrialMode = true;
        }
    }

    [Fact]
    public void TrackWheelWrapsAndOpensByTrialOrByTheProfilesUnlocks()
    {
        const Buttons abajo = Buttons.DPadDown, A = Buttons.A;
        // Up from track 1 wraps to index 13, Track 14; down wraps back to 0.
        Assert.Equal(13, Rueda(true, Buttons.DPadUp).Pantallas.elegido);
        Assert.Equal(0, Rueda(true, Buttons.DPadUp, abajo).Pantallas.elegido);
        // Trial: tracks 1 to 3 open, track 4 offers the full game even when the profile unlocks it.
        Assert.Contains("225,325 White Normal\n", Rueda(true, abajo, abajo, A).Texto);
        Assert.Contains("comes with the full game.", Rueda(true, abajo, abajo, abajo, A).Texto);
        // Paid: the profile's unlocks decide; a locked track shows the locked box.
        string abierto = Rueda(false, abajo, abajo, abajo, A).Texto;
        Assert.Contains("90,360 White Track 4\n81,440 Red Track 5\n", abierto);
        Assert.Contains("225,325 White Normal\n", abierto);
        string cerrado = Rueda(false, abajo, abajo, abajo, abajo, A).Texto;
        Assert.Contains("This track is locked.", cerrado);
        // The locked box stands in place of the direction screen, whose Normal row at 225,325
        // never appears.
        Assert.DoesNotContain("225,325", cerrado);
    }

    [Fact]
    public void MenuSelectionWrapsDownFromTheLastEntry()
    {
        var juego = new Juego();
        juego.Pantallas.AddScreen(new MainMenuScreen(), PlayerIndex.One);
        // 40 frames pass before any input, so the presses below reach the menu.
        juego.Esperar(40);
        // Five entries: four downs go from Single Player to Exit, and a fifth wraps back.
        Assert.Contains("100,428 Yellow Exit\n", juego.Pulsar(Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown));
        Assert.Contains("100,300 Yellow Single Player\n", juego.Pulsar(Buttons.DPadDown));
    }

    class Pantalla : GameScreen
    {
        internal bool Entrada, Cubierta;

        internal Pantalla(bool popup) { IsPopup = popup; }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Records what the manager passed in this frame, before the base update.
            Cubierta = coveredByOtherScreen;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input) { Entrada = true; }
    }

    [Fact]
    public void TopmostScreenGetsTheInputAndOnlyANonPopupCoversTheScreensBelow()
    {
        var juego = new Juego();
        Pantalla[] pila = { new Pantalla(false), new Pantalla(false), new Pantalla(true) };
        foreach (Pantalla pantalla in pila) juego.Pantallas.AddScreen(pantalla, null);
        juego.Esperar(1);
        // Only the top screen, the popup, gets input.
        Assert.Equal(new[] { false, false, true }, pila.Select(p => p.Entrada));
        // The popup covers nothing; the middle full screen covers the bottom one, which is then
        // Hidden.
        Assert.Equal(new[] { true, false, false }, pila.Select(p => p.Cubierta));
        Assert.Equal(ScreenState.Hidden, pila[0].ScreenState);
    }

    [Fact]
    public void MusicChainsADifferentTrackEachTimeAndTheProfileSetsTheVolumes()
    {
        var juego = new Juego();
        var pistas = new HashSet<int>();
        for (int i = 0; i < 60; i++)
        {
            int antes = Campo<int>(juego.Pantallas, "cancionactual");
            Cue anterior = Campo<Cue>(juego.Pantallas, "musica");
            juego.Esperar(1);
            // In every frame of this run the track index and the Cue change, and the new Cue is
            // playing.
            Assert.NotEqual(antes, Campo<int>(juego.Pantallas, "cancionactual"));
            Assert.NotSame(anterior, Campo<Cue>(juego.Pantallas, "musica"));
            Assert.True(Campo<Cue>(juego.Pantallas, "musica").IsPlaying);
            pistas.Add(Campo<int>(juego.Pantallas, "cancionactual"));
        }
        // The 60 frames touch exactly five different tracks.
        Assert.Equal(5, pistas.Count);

        juego.Pantallas.Datos.volumenmusica = 6;
        juego.Pantallas.Datos.volumensonido = 1;
        juego.Esperar(1);
        // The profile's volumes, 0 to 7, are divided by 7: music 6 gives 6/7, effects 1 gives 1/7.
        Assert.Equal(6 / 7f, juego.Pantallas.engine.GetCategory("Music").Volume);
        Assert.Equal(1 / 7f, juego.Pantallas.engine.GetCategory("Default").Volume);
    }

    [Fact]
    public void BackgroundCameraOrbitsAndFliesOverheadWhileATrackIsHighlighted()
    {
        var juego = new Juego();
        var fondo = new BackgroundScreen();
        juego.Pantallas.AddScreen(fondo, null);
        // The view looks at the origin, so the camera sits on its Z axis, its distance away.
        Vector3 Camara()
        {
            Matrix vista = Campo<Matrix>(fondo, "vista");
            Assert.InRange(Math.Abs(vista.M41) + Math.Abs(vista.M42), 0, 1);
            // A look-at view of the origin has M43 = −|eye| and the unit Z axis (M13, M23, M33)
            // pointing at the eye, so eye = −M43 · axis.
            return -vista.M43 * new Vector3(vista.M13, vista.M23, vista.M33);
        }
        double Lejos(Vector3 c) => Math.Sqrt(c.X * c.X + c.Z * c.Z);

        juego.Esperar(200);
        Vector3 a = Camara();
        juego.Esperar(60);
        Vector3 b = Camara();
        // Over 60 frames the angle around Y moves 0.06 rad; IEEERemainder folds the difference
        // across ±π.
        Assert.Equal(0.06, Math.IEEERemainder(Math.Atan2(a.X, a.Z) - Math.Atan2(b.X, b.Z), 2 * Math.PI), 3);
        foreach (Vector3 c in new[] { a, b })
        {
            Assert.InRange(c.Y, 1990, 16030);
            Assert.InRange(Lejos(c), 55000 * Math.Sqrt(2), 120030 * Math.Sqrt(2));
        }

        // Highlighting track 3 sends the camera overhead: at least 450000 high and nearly above
        // the origin.
        juego.Pantallas.elegido = 3;
        juego.Esperar(120);
        Vector3 arriba = Camara();
        Assert.True(arriba.Y >= 450000);
        Assert.InRange(Lejos(arriba), 0, 1000 * Math.Sqrt(2) + 1);

        // An index of 100 sends the camera back into the orbit ranges.
        juego.Pantallas.elegido = 100;
        juego.Esperar(200);
        Assert.InRange(Camara().Y, 1990, 16030);
        Assert.InRange(Lejos(Camara()), 55000 * Math.Sqrt(2), 120030 * Math.Sqrt(2));
    }

    // The game as Program starts it, run frame by frame in-process.
    sealed class JuegoCompleto : NetworkStateManagementGame
    {
        internal JuegoCompleto()
        {
            ((GraphicsDeviceManager)Services.GetService(typeof(IGraphicsDeviceService))).CreateDevice();
            Initialize();
            // As Run does before the first frame: components added from now on are initialized at once.
            typeof(Game).GetField("running", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, true);
        }

        internal string Esperar(int fotogramas)
        {
            // Advances frames and returns the text drawn by the last one.
            for (int i = 0; i < fotogramas; i++) Tick();
            return string.Concat(SpriteBatch.Screen.Select(linea => linea + "\n"));
        }
    }

    [Fact]
    public void InviteInTheFullGameJoinsTheSessionAndStartsTheRace()
    {
        Guide.SimulateTrialMode = false;
        try
        {
            Guide.ShowSignIn(1, false);
            var juego = new JuegoCompleto();
            // Accepted while signed in and not in the trial, the invite shows Loading... on the
            // very next frame.
            NetworkSession.RaiseInviteAccepted();
            Assert.Contains("Loading...", juego.Esperar(1));
            string carrera = juego.Esperar(60);
            Assert.Contains("100,20 White Total time", carrera);
            // The joined line names the signed-in player by the machine's user name.
            Assert.Contains($"900,50 White {Environment.UserName} joined\n", carrera);
        }
        finally
        {
            Guide.SimulateTrialMode = true;
        }
    }

    [Fact]
    public void NetworkErrorScreenNamesEachKindOfFailure()
    {
        var juego = new Juego();
        var casos = new (Exception, bool, string)[]
        {
            (new GamerPrivilegeException(), true, "Online play is not available in the trial version."),
            (new GamerPrivilegeException(), false, "This profile is not allowed to play online."),
            (new NetworkSessionJoinException("", NetworkSessionJoinError.SessionFull), true, "The session is full."),
            (new NetworkSessionJoinException("", NetworkSessionJoinError.SessionNotFound), true, "The session could not be found."),
            (new NetworkSessionJoinException("", NetworkSessionJoinError.SessionNotJoinable), true, "The session cannot be joined now."),
            (new NetworkNotAvailableException(), true, "The network is not available."),
            (new NetworkException(), true, "A network error occurred."),
            (new InvalidOperationException(), true, "An unknown error occurred."),
        };
        foreach (var (excepcion, prueba, mensaje) in casos)
        {
            Guide.SimulateTrialMode = prueba;
            GameScreen caja;
            // The trial flag is read when the screen is built, so it is reset right after the
            // constructor.
            try { caja = new NetworkErrorScreen(excepcion); }
            finally { Guide.SimulateTrialMode = true; }
            juego.Pantallas.AddScreen(caja, null);
            // The whole frame must be this one line, position, colour and message; removing the
            // box keeps the next case alone on screen.
            Assert.Matches(@"^\d+,\d+ \S+ " + System.Text.RegularExpressions.Regex.Escape(mensaje) + "\n$", juego.Esperar(1));
            juego.Pantallas.RemoveScreen(caja);
        }
    }
}
