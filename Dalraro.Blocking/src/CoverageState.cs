namespace Dalraro.Blocking;

/// <summary>How a browser can be covered.</summary>
public enum CoverageState
{
    Covered = 0,
    WindowRests = 1,
    /// <summary>
    /// NotCoveredYet stops new visits from being begun for that browser.
    /// </summary>
    NotCoveredYet = 2,
}
