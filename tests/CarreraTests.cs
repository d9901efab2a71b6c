/*
 * Checks the racing game in two ways. Whole runs of the program are driven by a pad script, and
 * their printed screens are searched for lines. Other tests call the track collision, the lap
 * counter, the race ranking and the countdown directly. The fixtures load content from the Content
 * folder, and one frame of game time is 166667 ticks.
 */
using carrera;
using InstancedModelSample;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests;

public class CarreraTests
{
    /// <summary>
    /// About 16.67 ms, so sixty frames take about a second off the countdown.
    /// </summary>
    static readonly GameTime Fotograma = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(166667), TimeSpan.Zero, TimeSpan.FromTicks(166667));

    static readonly ContentManager Contenido = new ContentManager(null, "Content");

    static colisiones Anillo()
    {
        var colision = new colisiones();
        colision.anadiryseparar(Contenido.Load<Model>("circuito//circuitofut0"));
        return colision;
    }

    static coche Coche(int i, Vector3 posicion, Vector3 inercia)
    {
        var coche = new coche();
        coche.cargar(Contenido, i, posicion, posicion);
        coche.IA = false;
        coche.inercia = inercia;
        return coche;
    }

    [Fact]
    public void StartsTheRaceWithTreesAndCheckpoints()
    {
        // Carrera runs the whole game on a pad script, and Pantallas splits the output into
        // screens; each asserted line reads x,y, colour name, text.
        string[] pantallas = Programa.Pantallas(Programa.Carrera("wait 2\n"));
        Assert.Single(pantallas);
        Assert.Contains("100,200 White 800\n", pantallas[0]);
        Assert.Matches(@"100,100 White \{X:\S+ Y:\S+ Z:\S+\}", pantallas[0]);
        // The first checkpoint stands at the start: 90 s plus its 70 s.
        Assert.Contains("640,20 White 159\n", pantallas[0]);
    }

    [Fact]
    public void PadDrivesCarZeroAndBackEndsTheProgram()
    {
        string[] pantallas = Programa.Pantallas(Programa.Carrera("wait 120\nRightTrigger=1 300\nBack\nwait 5\n"));
        Assert.Equal(3, pantallas.Length);
        // Finds the first line starting with the prefix; First throws if there is none, which
        // fails the test.
        string Linea(string p, string donde) => p.Split('\n').First(l => l.StartsWith(donde));
        // Car 0's position, car 1's nearest point (it drives itself) and the countdown move.
        foreach (string donde in new[] { "100,100 ", "100,150 ", "640,20 " })
            Assert.NotEqual(Linea(pantallas[0], donde), Linea(pantallas[1], donde));
    }

    [Fact]
    public void EdgesAreVertexEightAndZeroOfEverySixteenScaledZUp()
    {
        Directory.CreateDirectory("Content/prueba");
        // Thirty-two vertices, with vertex i at (i, i+100, i+200), so each expected point names
        // its source: two blocks of sixteen.
        File.WriteAllLines("Content/prueba/pista.obj", Enumerable.Range(0, 32).Select(i => $"v {i} {i + 100} {i + 200}"));
        var colision = new colisiones();
        colision.anadiryseparar(new ContentManager(null, "Content").Load<Model>("prueba/pista"));
        Assert.Equal(2, colision.containedPolys.Count);
        // Vertex 8, (8, 108, 208), becomes (8, 208, -108) times 2.54: the file's Z turns into Y,
        // and its Y into minus Z.
        Assert.Equal(new Vector3(8 * 2.54f, 208 * 2.54f, 108 * -2.54f), colision.containedPolys[0].verts);
        Assert.Equal(new Vector3(24 * 2.54f, 224 * 2.54f, 124 * -2.54f), colision.containedPolys[1].verts);
        Assert.Equal(new Vector3(0, 200 * 2.54f, 100 * -2.54f), colision.containedPolys2[0].verts);
        Assert.Equal(4, colision.total);
    }

    [Fact]
    public void WallSlowsACarRunningIntoItAndRoadCarriesItAbove()
    {
        var colision = Anillo();
        Vector3 borde = colision.containedPolys[10].verts, otro = colision.containedPolys2[10].verts;
        Vector3 haciaborde = Vector3.Normalize(borde - otro);
        // Starts 150 units inside edge point 10, on the line between the two edges, heading
        // straight at it at speed 100.
        var coche = Coche(0, borde - haciaborde * 150, haciaborde * 100);
        colision.detectarcolision(coche.posicioncoche, coche, 0);
        // Only the velocity along that line is checked: 100 must fall to between 15 and 25.
        Assert.InRange(Vector3.Dot(coche.inercia, haciaborde), 15, 25);
        Assert.Equal(borde.Y + 200, coche.posicioncoche.Y, 0);

        // Midway between the edges with the same velocity, the velocity stays as it is, and only
        // the nearest point changes, to 10.
        var libre = Coche(1, (borde + otro) / 2, haciaborde * 100);
        colision.detectarcolision(libre.posicioncoche, libre, 1);
        Assert.Equal(haciaborde * 100, libre.inercia);
        Assert.Equal(10, libre.puntocercano);
    }

    [Fact]
    public void LapCountsOnlyTheStepFromPointOneToTwoOrBackToZero()
    {
        var coche = new coche();
        // Trace: 944 to 0 and 0 to 1 leave 0 laps; 1 to 2 adds one; 2 to 3, 3 to 2 and 2 to 1
        // change nothing; 1 to 0 takes it back to 0; then 0 to 1 and 1 to 2 make it 1 again.
        int[] puntos = { 944, 0, 1, 2, 3, 2, 1, 0, 1, 2 };
        int[] vueltas = { 0, 0, 0, 1, 1, 1, 1, 0, 0, 1 };
        for (int i = 0; i < puntos.Length; i++)
        {
            coche.puntocercano = puntos[i];
            coche.calculovueltas();
            Assert.Equal(vueltas[i], coche.numerovueltas);
        }
    }

    [Fact]
    public void RacePositionCountsLapsThenPoints()
    {
        var interfaz = new interfaz();
        // Index 0 is the checked car; with all laps at 0, the four rivals past point 50 (60, 70,
        // 80, 90) make it fifth.
        interfaz.calculoposicion(new[] { 50, 10, 20, 30, 60, 70, 80, 90 }, new int[8]);
        Assert.Equal(5, interfaz.posicioncarrera);
        // Rivals a lap ahead stay ahead whatever their point.
        interfaz.calculoposicion(new[] { 50, 10, 20, 30, 60, 70, 80, 90 }, new[] { 0, 1, 1, 1, 1, 1, 1, 1 });
        Assert.Equal(8, interfaz.posicioncarrera);
        interfaz.calculoposicion(new[] { 0, 10, 20, 30, 60, 70, 80, 90 }, new[] { 1, 0, 0, 0, 0, 0, 0, 0 });
        Assert.Equal(1, interfaz.posicioncarrera);
        // With creciendo false, every rival a lap ahead and all points at 0, the car comes out
        // first, unlike the eighth place above.
        interfaz.creciendo = false;
        interfaz.calculoposicion(new int[8], new[] { 0, 1, 1, 1, 1, 1, 1, 1 });
        Assert.Equal(1, interfaz.posicioncarrera);
    }

    [Fact]
    public void CountdownRunsDownAndEachCheckpointAddsSeventySecondsOnce()
    {
        var interfaz = new interfaz();
        interfaz.posiciones[3] = new Vector3(0, 0, 700000);
        for (int i = 0; i < 60; i++) interfaz.actualizar(Fotograma, new Vector3(0, 0, 500000));
        Assert.Equal(TimeSpan.FromSeconds(90) - TimeSpan.FromTicks(166667 * 60), interfaz.cuentaatras);
        interfaz.actualizar(Fotograma, new Vector3(0, 0, 702999));
        interfaz.actualizar(Fotograma, new Vector3(0, 0, 702999));
        // Checkpoint 3 is 2999 units away on these two frames, and 70 s is added only once: 160 s
        // minus 62 frames, not 230 s.
        Assert.Equal(TimeSpan.FromSeconds(160) - TimeSpan.FromTicks(166667 * 62), interfaz.cuentaatras);
    }
}
