using Dalraro.Blocking;
using Dalraro.Shared;

namespace Dalraro.AppCore;

/// <summary>
/// The real keep-alive store, a shared file that outlives the process —
/// which is the whole point of having one.
/// </summary>
public sealed class SharedKeepAliveStore(SharedFile<KeepAliveState> file) : IKeepAliveStore
{
    public KeepAliveState? Read() => file.Read();

    /// <summary>
    /// Anything written here is meant to outlive the process, and the next launch reads it back.
    /// </summary>
    public void Write(KeepAliveState state) => file.Write(state);
}

/// <summary>
/// In memory, for tests. Starts empty by default; a test that wants a crash
/// to have happened sets <see cref="Previous"/> before asking.
/// </summary>
public sealed class MemoryKeepAliveStore(KeepAliveState? previous = null) : IKeepAliveStore
{
    /// <summary>What was here when the process started; <see cref="Read"/>
    /// returns it until something is written.</summary>
    public KeepAliveState? Previous { get; set; } = previous;

    /// <summary>Every write, in order.</summary>
    public List<KeepAliveState> Written { get; } = [];

    /// <summary>
    /// The latest write wins, and Previous shows through only until the first write.
    /// </summary>
    public KeepAliveState? Read() => Written.Count > 0 ? Written[^1] : Previous;

    /// <summary>
    /// Nothing is replaced or removed, so tests can check the whole write sequence.
    /// </summary>
    public void Write(KeepAliveState state) => Written.Add(state);
}
