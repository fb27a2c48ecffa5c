namespace Dalraro.AppCore;

using Domain;

/// <summary>A window the app can open.</summary>
public abstract record Window {
    /// <summary>
    /// The private constructor keeps the set of windows closed to the three nested records declared
    /// here.
    /// </summary>
    private Window() {
    }

    /// <summary>The main window, which shows the router's page.</summary>
    public sealed record Main : Window;

    /// <summary>The breathing window, optionally starting a given session.</summary>
    public sealed record Breathe(SessionKey? Session = null) : Window;

    /// <summary>The first-run window.</summary>
    public sealed record FirstRun : Window;
}
