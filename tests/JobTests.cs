/*
 * Runs the loaded plug-in through the example Host: each test starts a fresh Host, plays game
 * events and asserts on the camera distance, the minimap zoom and the static
 * StateMachine.playerState. PluginFixture loads the plug-in once, so the config entries, the state
 * machine and Physics.surfaces are shared by every test. Tests that change a config value restore
 * it in a finally block, since each set also rewrites the config file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using AutoCameraZoom.Example;
using UnityEngine;
using Xunit;
using static AutoCameraZoom.StateMachine;
using static AutoCameraZoom.UserConfig;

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

        // A new session on the stand-ins, started on foot with no ceiling, then the given events.
        private static Host Start(params string[] gameEvents)
        {
            var host = new Host();
            // Physics.surfaces is static and outlives a Host, so noceiling clears a ceiling left
            // by an earlier test, and stopship starts the session on foot.
            Play(host, "stopship", "noceiling");
            Play(host, gameEvents);
            return host;
        }

        private static void Play(Host host, params string[] gameEvents)
        {
            foreach (var gameEvent in gameEvents) host.Play(gameEvent);
        }

        [Fact]
        public void Job1_AwakeClampsTheConfigWritesEveryEntryAndPatches()
        {
            // The fixture wrote Default Camera Zoom = 50 and no default lines, so this text is the
            // file saved at load. The 50 comes back as 20, and the pattern counts 13 entries, each
            // a default line directly followed by its key.
            var text = File.ReadAllText(plugin.ConfigFile);
            Assert.Contains("Enable Camera Zooming = true\n", text);
            Assert.Contains("# Default value: 4\nDefault Camera Zoom = 20\n", text);
            Assert.Contains("## Camera distance from player when sailing a Longship.\n## Minimum: 0 Maximum: 20\n# Default value: 10\nLongship Camera Zoom = 10\n", text);
            Assert.Equal(13, Regex.Matches(text, "# Default value: (.*)\n.* = ").Count);

            var camera = new GameCamera();
            camera.Awake();
            Assert.Equal(20f, camera.m_distance);
        }

        [Fact]
        public void Job2_CameraAwakeSetsTheLimitsAndTheDefaultDistance()
        {
            // Started first, so StateMachine's table has read the loaded default before it changes.
            Start();
            var loaded = camDefault.Value;
            // Host() calls GameCamera.Awake again, so the new camera starts from 6.
            camDefault.Value = 6f;
            try
            {
                var host = new Host();
                Assert.Equal(new[] { 0f, 20f, 20f, 6f },
                    new[] { host.Camera.m_minDistance, host.Camera.m_maxDistance, host.Camera.m_maxDistanceBoat, host.Camera.m_distance });
            }
            finally
            {
                camDefault.Value = loaded;
            }
        }

        [Fact]
        public void ZoomingOffLeavesTheGameValues()
        {
            var loaded = (enableCamZooming.Value, enableCamLowCeilingZooming.Value, enableMinimapZooming.Value);
            enableCamZooming.Value = enableCamLowCeilingZooming.Value = enableMinimapZooming.Value = false;
            try
            {
                var host = Start("ceiling:1", "frames:5", "ship:VikingShip(Clone)", "frames:30");
                Assert.Equal(new[] { 1f, 6f, 6f, 4f, 0.01f },
                    new[] { host.Camera.m_minDistance, host.Camera.m_maxDistance, host.Camera.m_maxDistanceBoat, host.Camera.m_distance, host.Minimap.m_smallZoom });
            }
            finally
            {
                (enableCamZooming.Value, enableCamLowCeilingZooming.Value, enableMinimapZooming.Value) = loaded;
            }
        }

        [Fact]
        public void Job3_CameraEasesToTheNewZoomOverTheDurationAndStays()
        {
            var host = Start("ship:VikingShip(Clone)", "frames:15");
            // The camera eases from the default 20 toward the Longship zoom 10. After 15 frames of
            // 0.05 s it is at the midpoint 15, after 30 it lands on 10 exactly, and further frames
            // leave it there.
            Assert.Equal(15f, host.Camera.m_distance, 3);
            Play(host, "frames:15");
            Assert.Equal(10f, host.Camera.m_distance);
            Play(host, "frames:5");
            Assert.Equal(10f, host.Camera.m_distance);
        }

        [Fact]
        public void CameraChangeInMidEaseStartsFromWhereTheCameraIs()
        {
            var host = Start("ship:VikingShip(Clone)", "frames:15", "stopship", "frames:15");
            // Stopping at 15 turns the target back to 20. Fifteen more frames give 17.5, the
            // midpoint of 15 and 20, whereas an ease that started from 10 would give 15.
            Assert.Equal(17.5f, host.Camera.m_distance, 3);
        }

        [Fact]
        public void ZeroDurationsSnapInOneFrame()
        {
            var loaded = (camTransitionDuration.Value, minimapTransitionDuration.Value);
            camTransitionDuration.Value = minimapTransitionDuration.Value = 0f;
            try
            {
                var host = Start("ship:VikingShip(Clone)", "frames:1");
                Assert.Equal(10f, host.Camera.m_distance);
                Assert.Equal(0.028f, host.Minimap.m_smallZoom);
            }
            finally
            {
                (camTransitionDuration.Value, minimapTransitionDuration.Value) = loaded;
            }
        }

        [Fact]
        public void Job4_ShipsGiveTheirZoomsAndStoppingGivesTheDefaultsBack()
        {
            var host = Start("ship:VikingShip(Clone)", "frames:30");
            Assert.Equal((PlayerState.isOnShipViking, 10f, 0.028f), (playerState, host.Camera.m_distance, host.Minimap.m_smallZoom));
            Play(host, "stopship", "frames:30");
            Assert.Equal((PlayerState.isDefault, 20f, 0.015f), (playerState, host.Camera.m_distance, host.Minimap.m_smallZoom));
            Play(host, "ship:Karve(Clone)", "frames:30");
            Assert.Equal((PlayerState.isOnShipOther, 8f, 0.028f), (playerState, host.Camera.m_distance, host.Minimap.m_smallZoom));
        }

        [Fact]
        public void ShipControlWithoutAShipLogsAnErrorAndTheGameGoesOn()
        {
            var error = new StringWriter();
            var standardError = Console.Error;
            Console.SetError(error);
            try
            {
                // ship: alone gives a control whose GetShip returns null, and getting past Start
                // shows that no exception escaped.
                Start("ship:", "frames:1");
                Assert.Contains("[Error  :AutoCameraZoom] StartShipControl() in Patches.cs --- Failed to get Ship.", error.ToString());
            }
            finally
            {
                Console.SetError(standardError);
            }
        }

        [Fact]
        public void Job5_CeilingWithinRangeGivesTheLowCeilingZoom()
        {
            // ceiling:1 puts a piece-layer surface 1 above the head at 1.8, which is expected to
            // count as low and give a distance of 1.75.
            var host = Start("ceiling:1", "frames:30");
            Assert.Equal((PlayerState.isUnderLowCeiling, 1.75f), (playerState, host.Camera.m_distance));
            Play(host, "noceiling", "frames:1");
            Assert.Equal(PlayerState.isDefault, playerState);
        }

        [Fact]
        public void CeilingBeyondTheRangeOrOffTheMaskIsIgnored()
        {
            // A surface 1.6 above the head is expected to be out of range. One on the character
            // layer is hit only if the plug-in's mask includes that layer's bit.
            var host = Start("ceiling:1.6", "frames:1");
            Assert.Equal(PlayerState.isDefault, playerState);
            Play(host, "noceiling");
            Physics.surfaces.Add(new KeyValuePair<float, int>(Host.HeadHeight + 1f, LayerMask.NameToLayer("character")));
            Play(host, "frames:1");
            Assert.Equal(PlayerState.isDefault, playerState);
        }

        [Fact]
        public void NoLowCeilingZoomWhileSailingOrInADungeon()
        {
            Start("ceiling:1", "ship:VikingShip(Clone)", "frames:1");
            Assert.Equal(PlayerState.isOnShipViking, playerState);
            Start("ceiling:1", "env:Crypt", "frames:1");
            Assert.Equal(PlayerState.isInCrypt, playerState);
        }

        [Fact]
        public void Job6_DungeonsGiveTheirZoomAtOnceAndOtherEnvironmentsTheDefault()
        {
            // One frame reaches the dungeon zoom 2, so it is not eased. Meadows returns to the
            // default, and SunkenCrypt counts as a dungeon too.
            var host = Start("env:Crypt", "frames:1");
            Assert.Equal((PlayerState.isInCrypt, 2f), (playerState, host.Camera.m_distance));
            Play(host, "env:Meadows", "frames:30");
            Assert.Equal((PlayerState.isDefault, 20f), (playerState, host.Camera.m_distance));
            Play(host, "env:SunkenCrypt", "frames:1");
            Assert.Equal((PlayerState.isInCrypt, 2f), (playerState, host.Camera.m_distance));
        }

        [Fact]
        public void Job7_MinimapStartsAtTheDefaultAndEasesToTheShipZoomAndBack()
        {
            var host = Start();
            Assert.Equal(0.015f, host.Minimap.m_smallZoom);
            Play(host, "ship:VikingShip(Clone)", "frames:15");
            // 0.0215 is the midpoint of 0.015 and 0.028, reached after 15 of the 30 frames.
            Assert.Equal(0.0215f, host.Minimap.m_smallZoom, 5);
            Play(host, "frames:15");
            Assert.Equal(0.028f, host.Minimap.m_smallZoom);
            Play(host, "stopship", "frames:30");
            Assert.Equal(0.015f, host.Minimap.m_smallZoom);
        }
    }
}
