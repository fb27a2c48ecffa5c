namespace Dalraro.Shared;

/// <summary>
/// What the tray app leaves in the keep-alive file for the watcher and the uninstall preflight:
/// which process it was, whether it ended cleanly, and until when a commitment keeps it running,
/// on the wall clock and relative to the boot it was written in.
/// </summary>
public sealed record KeepAliveState
{
    public int ProcessId { get; init; }
    public string AppPath { get; init; } = "";

    /// <summary>True when the app quit deliberately; the watcher brings back only an unclean end.</summary>
    public bool Clean { get; init; }

    public DateTimeOffset? CommitmentUntil { get; init; }
    public string? BootId { get; init; }

    /// <summary>The commitment's end as the boot's uptime, immune to wall-clock changes within that boot.</summary>
    public TimeSpan? UntilSinceBoot { get; init; }

    public bool UltraHard { get; init; }
    public DateTimeOffset? UltraHardStarted { get; init; }
    public bool BypassNoted { get; init; }
    public DateTimeOffset UpdatedAt { get; init; }

    /// <summary>Whether the commitment still holds: by uptime within the same boot, else by the wall clock.</summary>
    public bool Holds(DateTimeOffset now, BootReading? boot) =>
        CommitmentUntil is { } until
        && (boot is { } here && here.BootId == BootId && UntilSinceBoot is { } end
            ? here.SinceBoot < end
            : now < until);

    /// <summary>The watcher starts the app again when it ended uncleanly while the commitment holds.</summary>
    public bool ShouldRelaunch(DateTimeOffset now, BootReading boot) => !Clean && Holds(now, boot);

    /// <summary>
    /// The last run was closed during an Ultra-Hard commitment, before its end, without quitting
    /// cleanly, and the watcher did not bring it back.
    /// </summary>
    public bool WasBypassed(bool relaunchedByWatcher, DateTimeOffset now) =>
        !relaunchedByWatcher && !Clean && UltraHard
        && CommitmentUntil is { } until && UpdatedAt < until && UpdatedAt <= now;

    /// <summary>The state of a seeded run that was shut during its Ultra-Hard commitment, which has since ended.</summary>
    public static KeepAliveState SeededBypass(DateTimeOffset now) => new()
    {
        Clean = false,
        CommitmentUntil = now.AddHours(-1),
        UltraHard = true,
        UltraHardStarted = now.AddHours(-3),
        UpdatedAt = now.AddHours(-2),
    };
}
