using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Dalraro.AppCore;
using Dalraro.Live.Platform;

namespace Dalraro.Live;

public sealed record UpdatesOptions
{
    /// <summary>The feed language. English, and Spanish, German or Japanese.</summary>
    public string Language { get; init; } = "en";

    /// <summary>The public key that signatures are checked against.</summary>
    public string? PublicKey { get; init; }

    /// <summary>The installed version and build.</summary>
    public required string Version { get; init; }
    public required string Build { get; init; }

    /// <summary>Where feeds are served from.</summary>
    public string FeedBase { get; init; } = "https://dalraro.example/windows";

    /// <summary>Where preferences are saved.</summary>
    public string RegistryPath { get; init; } = @"Software\Dalraro\Updates";

    /// <summary>Where a check may leave its installer.</summary>
    public string PendingFolder { get; init; } = Path.Combine(Environment.GetFolderPath(
        Environment.SpecialFolder.LocalApplicationData), "Dalraro", "Updates");

    /// <summary>The Authenticode publisher, where there is one.</summary>
    public string? Publisher { get; init; }

    /// <summary>How often it looks on its own.</summary>
    public TimeSpan Interval { get; init; } = TimeSpan.FromDays(1);

    public Action<string> Log { get; init; } = _ => { };

    /// <summary>The feed it reads, in its language.</summary>
    public string FeedUrl => FeedFor(FeedBase, Language);

    /// <summary>The language of the updater's own window, English where it has none.</summary>
    public string UpdaterLanguage => Language is "es" or "de" or "ja" ? Language : "en";

    internal static string FeedFor(string feedBase, string language) =>
        language is "es" or "de" or "ja"
            ? $"{feedBase}/appcast.{language}.xml"
            : $"{feedBase}/appcast.xml";
}

/// <summary>
/// Keeps Dalraro up to date, with WinSparkle.
/// </summary>
/// <remarks>
/// WinSparkle reports its checks on one of its own threads. They are posted to the UI
/// thread, and raise <see cref="Changed"/> there.
/// </remarks>
public sealed partial class Updates : IUpdates, IDisposable
{
    /// <summary>
    /// The installer is run with these switches and no window; /LENTUARGS is appended only when the
    /// app should come back minimized.
    /// </summary>
    internal const string InstallerArguments = "/SILENT /SP- /SUPPRESSMSGBOXES /NORESTART /UPDATE";

    /// <summary>
    /// The native callbacks are static and can carry no state, so they reach the live updater
    /// through this; it is cleared on Dispose, after which callbacks do nothing.
    /// </summary>
    private static Updates? s_current;

    private readonly UpdatesOptions _options;
    private readonly Action<Action> _post;
    private readonly Func<bool> _canInstall;
    private readonly Action _exit;
    private bool _started;
    private PendingInstaller? _pending;
    /// <summary>
    /// Kept here before the updater starts, so a value set early is not lost; it is handed to
    /// WinSparkle only once running.
    /// </summary>
    private bool _automatic = true;

    /// <param name="postToUiThread">Runs an action on the UI thread.</param>
    /// <param name="canInstall">
    /// Whether it is safe to close the app for the installer.
    /// </param>
    /// <param name="exitForInstall">Leaves the app, so the installer can take over.</param>
    public Updates(UpdatesOptions options, Action<Action> postToUiThread, Func<bool> canInstall,
        Action exitForInstall)
    {
        ArgumentNullException.ThrowIfNull(options);
        ArgumentNullException.ThrowIfNull(postToUiThread);
        ArgumentNullException.ThrowIfNull(canInstall);
        ArgumentNullException.ThrowIfNull(exitForInstall);

        _options = options;
        _post = postToUiThread;
        _canInstall = canInstall;
        _exit = exitForInstall;
    }

    /// <summary>Whether the updater is running.</summary>
    public bool IsAvailable => _started;

    public bool AutomaticChecks
    {
        get => _automatic;
        set
        {
            _automatic = value;
            if (_started) WinSparkle.SetAutomaticCheckForUpdates(value ? 1 : 0);
        }
    }

    /// <summary>
    /// Zero or less from WinSparkle means it has never checked, and reads as null.
    /// </summary>
    public DateTimeOffset? LastChecked =>
        _started && WinSparkle.GetLastCheckTime() is > 0 and var seconds
            ? DateTimeOffset.FromUnixTimeSeconds(seconds)
            : null;

    public bool IsChecking { get; private set; }

    public string? AvailableVersion => _pending?.Version;

