namespace Dalraro.Breathing;

/// Something that interrupts or releases a session's audio.
public abstract record AudioInterruption
{
    /// <summary>
    /// The private constructor keeps the cases closed, so a switch over these three records is
    /// exhaustive.
    /// </summary>
    private AudioInterruption() { }

    public sealed record Began : AudioInterruption;

    public sealed record Ended(bool ShouldResume) : AudioInterruption;

    public sealed record RouteLost : AudioInterruption;
}
