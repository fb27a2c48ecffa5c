namespace Dalraro.Blocking;

/// <summary>What one browser's coverage reads to whoever asks. Honest, always: a plainly-worded
/// <see cref="State"/> and whether the browser is installed.</summary>
public sealed record BrowserCoverage(KnownBrowser Browser, CoverageState State, bool Installed);

/// <summary>The supportive layer's reading of itself, for the mini rail and its diagnostics.
/// It never names a process: browser coverage, and nothing a user's work could hide
/// inside. <see cref="Failure"/> being non-null is the degrade state: the binding is
/// never silent, it is missing and its UI says where the binding lives.</summary>
public sealed record BlockingHealth(
    IReadOnlyList<BrowserCoverage> Browsers,
    StartupState Startup,
    bool WatcherRegistered,
    string? Failure = null)
{
    /// <summary>
    /// Starts as the default with no browsers, startup enabled, no watcher and no failure, so it
    /// reads as running even though nothing has been checked.
    /// </summary>
    public static BlockingHealth Unknown { get; } =
        new(Array.Empty<BrowserCoverage>(), StartupState.Enabled, false);

    /// <summary>
    /// A missing binding is the only thing that stops it running; an empty browser list or an
    /// unregistered watcher still counts as running.
    /// </summary>
    public bool IsRunning => Failure is null;
}
