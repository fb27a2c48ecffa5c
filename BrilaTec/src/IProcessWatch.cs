/*
 * Declares the contracts for finding and waiting on the application's process, running its start
 * task, logging, reading time, boot and keep-alive state.
 */
namespace BrilaTec;

internal interface IStartTask
{
    bool RunStart();
}

internal interface IProcessWatch
{
    ProcessRef? Find(int processId, string appPath);
    WaitResult WaitFor(ProcessRef process);
    /// <summary>
    /// Returns null both on timeout and when the session is ending, so the result alone doesn't
    /// tell the two apart.
    /// </summary>
    ProcessRef? WaitForNew(string appPath, int previousProcessId, System.TimeSpan timeout);
}

internal interface IWatcherLog
{
    void Write(string line);
}

internal interface IWatcherClock
{
    System.DateTimeOffset Now();
    Dalraro.Shared.BootReading Boot();
}

internal interface IKeepAliveReader
{
    Dalraro.Shared.KeepAliveState? Read();
}

internal enum WaitResult
{
    /// <summary>The process ended.</summary>
    ProcessExited,

    /// <summary>
    /// The session is logging off or shutting down.
    /// </summary>
    SessionEnding,
}
