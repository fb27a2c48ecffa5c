namespace Dalraro.AppCore;

/// <summary>
/// Where Dalraro lives, for the places that point you to it.
/// </summary>
/// <remarks>
/// These belong in one place where each is written once.
/// </remarks>
public static class DalraroSite
{
    /// <summary>The page you get the phone app from.</summary>
    public static System.Uri Phone { get; } = new("https://dalraro.example");
}
