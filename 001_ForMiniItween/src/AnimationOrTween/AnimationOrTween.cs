/*
 * Playback direction and enable/disable rules; each enum's zero member (Toggle, DoNotDisable,
 * DoNothing) is its default.
 */
namespace AnimationOrTween {
    public enum Direction {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition {
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
