using HarmonyLib;
using UnityEngine;


namespace AutoCameraZoom
{
    public class MinimapZoom : StateMachine
    {
        // Private:
        private static float minimapZoom;
        private static float nextMinimapZoom;
        private static float prevMinimapZoom;
        private static bool resetMinimapUpdate;
        private static float time;

        /// <summary>
        /// Starts a new ease from the zoom currently shown toward the given value.
        /// </summary>
        public static void SetMinimapZoom(float _toMinimapZoom)
        {
            // currently minimap has no settings to be changed mid-game, if user config is update the mod must be rebooted.
            prevMinimapZoom = minimapZoom;
            nextMinimapZoom = _toMinimapZoom;
            resetMinimapUpdate = true;
        }

        private static void UpdateMinimapZoom()
        {
            if (resetMinimapUpdate)
            {
                time = 0f;
                resetMinimapUpdate = false;
            }

            // A zero duration snaps in one frame and avoids dividing by zero below.
            if (minimapTransitionDuration.Value == 0f)
            {
                minimapZoom = nextMinimapZoom;
            }
            else
            {
                time += Time.deltaTime;
                // SmoothStep clamps the parameter, so the value stops at the target after the
                // duration.
                minimapZoom = Mathf.SmoothStep(prevMinimapZoom, nextMinimapZoom, time / minimapTransitionDuration.Value);
                // Guards against overshooting the target in either direction.
                if (minimapZoom > nextMinimapZoom && nextMinimapZoom > prevMinimapZoom || minimapZoom < nextMinimapZoom && nextMinimapZoom < prevMinimapZoom) minimapZoom = nextMinimapZoom;
            }
        }

        // Patching Steps
        [HarmonyPatch(typeof(Minimap), "Awake")]
        public static class MinimapAwakePatch
        {
            // Set minimap zoom on awake from config
            private static void Postfix(ref float ___m_smallZoom)
            {
                // Checking minimap config to determine if set on awake or in update or no update minimap
                if (enableMinimapZooming.Value)
                {
                    prevMinimapZoom = minimapDefault.Value;
                    nextMinimapZoom = minimapDefault.Value;
                    minimapZoom = nextMinimapZoom;
                    ___m_smallZoom = minimapZoom;
                }
            }
        }

        [HarmonyPatch(typeof(Minimap), "Update")]
        public static class MinimapUpdatePatch
        {
            // Update the minimap when changes occur

            private static void Postfix(ref float ___m_smallZoom)
            {
                if (enableMinimapZooming.Value)
                {
                    // Eases only while the game value differs from the target; writing minimapZoom
                    // back stops this once it is reached.
                    if (___m_smallZoom != nextMinimapZoom) UpdateMinimapZoom();
                    // Overwrites the game's small-map zoom every frame while enabled, so manual
                    // zoom does not persist.
                    ___m_smallZoom = minimapZoom;
                }
            }
        }

    }
}
