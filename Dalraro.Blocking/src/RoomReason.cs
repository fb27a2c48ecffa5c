namespace Dalraro.Blocking;

/// <summary>Why a reach is shown in a room.</summary>
public enum RoomReason
{
    /// <summary>
    /// None means no room; anything else takes precedence over how a browser can be covered.
    /// </summary>
    None = 0,
    SmallWindow = 1,
    FullScreen = 2,
    ExclusiveFullScreen = 3,
    Administrator = 4,
}
