namespace TorviRen;

using System;
using System.Collections.Generic;
using System.Runtime.Versioning;

/// <summary>
/// The watchdog, as a pure state machine. It holds one <see cref="GuardCommitment"/> and
/// answers four things: a <i>Begin</i> from the shell, a <i>heartbeat</i> from the shell,
/// a <i>tick</i> every couple of seconds, and the machine going away.
///
/// It never refuses a shutdown or a logoff. What it keeps is a <i>client</i>: a window on
/// the active console that it can see and open.
///
/// It is deliberately free of ports and pipes so that the things that matter can be
/// tested without a desktop: that the clock only ever moves forward, that a window is
/// reopened once and not respawned, that an expired commitment is released instead of
/// written back as a resurrection, and that the cap binds.
/// </summary>
[SupportedOSPlatform("windows")]
[CLSCompliant(false)]
internal sealed class GuardEngine
{
    /// <summary>How coarsely the engine wants to be ticked.</summary>
    public static readonly TimeSpan TickInterval = TimeSpan.FromSeconds(2);

    /// <summary>
    /// How long the engine will go without a sign of life before it checks whether the
    /// application is running.
    /// </summary>
    internal static readonly TimeSpan Silence = TimeSpan.FromSeconds(6);

    /// <summary>
    /// How long the engine waits after opening a window before it opens another.
    /// </summary>
    internal static readonly TimeSpan ReopenGap = TimeSpan.FromSeconds(15);

    /// <summary>
    /// How long after a heartbeat says the session is ending the watchdog holds off
    /// reopening. After it, reopening resumes as before.
    /// </summary>
    internal static readonly TimeSpan SessionEndGrace = TimeSpan.FromSeconds(90);

    /// <summary>
    /// How often the commitment is written back to the store. A machine that stops, a kill,
    /// or a process that stopped ticking loses at most this much progress.
    /// </summary>
    internal static readonly TimeSpan CheckpointInterval = TimeSpan.FromSeconds(60);

    /// <summary>The exit code returned when the machine is torn down while a commitment is held.</summary>
    public const int ExitWhileHolding = 75;

    private readonly IGuardClock _clock;
    private readonly IGuardStore _store;
    private readonly IGuardSession _session;
    private readonly IGuardOpener _opener;
    private readonly IGuardLog _log;
    private readonly TimeSpan _startedAt;

    private TimeSpan? _lastHeartbeat;
    private TimeSpan? _lastSeenRunning;
    private uint? _console;
    private TimeSpan _consoleSince;
    private TimeSpan? _sessionEndingAt;
    private TimeSpan? _lastOpen;
    private TimeSpan? _lastCheckpoint;

    public GuardEngine(IGuardClock clock, IGuardStore store, IGuardSession session,
        IGuardOpener opener, IGuardLog log)
    {
        _clock = clock;
        _store = store;
        _session = session;
        _opener = opener;
        _log = log;
        _startedAt = clock.Read().SinceBoot;
        _console = session.ActiveConsoleSession;
        // The starting console counts as current since construction, so the first Silence window
        // runs from here.
        _consoleSince = _startedAt;
    }

    /// <summary>The active commitment, or <c>null</c> when there is none and the guard is idle.</summary>
    public GuardCommitment? Commitment { get; private set; }

    /// <summary>The reason for the most recent lift, if there has been one; otherwise <c>null</c>.</summary>
    public GuardLift? LastLift { get; private set; }

    /// <summary>Whether there is nothing to hold. An idle guard does nothing, ever.</summary>
    public bool IsIdle => Commitment is null;

    /// <summary>
    /// What the file held when the watchdog started: a live one is picked up and held for
    /// what is left on the clock, an expired one is let go, and one that could not be read
    /// is let go as well. An application that is still present with a picked-up commitment
    /// is not relaunched: the heartbeat is its proof of life. After <see cref="Silence"/> a
    /// heartbeat that never arrives will still lead to a client being opened.
    /// </summary>
    public void Startup()
    {
        var now = _clock.Read();
        var (state, loaded) = _store.Load();
        switch (state)
        {
            case StoredKind.None:
                return;
            case StoredKind.Unreadable:
                // The unreadable file is removed, so the next start sees None instead of failing
                // the same way.
                _store.Remove();
                LastLift = GuardLift.UnreadableAtStartup;
                _log.Write("the state file couldn't be read; everything was let go");
                return;
        }

        if (loaded is null)
            return;
        if (!loaded.IsLive(now))
        {
            // Lift does nothing while Commitment is null, so the expired one is put in place
            // first. That way the file is removed and LastLift records ExpiredAtStartup.
            Commitment = loaded;
            Lift(GuardLift.ExpiredAtStartup);
            return;
        }

        // Rebasing moves the checkpoint to now. Time spent while the guard was not running is
        // counted against the commitment instead of skipped.
        var rebased = loaded.Rebased(now);
        Commitment = rebased;
        _store.Save(rebased);
        // The checkpoint is set so Tick does not save again on its first pass.
        _lastCheckpoint = now.SinceBoot;
        _log.Write($"holding Ultra Hard mode for another {(int)rebased.TimeLeft(now).TotalSeconds} s");
    }

