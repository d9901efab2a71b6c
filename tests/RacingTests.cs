/*
 * Plays the built FS Racing through Programa.Racing. Each script is made of button names, invite
 * and wait N lines, and the run gives back one screen per command, each a list of "x,y colour
 * text" lines. Almacen gives each run its own storage folder, optionally seeded with a save file.
 * Tests that reuse a folder check what one run saved against what the next one reads. Indexes
 * count commands, so p[7] is the screen after the eighth command and p[^1] the one after the last.
 */
using Xunit;

namespace Tests;

// What FS Racing does, played through the built program with a command script.
public class RacingTests
{
    // Past the logo, Start signs player One in, loads the profile and opens the main menu.
    internal const string Menu = "wait 200\nStart\nwait 30\nStart\nwait 30\nStart\nwait 30\n";

    internal static string Almacen(string partida = null)
    {
        // A fresh temporary folder; without a save the program creates FSRacing there itself.
        string dir = Directory.CreateTempSubdirectory().FullName;
        if (partida != null)
        {
            Directory.CreateDirectory(Path.Combine(dir, "FSRacing"));
            File.WriteAllText(Path.Combine(dir, "FSRacing", "savegame.sav"), partida);
        }
        return dir;
    }

    /// <summary>
    /// Without a store, each run gets a new empty one, so no run sees another's save.
    /// </summary>
    internal static string[] Jugar(string guion, string almacen = null) =>
        Programa.Pantallas(Programa.Racing(guion, almacen ?? Almacen()));

    [Fact]
    public void LogoThenTitleOverTheBackground()
    {
        string[] p = Jugar("wait 60\nwait 140\n");
        // The first screen after 60 frames has no drawn lines, only the frame header's end.
        Assert.Equal("60 ---\n", p[0]);
        Assert.Contains("600,150 White FS racing\n", p[1]);
    }

    [Fact]
    public void ThreeStartsSignInLoadTheProfileAndOpenTheMenuWithUpsell()
    {
        string almacen = Almacen();
        string[] p = Jugar(Menu + "DPadUp\nwait 5\nB\nwait 30\nStart\nwait 5\nStart\nwait 30\n", almacen);
        // p[4] shows only the title: the second Start has not opened the menu yet.
        Assert.Equal("600,150 White FS racing\n", p[4].Split('\n', 2)[1]);
        Assert.Contains("100,300 Yellow Single Player\n100,332 White Options\n100,364 White Credits\n100,396 White Unlock Full Game\n100,428 White Exit\n", p[6]);
        Assert.True(Directory.Exists(Path.Combine(almacen, "FSRacing")));
        // DPadUp from Single Player wraps to Exit.
        Assert.Contains("100,428 Yellow Exit\n", p[7]);
        Assert.Equal("600,150 White FS racing\n", p[10].Split('\n', 2)[1]);
        // After B back to the title, two Starts reopen the menu.
        Assert.Contains("100,300 Yellow Single Player\n", p[14]);
    }

    [Fact]
    public void ExitAsksFirstAThenEndsTheProgram()
    {
        string[] p = Jugar(Menu + "DPadUp\nA\nwait 12\nB\nwait 30\nA\nwait 12\nA\nwait 30\nwait 30\n");
        const string caja = "328,328 White Are you sure you want to quit the game? | A button = OK, B button = Cancel\n";
        Assert.Contains(caja, p[9]);
        Assert.DoesNotContain("quit the game", p[11]);
        Assert.Contains(caja, p[13]);
        // The second A confirms, so the program ends: the last two waits add no screens, leaving
        // 15.
        Assert.Equal(15, p.Length);
    }

    [Fact]
    public void CreditsAndBackToTheMenu()
    {
        string[] p = Jugar(Menu + "DPadDown\nDPadDown\nA\nwait 5\ninvite\nwait 30\nB\nwait 30\nB\nwait 30\n");
        Assert.Contains("Created by    Lumen Studio", p[10]);
        Assert.Contains("390,500 White Sweet Snarl by Noel Carver\n", p[10]);
        // The B that closes a message box over the credits leaves them open.
        Assert.Contains("Online play", p[12]);
        Assert.Contains("Lumen Studio", p[^3]);
        Assert.DoesNotContain("Online play", p[^3]);
        // The second B closes the credits and leaves Credits highlighted in the menu.
        Assert.DoesNotContain("Lumen Studio", p[^1]);
        Assert.Contains("100,364 Yellow Credits\n", p[^1]);
    }

