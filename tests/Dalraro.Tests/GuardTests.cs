using System.Reflection;
using Dalraro.Shared;
using TorviRen;
using TorviRen.Platform;

namespace Dalraro.Tests;

/// <summary>
/// Uptime and wall time are separate so a test can move one without the other; Advance moves both
/// together, as real time would.
/// </summary>
internal sealed class FakeGuardClock : IGuardClock
{
    public GuardReading Now { get; set; } = new("boot-1", TimeSpan.FromHours(1), DomainTests.Monday10);
    public GuardReading Read() => Now;
    public void Advance(TimeSpan by) => Now = Now with { SinceBoot = Now.SinceBoot + by, Wall = Now.Wall + by };
}

internal sealed class FakeGuardStore : IGuardStore
{
    public (StoredKind, GuardCommitment?) Stored { get; set; } = (StoredKind.None, null);
    public (StoredKind, GuardCommitment?) Load() => Stored;
    public void Save(GuardCommitment commitment) => Stored = (StoredKind.Commitment, commitment);
    public void Remove() => Stored = (StoredKind.None, null);
}

internal sealed class FakeGuardSession : IGuardSession
{
    /// <summary>
    /// Running starts false, so the app looks silent and the engine tries to reopen it.
    /// </summary>
    public uint? ActiveConsoleSession { get; set; } = 1;
    public bool Running { get; set; }
    public bool IsRunning(string appPath, uint session) => Running;
}

internal sealed class FakeGuardOpener : IGuardOpener
{
    public List<(string App, uint Session, bool AfterQuit)> Opened { get; } = [];
    public void Open(string appPath, uint session, bool afterQuit) => Opened.Add((appPath, session, afterQuit));
}

internal sealed class FakeGuardLog : IGuardLog
{
    public List<string> Lines { get; } = [];
    public void Write(string line) => Lines.Add(line);
}

public class GuardTests
{
    private const string App = @"C:\Program Files\Dalraro\Dalraro.exe";
    private readonly FakeGuardClock _clock = new();
    private readonly FakeGuardStore _store = new();
    private readonly FakeGuardSession _session = new();
    private readonly FakeGuardOpener _opener = new();

    /// <summary>
    /// Every engine shares these fakes, so an engine built later reads the commitment an earlier
    /// one saved, as a restarted service would.
    /// </summary>
    private GuardEngine Engine() => new(_clock, _store, _session, _opener, new FakeGuardLog());

    private DateTimeOffset Now => _clock.Now.Wall;

    [Fact]
    public void BeginIsRefusedForAnotherExecutableAndCappedAtTheMaximum()
    {
        var engine = Engine();
        // The peer's executable is not the app path, so Begin is refused and nothing is held.
        Assert.False(engine.Begin(App, Now.AddHours(2), Now, new GuardPeer(@"C:\evil.exe")));
        Assert.True(engine.IsIdle);

        // Thirty hours exceeds the cap, so the hold ends at Now + GuardCommitment.Maximum instead.
        Assert.True(engine.Begin(App, Now.AddHours(30), Now, new GuardPeer(App)));
        Assert.Equal(new GuardStatus(true, Now + GuardCommitment.Maximum), engine.Status());
        Assert.Equal(StoredKind.Commitment, _store.Stored.Item1);
    }

    [Fact]
    public void AHoldIsReleasedAtItsDeadlineEvenWhenTheWallClockIsMovedBack()
    {
        var engine = Engine();
        engine.Begin(App, Now.AddHours(1), Now, new GuardPeer(App));
        // Uptime reaches 59 of the 60 minutes while the wall clock jumps 5 hours back; the
        // deadline follows uptime, so one more minute must release it.
        _clock.Now = _clock.Now with { SinceBoot = _clock.Now.SinceBoot + TimeSpan.FromMinutes(59), Wall = Now.AddHours(-5) };
        engine.Tick();
        Assert.False(engine.IsIdle);
        _clock.Advance(TimeSpan.FromMinutes(1));
        engine.Tick();
        Assert.True(engine.IsIdle);
        Assert.Equal(GuardLift.Deadline, engine.LastLift);
        Assert.Equal(StoredKind.None, _store.Stored.Item1);
    }

