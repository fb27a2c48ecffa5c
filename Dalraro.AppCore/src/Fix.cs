namespace Dalraro.AppCore;

/// <summary>
/// Something in the way of blocking that the person can put right.
/// </summary>
public enum Fix
{
    BlockingFailed,
    SwitchedOff,
    StartupOff,
    BrowserUncovered,
    NotificationsOff,
    OrbHidden,
}