    [Fact]
    public void OptionsAreSavedAndReadBackAtTheNextStart()
    {
        string almacen = Almacen();
        // Options show music 5, effects 7 and arrows on. One A takes music to 6, two take effects
        // round to 1, and one turns the arrows off.
        Jugar(Menu + "DPadDown\nA\nwait 30\nA\nDPadDown\nA\nA\nDPadDown\nA\nDPadDown\nA\nwait 30\n", almacen);
        string partida = File.ReadAllText(Path.Combine(almacen, "FSRacing", "savegame.sav"));
        Assert.Contains("<musica>6</musica>", partida);
        Assert.Contains("<sonido>1</sonido>", partida);
        Assert.Contains("<flechas>false</flechas>", partida);
        // A new run on the same store shows the saved values.
        string[] p = Jugar(Menu + "DPadDown\nA\nwait 30\n", almacen);
        Assert.Contains("100,300 Yellow Music: 6\n100,332 White Effects: 1\n100,364 White Arrows: Off\n", p[^1]);
    }

    [Fact]
    public void UpsellBuysThroughTheMarketplaceAndStaysInTrial()
    {
        string[] p = Jugar(Menu + "DPadUp\nDPadUp\nA\nwait 30\nA\nwait 5\nB\nwait 30\n");
        Assert.Contains("100,300 Yellow Buy the full game\n", p[10]);
        Assert.Contains("640,80 White Unlock Full Game\n", p[12]);
        // Backing out leaves the menu still offering the unlock, so the game is still the trial.
        Assert.Contains("100,396 Yellow Unlock Full Game\n", p[^1]);
    }

    [Fact]
    public void TrackWheelOpensThreeTracksInTrialAndOffersTheRest()
    {
        string[] p = Jugar(Menu + "A\nwait 30\nDPadDown\nDPadDown\nDPadDown\nA\nwait 20\nB\nwait 20\nA\nwait 20\nA\nwait 30\nB\nwait 30\n");
        // On the wheel, tracks 1 to 3 show white and 4 red; above track 1 sits Track 14.
        Assert.Contains("90,360 White Track 1\n81,440 White Track 2\n54,516 White Track 3\n11,584 Red Track 4\n", p[8]);
        Assert.Contains("81,280 Red Track 14\n", p[8]);
        Assert.Contains("90,360 Red Track 4\n", p[11]);
        Assert.Contains("168,328 White This track comes with the full game.", p[13]);
        // B closes the box; the A at index 16 opens it again, and A on the box leads to the buy
        // screen.
        Assert.DoesNotContain("full game.", p[15]);
        Assert.Contains("168,328 White This track comes with the full game.", p[17]);
        Assert.Contains("100,300 Yellow Buy the full game\n", p[19]);
        Assert.Contains("100,300 Yellow Single Player\n", p[^1]);
    }

    [Fact]
    public void DirectionsShowTheBestTimesPerDifficulty()
    {
        var tiempos = string.Concat(Enumerable.Range(0, 30).Select(i => "<int>0</int>"));
        // Thirty ints per list: primero, then 29 zeros, since each <int>0</int> is 12 characters
        // long.
        string Lista(string nombre, int primero) => $"<{nombre}><int>{primero}</int>{tiempos.Substring(12 * 1)}</{nombre}>";
        string partida = "<SaveGameData><circuitos>" + string.Concat(Enumerable.Repeat("<boolean>false</boolean>", 30)) + "</circuitos>"
            + Lista("tiemposNor1", 83045) + Lista("tiemposInv1", 0) + Lista("tiemposNor2", 0) + Lista("tiemposInv2", 65007)
            + Lista("tiemposNor3", 0) + Lista("tiemposInv3", 0) + Lista("tiemposNor4", 0) + Lista("tiemposInv4", 0)
            + "<sonido>7</sonido><musica>5</musica><flechas>true</flechas></SaveGameData>";
        string[] p = Jugar(Menu + "A\nwait 30\nA\nwait 5\nDPadDown\nwait 5\n", Almacen(partida));
        Assert.Contains("225,325 White Normal\n225,375 White Inverse\n", p[^3]);
        // 83045 ms shows as 1:23.045 on the Normal side; after DPadDown the Inverse side shows
        // 65007 as 1:05.007.
        Assert.Contains("1000,250 Blue 1:23.045\n", p[^3]);
        Assert.Contains("1000,350 Blue 1:05.007\n", p[^1]);
    }

    [Fact]
    public void CarChoiceLoadsTheRace()
    {
        string[] p = Jugar(Menu + "A\nwait 30\nA\nwait 5\nA\nwait 30\nDPadRight\nwait 5\nA\nwait 60\n");
        Assert.Contains("550,530 BlanchedAlmond Normal\n", p[12]);
        // DPadRight changes the car from Normal to Easy before A starts loading.
        Assert.Contains("550,530 BlanchedAlmond Easy\n", p[14]);
        Assert.Contains("Loading...", p[15]);
        Assert.Contains("Total time", p[^1]);
    }

    [Fact]
    public void UnreadableSaveShowsTheErrorBoxAndReturnsToTheTitle()
    {
        string[] p = Jugar(Menu + "A\nwait 20\nA\nwait 30\n", Almacen("garbage"));
        Assert.Contains("328,328 White Your saved game could not be read.", p[^3]);
        // A closes the box and only the title is left under the frame header.
        Assert.Equal("600,150 White FS racing\n", p[^1].Split('\n', 2)[1]);
    }
}
