using HarmonyLib;
using UnityEngine;

namespace AutoCameraZoom
{
    /// <summary>
    /// Shares the static zoom state with StateMachine and UserConfig through inheritance, so every
    /// field here is global and single-instance.
    /// </summary>
    public class CameraZoom : StateMachine // I'm being lazy - Basically just a proxy for UserConfig and StateMachine
    {
        // Private:
        private static float camZoom;
        private static float nextCamZoom;
        private static float prevCamZoom;
        private static bool resetCameraUpdate;
        private static float time;

        /// <summary>
        /// Looks up the target zoom for a state and restarts the ease from the zoom currently
        /// shown, so a change mid-transition continues from where the camera is.
        /// </summary>
        public static void GetCameraZoomFromState(PlayerState _newPlayerState)
        {
            var col = 0;
            foreach (var states in _playerStates)
            {
                if (_newPlayerState == states.PlayerState)
                {
                    break;
                }
                // If no entry matches, col ends equal to the array length and the index below
                // throws; every PlayerState value needs a row in _playerStates.
                col++;
            }
            // Gets the camera zoom associated with the player's current state
            prevCamZoom = camZoom;
            nextCamZoom = _playerStates[col].CameraZoom;
            resetCameraUpdate = true;
        }

        /// <summary>
        /// Advances the eased zoom by one frame; time is reset only on the first call after a new
        /// target is set.
        /// </summary>
        private static void UpdateCameraZoom()
        {
            if (resetCameraUpdate)
            {
                time = 0f;
                resetCameraUpdate = false;
            }

            // We want to make sure from and to is the same when loading into a location
            // otherwise the camera will always zoom out from the prevCamZoom value to the nextCamZoom value when entering a new instance.
            // If you re-enter a dungeon without leaving, no need to force instant zoom because prevCamZoom == nextCamZoom
            if (isLoadingInstance || camTransitionDuration.Value == 0f)
            {
                // Snaps in one frame; isLoadingInstance is consumed here so only the first update
                // after a dungeon load skips the ease.
                camZoom = nextCamZoom;
                isLoadingInstance = false;
            }
            else
            {
                time += Time.deltaTime;
                // SmoothStep clamps its parameter to 0..1, so once time passes the duration
                // camZoom holds at nextCamZoom. With a duration of 1.5 and time 0.75 the value is
                // exactly halfway.
                camZoom = Mathf.SmoothStep(prevCamZoom, nextCamZoom, time / camTransitionDuration.Value);
                // Guards against overshooting the target in either direction.
                if (camZoom > nextCamZoom && nextCamZoom > prevCamZoom || camZoom < nextCamZoom && nextCamZoom < prevCamZoom) camZoom = nextCamZoom;
            }
        }

        // Patching Steps
        [HarmonyPatch(typeof(GameCamera), "Awake")]
        public static class GameCameraAwakePatch
        {
            // Set some default camera options from user config
            private static void Postfix(ref float ___m_minDistance, ref float ___m_maxDistance, ref float ___m_maxDistanceBoat, ref float ___m_distance)
            {
                // When zooming is off the game's own limits and distance are left untouched.
                if (enableCamZooming.Value)
                {
                    // Set new Camera limits
                    // Min and max distance are used in the mouse scroll function
                    ___m_minDistance = camZoomMin;
                    ___m_maxDistance = camZoomMax;
                    // Boats share the same maximum so the scroll range does not change when
                    // sailing starts.
                    ___m_maxDistanceBoat = camZoomMax;

                    // Set Camera default
                    prevCamZoom = camDefault.Value;
                    // From and to are both the default so the first frame shows no transition.
                    nextCamZoom = camDefault.Value;
                    camZoom = nextCamZoom;
                    ___m_distance = camZoom;
                }
            }
        }

        [HarmonyPatch(typeof(GameCamera), "UpdateCamera")]
        public static class GameCameraUpdatePatch
        {
            // Update the camera when changes occur
            private static void Postfix(ref float ___m_distance)
            {
                if (enableCamZooming.Value)
                {
                    // Only eases while the game distance differs from the target; because camZoom
                    // is written back just below, this stops once the target is reached.
                    if (___m_distance != nextCamZoom) UpdateCameraZoom();
                    // Overwrites the game's distance every frame, so mouse-wheel changes do not
                    // persist while zooming is enabled.
                    ___m_distance = camZoom;
                }
            }
        }
    }
}
