namespace Dalraro.Blocking;

/// <summary>The browsers blocking knows of.</summary>
public enum KnownBrowser
{
    Edge = 0,
    Chrome = 1,
    Brave = 2,
    Opera = 3,
    Vivaldi = 4,
    /// <summary>
    /// Stored values are fixed so they keep their meaning.
    /// </summary>
    Firefox = 5,
}
