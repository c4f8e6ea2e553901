using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
public class AutoTurbo : GTA.Script
{
    public AutoTurbo()
    {
        Tick += OnTick;
        // Model notices appear only for a reload, not at startup.
        LoadSettings(false);
    }
    int GametimeRef;
    bool Debug;
    bool AllCars;
    string ScriptName = "AutoTurbo";
    string ScriptVer = "1.0";
    List<GTA.Model> Models = new List<GTA.Model>();

    private void OnTick(object sender, EventArgs e)
    {
        if (WasCheatStringJustEntered("reload autoturbo"))
        {
            // LoadSettings appends to Models, so the list is emptied first. Without this, every
            // reload would add duplicate entries.
            Models.Clear();
            LoadSettings(true);
        }
        if (GametimeRef < Game.GameTime)
        {
            // This limits the scan to once per 1000 ms of game time. GametimeRef starts at 0, so
            // the first tick runs the scan straight away.
            GametimeRef = Game.GameTime + 1000;
            if (AllCars)
            {
                foreach (var veh in World.GetAllVehicles())
                {
                    if (Models.Contains(veh.Model))
                    {
                        // The mod is fitted only when it is missing, so a vehicle already fitted
                        // does not raise a Debug notice every second.
                        if (!veh.IsToggleModOn(GTA.VehicleToggleMod.Turbo))
                        {
                            veh.ToggleMod(GTA.VehicleToggleMod.Turbo , true);
                            if (Debug)
                            {
                                GTA.UI.Notify("~b~[AutoTurbo] ~w~" + veh.FriendlyName + " Turbo has been enabled");
                            }
                        }
                    }
                }
            }
            else
            {
                // CurrentVehicle is null while the player is on foot.
                if (CanWeUse(Game.Player.Character.CurrentVehicle))
                {
                    Vehicle veh = Game.Player.Character.CurrentVehicle;
                    if (Models.Contains(veh.Model))
                    {
                        if (!veh.IsToggleModOn(GTA.VehicleToggleMod.Turbo))
                        {
                            veh.ToggleMod(GTA.VehicleToggleMod.Turbo , true);
                            if (Debug)
                            {
                                GTA.UI.Notify("~b~[AutoTurbo] ~w~" + veh.FriendlyName + " Turbo has been enabled");
                            }
                        }
                    }
                }
            }
        }
    }
    public static bool WasCheatStringJustEntered(string cheat)
    {
        return Function.Call<bool>(Hash._HAS_CHEAT_STRING_JUST_BEEN_ENTERED , Game.GenerateHash(cheat));
    }

    protected override void Dispose(bool dispose)
    {
        base.Dispose(dispose);
    }

    private void LoadSettings(bool debug)
    {
        if (File.Exists(Path.Combine("scripts", ScriptName + ".ini")))
        {
            if (debug)
            {
                UI.Notify("Loading " + ScriptName + " models:");
            }
            ScriptSettings config = ScriptSettings.Load(Path.Combine("scripts", ScriptName + ".ini"));
            // Every "model" key in the section is returned, so the file can list many models, one
            // per line.
            foreach (var model in config.GetAllValues("GENERAL_SETTINGS", "model"))
            {
                // Each name is converted implicitly to a Model.
                Models.Add(model);
                if (debug)
                {
                    UI.Notify(model + " loaded");
                }
            }
            // AllCars and Debug are read only when the file exists. If a reload finds no file,
            // Models stays empty but these flags keep their earlier values.
            AllCars = config.GetValue<bool>("GENERAL_SETTINGS", "AllCars", false);
            Debug = config.GetValue<bool>("GENERAL_SETTINGS", "Debug", false);
        }
        else
        {
            WarnPlayer(ScriptName + " " + ScriptVer, "SCRIPT RESET", "~r~" + ScriptName + " can't find " + ScriptName + ".ini. All settings default.");
        }
    }

    private void WarnPlayer(string script_name, string title, string message)
    {
        Function.Call(Hash._SET_NOTIFICATION_TEXT_ENTRY, "STRING");
        Function.Call(Hash._ADD_TEXT_COMPONENT_STRING, message);
        Function.Call(Hash._SET_NOTIFICATION_MESSAGE, "CHAR_SOCIAL_CLUB", "CHAR_SOCIAL_CLUB", true, 0, title, "~b~" + script_name);
    }
    bool CanWeUse(Entity entity)
    {
        return entity != null && entity.Exists();
    }
    private void DisplayHelpTextThisFrame(string text)
    {
        Function.Call(Hash._SET_TEXT_COMPONENT_FORMAT, "STRING");
        Function.Call(Hash._ADD_TEXT_COMPONENT_STRING, text);
        Function.Call(Hash._DISPLAY_HELP_TEXT_FROM_STRING_LABEL, 0, false, true, -1);
    }
}
