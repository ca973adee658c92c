/*
 * Holds the mod's settings as static BepInEx config entries, shared by every class that derives
 * from it through StateMachine. GetSetConfig must run once before anything reads an entry: it
 * binds each key to AutoCameraZoom.cfg, taking the stored value or the given default, then
 * DoClamping forces each value into range. The camera values are copied into the StateMachine zoom
 * table when that table is initialized, so later edits to the entries do not move the zoom
 * targets.
 */
using BepInEx.Configuration;
using System;
using System.IO;
using UnityEngine;

namespace AutoCameraZoom
{
    public class UserConfig
    {
        // Public:
        public static float camZoomMin = 0f; // custom minimum zoom (this works)
        /// <summary>
        /// Used as the upper clamp bound for every camera distance and written to the game camera's
        /// max distance limits on Awake; it also appears in the config descriptions.
        /// </summary>
        public static float camZoomMax = 20f; // custom maximum zoom (this doesn't work)

        // Clients use:
        public static ConfigEntry<bool> enableCamZooming;
        public static ConfigEntry<bool> enableCamLowCeilingZooming;
        public static ConfigEntry<bool> enableMinimapZooming;
        public static ConfigEntry<float> camDefault; // 4
        public static ConfigEntry<float> camLowCeiling; // 1.75
        public static ConfigEntry<float> ceilingDetectionRange; // how close to ceiling you need to be to activate camLowCeiling zoom
        public static ConfigEntry<float> camShipViking; // 10
        public static ConfigEntry<float> camShipOther; // 8
        public static ConfigEntry<float> camCrypt; // 2
        /// <summary>
        /// Divides the elapsed time in the camera SmoothStep, while a value of 0 takes the instant
        /// branch instead, so there is no division by zero. Example: with 1.5 s, zooming from 4 to
        /// 10, after 0.75 s t is 0.5 and the distance is 7.
        /// </summary>
        public static ConfigEntry<float> camTransitionDuration; // how fast the camera zooms in seconds (0 = one frame, instant snap)
        public static ConfigEntry<float> minimapDefault; // 0.015
        public static ConfigEntry<float> minimapShip; // 0.028
        public static ConfigEntry<float> minimapTransitionDuration; // how fast the minimap zooms in seconds (0 = one frame, instant snap)

        // Game configuration
        public static void GetSetConfig()
        {
            // The second argument true saves the file on creation, so a missing file is written
            // with the defaults below; Bind returns the existing value when the key is already in
            // the file.
            var configPath = Path.Combine(BepInEx.Paths.ConfigPath, $"{Main.MODNAME}.cfg");
            var cfg = new ConfigFile(configPath, true);
            enableCamZooming = cfg.Bind("Activate", "Enable Camera Zooming", false,
                "Turn ON/OFF automatic Camera zooming.\nON: true OFF: false");
            enableCamLowCeilingZooming = cfg.Bind("Activate", "Enable LowCeiling Camera Zooming", false,
                "Turn ON/OFF automatic Camera zooming while under a low ceiling.\nON: true OFF: false");
            enableMinimapZooming = cfg.Bind("Activate", "Enable Minimap Zooming", false,
                "Turn ON/OFF automatic Minimap zooming.\nON: true OFF: false");
            camDefault = cfg.Bind("Camera", "Default Camera Zoom", 4f,
                $"Camera distance from player while outside and not sailing.\nMinimum: {camZoomMin} Maximum: {camZoomMax}");
            camCrypt = cfg.Bind("Camera", "Dungeon Camera Zoom", 2f,
                $"Camera distance from player while inside a Dungeon.\nMinimum: {camZoomMin} Maximum: {camZoomMax}");
            camLowCeiling = cfg.Bind("Camera", "LowCeiling Camera Zoom", 1.75f,
                $"Camera distance from player when under a low ceiling.\nMinimum: {camZoomMin} Maximum: {camZoomMax}");
            // Length of the upward raycast from the player's top point; a hit within it selects
            // the low ceiling state.
            ceilingDetectionRange = cfg.Bind("Camera", "Ceiling Detection Range", 1.5f,
                "The maximum distance(in meters) between the players head and the ceiling for LowCeiling Camera Zoom to take effect.\nI recommend you set it the same as LowCeiling Camera Zoom or slightly lower.\nMinimum: 0.0 Maximum: 10.0");
            camShipOther = cfg.Bind("Camera", "Boat Camera Zoom", 8f,
                $"Camera distance from player when sailing a boat (Karve & Raft).\nThis setting does not affect the Longship.\nMinimum: {camZoomMin} Maximum: {camZoomMax}");
            camShipViking = cfg.Bind("Camera", "Longship Camera Zoom", 10f,
                $"Camera distance from player when sailing a Longship.\nMinimum: {camZoomMin} Maximum: {camZoomMax}");
            camTransitionDuration = cfg.Bind("Camera", "Camera Zooming Duration", 1.5f,
                "How quickly(in seconds) the Camera zoom changes.\nA speed of 0 will update the Camera zoom instantly.");
            minimapDefault = cfg.Bind("Minimap", "Default Minimap Zoom", 0.015f,
                "Minimap zoom when not sailing a boat.\nI recommend you set it between 0.015 and 0.1.\nMinimum: 0.015 Maximum: 1.0");
            minimapShip = cfg.Bind("Minimap", "Boat Minimap Zoom", 0.028f,
                "Minimap zoom while sailing a boat. All boats/ships are affected.\nI recommend you set it between 0.015 and 0.1.\nMinimum: 0.015 Maximum: 1.0");
            minimapTransitionDuration = cfg.Bind("Minimap", "Minimap Zooming Duration", 1.5f,
                "How quickly(in seconds) the Minimap zoom changes.\nA speed of 0 will update the Minimap zoom instantly.");

            // Runs after all binds because it reads and rewrites every entry; an unbound entry
            // would throw here.
            DoClamping();
        }

        // Internal:
        private static void DoClamping()
        {
            // Ensures input values are within acceptable range:
            camDefault.Value = Mathf.Clamp(camDefault.Value, camZoomMin, camZoomMax);
            camCrypt.Value = Mathf.Clamp(camCrypt.Value, camZoomMin, camZoomMax);
            camLowCeiling.Value = Mathf.Clamp(camLowCeiling.Value, camZoomMin, camZoomMax);
            // Measured in metres, not camera distance, so it has its own 0 to 10 range.
            ceilingDetectionRange.Value = Mathf.Clamp(ceilingDetectionRange.Value, 0f, 10f);
            camShipOther.Value = Mathf.Clamp(camShipOther.Value, camZoomMin, camZoomMax);
            camShipViking.Value = Mathf.Clamp(camShipViking.Value, camZoomMin, camZoomMax);

            // Min is 0 so the zoom can update immediately
            camTransitionDuration.Value = Mathf.Clamp(camTransitionDuration.Value, 0f, 9f);

            // Written straight into the minimap's small zoom field at Awake and on leaving a ship,
            // hence the 0 to 1 range.
            minimapDefault.Value = Mathf.Clamp(minimapDefault.Value, 0f, 1f);
            minimapShip.Value = Mathf.Clamp(minimapShip.Value, 0f, 1f);
            // Capped at 9 seconds like the camera duration; 0 snaps the minimap in one frame.
            minimapTransitionDuration.Value = Mathf.Clamp(minimapTransitionDuration.Value, 0f, 9f);
        }
    }
}
