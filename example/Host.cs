using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using AutoCameraZoom;
using BepInEx;
using UnityEngine;

namespace AutoCameraZoom.Example
{
    /// <summary>
    /// Does the host's part around the plug-in: what the loader and the engine do to load it, and
    /// the game's events played on the stand-ins.
    /// </summary>
    public class Host
    {
        public const float FrameTime = 0.05f;
        public const float HeadHeight = 1.8f;

        public readonly GameCamera Camera = new GameCamera();
        public readonly Minimap Minimap = new Minimap();
        public readonly Player Player = new Player { m_head = new Vector3(0f, HeadHeight, 0f) };
        public readonly EnvMan EnvMan = new EnvMan();

        // As the loader does: the config folder set, Main created, and its Awake called by the engine.
        public static void LoadPlugin(string configPath)
        {
            Paths.ConfigPath = configPath;
            typeof(Main).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Main(), null);
        }

        public Host()
        {
            Player.m_localPlayer = Player;
            Camera.Awake();
            Minimap.Awake();
            Player.Awake();
        }

        /// <summary>
        /// Plays one event: frames:N, ship:NAME (ship: alone, a control without a ship), stopship,
        /// env:NAME (env: alone clears it), ceiling:H or noceiling.
        /// </summary>
        public void Play(string gameEvent)
        {
            var split = gameEvent.IndexOf(':');
            var name = split < 0 ? gameEvent : gameEvent.Substring(0, split);
            var value = split < 0 ? null : gameEvent.Substring(split + 1);
            switch (name)
            {
                case "frames":
                    for (var frame = int.Parse(value, CultureInfo.InvariantCulture); frame > 0; frame--)
                    {
                        Time.deltaTime = FrameTime;
                        Player.Update();
                        Camera.UpdateCamera();
                        Minimap.Update();
                    }
                    break;
                case "ship" when value != null:
                    var control = new ShipControlls();
                    if (value != "") control.m_ship = new Ship { gameObject = { name = value } };
                    Player.StartShipControl(control);
                    break;
                case "stopship":
                    Player.StopShipControl();
                    break;
                case "env" when value != null:
                    EnvMan.SetForceEnvironment(value);
                    break;
                case "ceiling" when value != null:
                    Physics.surfaces.Clear();
                    Physics.surfaces.Add(new KeyValuePair<float, int>(
                        HeadHeight + float.Parse(value, CultureInfo.InvariantCulture), LayerMask.NameToLayer("piece")));
                    break;
                case "noceiling":
                    Physics.surfaces.Clear();
                    break;
                default:
                    throw new ArgumentException($"unknown event '{gameEvent}'");
            }
        }
    }
}
