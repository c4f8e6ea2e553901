/*
 * Runs the AutoTurbo script against the stub game. Each test writes a settings file under scripts,
 * feeds text commands through Game.Run and compares everything printed to the console with the
 * expected fit and notification lines. The constructor points Console output at a fresh writer and
 * empties World.Vehicles, because both are static and shared between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GTA;
using Xunit;

public class AutoTurboTests
{
    const string Fitted = "adder: Turbo fitted\n";
    const string Enabled = "[notification] ~b~[AutoTurbo] ~w~adder Turbo has been enabled\n";
    StringWriter output = new StringWriter();

    public AutoTurboTests()
    {
        Console.SetOut(output);
        World.Vehicles.Clear();
        Directory.CreateDirectory("scripts");
        File.Delete("scripts/AutoTurbo.ini");
    }

    List<Script> Start(string settings)
    {
        File.WriteAllText("scripts/AutoTurbo.ini", "[GENERAL_SETTINGS]\n" + settings);
        return new List<Script> { new AutoTurbo() };
    }

    string Play(List<Script> scripts, string commands)
    {
        Game.Run(scripts, new StringReader(commands));
        return output.ToString();
    }

    [Fact]
    public void SettingsGiveModelsAllCarsAndDebug()
    {
        var scripts = Start("model = t20\nmodel = ADDER\nAllCars = true\nDebug = true");
        // Both listed vehicles are fitted in spawn order, so each gets a fit line followed by a
        // notification line.
        Assert.Equal(Fitted + Enabled + (Fitted + Enabled).Replace("adder", "t20"), Play(scripts, "spawn adder\nspawn t20\nwait 100"));
    }

    [Fact]
    public void MissingSettingsWarnAndFitNothing()
    {
        // No Start call is made, so the ini file the constructor deleted stays missing.
        Assert.Equal("[notification] SCRIPT RESET ~b~AutoTurbo 1.0 ~r~AutoTurbo can't find AutoTurbo.ini. All settings default.\n",
            Play(new List<Script> { new AutoTurbo() }, "drive adder\nwait 100"));
    }

    [Fact]
    public void PlayersListedVehicleIsFittedAtMostOnceASecond()
    {
        var scripts = Start("model = adder\nAllCars = false\nDebug = true");
        // One fit is expected in total. The t20 is unlisted, the second fresh adder gets only 900
        // ms and nothing else is fitted.
        Assert.Equal(Fitted + Enabled, Play(scripts, "spawn adder\ndrive t20\nwait 100\nwalk\nwait 1100\ndrive adder\nwait 1000\ndrive adder\nwait 900"));
    }

    [Fact]
    public void AllCarsFitsEveryListedVehicleOnly()
    {
        Assert.Equal(Fitted + Fitted, Play(Start("model = adder\nAllCars = true"), "spawn adder\nspawn t20\ndrive t20\ndrive adder\nwait 100"));
    }

    [Fact]
    public void ReloadCheatReadsTheFileAgain()
    {
        var scripts = Start("model = adder\nmodel = t20\nAllCars = true");
        // Overwriting the file after Start is what lets the reload cheat drop t20. Only adder then
        // loads and gets fitted.
        File.WriteAllText("scripts/AutoTurbo.ini", "[GENERAL_SETTINGS]\nmodel = adder\nAllCars = true");
        Assert.Equal("[notification] Loading AutoTurbo models:\n[notification] adder loaded\n" + Fitted,
            Play(scripts, "cheat reload autoturbo\nwait 100\nspawn adder\nspawn t20\nwait 1100"));
    }
}
