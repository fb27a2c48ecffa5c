namespace Dalraro.Domain;

/// <summary>A contiguous span of calendar time, compared as instants.</summary>
/// <remarks>
/// Used for the occurrence window and for matching look-ups against a schedule's window.
/// </remarks>
public readonly record struct TimeRange
{
    /// <summary>Creates a range.</summary>
    /// <param name="start">Where the range begins.</param>
    /// <param name="end">Where the range ends.</param>
    public TimeRange(DateTimeOffset start, DateTimeOffset end)
    {
        // A zero-length range is allowed; only a negative one throws.
        if (end < start)
        {
            throw new ArgumentOutOfRangeException(nameof(end), "A range can't end before it starts.");
        }

        Start = start;
        End = end;
    }

    /// <summary>Creates a range by its starting instant and length.</summary>
    /// <param name="start">Where the range begins.</param>
    /// <param name="duration">How long the range lasts.</param>
    public TimeRange(DateTimeOffset start, TimeSpan duration)
        : this(start, start + duration)
    {
    }

    /// <summary>Where the range begins.</summary>
    public DateTimeOffset Start { get; }

    /// <summary>Where the range ends.</summary>
    public DateTimeOffset End { get; }

    /// <summary>
    /// How long the range lasts, End - Start.
    /// </summary>
    /// <remarks>
    /// This is real elapsed duration, not a nominal minute count.
    /// </remarks>
    public TimeSpan Duration => End - Start;

    /// <summary>Whether an instant falls inside the range, start-inclusive.</summary>
    /// <param name="instant">The instant to test.</param>
    public bool Contains(DateTimeOffset instant) => Start <= instant && instant < End;

    /// <summary>
    /// The overlap of two ranges, or null when they don't touch.
    /// </summary>
    /// <param name="other">The range intersected with.</param>
    public TimeRange? Intersection(TimeRange other)
    {
        var start = Start > other.Start ? Start : other.Start;
        var end = End < other.End ? End : other.End;
        // Ranges that only touch produce a zero-length range, not null; callers that need a real
        // overlap check the Duration.
        return start <= end ? new TimeRange(start, end) : null;
    }
}
