using Dalraro.Blocking;
using Dalraro.Shared;

namespace Dalraro.Live;

/// <summary>Where Dalraro's startup entries, watcher tasks and check items live — and what it logs to — for one <see cref="SystemSetup"/>.</summary>
/// <remarks>The defaults are the shipping ones; the record exists so a test can point the same code at scratch keys and folders.</remarks>
public sealed record SystemSetupOptions
{
    /// <summary>Dalraro's executable — what's relaunched, quoted as-is in the startup entry, and the folder of the watcher and guard when their paths are null.</summary>
    public string AppPath { get; init; } = Environment.ProcessPath ?? "";

    /// <summary>The value name under Run — what the startup-apps list shows for Dalraro.</summary>
    public string StartupName { get; init; } = "Dalraro";

    /// <summary>HKCU's Run key.</summary>
    public string RunKey { get; init; } = @"Software\Microsoft\Windows\CurrentVersion\Run";

    /// <summary>HKCU's StartupApproved\Run, where the control panel's toggle lives.</summary>
    public string StartupApprovedKey { get; init; } = @"Software\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\Run";

    /// <summary>HKCU's startup-disable policy key — part of the effective state <see cref="SystemSetup.StartupState"/> reports.</summary>
    public string PolicyKey { get; init; } = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer";

    /// <summary>Task Scheduler's folder for Dalraro's watcher tasks.</summary>
    public string TaskFolder { get; init; } = @"\Dalraro";

    /// <summary>The watcher binary; null is the install's standard location, beside Dalraro's own executable.</summary>
    public string? WatcherPath { get; init; }

    /// <summary>The guard binary; null is the install's standard location, beside Dalraro's own executable.</summary>
    public string? GuardPath { get; init; }

    /// <summary>The SCM's service name for the guard.</summary>
    public string GuardServiceName { get; init; } = GuardProtocol.ServiceName(AppIdentity.IsSideloaded);

    /// <summary>The named pipe the app holds the guard through.</summary>
    public string GuardPipeName { get; init; } = GuardProtocol.PipeName(AppIdentity.IsSideloaded);

    /// <summary>How often the watcher's repeat tick runs — one minute.</summary>
    public TimeSpan WatcherRepeat { get; init; } = TimeSpan.FromMinutes(1);

    /// <summary>Windows' per-app tray records.</summary>
    public string NotifyIconSettingsKey { get; init; } = @"Control Panel\NotifyIconSettings";

    /// <summary>The tray icon's GUID, when it has one.</summary>
    public Guid? OrbGuid { get; init; }

    /// <summary>
    /// Where opening a Windows Settings page or a link is carried out; null is the shell. Tests capture.
    /// </summary>
    public Action<Uri>? Launch { get; init; }

    /// <summary>Where writes or watcher registrations that the machine refused get reported; a test asserts on this. Default drops.</summary>
    public Action<string> Log { get; init; } = _ => { };
}
