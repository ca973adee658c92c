namespace AutoCameraZoom
{
    // If we ever want to start changing other Game settings like smooth camera we can apply values from this class in an update to toggle them.

    public class StateMachine : UserConfig
    {
        // might be a better way to do this but ya - this should be a pretty efficient way to do this (considering alternatives?)

        public static PlayerState playerState = PlayerState.isDefault;
        /// <summary>
        /// Starts as isDefault, the first enum value.
        /// </summary>
        public static PlayerState prevPlayerState;
        /// <summary>
        /// Set by environment changes and cleared by the next camera update after it is read.
        /// </summary>
        public static bool isLoadingInstance = false; // was for camZooming, not used by minimap zooming
        public static bool isSailing = false; // could just use playerState (isOnShipViking vs isOnShipOther)

        public enum PlayerState { isDefault, isUnderLowCeiling, isInCrypt, isOnShipViking, isOnShipOther }

        // a quick way to make a new PlayerState
        public struct PlayerStates { public PlayerState PlayerState { get; set; } public float CameraZoom { get; set; } }

        // ties a PlayerState to a CameraState
        public static PlayerStates[] _playerStates = new PlayerStates[]
        {
            new PlayerStates() { PlayerState = PlayerState.isDefault, CameraZoom = camDefault.Value },
            new PlayerStates() { PlayerState = PlayerState.isUnderLowCeiling, CameraZoom = camLowCeiling.Value },
            new PlayerStates() { PlayerState = PlayerState.isInCrypt, CameraZoom = camCrypt.Value },
            new PlayerStates() { PlayerState = PlayerState.isOnShipViking, CameraZoom = camShipViking.Value },
            new PlayerStates() { PlayerState = PlayerState.isOnShipOther, CameraZoom = camShipOther.Value },
        };

        /// <summary>
        /// Ignores repeated states so per-frame callers do not restart the camera transition.
        /// </summary>
        public static void SetPlayerState(PlayerState _newPlayerState)
        {
            if (playerState != _newPlayerState)
            {
                prevPlayerState = playerState;
                playerState = _newPlayerState;
                // Every actual state change routes to the camera; the minimap is set separately by
                // the ship patches.
                CameraZoom.GetCameraZoomFromState(playerState);
            }
        }
    }
}
