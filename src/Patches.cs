using HarmonyLib;
using UnityEngine;

namespace AutoCameraZoom
{

    public class Patches : StateMachine
    {
        // Patching Steps
        [HarmonyPatch(typeof(Player), "StartShipControl")]
        public class StartShipControlPatch
        {
            // Finds out if player is sailing the viking ship or any other boat/ship
            private static string currentShip;
            /// <summary>
            /// If the ship lookup throws, currentShip keeps its value from the previous call, so a
            /// stale name can still pick the state below.
            /// </summary>
            private static void Postfix(ref ShipControlls ___m_shipControl)
            {
                try
                {
                    currentShip = ___m_shipControl.GetShip().gameObject.name;
                }
                catch (System.NullReferenceException e)
                {
                    Main.Log.LogError($"StartShipControl() in Patches.cs --- Failed to get Ship.\n{e}");
                }

                if (currentShip != null)
                {
                    // set the state
                    isSailing = true;

                    // Matches the instantiated prefab name; any other ship name falls back to the
                    // generic boat state.
                    if (currentShip == "VikingShip(Clone)") SetPlayerState(PlayerState.isOnShipViking);
                    else SetPlayerState(PlayerState.isOnShipOther);

                    // do minimap
                    MinimapZoom.SetMinimapZoom(minimapShip.Value);
                }


            }
        }

        [HarmonyPatch(typeof(Player), "StopShipControl")]
        public class StopShipControlPatch
        {
            private static void Postfix()
            {
                // set the state
                isSailing = false;
                // Returning to default here also covers a player who was in a crypt state before
                // steering.
                SetPlayerState(PlayerState.isDefault);
                // do minimap update
                MinimapZoom.SetMinimapZoom(minimapDefault.Value);
            }
        }

        [HarmonyPatch(typeof(Player), "Awake")]
        public static class GetLayerMask
        {
            public static int layerMask;
            /// <summary>
            /// The mask is computed once per Player Awake and read every frame by
            /// PlayerUpdatePatch.
            /// </summary>
            private static void Postfix()
            {
                // We only need to do this once, so lets not have it inside of the Player Update function,
                // it will run more efficiently if we put this here, because that is checked every frame!
                layerMask = LayerMask.GetMask("static_solid", "piece", "terrain");
            }
        }

        [HarmonyPatch(typeof(Player), "Update")]
        public static class PlayerUpdatePatch
        {
            // Currently using Raycast for low ceilings and ease of use.

            private static Vector3 playerPos;
            private static RaycastHit hit;
            private static void Postfix(ref Player ___m_localPlayer)
            {
                if (enableCamLowCeilingZooming.Value)
                {
                    // Sailing and crypt states take priority, so the ceiling check never overrides
                    // them.
                    if (___m_localPlayer && !isSailing && playerState != PlayerState.isInCrypt)
                    {
                        playerPos = ___m_localPlayer.GetTopPoint(); // snagging player's head position
                        // Casts straight up from the head for ceilingDetectionRange meters against
                        // solid geometry, building pieces and terrain only.
                        if (Physics.Raycast(playerPos, Vector3.up, out hit, ceilingDetectionRange.Value, GetLayerMask.layerMask))
                        {
                            // SetPlayerState ignores repeats, so calling this every frame only
                            // restarts the camera ease on an actual change.
                            SetPlayerState(PlayerState.isUnderLowCeiling);
                        }
                        else
                        {
                            SetPlayerState(PlayerState.isDefault);
                        }
                    }
                }
            }
        }

        // Determining which environment the player is in
        [HarmonyPatch(typeof(EnvMan), "SetForceEnvironment")]
        public static class SetForceEnvironmentPatch
        {
            /// <summary>
            /// Caches the last environment name so the dungeon lookup only reruns when the
            /// environment changes.
            /// </summary>
            private static string envName = "";
            private static readonly string[] dungeons = { "Crypt", "SunkenCrypt" };
            private static bool isDungeonEnv = false;
            private static void Postfix(EnvMan __instance)
            {
                // Check to see if the environment is a dungeonEnv
                if (envName != __instance.GetCurrentEnvironment().m_name)
                {
                    isDungeonEnv = false;
                    envName = __instance.GetCurrentEnvironment().m_name;
                    foreach (var name in dungeons)
                    {
                        if (envName == name) isDungeonEnv = true;
                    }
                }

                if (isDungeonEnv)
                {
                    // Marks the change as a load so the camera snaps instead of easing into the
                    // dungeon distance.
                    isLoadingInstance = true;
                    SetPlayerState(PlayerState.isInCrypt);
                }
                else
                {
                    // Leaving a crypt also snaps the camera instead of easing back out.
                    if (prevPlayerState == PlayerState.isInCrypt && !isDungeonEnv)
                    {
                        isLoadingInstance = true;
                        SetPlayerState(PlayerState.isDefault);
                    }
                    else SetPlayerState(PlayerState.isDefault);
                }
            }
        }
    }
}
