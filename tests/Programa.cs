using System.Diagnostics;

namespace Tests;

// Starts a built program as its user does: a command script on standard input, the printed
// screens read back.
static class Programa
{
    // The programs are built into this folder too, with their content.
    public static string Ejecutar(string dll, string guion, string almacen = null)
    {
        var info = new ProcessStartInfo("dotnet", dll)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        if (almacen != null) info.Environment["XNA_STORAGE_ROOT"] = almacen;
        using var proceso = Process.Start(info);
        var error = proceso.StandardError.ReadToEndAsync();
        var salida = proceso.StandardOutput.ReadToEndAsync();
        proceso.StandardInput.Write(guion);
        proceso.StandardInput.Close();
        if (!proceso.WaitForExit(240000)) { proceso.Kill(true); throw new TimeoutException(guion); }
        return salida.Result + error.Result;
    }

    public static string Carrera(string guion) => Ejecutar("carrera.dll", guion);

    public static string Racing(string guion, string almacen) => Ejecutar("FSRacing.dll", guion, almacen);

    // The screens one by one: the text after each "--- frame N ---" line.
    public static string[] Pantallas(string salida) =>
        salida.Split("--- frame ").Skip(1).ToArray();
}
