// Stand-in for GTA V with ScriptHookVDotNet 2: a plain world of vehicles, run by commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        protected virtual void Dispose(bool dispose) { }
        internal void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);
    }
    public static class Game
    {
        public static int GameTime;
        public static Player Player = new Player();
        internal static int? Cheat;
        /// <summary>
        /// The stub hashes the lowercased name with .NET string hashing, whereas the game computes
        /// its own hash through GET_HASH_KEY, so these values do not match real model hashes.
        /// </summary>
        public static int GenerateHash(string input) => input.ToLowerInvariant().GetHashCode();
        static void Main()
        {
            Run(Directory.GetFiles("scripts", "*.dll").SelectMany(file => Assembly.LoadFrom(file).GetTypes())
                .Where(type => type.IsSubclassOf(typeof(Script))).Select(type => (Script)Activator.CreateInstance(type)).ToList(), Console.In);
        }
        public static void Run(List<Script> scripts, TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var words = line.Trim().Split(new[] { ' ' }, 2);
                string argument = words.Length > 1 ? words[1] : "";
                switch (words[0])
                {
                    case "spawn":
                        World.Vehicles.Add(new Vehicle(argument));
                        break;
                    case "drive":
                        World.Vehicles.Add(Player.Character.CurrentVehicle = new Vehicle(argument));
                        break;
                    case "walk":
                        Player.Character.CurrentVehicle = null;
                        break;
                    case "cheat":
                        Cheat = GenerateHash(argument);
                        break;
                    case "wait":
                        for (int time = 0; time < int.Parse(argument); time += 100)
                        {
                            GameTime += 100;
                            scripts.ForEach(script => script.RaiseTick());
                            Cheat = null;
                        }
                        break;
                }
            }
        }
    }
    public class Player
    {
        public Ped Character = new Ped();
    }
    public class Entity
    {
        /// <summary>
        /// The stub always returns true, even for a vehicle dropped from World.Vehicles, while the
        /// game reports whether the entity still exists.
        /// </summary>
        public bool Exists() => true;
    }
    public class Ped : Entity
    {
        public Vehicle CurrentVehicle;
    }
    public enum VehicleToggleMod
    {
        Turbo
    }
    public class Vehicle : Entity
    {
        public readonly Model Model;
        public readonly string FriendlyName;
        List<VehicleToggleMod> mods = new List<VehicleToggleMod>();
        public Vehicle(string name)
        {
            Model = name;
            FriendlyName = name;
        }
        public bool IsToggleModOn(VehicleToggleMod mod) => mods.Contains(mod);
        public void ToggleMod(VehicleToggleMod mod, bool on)
        {
            mods.Remove(mod);
            if (on)
            {
                mods.Add(mod);
                Console.WriteLine(FriendlyName + ": " + mod + " fitted");
            }
        }
    }
    public struct Model
    {
        internal int hash;
        public static implicit operator Model(string name) => new Model { hash = Game.GenerateHash(name) };
    }
    public static class World
    {
        public static List<Vehicle> Vehicles = new List<Vehicle>();
        public static Vehicle[] GetAllVehicles() => Vehicles.ToArray();
    }
    public static class UI
    {
        public static void Notify(string message) => Console.WriteLine("[notification] " + message);
    }
    public class ScriptSettings
    {
        List<string[]> entries = new List<string[]>();
        public static ScriptSettings Load(string path)
        {
            var settings = new ScriptSettings();
            string section = "";
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split(new[] { '=' }, 2).Select(part => part.Trim()).ToArray();
                section = parts[0].StartsWith("[") ? parts[0].Trim('[', ']') : section;
                settings.entries.Add(new[] { section }.Concat(parts).ToArray());
            }
            return settings;
        }
        public string[] GetAllValues(string section, string key) => entries.Where(e => e.Length == 3 && e[0] == section && e[1] == key).Select(e => e[2]).ToArray();
        public T GetValue<T>(string section, string key, T defaultValue) =>
            GetAllValues(section, key).Select(value => (T)Convert.ChangeType(value, typeof(T))).DefaultIfEmpty(defaultValue).Last();
    }
}
namespace GTA.Math
{
    public class Vector3 { }
}
namespace GTA.Native
{
    public enum Hash
    {
        _HAS_CHEAT_STRING_JUST_BEEN_ENTERED, _SET_NOTIFICATION_TEXT_ENTRY, _ADD_TEXT_COMPONENT_STRING,
        _SET_NOTIFICATION_MESSAGE, _SET_TEXT_COMPONENT_FORMAT, _DISPLAY_HELP_TEXT_FROM_STRING_LABEL
    }
    public static class Function
    {
        static string text;
        public static void Call(Hash hash, params object[] arguments) => Call<object>(hash, arguments);
        /// <summary>
        /// Only the cheat-string, text-component and notification hashes have any effect in this
        /// stub, where the game would run every native. The stub returns only the cheat check's
        /// bool cast to T.
        /// </summary>
        public static T Call<T>(Hash hash, params object[] arguments)
        {
            if (hash == Hash._ADD_TEXT_COMPONENT_STRING)
            {
                text = (string)arguments[0];
            }
            if (hash == Hash._SET_NOTIFICATION_MESSAGE)
            {
                UI.Notify(arguments[4] + " " + arguments[5] + " " + text);
            }
            return (T)(object)(hash == Hash._HAS_CHEAT_STRING_JUST_BEEN_ENTERED && Game.Cheat == (int)arguments[0]);
        }
    }
}
