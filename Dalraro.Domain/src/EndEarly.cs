/*
 * Decides whether ending a block early is offered, turns the breathing exercise's outcome into
 * confirm or cancel, and records which occurrence was ended so Ultra Hard runs for it stop
 * holding.
 */
namespace Dalraro.Domain;

public static class EndEarly
{
    public static SessionKey Breath { get; } = new(BreathStyle.Calm, BreathLength.Three);

    /// <summary>
    /// Only Firm strictness offers ending early.
    /// </summary>
    public static bool IsOffered(Strictness strictness) => strictness == Strictness.Firm;

    public static AfterBreath AfterBreath(bool completed) => completed ? Domain.AfterBreath.Confirm : Domain.AfterBreath.Cancelled;

    public static EndedOccurrence? EndedOccurrence(ActiveSource source, DateTimeOffset now)
    {
        ArgumentNullException.ThrowIfNull(source);
        // A source without a block id yields no record.
        if (source.BlockId is not { } blockId) return null;
        return new EndedOccurrence(blockId, source.OccurrenceStart, now);
    }
}
