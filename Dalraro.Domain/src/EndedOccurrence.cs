/*
 * Records when one block occurrence ended; matching treats start times under one second apart as
 * equal.
 */
namespace Dalraro.Domain;

public sealed record EndedOccurrence(Guid BlockId, DateTimeOffset OccurrenceStart, DateTimeOffset EndedAt)
{
    public bool Matches(Guid blockId, DateTimeOffset start)
        => BlockId == blockId && (OccurrenceStart - start).Duration() < TimeSpan.FromSeconds(1);
}
