using BrilaTec;
using Dalraro.Shared;

namespace Dalraro.Tests;

internal sealed class ScriptedReader(params KeepAliveState?[] states) : IKeepAliveReader
{
    private readonly Queue<KeepAliveState?> _states = new(states);
    private KeepAliveState? _last;
    /// <summary>
    /// Once the script runs out, the last state repeats, so ending on Over keeps reporting the
    /// commitment as over.
    /// </summary>
    public KeepAliveState? Read() => _last = _states.Count > 0 ? _states.Dequeue() : _last;
}

internal sealed class ScriptedProcesses : IProcessWatch
{
    public Queue<ProcessRef?> Found { get; } = new();
    public Queue<WaitResult> Waits { get; } = new();
    public Queue<ProcessRef?> Relaunched { get; } = new();
    /// <summary>
    /// Nothing queued means the app is not running.
    /// </summary>
    public ProcessRef? Find(int processId, string appPath) => Found.Count > 0 ? Found.Dequeue() : null;
    /// <summary>
    /// Dequeue throws on an empty queue, so a wait the test did not script makes it fail.
    /// </summary>
    public WaitResult WaitFor(ProcessRef process) => Waits.Dequeue();
    /// <summary>
    /// Nothing queued means no new process appeared before the timeout.
    /// </summary>
    public ProcessRef? WaitForNew(string appPath, int previousProcessId, TimeSpan timeout) => Relaunched.Count > 0 ? Relaunched.Dequeue() : null;
}

internal sealed class CountingStart : IStartTask
{
    public int Runs { get; private set; }
    public bool RunStart()
    {
        Runs++;
        return true;
    }
}

internal sealed class WatcherLines : IWatcherLog, IWatcherClock
{
    public List<string> Lines { get; } = [];
    public void Write(string line) => Lines.Add(line);
    /// <summary>
    /// Fixed at Monday10, so Held, which ends an hour later, is live, and Over, which ended an hour
    /// earlier, is past.
    /// </summary>
    public DateTimeOffset Now() => DomainTests.Monday10;
    public BootReading Boot() => new("boot-1", TimeSpan.FromHours(1));
}

public class WatcherTests
{
    private static readonly KeepAliveState Held = new()
    {
        ProcessId = 7, AppPath = "Dalraro.exe", CommitmentUntil = DomainTests.Monday10.AddHours(1), UpdatedAt = DomainTests.Monday10,
    };

    private static readonly KeepAliveState Over = Held with { CommitmentUntil = DomainTests.Monday10.AddHours(-1) };

    private static (CountingStart Start, List<string> Lines) Run(ScriptedReader reader, ScriptedProcesses processes)
    {
        var start = new CountingStart();
        var log = new WatcherLines();
        new WatcherLoop(reader, processes, start, log, log).Run();
        return (start, log.Lines);
    }

    [Fact]
    public void ARunningAppIsWaitedOutThenStartedAgainWhileTheCommitmentHolds()
    {
        var processes = new ScriptedProcesses();
        processes.Found.Enqueue(new ProcessRef(7));
        processes.Waits.Enqueue(WaitResult.ProcessExited);
        processes.Relaunched.Enqueue(new ProcessRef(8));
        // Held on the first three reads, over on the fourth.
        var (start, lines) = Run(new ScriptedReader(Held, Held, Held, Over), processes);
        // One start after the exit, after which process 8 counts as the app being back.
        Assert.Equal(1, start.Runs);
        Assert.Contains("Dalraro is running again", lines);
    }

    [Fact]
    public void ACommitmentThatEndsWhileWaitingStandsDownWithoutARelaunch()
    {
        var processes = new ScriptedProcesses();
        processes.Found.Enqueue(new ProcessRef(7));
        processes.Waits.Enqueue(WaitResult.ProcessExited);
        // The second read, made after the exit, finds the commitment over.
        var (start, lines) = Run(new ScriptedReader(Held, Over), processes);
        Assert.Equal(0, start.Runs);
        Assert.EndsWith("standing down", lines[^1]);
    }

    [Fact]
    public void AnEndingSessionStandsDown()
    {
        var processes = new ScriptedProcesses();
        processes.Found.Enqueue(new ProcessRef(7));
        processes.Waits.Enqueue(WaitResult.SessionEnding);
        // An ending session makes the loop stand down even though the commitment still holds.
        var (start, lines) = Run(new ScriptedReader(Held), processes);
        Assert.Equal(0, start.Runs);
        Assert.Equal("the session is ending; standing down", lines[^1]);
    }

    [Fact]
    public void AnAppThatDoesNotComeBackIsStartedAgainOnTheNextPass()
    {
        // Not running twice, no new process either time; then the commitment is over.
        var (start, lines) = Run(new ScriptedReader(Held, Held, Held, Held, Over), new ScriptedProcesses());
        Assert.Equal(2, start.Runs);
        Assert.Equal(2, lines.Count(line => line == "Dalraro didn't come back in time; will look again"));
    }
}