    [Fact]
    public void ASilentAppIsReopenedOncePerGapAndNotWhileTheSessionEnds()
    {
        var engine = Engine();
        engine.Begin(App, Now.AddHours(1), Now, new GuardPeer(App));
        for (var i = 0; i < 6; i++)
        {
            _clock.Advance(TimeSpan.FromSeconds(2));
            engine.Tick();
        }
        // Ticks land at 2, 4 … 12 s; exactly one open, for session 1 and flagged as after a quit.
        Assert.Equal([(App, 1u, true)], _opener.Opened);
        // Opened at 6 s; the next may come 15 s after it.
        _clock.Advance(TimeSpan.FromSeconds(8));
        engine.Tick();
        Assert.Single(_opener.Opened);
        _clock.Advance(TimeSpan.FromSeconds(1));
        engine.Tick();
        Assert.Equal(2, _opener.Opened.Count);

        // After a session-ending heartbeat at 21 s nothing opens at 110 s, but by 112 s something
        // does.
        engine.Heartbeat(sessionEnding: true);
        _clock.Advance(TimeSpan.FromSeconds(89));
        engine.Tick();
        Assert.Equal(2, _opener.Opened.Count);
        _clock.Advance(TimeSpan.FromSeconds(2));
        engine.Tick();
        Assert.Equal(3, _opener.Opened.Count);

        // Once the app runs in the session, no open follows even 30 s later.
        _session.Running = true;
        _clock.Advance(TimeSpan.FromSeconds(30));
        engine.Tick();
        Assert.Equal(3, _opener.Opened.Count);
    }

    [Fact]
    public void ALiveCommitmentOnDiskIsResumedAndAnExpiredOneLetGo()
    {
        var engine = Engine();
        engine.Begin(App, Now.AddHours(1), Now, new GuardPeer(App));
        // The service restarts after a reboot, 20 minutes later on the wall clock.
        _clock.Now = new GuardReading("boot-2", TimeSpan.FromMinutes(1), Now.AddMinutes(20));
        var resumed = Engine();
        resumed.Startup();
        // Now reads the clock, so it is now 20 minutes later: the first hold's end at the old Now
        // + 1 h is the new Now + 40 min, kept by the wall clock across the new boot.
        Assert.Equal(Now.AddMinutes(40), resumed.Status().Until);

        // Now + 2 h is past the stored end, so startup lets it go.
        _clock.Now = _clock.Now with { Wall = Now.AddHours(2), BootId = "boot-3" };
        var expired = Engine();
        expired.Startup();
        Assert.True(expired.IsIdle);
        Assert.Equal(GuardLift.ExpiredAtStartup, expired.LastLift);

        _store.Stored = (StoredKind.Unreadable, null);
        var unreadable = Engine();
        unreadable.Startup();
        Assert.Equal(GuardLift.UnreadableAtStartup, unreadable.LastLift);
    }

    [Fact]
    public void TheServiceAnswersEachCommandTheAppSends()
    {
        // These private members are reached by name, so renaming ServiceHost, s_engine or Handle
        // fails this test at run time, not at compile time.
        var host = typeof(GuardEngine).Assembly.GetType("TorviRen.Platform.ServiceHost")!;
        host.GetField("s_engine", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, Engine());
        var handle = host.GetMethod("Handle", BindingFlags.NonPublic | BindingFlags.Static)!;
        GuardResponse Send(GuardCommand command) => (GuardResponse)handle.Invoke(null,
            [new GuardRequest { Command = command, AppPath = App, Until = Now.AddHours(1), Started = Now }, new GuardPeer(App)])!;
        try
        {
            Assert.Equal(new GuardResponse { Holding = true, Until = Now.AddHours(1) }, Send(GuardCommand.Begin));
            Assert.True(Send(GuardCommand.Heartbeat).Holding);
            Assert.True(Send(GuardCommand.SessionEnding).Holding);
            Assert.Equal(new GuardResponse { Holding = true, Until = null }, Send(GuardCommand.End));
            Assert.False(Send(GuardCommand.Heartbeat).Holding);
        }
        finally
        {
            // The field is static; clearing it keeps this engine out of other tests.
            host.GetField("s_engine", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, null);
        }
    }
}
