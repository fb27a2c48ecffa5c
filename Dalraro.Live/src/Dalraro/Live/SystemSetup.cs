using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.Versioning;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Live.Platform;
using Dalraro.Shared;
using Microsoft.UI.Dispatching;

namespace Dalraro.Live;

/// <summary>Everything Dalraro would decide and do to the system, and the one published idea of its health.</summary>
/// <remarks>
/// Folded together here: the startup apps entry, the Watcher and its Start task, the Guard and its
/// elevated steps and pipe, and opening a Settings page or a link.
/// </remarks>
public sealed class SystemSetup : ISystemSetup, IDisposable
{
    private readonly SystemSetupOptions _options;
    private readonly Action<Action> _postToUiThread;
    private readonly StartupEntry _startup;
    private readonly RegistryWatcher _watcher;
    /// <summary>
    /// Read once on first use and kept; a change in group membership during the run isn't seen.
    /// </summary>
    private readonly Lazy<bool> _isAdministrator = new(Account.IsAdministrator);
    private readonly System.Threading.Lock _lock = new();

    private StartupState _lastStartup;
    private GuardPipeClient? _guard;

    public SystemSetup(Action<Action> postToUiThread, SystemSetupOptions? options = null)
    {
        ArgumentNullException.ThrowIfNull(postToUiThread);
        _postToUiThread = postToUiThread;
        _options = options ?? new SystemSetupOptions();

        _startup = new StartupEntry(_options.RunKey, _options.StartupApprovedKey, _options.PolicyKey, _options.StartupName);
        // Seeds the last-seen state so the watcher's first callback only raises the event on a
        // real change.
        _lastStartup = _startup.Read();

        // Watches Run and StartupApproved only; a change under the policy key alone raises no
        // event until the next read here.
        _watcher = new RegistryWatcher([_options.RunKey, _options.StartupApprovedKey], () => Notice(_startup.Read()), _options.Log);
    }

    // ISystemSetup ----------------------------------------------------------

    public StartupState StartupState => _startup.Read();

    public event EventHandler? StartupStateChanged;

    /// <summary>
    /// The path is quoted so a folder with spaces still launches as one executable; the --startup
    /// flag is appended outside the quotes.
    /// </summary>
    public string StartupCommand => $"\"{_options.AppPath}\" --startup";

    public Task<StartupState> SetStartWithWindows(bool on)
    {
        try
        {
            if (on)
                _startup.Write(StartupCommand);
            else
                _startup.Remove();
        }
        catch (Exception ex) when (ex is UnauthorizedAccessException or IOException or SecurityException)
        {
            // HKCU writes don't need elevation in practice, but a locked-down profile might still refuse one. The
            // state read below is then what's still there — the settings page redraws to it rather than promising.
            _options.Log($"Startup apps: writing Dalraro's entry failed ({ex.GetType().Name}, 0x{ex.HResult:X8}).");
        }
        // Read back after the write, so a refused or partial write is reported as the state
        // actually left behind.
        var state = _startup.Read();
        Notice(state);
        return Task.FromResult(state);
    }

    private void Notice(StartupState state)
    {
        bool changed;
        // The compare and the update happen under one lock, so two concurrent callers can't both
        // see the same change or both miss it.
        lock (_lock)
        {
            // Uses the type's == operator, so equality is whatever StartupState defines.
            changed = !(state == _lastStartup);
            _lastStartup = state;
        }
        // The event is raised on the UI thread, posted outside the lock so a handler can't
        // deadlock against another Notice.
        if (changed)
            _postToUiThread(() => StartupStateChanged?.Invoke(this, EventArgs.Empty));
    }

    // The watcher: a task that runs it and a task that starts the app again.

    public bool WatcherRegistered
    {
        get
        {
            // Registered means both tasks exist; one without the other reads as not registered.
            try { return ScheduledTasks.Exists(_options.TaskFolder, "Watcher") && ScheduledTasks.Exists(_options.TaskFolder, "Start"); }
            // A scheduler that won't read means we can't say the watcher is there.
            catch (Exception ex) when (IsSchedulerFailure(ex))
            {
                _options.Log($"Watcher: reading its tasks failed ({ex.GetType().Name}, 0x{ex.HResult:X8}).");
                return false;
            }
        }
    }

    public string WatcherPath => _options.WatcherPath
        ?? Path.Combine(Path.GetDirectoryName(_options.AppPath) ?? "", "BrilaTec.exe");

    public Task SetWatcher(bool on) => Task.Run(() =>
    {
        var folder = _options.TaskFolder;
        try
        {
            if (on)
            {
                // Both tasks are registered for the current user's SID.
                var sid = Account.UserSid();
                // Start goes first, so the Watcher task is never left registered without the task
                // it relaunches through.
                ScheduledTasks.Register(folder, "Start", WatcherTasks.Start(folder, _options.AppPath, "--relaunched", sid));
                ScheduledTasks.Register(folder, "Watcher",
                    WatcherTasks.Watcher(folder, WatcherPath, sid, _options.WatcherRepeat));
            }
            else
            {
                // Removal runs in the reverse order, Watcher before Start, then the folder only if
                // nothing else is in it.
                ScheduledTasks.Delete(folder, "Watcher");
                ScheduledTasks.Delete(folder, "Start");
                ScheduledTasks.DeleteFolderIfEmpty(folder);
            }
        }
        // It's best-effort: a failure is logged and the settings page reads the tasks again.
        catch (Exception ex) when (IsSchedulerFailure(ex))
        {
            _options.Log($"Watcher: {(on ? "registering" : "removing")} its tasks failed ({ex.GetType().Name}, 0x{ex.HResult:X8}).");
        }
    }, CancellationToken.None);

