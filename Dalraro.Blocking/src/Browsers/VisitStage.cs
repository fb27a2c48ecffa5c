namespace Dalraro.Blocking.Browsers;

/// <summary>How far a visit to a blocked website has got.</summary>
public enum VisitStage
{
    Navigating = 0,
    WaitingToNavigate = 1,
    Shown = 2,
    Parked = 3,
    Leaving = 4,
    /// <summary>
    /// Opening is going back to the site the user chose to open.
    /// </summary>
    Opening = 5,
}
