namespace TorviRen;

/// <summary>Reads boot time and wall time together.</summary>
internal interface IGuardClock
{
    GuardReading Read();
}

/// <summary>Where the commitment is kept between runs of the service.</summary>
internal interface IGuardStore
{
    (StoredKind, GuardCommitment?) Load();
    void Save(GuardCommitment commitment);
    void Remove();
}

internal interface IGuardLog
{
    void Write(string line);
}

/// <summary>The console session a person is logged on in, and whether Dalraro runs there.</summary>
internal interface IGuardSession
{
    uint? ActiveConsoleSession { get; }
    bool IsRunning(string appPath, uint session);
}

/// <summary>Starts Dalraro in a person's session.</summary>
internal interface IGuardOpener
{
    void Open(string appPath, uint session, bool afterQuit);
}

/// <summary>What the state file held.</summary>
internal enum StoredKind
{
    None,
    Unreadable,
    Commitment,
}

/// <summary>Why a commitment was let go.</summary>
internal enum GuardLift
{
    Deadline,
    Ended,
    ExpiredAtStartup,
    UnreadableAtStartup,
}

/// <summary>Whether a commitment is held, and until when.</summary>
internal sealed record GuardStatus(bool Holding, DateTimeOffset? Until)
{
    public static GuardStatus Idle { get; } = new(false, null);
}

internal sealed partial class GuardCommitment
{
    /// <summary>The longest any commitment runs, from its start.</summary>
    public static readonly TimeSpan Maximum = TimeSpan.FromHours(24);

    /// <summary>
    /// Time since the checkpoint: by boot time within the same boot, so a changed wall clock gains
    /// nothing; by the wall clock across a restart, never backwards.
    /// </summary>
    private TimeSpan Elapsed(GuardReading now)
    {
        var elapsed = now.BootId == Checkpoint.BootId
            ? now.SinceBoot - Checkpoint.SinceBoot
            : now.Wall - Checkpoint.Wall;
        return elapsed > TimeSpan.Zero ? elapsed : TimeSpan.Zero;
    }

    /// <summary>What is left of the ask, bounded by the cap.</summary>
    public TimeSpan TimeLeft(GuardReading now)
    {
        var left = (Remaining < CapRemaining ? Remaining : CapRemaining) - Elapsed(now);
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }

    public bool IsLive(GuardReading now) => TimeLeft(now) > TimeSpan.Zero;

    /// <summary>When the hold runs out, on the wall clock.</summary>
    public DateTimeOffset Ends(GuardReading now) => now.Wall + TimeLeft(now);

    /// <summary>The same commitment with its checkpoint moved to now and the time since taken off.</summary>
    public GuardCommitment Rebased(GuardReading now)
    {
        var elapsed = Elapsed(now);
        return new GuardCommitment
        {
            AppPath = AppPath,
            StartedWall = StartedWall,
            Remaining = Remaining - elapsed,
            CapRemaining = CapRemaining - elapsed,
            Checkpoint = now,
        };
    }
}