    /// <summary>
    /// Hold the named application until the named instant, but never past the cap. Returns
    /// whether a commitment is now in force; if <c>false</c>, the guard refused.
    /// </summary>
    /// <param name="appPath">The application to hold; it must match the caller's image.</param>
    /// <param name="until">The wall-clock instant the commitment should end.</param>
    /// <param name="started">The wall-clock instant that the commitment began.</param>
    /// <param name="peer">The caller.</param>
    public bool Begin(string? appPath, DateTimeOffset until, DateTimeOffset started, GuardPeer? peer)
    {
        // A missing peer is a caller error and throws, unlike a mismatched one, which is refused
        // with false.
        ArgumentNullException.ThrowIfNull(peer);
        var now = _clock.Read();
        // Only the application itself may begin a commitment on its own behalf.
        if (peer.ClientImagePath is null
            || !string.Equals(peer.ClientImagePath, appPath, StringComparison.OrdinalIgnoreCase))
        {
            _log.Write("refused a begin: the caller isn't the Dalraro it named");
            return false;
        }

        // An earlier commitment that has already run out is finished, not holding the machine down.
        if (Commitment is { } stale && !stale.IsLive(now))
            Lift(GuardLift.Deadline);

        // Rebase to now before comparing, so CapRemaining is what is actually left at this moment,
        // not what was left at the last checkpoint.
        var current = Commitment?.Rebased(now);
        if (current is not null && !string.Equals(current.AppPath, appPath, StringComparison.OrdinalIgnoreCase))
        {
            _log.Write("refused a begin: a different Dalraro is already held");
            return false;
        }

        // The requested end and the cap are both measured against the wall clock; the cap
        // runs from when the commitment started.
        var ask = until - now.Wall;
        // Worked example: if the commitment started at 10:00, it is now 10:20, and Maximum were 2
        // h, capAsk is 1 h 40 min. A start far enough in the past makes it zero or negative.
        var capAsk = started + GuardCommitment.Maximum - now.Wall;
        var startedAt = started;
        if (current is not null)
        {
            // A commitment already in progress keeps its start and never gains cap.
            if (current.CapRemaining < capAsk)
                capAsk = current.CapRemaining;
            startedAt = current.StartedWall;
        }

        // The shorter of the two wins: asking for 3 h with 1 h 40 min of cap left runs for 1 h 40
        // min. Remaining keeps the full ask, and IsLive and Ends are left to apply the cap.
        var runFor = ask < capAsk ? ask : capAsk;
        // A past until or a spent cap arms nothing. If a commitment was already held, it is
        // released as Ended, not kept.
        if (runFor <= TimeSpan.Zero)
        {
            if (current is not null)
                Lift(GuardLift.Ended);
            return false;
        }

        var armed = new GuardCommitment
        {
            AppPath = appPath,
            StartedWall = startedAt,
            Remaining = ask,
            CapRemaining = capAsk,
            Checkpoint = now,
        };
        Commitment = armed;
        _store.Save(armed);
        _lastCheckpoint = now.SinceBoot;
        // The caller just spoke, which counts as a heartbeat.
        _lastHeartbeat = now.SinceBoot;
        // A fresh Begin is proof the session is not going away, so any pending grace is dropped.
        _sessionEndingAt = null;
        _log.Write($"holding Ultra Hard mode for {(int)runFor.TotalSeconds} s");
        return true;
    }

    /// <summary>
    /// The application heartbeated: it is running, and it still wants the commitment.
    /// Returns whether a commitment is in force.
    ///
    /// <paramref name="sessionEnding"/> is the heartbeat's way of saying the user's session
    /// is being torn down; it holds off reopening for <see cref="SessionEndGrace"/> and
    /// never stops the machine.
    /// </summary>
    public bool Heartbeat(bool sessionEnding)
    {
        var now = _clock.Read();
        var held = Commitment;
        if (held is null)
            return false;
        if (!held.IsLive(now))
        {
            Lift(GuardLift.Deadline);
            return false;
        }

        _lastHeartbeat = now.SinceBoot;
        // Each heartbeat restates the flag. A plain heartbeat after a session-ending one cancels
        // the grace at once.
        _sessionEndingAt = sessionEnding ? now.SinceBoot : null;
        return true;
    }

    /// <summary>The application ended its commitment.</summary>
    public bool End()
    {
        if (Commitment is null)
            return false;

        Lift(GuardLift.Ended);
        return true;
    }

