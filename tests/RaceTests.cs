/*
 * Checks the race of FS Racing in two ways. RaceTests plays the built program through
 * RacingTests.Jugar and reads back the save file it writes. RacePartsTests builds the race classes
 * in-process, loading from the Content folder, and drives them directly: checkpoints and the
 * countdown, the nearest-segment search and road snapping, camera views, visibility, and tree
 * cleaning in both programs. Screens are counted from the end, so p[^1] is the screen after the
 * last command of a script.
 */
extern alias fs;

using System.Xml.Linq;
using fs::carrera;
using fs::InstancedModelSample;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests;

// The race through the built FS Racing: a recorded lap of the ring (vuelta.txt: title, menus, track 1,
// Normal, the Normal car, the lap, then the direction screen) and a race that only waits.
public class RaceTests
{
    /// <summary>
    /// Read once from the output folder; both laps in the first test replay this same script.
    /// </summary>
    static readonly string Vuelta = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "vuelta.txt"));

    /// <summary>
    /// The store folder is the one the built program gets as XNA_STORAGE_ROOT; the save always sits
    /// under its FSRacing subfolder.
    /// </summary>
    static XElement Partida(string almacen) => XElement.Load(Path.Combine(almacen, "FSRacing", "savegame.sav"));

    /// <summary>
    /// Gives the first child of a named list, e.g. the first &lt;int&gt; of tiemposNor2, which is
    /// track 1's entry.
    /// </summary>
    static string Primero(XElement partida, string lista) => partida.Element(lista).Elements().First().Value;

    [Fact]
    public void LapCompletesTheLevelSavesABetterTimeOnlyAndTheDirectionChoiceShowsIt()
    {
        // A fresh, empty store, so this first lap has no previous best and the run creates the
        // save file itself.
        string almacen = RacingTests.Almacen();
        string[] p = RacingTests.Jugar(Vuelta, almacen);
        // The level-complete box first appears on the screen after the lap, p[^7], and not on the
        // one before it.
        Assert.DoesNotContain("Level Complete", p[^8]);
        Assert.Contains("100,20 White Total time 1:20.549\n", p[^7]);
        Assert.Contains("500,300 Yellow Level Complete\n500,350 Yellow Previous best --:--.---\n500,400 Yellow Congratulations!\n", p[^7]);
        XElement partida = Partida(almacen);
        // The shown 1:20.549 is stored as 80549 milliseconds, and only in the tiemposNor2 list;
        // tiemposNor1 keeps 0.
        Assert.Equal("80549", Primero(partida, "tiemposNor2"));
        Assert.Equal("0", Primero(partida, "tiemposNor1"));
        // The first entry of circuitos marks track 1 as finished.
        Assert.Equal("true", Primero(partida, "circuitos"));
        // After the replay the menus come back; the direction screen shows the time as Normal's.
        Assert.Contains("100,300 Yellow Single Player\n", p[^6]);
        // On the direction screen the Normal row is highlighted, and the lap's time shows under
        // the Normal label at x 1000.
        Assert.Contains("225,325 White Normal\n", p[^1]);
        Assert.Contains("1000,300 Blue Normal\n1000,350 Blue 1:20.549\n", p[^1]);

        // The same lap against a better time: no record, the better time stays.
        File.WriteAllText(Path.Combine(almacen, "FSRacing", "savegame.sav"),
            partida.ToString().Replace("<int>80549</int>", "<int>60000</int>"));
        // The same store now holds 60000, a better time than the lap's 80549, so the replayed lap
        // must not beat it.
        p = RacingTests.Jugar(Vuelta, almacen);
        // Best time at 100,60 shows the stored record during the race, and the previous best
        // matches it.
        Assert.Contains("100,60 White Best time 1:00.000\n500,300 Yellow Level Complete\n500,350 Yellow Previous best 1:00.000\n", p[^7]);
        Assert.DoesNotContain("Congratulations!", p[^7]);
        // The worse lap leaves 60000 in the save rather than writing 80549.
        Assert.Equal("60000", Primero(Partida(almacen), "tiemposNor2"));
        Assert.Contains("1000,350 Blue 1:00.000\n", p[^1]);
    }

    [Fact]
    public void CountdownRunningOutIsGameOverThenTheReplayAndTheMainMenu()
    {
        // After the menu, the four A presses pick Single Player, track 1, the direction and the
        // car; the waits then let the countdown run out. With one screen per command, p[^4]
        // follows wait 5200, p[^3] follows wait 400 and p[^1] follows the closing wait 90.
        string[] p = RacingTests.Jugar(RacingTests.Menu + "A\nwait 30\nA\nwait 10\nA\nwait 30\nA\nwait 120\nwait 5200\nwait 400\nA\nwait 90\n");
        // After 120 + 5200 waiting frames the countdown at 640,20 reads 1 and the race is still
        // on.
        Assert.Contains("640,20 White 1\n", p[^4]);
        Assert.DoesNotContain("Game Over", p[^4]);
        Assert.Contains("500,300 Yellow Game Over\n500,350 Yellow Try again\n", p[^3]);
        // 400 frames later the countdown is gone and Game Over is up.
        Assert.DoesNotContain("640,20", p[^3]);
        Assert.Contains("100,300 Yellow Single Player\n", p[^1]);
    }
}

