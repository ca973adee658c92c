using System;
using System.IO;
using AutoCameraZoom.Example;
using Xunit;

// The plug-in's state is static, so it is loaded once and its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoCameraZoom.Tests
{
    public class PluginFixture
    {
        public readonly string ConfigFile;

        // Loads the plug-in as the start does, from a hand-edited config file in a fresh folder.
        public PluginFixture()
        {
            var folder = Path.Combine(Path.GetTempPath(), "AutoCameraZoom-" + Guid.NewGuid().ToString("N"));
            ConfigFile = Path.Combine(folder, "AutoCameraZoom.cfg");
            Directory.CreateDirectory(folder);
            File.WriteAllText(ConfigFile,
                "[Activate]\nEnable Camera Zooming = true\nEnable LowCeiling Camera Zooming = true\nEnable Minimap Zooming = true\n" +
                "[Camera]\nDefault Camera Zoom = 50\n");
            Host.LoadPlugin(folder);
        }
    }

    [CollectionDefinition("Plugin")]
    public class PluginCollection : ICollectionFixture<PluginFixture>
    {
    }
}
