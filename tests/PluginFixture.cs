using System;
using System.IO;
using System.Reflection;
using AutoCameraZoom;
using BepInEx;
using Xunit;

// The plug-in's state is static, so it is loaded once and its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoCameraZoom.Tests
{
    public class PluginFixture
    {
        public readonly string ConfigFile;

        // Loads the plug-in as the loader and the engine do, from a hand-edited config file.
        public PluginFixture()
        {
            Paths.ConfigPath = Path.Combine(Path.GetTempPath(), "AutoCameraZoom-" + Guid.NewGuid().ToString("N"));
            ConfigFile = Path.Combine(Paths.ConfigPath, "AutoCameraZoom.cfg");
            Directory.CreateDirectory(Paths.ConfigPath);
            File.WriteAllText(ConfigFile,
                "[Activate]\nEnable Camera Zooming = true\nEnable LowCeiling Camera Zooming = true\nEnable Minimap Zooming = true\n" +
                "[Camera]\nDefault Camera Zoom = 50\n");
            typeof(Main).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Main(), null);
        }
    }

    [CollectionDefinition("Plugin")]
    public class PluginCollection : ICollectionFixture<PluginFixture>
    {
    }
}
