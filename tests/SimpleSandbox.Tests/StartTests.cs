/*
 * Launches the built Play.dll as a separate dotnet process in a new temporary working directory,
 * sends it a three-command script on standard input, and checks that the captured output lists the
 * main panel and its play button.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void PlayProgramRunsACommandScript()
    {
        var dll = Path.Combine(System.AppContext.BaseDirectory, "Play.dll");
        var dir = Directory.CreateTempSubdirectory("play").FullName; // its own prefs file and saves
        var psi = new ProcessStartInfo("dotnet", "\"" + dll + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = dir };
        using var p = Process.Start(psi);
        p.StandardInput.WriteLine("wait 5");
        p.StandardInput.WriteLine("show MainButtonPanel");
        p.StandardInput.WriteLine("click Menu ExitGame");
        // Closing input ends the script, so the ReadToEnd call can return.
        p.StandardInput.Close();
        var output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Directory.Delete(dir, true);
        Assert.Contains("MainButtonPanel", output);
        Assert.Contains("PlayButton: Button", output);
    }
}
