/*
 * Stand-in for the BepInEx mod loader: the plugin attribute, the base class that fills Info,
 * Config and Logger, a plain-text settings file under BepInEx/config, and a console logger.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    /// <summary>
    /// The version argument is ignored here, whereas BepInEx's attribute keeps it as a Version.
    /// </summary>
    public class BepInPlugin : Attribute
    {
        public readonly string GUID;
        public readonly string Name;

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
        }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata;
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public readonly PluginInfo Info;
        public readonly ConfigFile Config;
        protected readonly ManualLogSource Logger;

        protected BaseUnityPlugin()
        {
            this.Info = new PluginInfo { Metadata = (BepInPlugin)Attribute.GetCustomAttribute(this.GetType(), typeof(BepInPlugin)) };
            this.Config = new ConfigFile(Path.Combine("BepInEx", "config", this.Info.Metadata.GUID + ".cfg"));
            this.Logger = new ManualLogSource(this.Info.Metadata.Name);
        }
    }
}

namespace BepInEx.Configuration
{
    /// <summary>
    /// Reads "[Section]" and "key = value" lines; every value set is written back at once.
    /// </summary>
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<(string, string), string> values = new Dictionary<(string, string), string>();

        public ConfigFile(string path)
        {
            this.path = path;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string section = "";
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                // A value that itself holds "=" splits into more than two parts, so the stub drops
                // that line.
                string[] pair = line.Trim().Split('=');
                if (pair[0].StartsWith("["))
                {
                    section = pair[0].Trim('[', ']');
                }
                else if (pair.Length == 2)
                {
                    this.values[(section, pair[0].Trim())] = pair[1].Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue)
        {
            bool saved = this.values.TryGetValue((section, key), out string text);
            return new ConfigEntry<T> { file = this, section = section, key = key,
                value = saved ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture) : defaultValue };
        }

        internal void Save(string section, string key, object value)
        {
            this.values[(section, key)] = Convert.ToString(value, CultureInfo.InvariantCulture);
            File.WriteAllLines(this.path, this.values.GroupBy(entry => entry.Key.Item1).SelectMany(
                group => group.Select(entry => entry.Key.Item2 + " = " + entry.Value).Prepend("[" + group.Key + "]")));
        }
    }

    public class ConfigEntry<T>
    {
        internal ConfigFile file;
        internal string section;
        internal string key;
        internal T value;

        public T Value
        {
            get { return this.value; }
            set { this.file.Save(this.section, this.key, this.value = value); }
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName)
        {
            this.sourceName = sourceName;
        }

        public void LogInfo(object data)
        {
            // Writes straight to the console, while BepInEx hands each entry to its log listeners.
            Console.WriteLine("[Info: " + this.sourceName + "] " + data);
        }
    }
}
