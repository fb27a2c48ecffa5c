/*
 * Defines the closed set of session states as nested records; value equality lets callers match a
 * state against a freshly built Paused with a given cause.
 */
namespace Dalraro.Breathing;

public abstract record BreathSessionState
{
    /// <summary>
    /// Private, so only the nested records can derive from it.
    /// </summary>
    private BreathSessionState()
    {
    }

    public static BreathSessionState ReadyState { get; } = new Ready();

    public sealed record Ready : BreathSessionState;

    public static BreathSessionState RunningState { get; } = new Running();

    public sealed record Running : BreathSessionState;

    public sealed record Paused(PauseCause Cause) : BreathSessionState;

    public sealed record CountingIn(int Count) : BreathSessionState;

    public sealed record Finished(bool Completed) : BreathSessionState;
}
