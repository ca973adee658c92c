using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace AutoCameraZoom.Tests
{
    [Collection("Plugin")]
    public class JobTests
    {
        private readonly PluginFixture plugin;

        public JobTests(PluginFixture plugin)
        {
            this.plugin = plugin;
        }

        [Fact]
        public void Job1_AwakeClampsTheConfigWritesEveryEntryAndPatches()
        {
            var text = File.ReadAllText(plugin.ConfigFile);
            Assert.Contains("Enable Camera Zooming = true\n", text);
            Assert.Contains("# Default value: 4\nDefault Camera Zoom = 20\n", text);
            Assert.Contains("## Camera distance from player when sailing a Longship.\n## Minimum: 0 Maximum: 20\n# Default value: 10\nLongship Camera Zoom = 10\n", text);
            Assert.Equal(13, Regex.Matches(text, "# Default value: (.*)\n.* = ").Count);

            var camera = new GameCamera();
            camera.Awake();
            Assert.Equal(20f, camera.m_distance);
        }
    }
}
