namespace Dalraro.Blocking.Browsers;

/// <summary>How sending a tab to an address went.</summary>
public enum NavigateResult
{
    Sent = 0,
    NotInFront = 1,
    Refused = 2,
    /// <summary>
    /// Any result but these three ends the visit.
    /// </summary>
    NoField = 3,
}
