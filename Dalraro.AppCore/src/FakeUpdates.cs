namespace Dalraro.AppCore;

/// <summary>
/// You need the installed app for updates, so this is made up for walking the tests and the demo
/// (<c>--demo</c>): it says what the app would say — checking, the date it last looked, an update
/// sitting there waiting for install — and installing is <see cref="Installs"/> counting up
/// instead of anything being put in, so you can watch it happen.
/// </summary>
public sealed class FakeUpdates : IUpdates
{
    /// <inheritdoc />
    public bool IsAvailable { get; set; }

    /// <inheritdoc />
    public bool AutomaticChecks { get; set; } = true;

    /// <inheritdoc />
    public System.DateTimeOffset? LastChecked { get; set; }

    /// <inheritdoc />
    public bool IsChecking { get; set; }

    /// <summary>The version waiting to be put in, if there is one.</summary>
    public string? AvailableVersion { get; set; }

    /// <summary>Times someone asked whether there was one.</summary>
    public int Checks { get; private set; }

    /// <summary>Times it was put in.</summary>
    public int Installs { get; private set; }

    /// <inheritdoc />
    public event System.EventHandler? Changed;

    /// <inheritdoc />
    public void CheckNow() { Checks++; Changed?.Invoke(this, System.EventArgs.Empty); }

    /// <inheritdoc />
    public void Install() { Installs++; }
}