    /// <summary>
    /// Whether the app comes back minimized after the installer.
    /// </summary>
    /// <remarks>
    /// The installer hands the app back <c>--startup</c>.
    /// </remarks>
    public bool RelaunchInBackground { get; set; }

    public event EventHandler? Changed;
    public event EventHandler<UpdateReadyEventArgs>? ReadyToInstall;

    public void CheckNow()
    {
        // A second request while one is running is dropped, as is one before the updater starts.
        if (!_started || IsChecking) return;
        IsChecking = true;
        Changed?.Invoke(this, EventArgs.Empty);
        WinSparkle.CheckUpdateWithUi();
    }

    /// <summary>Starts the kept installer and leaves the app.</summary>
    public void Install()
    {
        // Nothing happens unless an installer is kept and the host agrees the app may close now.
        if (_pending is not { } pending || !_canInstall()) return;

        // A kept installer deleted from disk since is forgotten, and Changed lets the UI drop its
        // offer.
        if (!File.Exists(pending.Path))
        {
            _pending = null;
            Changed?.Invoke(this, EventArgs.Empty);
            return;
        }

        // /UPDATE is how the installer is told it is an update.
        var arguments = InstallerArguments + (RelaunchInBackground ? " /LENTUARGS=--startup" : "");

        // Only a failure to start is caught; the app exits only once the process has started, so a
        // failed start leaves it running.
        try
        {
            using var _ = Process.Start(new ProcessStartInfo(pending.Path, arguments)
            {
                UseShellExecute = false
            });
        }
        catch (Win32Exception error)
        {
            _options.Log($"Updates: the installer didn't start (0x{error.NativeErrorCode:X8}).");
            return;
        }

        _options.Log($"Updates: installing {pending.Version} ({pending.Build}).");
        _exit();
    }

    public void Dispose()
    {
        // Dispose runs the cleanup at most once, and not at all if the updater never started.
        if (!_started) return;
        _started = false;
        WinSparkle.Cleanup();
        s_current = null;
    }

    /// <summary>
    /// Runs on WinSparkle's thread; the log call happens there, and only the state change and
    /// events are posted to the UI thread.
    /// </summary>
    private void Checked(string? problem)
    {
        if (problem is not null) _options.Log($"Updates: {problem}");
        _post(() =>
        {
            IsChecking = false;
            Changed?.Invoke(this, EventArgs.Empty);
        });
    }

    /// <summary>
    /// Called on WinSparkle's thread. Returning -1 tells it the installer was not taken; 1 that it
    /// was.
    /// </summary>
    private int Received(string downloaded)
    {
        var pending = PendingInstaller.Keep(downloaded, _options.PendingFolder, _options.Build,
            _options.Publisher, _options.Log);
        if (pending is null) return -1;

        // The pending installer is set on the UI thread, so readers there never see it change
        // under them.
        _post(() =>
        {
            _pending = pending;
            IsChecking = false;
            Changed?.Invoke(this, EventArgs.Empty);
            ReadyToInstall?.Invoke(this, new UpdateReadyEventArgs(false));
        });
        return 1;
    }

    /// <summary>Raises the events for an installer that was already kept.</summary>
    private void AnnounceKept()
    {
        Changed?.Invoke(this, EventArgs.Empty);
        ReadyToInstall?.Invoke(this, new UpdateReadyEventArgs(true));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnError() => s_current?.Checked("the check or download failed.");

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnFound() => s_current?.Checked(null);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnNotFound() => s_current?.Checked(null);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnEnded() => s_current?.Checked(null);

    /// <summary>
    /// Always allows shutdown; installing is left to Install, which asks the host through
    /// canInstall.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static int OnCanShutdown() => 1;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnShutdownRequest() { }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static unsafe int OnRunInstaller(char* path)
    {
        try
        {
            // A null path, or no live updater, is treated as a rejected installer.
            return s_current is { } current && path != null
                ? current.Received(new string(path))
                : -1;
        }
        catch (Exception error)
        {
            // An exception must not cross back into WinSparkle; the installer is simply
            // not kept.
            s_current?._options.Log("Updates: keeping the installer failed (" + error.GetType().Name + ").");
            return -1;
        }
    }
}

/// <summary>
/// AtStart tells a newly downloaded installer (false) from one already kept on disk before (true).
/// </summary>
public sealed class UpdateReadyEventArgs : EventArgs
{
    public UpdateReadyEventArgs(bool atStart) => AtStart = atStart;

    /// <summary>Whether this is the installer already kept, rather than a new one.</summary>
    public bool AtStart { get; }
}
