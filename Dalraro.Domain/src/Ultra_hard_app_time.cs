using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>
/// What started an Ultra Hard stretch: a block's occurrence or a Focus session, identified together with
/// the start of that occurrence.
/// </summary>
public readonly record struct RunSource : IEquatable<RunSource>
{
    public RunSourceKind Kind { get; }
    public Guid Id { get; }
    public DateTimeOffset OccurrenceStart { get; }

    [JsonConstructor]
    public RunSource(RunSourceKind kind, Guid id, DateTimeOffset occurrenceStart)
    {
        Kind = kind;
        Id = id;
        OccurrenceStart = occurrenceStart;
    }

    public static RunSource OfBlock(Guid blockId, DateTimeOffset occurrenceStart) => new(RunSourceKind.Block, blockId, occurrenceStart);
    public static RunSource OfFocus(Guid focusId, DateTimeOffset occurrenceStart) => new(RunSourceKind.Focus, focusId, occurrenceStart);

    [JsonIgnore]
    public Guid? BlockId => Kind == RunSourceKind.Block ? Id : null;
    [JsonIgnore]
    public Guid? FocusId => Kind == RunSourceKind.Focus ? Id : null;
}

/// <summary>
/// One Ultra Hard stretch held for a block's occurrence or a focus session, counted on the device's
/// trusted clock. Its length is capped so that, together with the continuous stretch it belongs to, it
/// never exceeds 24 hours. The wall-clock times shown are derived from the current trusted anchor.
/// </summary>
public sealed record UltraHardRun(RunSource Source, TrustedInstant TrustedStart, TimeSpan Length, TrustedInstant StretchStart, DateTimeOffset WallStart)
{
    [JsonIgnore]
    public TrustedInstant TrustedEnd => TrustedStart + Length;

    /// <summary>
    /// Whether the run is still counting at this trusted instant.
    /// </summary>
    public bool IsActive(TrustedInstant trusted) => TrustedStart <= trusted && trusted < TrustedEnd;

    /// <summary>
    /// The time still left until the run ends, capped at the stored length and never negative.
    /// </summary>
    public TimeSpan Remaining(TrustedInstant trusted)
    {
        // Despite the name this is the time left; past the end it clamps to zero, and before the
        // start it is capped at Length.
        var elapsed = TrustedEnd - trusted;
        if (elapsed < TimeSpan.Zero) elapsed = TimeSpan.Zero;
        return elapsed < Length ? elapsed : Length;
    }

    /// <summary>
    /// The wall-clock instant this run started, derived from the current trusted anchor.
    /// </summary>
    public DateTimeOffset StartsAt(Moment now) => now.Wall - (now.Trusted - TrustedStart);

    /// <summary>
    /// The wall-clock instant the run ends at, derived from the current trusted anchor.
    /// </summary>
    public DateTimeOffset EndsAt(Moment now) => now.Wall + (TrustedEnd - now.Trusted);

    /// <summary>
    /// Whether the run still holds the occurrence at this moment: active on the trusted clock, or ending
    /// no earlier than the tolerance before the occurrence starts.
    /// </summary>
    internal bool Held(TimeRange occurrence, Moment now) =>
        IsActive(now.Trusted) || EndsAt(now) >= occurrence.Start - UltraHardRuns.Tolerance;
}

/// <summary>
/// Maintains the run ledger.
/// </summary>
public static class UltraHardRuns
{
    /// <summary>
    /// The longest an Ultra Hard stretch may run: twenty-four hours at a time.
    /// </summary>
    public static readonly TimeSpan MaximumStretch = TimeSpan.FromHours(24);

    /// <summary>
    /// How long a lapsed run is kept in the ledger before it is forgotten.
    /// </summary>
    internal static readonly TimeSpan KeepFinished = TimeSpan.FromHours(48);

    /// <summary>
    /// The slack allowed between a stretch's end and the next occurrence's start for it still to hold, on
    /// the wall clock.
    /// </summary>
    internal static readonly TimeSpan Tolerance = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Updates the runs against the trusted clock. Runs lapsed longer than the keep period are dropped; a
    /// run that still holds its occurrence is left as it is, and an occurrence without one is anchored anew.
    /// The result is returned for the caller to persist.
    /// </summary>
    public static ImmutableArray<UltraHardRun> Update(BlockInput input, Moment now, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(calendar);
        var lists = input.ListsById;
        // Lapsed runs stay for 48 hours so a restarted or adjacent occurrence can still join their
        // stretch.
        var result = input.Runs.Where(run => run.IsActive(now.Trusted) || now.Trusted - run.TrustedEnd <= KeepFinished).ToList();
        var occurrences = new List<(RunSource Source, TimeRange Range)>();
        foreach (var block in input.Blocks)
        {
            if (!block.IsEnabled || !block.IsUltraHard(now)) continue;
            if (block.Schedule.Occurrence(now.Wall, calendar) is not { } occurrence) continue;
            // An ended occurrence restarts nothing.
            if (input.IsEnded(block.Id, occurrence.Start)) continue;
            // An occurrence with nothing to block gets no run.
            if (block.Content(lists).IsEmpty) continue;
            occurrences.Add((RunSource.OfBlock(block.Id, occurrence.Start), occurrence));
        }
        if (input.Focus is { IsUltraHard: true } session && session.EndedEarlyAt is null
            && session.IsActive(now.Wall) && !session.Content(lists).IsEmpty)
        {
            occurrences.Add((RunSource.OfFocus(session.Id, session.StartedAt), session.Interval));
        }
        // Earliest occurrences are anchored first, so a later adjacent one finds the earlier run
        // and inherits its stretch start.
        foreach (var (source, occurrence) in occurrences.OrderBy(entry => entry.Range.Start))
        {
            var index = result.FindIndex(run => run.Source == source);
            // An existing run that still holds is kept unchanged, so repeated updates never extend
            // it.
            if (index >= 0 && result[index].Held(occurrence, now)) continue;
            var current = Anchor(source, occurrence, now, input, calendar, result);
            if (index >= 0) result[index] = current;
            else result.Add(current);
        }
        return result.ToArray().ToImmutableArray();
    }