// FS Racing's own race parts, in-process. camara.perspectiva is static: only this class touches it.
public class RacePartsTests
{
    /// <summary>
    /// One content manager shared by every test in this class, loading from the Content folder.
    /// </summary>
    static readonly ContentManager Contenido = new ContentManager(null, "Content");

    /// <summary>
    /// 166667 ticks of 100 ns each, about 16.67 ms, which is one sixtieth of a second per update.
    /// </summary>
    static readonly GameTime Fotograma = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(166667), TimeSpan.Zero, TimeSpan.FromTicks(166667));

    [Fact]
    public void CheckpointsCountInOrderEachAddsTiempoOnceAndTheStartCountsLast()
    {
        // The same lap is driven in both directions; the checkpoint order below flips with
        // direccion.
        foreach (bool direccion in new[] { true, false })
        {
            var interfaz = new interfaz();
            // Seven checkpoints on the X axis, 10000 apart; point 0 is the start line.
            Vector3[] puntos = Enumerable.Range(0, 7).Select(k => new Vector3(k * 10000, 0, 0)).ToArray();
            interfaz.cargar(Contenido, puntos, new float[7], Enumerable.Repeat(Vector3.Up, 7).ToArray(), new int[7], 7, 55, new GraphicsDevice(), direccion, 1);
            TimeSpan esperado = TimeSpan.FromSeconds(90);
            // One update, then the expected countdown: every frame takes 166666 ticks off, and a
            // checkpoint passed for the first time adds segundos.
            void Paso(Vector3 coche, int segundos, bool replay = false)
            {
                interfaz.actualizar(Fotograma, coche, replay, 0, 945);
                esperado += TimeSpan.FromSeconds(segundos) - TimeSpan.FromTicks(166666);
                Assert.Equal(esperado, interfaz.cuentaatras);
            }
            // Far from every point, only the frame time comes off; standing on the start adds
            // nothing, since the start counts last.
            Paso(new Vector3(0, 0, 50000), 0);
            Paso(puntos[0], 0);
            foreach (int k in direccion ? new[] { 1, 2, 3, 4, 5, 6 } : new[] { 6, 5, 4, 3, 2, 1 })
            {
                // Being 2999 off a checkpoint still passes it and adds 55 s; standing on it right
                // after adds nothing, so each checkpoint counts once.
                Paso(puntos[k] + new Vector3(0, 0, 2999), 55);
                Paso(puntos[k], 0);
            }
            // Six checkpoints passed in order still leave the start unflagged.
            Assert.False(interfaz.checkpointpasado[0]);
            // Back at the start after all six, the start adds 55 s and is flagged.
            Paso(puntos[0], 55);
            Assert.True(interfaz.checkpointpasado[0]);
            // Fifteen updates so far (2 before the loop, 12 in it, this 1), each counted as 166666
            // ticks of total time.
            Assert.Equal(TimeSpan.FromTicks(166666 * 15), interfaz.tiempototal);
            // In a replay update the countdown is still expected to drop, but the total time does
            // not grow.
            Paso(new Vector3(0, 0, 50000), 0, replay: true);
            Assert.Equal(TimeSpan.FromTicks(166666 * 15), interfaz.tiempototal);
        }
    }

    /// <summary>
    /// Collision data of the ring model, separated into the per-point polygon lists the tests
    /// index.
    /// </summary>
    static colisiones Anillo()
    {
        var colision = new colisiones();
        colision.anadiryseparar(Contenido.Load<Model>("circuito//circuitofut1"));
        return colision;
    }

    /// <summary>
    /// The preset puntocercano is where the nearest-segment search starts from.
    /// </summary>
    static coche Coche(Vector3 posicion, int punto)
    {
        var coche = new coche();
        coche.cargar(Contenido, 0, posicion, posicion);
        coche.puntocercano = punto;
        return coche;
    }

    [Fact]
    public void NearestSegmentIsSearchedEightPointsAroundTheCarsPoint()
    {
        var colision = Anillo();
        // (the car's point, the point it searches from, the point found), across the ring's end too.
        foreach (var (punto, desde, hallado) in new[] { (100, 95, 100), (100, 91, 99), (100, 109, 101), (3, 940, 3), (941, 4, 941) })
        {
            // The midpoint of the two polygon lists' vertices at punto, a spot on the road at that
            // point.
            coche coche = Coche((colision.containedPolys[punto].verts + colision.containedPolys2[punto].verts) / 2, desde);
            colision.detectarcolision(coche.posicioncoche, coche, false, 0);
            Assert.Equal(hallado, coche.puntocercano);
        }
    }

    [Fact]
    public void RoadSnapsTheCarOntoItsPlaneExceptInTheReplay()
    {
        var colision = Anillo();
        foreach (bool replay in new[] { false, true })
        {
            // Placed 500 above the road near the ring's last point, 944.
            coche coche = Coche(new Vector3(0, 500, 549700), 944);
            colision.detectarcolision(coche.posicioncoche, coche, replay, 0);
            // In live play the height snaps to the road plane, 0 here; in the replay it stays at
            // 500.
            Assert.Equal(replay ? 500 : 0, coche.posicioncoche.Y, 2);
            // Only the height changes: X, Z and the nearest point are kept.
            Assert.Equal(new Vector2(0, 549700), new Vector2(coche.posicioncoche.X, coche.posicioncoche.Z));
            Assert.Equal(944, coche.puntocercano);
        }
    }

    [Fact]
    public void RightShoulderCyclesThreeViewsInTheRaceAndFourInTheReplayOncePerPress()
    {
        var pulsado = new GamePadState(Buttons.RightShoulder, Vector2.Zero, Vector2.Zero, 0, 0);
        var suelto = new GamePadState(0, Vector2.Zero, Vector2.Zero, 0, 0);
        foreach (bool replay in new[] { false, true })
        {
            // perspectiva is static, so each run starts from the chase view, 0.
            camara.perspectiva = 0;
            var camera = new camara();
            var vistas = new List<int>();
            // The first two states are one held press; only a release followed by a new press
            // changes the view again.
            foreach (GamePadState pad in new[] { pulsado, pulsado, suelto, pulsado, suelto, pulsado, suelto, pulsado })
            {
                camera.actualizarcamara(pad, new coche(), Vector3.Zero, -1, replay);
                vistas.Add(camara.perspectiva);
            }
            // Race: 0→1→2→0→1, three views. Replay: 0→1→2→3→0, four views.
            Assert.Equal(replay ? new[] { 1, 1, 1, 2, 2, 3, 3, 0 } : new[] { 1, 1, 1, 2, 2, 0, 0, 1 }, vistas);
        }
        // Live play after the replay view: the first press goes back to the chase view.
        camara.perspectiva = 3;
        new camara().actualizarcamara(pulsado, new coche(), Vector3.Zero, -1, false);
        Assert.Equal(0, camara.perspectiva);
        // Put back to 0 so the static view does not carry into later runs.
        camara.perspectiva = 0;
    }

    [Fact]
    public void PiecesWithinTheDistanceAreVisibleAndCounted()
    {
        var vis = new visibilidad();
        // Pieces at distance 0, exactly 300000, 300001 and 500000 from the origin.
        Vector3[] piezas = { Vector3.Zero, new Vector3(300000, 0, 0), new Vector3(300001, 0, 0), new Vector3(0, 0, -500000) };
        foreach (Vector3 pieza in piezas) vis.crear(pieza, 0, 0);
        vis.medias();
        // A piece exactly 300000 away counts as visible; one 300001 away does not.
        vis.calculovisibilidad(null, Vector3.Zero, 300000, 0);
        Assert.Equal(new[] { true, true, false, false }, vis.visible);
        Assert.Equal(2, vis.totalvisibles);
        // Seen from the far piece, only that piece is within reach, and the count follows.
        vis.calculovisibilidad(null, new Vector3(0, 0, -500000), 300000, 0);
        Assert.Equal(new[] { false, false, false, true }, vis.visible);
        Assert.Equal(1, vis.totalvisibles);
    }

    [Fact]
    public void GroupedPiecesAreAllFlaggedAndCountedRunAfterRun()
    {
        // Type 2 decides five pieces at a time, type 3 twelve (away from the track's ends).
        foreach (int tipo in new[] { 2, 3 })
        {
            var vis = new visibilidad();
            // Thirty pieces one unit apart along X, the third argument running 100 to 129 against
            // the 100 given to calculovisibilidad.
            for (int k = 0; k < 30; k++) vis.crear(new Vector3(k, 0, 0), tipo, 100 + k);
            vis.medias();
            vis.calculovisibilidad(null, Vector3.Zero, 1000, 100);
            // Every piece lies within 1000, so each group must flag all its members and the count
            // must reach all 30.
            Assert.All(vis.visible, Assert.True);
            Assert.Equal(30, vis.totalvisibles);
        }
    }

    [Fact]
    public void TreeCleaningTestsEveryPositionAlsoTheFirstAndTheOneAfterARemoval()
    {
        Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
        // Twelve positions expected to go. The list starts with them, back to back, so both the
        // first position and each one right after a removal get tested.
        var quitadas = new List<Vector3> { V(50, 0, 30000), V(-50, 0, 31000), V(30000, 0, 50), V(31000, 0, -50), V(500000, 0, 505000),
            V(505000, 0, 500000), V(40000, -20000, 40000), V(41000, -20000, 41000), V(150, 0, 50000), V(-150, 0, 51000), V(60000, 0, 150), V(61000, 0, -150) };
        var quedan = new List<Vector3> { V(70000, 0, 70000), V(80000, 0, 80000) };
        var entrada = quitadas.Concat(quedan).ToList();
        var pista = new List<Vector3> { V(500000, 0, 500000) };
        // FS Racing's version, then carrera's.
        var arbol = new arboles { posicionarboles = new List<Vector3>(entrada) };
        arbol.limpiar(pista);
        Assert.Equal(quedan, arbol.posicionarboles);
        // carrera's own arboles gets the same input and must give the same result, order included.
        var arbol2 = new global::carrera.arboles { posicionarboles = new List<Vector3>(entrada) };
        arbol2.limpiar(pista);
        Assert.Equal(quedan, arbol2.posicionarboles);
    }
}