    /// <summary>Whether a commitment is held, and when it runs out.</summary>
    public GuardStatus Status()
    {
        var now = _clock.Read();
        return Commitment is { } held && held.IsLive(now)
            ? new GuardStatus(true, held.Ends(now))
            : GuardStatus.Idle;
    }

    /// <summary>One pass. The service calls this on a timer; the tests call it directly.</summary>
    public void Tick()
    {
        var current = Commitment;
        if (current is null)
            return;

        var now = _clock.Read();
        if (!current.IsLive(now))
        {
            Lift(GuardLift.Deadline);
            return;
        }

        // How long can elapse before the file is refreshed. It bounds the released loss too:
        // at most this much more is given back than has been checkpointed.
        if (now.SinceBoot - (_lastCheckpoint ?? TimeSpan.MinValue) >= CheckpointInterval)
        {
            // The checkpoint interval is measured on SinceBoot, so changing the wall clock neither
            // hastens nor delays a save.
            var refreshed = current.Rebased(now);
            Commitment = refreshed;
            _store.Save(refreshed);
            _lastCheckpoint = now.SinceBoot;
            current = refreshed;
        }

        OpenIfNeeded(current, now);
    }

    /// <summary>
    /// The machine said it is going to be stopped. The file goes first: if the guard is
    /// killed before it returns the code, what comes back up is still a commitment with time
    /// left. Returns <see cref="ExitWhileHolding"/> while the commitment is live, otherwise 0.
    /// </summary>
    public int Terminate()
    {
        var current = Commitment;
        if (current is null)
            return 0;

        var now = _clock.Read();
        var rebased = current.Rebased(now);
        _store.Save(rebased);
        // The rebased copy is saved even when it has just run out. A restart then finds it expired
        // and lets it go at startup instead of holding it again.
        return rebased.IsLive(now) ? ExitWhileHolding : 0;
    }

    private void OpenIfNeeded(GuardCommitment current, GuardReading reading)
    {
        var now = reading.SinceBoot;
        var console = _session.ActiveConsoleSession;
        if (console != _console)
        {
            // The screen the user is looking at changed hands.
            _console = console;
            _consoleSince = now;
            // With nobody at the console, a pending session end no longer means anything. It is
            // cleared so the next user's console is not held off.
            if (console is null)
                _sessionEndingAt = null;
        }

        if (console is not { } id)
            return; // nobody is at the console: nothing to open
        if (_sessionEndingAt is { } goingAt)
        {
            // The shell heartbeated that the session is being torn down; leave it alone
            // for the grace period.
            if (now - goingAt < SessionEndGrace)
                return;
            _sessionEndingAt = null;
        }

        // The latest sign of life: the start, a console change, a heartbeat, or a sighting.
        var aliveSince = Max(_startedAt, _consoleSince, _lastHeartbeat, _lastSeenRunning);
        // Worked example: a heartbeat at 100 s means ticks at 102 s and 104 s return here. The
        // process check first happens at 106 s or later.
        if (now - aliveSince < Silence)
            return;

        if (_session.IsRunning(current.AppPath, id))
        {
            // A sighting counts as a sign of life, so the process check is not repeated on every
            // tick while the application runs.
            _lastSeenRunning = now;
            return;
        }

        // Without this the guard would start a second window in the few seconds before it
        // hears from the one it just opened.
        if (_lastOpen is { } openedAt && now - openedAt < ReopenGap)
            return;

        // The gap is stamped before the open call, so it runs from the attempt whether or not a
        // window appears.
        _lastOpen = now;
        // Start and console change are left out here, so this is true only if a heartbeat or a
        // sighting came after the console last changed hands. A window opened on a fresh console
        // is therefore told it never heard from the application there.
        var heartbeated = Max(TimeSpan.MinValue, TimeSpan.MinValue, _lastHeartbeat, _lastSeenRunning)
            >= _consoleSince;
        _log.Write("Dalraro isn't running during Ultra Hard mode; starting it");
        _opener.Open(current.AppPath, id, heartbeated);
    }

    private void Lift(GuardLift why)
    {
        if (Commitment is null)
            return;

        // Every timestamp is cleared so a later commitment starts without stale heartbeats,
        // sightings or a reopen gap from this one.
        Commitment = null;
        _store.Remove();
        LastLift = why;
        _lastHeartbeat = null;
        _lastSeenRunning = null;
        _sessionEndingAt = null;
        _lastOpen = null;
        // A null checkpoint makes the next due-check treat a save as overdue.
        _lastCheckpoint = null;
        _log.Write($"Ultra Hard mode let go: {why}");
    }

    private static TimeSpan Max(TimeSpan a, TimeSpan b, TimeSpan? c = null, TimeSpan? d = null)
    {
        // Both a and b are required and win ties. The nullable c and d only count when present.
        var m = a > b ? a : b;
        if (c is { } v1 && v1 > m)
            m = v1;
        if (d is { } v2 && v2 > m)
            m = v2;
        return m;
    }
}