    private static UltraHardRun Anchor(RunSource source, TimeRange occurrence, Moment now, BlockInput input, DalraroCalendar calendar, List<UltraHardRun> runs)
    {
        var elapsed = Max(TimeSpan.Zero, now.Wall - occurrence.Start);
        // When the clock is not steady, elapsed time is capped by trusted time since the last
        // look, so a wall clock moved back cannot backdate the start; example: 3 hours elapsed,
        // last look 20 minutes ago gives 20 minutes.
        var sinceLook = !input.ClockSteady && input.LastLook is { } lastLook ? Max(TimeSpan.Zero, now.Trusted - lastLook) : elapsed;
        var backstop = Min(elapsed, sinceLook);
        var start = now.Trusted - backstop;
        // Lead is how long adjacent Ultra Hard occurrences ran before this one, which counts
        // toward the same stretch.
        var lead = occurrence.Start - WallStretchStart(occurrence.Start, input, calendar);
        var continuous = start - lead;
        // A stored run that still reaches the new start carries its stretch forward: the earlier stretch
        // start wins, so the 24-hour cap counts the whole continuous stretch.
        var previousStart = runs
            .Where(run => run.TrustedStart <= start && run.TrustedEnd >= start - Tolerance)
            .Select(run => (TrustedInstant?)run.StretchStart)
            .Min();
        var stretchStart = previousStart is { } previous ? TrustedInstant.Min(continuous, previous) : continuous;
        // The length fits what remains of the 24 hours; example: stretch began 20 hours before
        // start and occurrence lasts 8 hours gives 4 hours; never negative.
        var length = Max(TimeSpan.Zero, Min(occurrence.Duration, MaximumStretch - (start - stretchStart)));
        return new UltraHardRun(source, start, length, stretchStart, now.Wall - backstop);
    }

    /// <summary>
    /// The wall-clock start of the continuous stretch covering the given start, found by walking back over
    /// adjacent Ultra Hard occurrences until a gap, the 24-hour cap, or sixteen steps.
    /// </summary>
    internal static DateTimeOffset WallStretchStart(DateTimeOffset start, BlockInput input, DalraroCalendar calendar)
    {
        var result = start;
        // The sixteen-step bound stops the walk on schedules with many short back-to-back
        // occurrences.
        for (var iterations = 0; iterations < 16; iterations++)
        {
            if (start - result >= MaximumStretch) break;
            // Looking one second earlier finds an occurrence ending exactly where this one starts.
            if (OccurrenceStart(result - TimeSpan.FromSeconds(1), input, calendar) is not { } before) break;
            // An occurrence that does not start earlier would loop forever, so the walk stops.
            if (before >= result) break;
            result = before;
        }
        return result;
    }

    /// <summary>
    /// The earliest start of an enabled, Ultra Hard, not-ended block occurrence or Ultra Hard focus active
    /// at the instant, if any.
    /// </summary>
    private static DateTimeOffset? OccurrenceStart(DateTimeOffset instant, BlockInput input, DalraroCalendar calendar)
    {
        DateTimeOffset? result = null;
        foreach (var block in input.Blocks)
        {
            // Uses the wall-clock check because the instant probed is a wall-clock time, not now.
            if (!block.IsEnabled || !block.IsUltraHardOnWallClock(instant)) continue;
            if (block.Schedule.Occurrence(instant, calendar) is not { } occurrence) continue;
            if (input.IsEnded(block.Id, occurrence.Start)) continue;
            if (result is { } current && occurrence.Start >= current) continue;
            result = occurrence.Start;
        }
        if (input.Focus is { IsUltraHard: true } focus && focus.IsActive(instant)
            && (result is not { } earliest || focus.StartedAt < earliest))
        {
            result = focus.StartedAt;
        }
        return result;
    }

    private static TimeSpan Max(TimeSpan left, TimeSpan right) => left > right ? left : right;
    private static TimeSpan Min(TimeSpan left, TimeSpan right) => left < right ? left : right;
}
