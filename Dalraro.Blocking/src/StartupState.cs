namespace Dalraro.Blocking;

/// <summary>Whether the program starts with the system.</summary>
public enum StartupState
{
    Enabled = 0,
    TurnedOff = 1,
    /// <summary>
    /// NotRegistered differs from TurnedOff in that there's no entry to switch.
    /// </summary>
    NotRegistered = 2,
}
