using Dalraro.Shared;

namespace Dalraro.Live;

/// <summary>
/// The uninstall preflight: when the KeepAlive state is in the middle of an Ultra-Hard commitment,
/// say how long it still runs.
/// </summary>
public static class UninstallCheck
{
    /// <summary>The longest wait the preflight reports.</summary>
    internal static readonly TimeSpan Cap = TimeSpan.FromHours(24);

    /// <summary>Reads the KeepAlive state from the shared folder under the local application data.</summary>
    public static KeepAliveState? ReadKeepAlive() =>
        SharedFolder.KeepAlive(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dalraro", "Shared")).Read();

    /// <summary>
    /// How long the preflight should say it's waiting for, or null when there's nothing to wait for.
    /// When the boot reading matches the state's boot, the remaining wait is <c>UntilSinceBoot − SinceBoot</c>;
    /// otherwise the wall clock gives it, bounded by the commitment's start plus <see cref="Cap"/>.
    /// </summary>
    public static DateTimeOffset? WaitsUntil(KeepAliveState? state, DateTimeOffset now, BootReading? boot)
    {
        // Only an Ultra-Hard state with a commitment end has anything to wait for; a null state
        // yields null.
        if (state is not { UltraHard: true, CommitmentUntil: { } until })
            return null;
        // Same boot: boot-relative times are immune to wall-clock changes. E.g. asked 5h,
        // SinceBoot 3h gives now + 2h.
        if (boot is { } here && here.BootId == state.BootId && state.UntilSinceBoot is { } asked)
            until = now + (asked - here.SinceBoot);
        else if (state.UltraHardStarted is { } started && started + Cap < until)
            until = started + Cap;                          // the displayed bound, whatever the clock did
        // The result is always cut to at most now + Cap, and an end at or before now yields null.
        return until <= now ? null : Min(until, now + Cap);
    }

    private static DateTimeOffset Min(DateTimeOffset a, DateTimeOffset b) => a < b ? a : b;
}
