// A small working replacement for the members of the BepInEx plug-in loader that the plug-in
// calls: no registry serves the loader. The config file really reads and writes its file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// The three arguments are dropped here, whereas BepInEx keeps them as the attribute's
        /// GUID, Name and Version properties.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInProcess : Attribute
    {
        public BepInProcess(string ProcessName)
        {
        }
    }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
    }

    public static class Paths
    {
        // The loader's config folder; the host sets it before it loads a plug-in.
        public static string ConfigPath { get; set; }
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

        /// <summary>
        /// This stub writes the message straight to the standard error stream in one fixed format,
        /// whereas BepInEx hands it to its registered log listeners.
        /// </summary>
        public void LogError(object data)
        {
            Console.Error.WriteLine($"[Error  :{sourceName}] {data}");
        }
    }

    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName)
        {
            return new ManualLogSource(sourceName);
        }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string path;
        // Values read from the file, by section and key.
        private readonly Dictionary<string, string> fileValues = new Dictionary<string, string>();
        private readonly List<ConfigEntryBase> entries = new List<ConfigEntryBase>();

        public ConfigFile(string configPath, bool saveOnInit)
        {
            path = configPath;
            if (File.Exists(path))
            {
                var section = "";
                foreach (var rawLine in File.ReadAllLines(path))
                {
                    var line = rawLine.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = line.Substring(1, line.Length - 2).Trim();
                        continue;
                    }
                    var split = line.IndexOf('=');
                    if (split < 0) continue;
                    fileValues[section + "\n" + line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                }
            }
            else if (saveOnInit)
            {
                Save();
            }
        }

        /// <summary>
        /// Binding the same section and key twice adds a second entry here, which Save then writes
        /// twice, whereas BepInEx returns the entry already bound.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var entry = new ConfigEntry<T>(this, section, key, defaultValue, description);
            if (fileValues.TryGetValue(section + "\n" + key, out var text))
            {
                try
                {
                    entry.value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    // An unreadable value keeps the default.
                }
            }
            entries.Add(entry);
            Save();
            return entry;
        }

        internal void Save()
        {
            var text = new StringBuilder();
            string section = null;
            foreach (var entry in entries)
            {
                if (entry.Section != section)
                {
                    section = entry.Section;
                    text.Append('[').Append(section).Append("]\n\n");
                }
                foreach (var line in entry.Description.Split('\n')) text.Append("## ").Append(line).Append('\n');
                text.Append("# Default value: ").Append(ConfigEntryBase.ToText(entry.DefaultValue)).Append('\n');
                text.Append(entry.Key).Append(" = ").Append(ConfigEntryBase.ToText(entry.BoxedValue)).Append("\n\n");
            }
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            File.WriteAllText(path, text.ToString());
        }
    }

    public abstract class ConfigEntryBase
    {
        internal string Section { get; }
        internal string Key { get; }
        internal string Description { get; }
        internal object DefaultValue { get; }
        internal abstract object BoxedValue { get; }

        protected ConfigEntryBase(string section, string key, object defaultValue, string description)
        {
            Section = section;
            Key = key;
            DefaultValue = defaultValue;
            Description = description;
        }

        internal static string ToText(object value)
        {
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return value is bool ? text.ToLowerInvariant() : text;
        }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        private readonly ConfigFile file;
        internal T value;

        internal ConfigEntry(ConfigFile file, string section, string key, T defaultValue, string description)
            : base(section, key, defaultValue, description)
        {
            this.file = file;
            value = defaultValue;
        }

        internal override object BoxedValue => value;

        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                file.Save();
            }
        }
    }
}