    /// <summary>The Task Scheduler failures the watcher's best-effort toggle can meet.</summary>
    /// <remarks>ExternalException is the COM one; the rest are access, I/O and argument failures.</remarks>
    private static bool IsSchedulerFailure(Exception ex) =>
        ex is ExternalException or UnauthorizedAccessException or IOException or InvalidOperationException or ArgumentException;

    public string GuardPath => _options.GuardPath
        ?? Path.Combine(Path.GetDirectoryName(_options.AppPath) ?? "", "TorviRen.exe");

    public GuardState GuardState
    {
        get
        {
            try { return ServiceControl.Read(_options.GuardServiceName); }
            // The SCM being unreachable makes Read throw; the state then falls back to the default.
            catch (Exception ex) when (ex is ExternalException or InvalidOperationException)
            {
                _options.Log($"Guard: reading its service state failed ({ex.GetType().Name}, 0x{ex.HResult:X8}).");
                // An unreadable service state is reported as healthy and installed rather than as
                // missing.
                return GuardState.Running;
            }
        }
    }

    public Task<GuardState> SetUpGuard() => ElevateThenRead("--install");

    public Task<GuardState> LetGuardGo() => ElevateThenRead("--uninstall");

    /// <summary>Runs one of the guard binary's two fixed arguments under Windows' elevation prompt.</summary>
    /// <remarks>One shared body so the two routes can't drift apart. A refused prompt is logged; the
    /// state is read afterwards regardless.</remarks>
    private Task<GuardState> ElevateThenRead(string argument) => Task.Run(() =>
    {
        try
        {
            // runas with ShellExecute raises the elevation prompt; declining it surfaces as a
            // Win32Exception.
            var start = new ProcessStartInfo(GuardPath, argument) { UseShellExecute = true, Verb = "runas" };
            using var process = Process.Start(start);
            // Waits for the elevated step to finish so the state read afterwards reflects what it
            // did; a null process skips the wait.
            process?.WaitForExit();
        }
        catch (Win32Exception ex)
        {
            _options.Log($"Guard: the elevated '{argument}' step didn't run (0x{ex.HResult:X8}).");
        }
        // Reads through the GuardState property, so an unreachable SCM here also yields the
        // healthy-installed fallback.
        return GuardState;
    });

    public Task<GuardReply> GuardBegin(string appPath, DateTimeOffset until, DateTimeOffset started) =>
        GuardClient.Begin(appPath, until, started);

    public Task<GuardReply> GuardHeartbeat() => GuardClient.Heartbeat();

    public Task<GuardReply> GuardEnd() => GuardClient.End();

    public void GuardSessionEnding() => GuardClient.SessionEnding();

    // One client for the app's life.
    private GuardPipeClient GuardClient => _guard ??= new GuardPipeClient(_options.GuardPipeName);

    public bool IsAdministrator => _isAdministrator.Value;

    public OrbVisibility OrbVisibility =>
        NotifyIconRecords.Read(_options.NotifyIconSettingsKey, _options.AppPath, _options.OrbGuid);

    public void Open(WindowsSettingsPage page) => Launch(page.Address);

    public void Open(Uri link)
    {
        ArgumentNullException.ThrowIfNull(link);
        // Only absolute links with one of these schemes go through; anything else is logged.
        if (!link.IsAbsoluteUri || !OpenableSchemes.Contains(link.Scheme, StringComparer.OrdinalIgnoreCase))
        {
            _options.Log($"Open: refused a link with the scheme '{(link.IsAbsoluteUri ? link.Scheme : "relative")}'.");
            return;
        }
        Launch(link);
    }

    private static readonly string[] OpenableSchemes = ["https", "http", "mailto", "ms-settings"];

    public string AppPath => _options.AppPath;

    private void Launch(Uri address)
    {
        // A configured Launch replaces the shell entirely, and its exceptions are not caught here.
        if (_options.Launch is { } launch) { launch(address); return; }
        try
        {
            // ShellExecute for every scheme — it resolves https/http to the default browser, ms-settings itself.
            var start = new ProcessStartInfo(address.AbsoluteUri) { UseShellExecute = true };
            // The Process handle is only disposed; the launched program is not waited on.
            using var _ = Process.Start(start);
        }
        catch (Win32Exception ex)
        {
            _options.Log($"Open: Windows couldn't open a {address.Scheme} address (0x{ex.HResult:X8}).");
        }
    }

    /// <summary>
    /// Only the registry watcher is disposed; the pipe client is not released here.
    /// </summary>
    public void Dispose() => _watcher.Dispose();
}
