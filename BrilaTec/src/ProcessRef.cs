using System;

namespace BrilaTec;

/// <summary>
/// A watched Dalraro, named by its pid and optionally carrying an OS handle to wait on,
/// held until disposed.
///
/// The pid is kept for the log line and the relaunch watch. Where the wait works from the
/// pid alone, <see cref="Handle"/> is simply null.
/// </summary>
internal sealed class ProcessRef : IDisposable
{
    public ProcessRef(int id, IDisposable? handle = null)
    {
        Id = id;
        Handle = handle;
    }

    public int Id { get; }

    /// <summary>The wait handle, or null where the pid is the whole handle.</summary>
    public IDisposable? Handle { get; }

    /// <summary>
    /// Disposes only the handle, and does nothing when it is null. Id stays readable afterwards.
    /// </summary>
    public void Dispose() => Handle?.Dispose();
}
