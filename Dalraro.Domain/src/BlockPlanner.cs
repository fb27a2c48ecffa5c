/*
 * Works out which blocking sources are in force at one moment and when that answer can next
 * change. Plan refreshes the ultra-hard runs first, then turns each enabled block with content,
 * the focus session and the focus filter into candidate sources. A candidate held by an active
 * ultra-hard run (found by HeldRun) becomes an UltraHard source whose interval HeldSource
 * stretches to the run's end; other blocks and focus are capped at Firm. The candidates are then
 * sorted, grants are filtered against them, and re-evaluation and remaining times are taken from
 * the held runs. NextWallChange separately returns the earliest future schedule, turn-off, grant
 * or focus boundary.
 */
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dalraro.Domain;

/// <summary>
/// Computes the single instantaneous truth of blocking from an immutable input.
/// </summary>
public static class BlockPlanner
{
    public static BlockPlan Plan(BlockInput input, Moment now, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(calendar);

        // Runs are refreshed before any lookup, so HeldRun and the returned plan both see the same
        // updated set.
        var runs = UltraHardRuns.Update(input, now, calendar);
        var lists = input.ListsById;
        var candidates = new List<ActiveSource>();
        var heldRuns = new List<UltraHardRun>();

        foreach (var block in input.Blocks)
        {
            if (!block.IsEnabled)
            {
                continue;
            }

            var content = block.Content(lists);
            if (content.IsEmpty)
            {
                continue; // a block with nothing blocked has nothing to hold against
            }

            var occurrence = block.Schedule.Occurrence(now.Wall, calendar);
            // Only a block that counts as ultra-hard right now is checked for a held run;
            // otherwise it falls through to its plain schedule below.
            var heldRun = block.IsUltraHard(now) ? HeldRun(block, runs, input, now) : null;
            if (heldRun is not null)
            {
                // Keep the original schedule interval when that occurrence is the one being held.
                TimeRange? repaired = occurrence is { } current && (current.Start - heldRun.Source.OccurrenceStart).Duration() < TimeSpan.FromSeconds(1)
                    ? occurrence
                    : null;
                // The occurrence is passed on only when its start is within one second of the
                // run's recorded occurrence start. Otherwise HeldSource builds the interval from
                // the run alone.
                candidates.Add(HeldSource(SourceKind.OfBlock(block.Id), block.Name, content, heldRun, repaired, now));
                heldRuns.Add(heldRun);
                continue;
            }

            // A block without a current occurrence adds nothing. An occurrence that was ended
            // early is skipped by matching on its start time.
            if (occurrence is { } interval && !input.IsEnded(block.Id, interval.Start))
            {
                // Ended early: skip the occurrence already entered; one entered later still applies.
                candidates.Add(new ActiveSource(
                    SourceKind.OfBlock(block.Id), block.Name, interval,
                    block.Strictness(now).AtMost(Strictness.Firm), content));
            }
        }

        if (input.Focus is { } focus)
        {
            var focusContent = focus.Content(lists);
            if (!focusContent.IsEmpty)
            {
                var run = HeldRun(focus, runs, now);
                if (run is not null)
                {
                    // A held focus keeps its own interval only while the session is still active.
                    // After that the run alone sets the range.
                    TimeRange? focusOccurrence = focus.IsActive(now.Wall) ? focus.Interval : null;
                    candidates.Add(HeldSource(SourceKind.OfFocus(focus.Id), input.FocusName, focusContent, run, focusOccurrence, now));
                    heldRuns.Add(run);
                }
                else if (focus.IsActive(now.Wall))
                {
                    candidates.Add(new ActiveSource(
                        SourceKind.OfFocus(focus.Id), input.FocusName, focus.Interval,
                        focus.Strictness.AtMost(Strictness.Firm), focusContent));
                }
            }
        }

        if (input.FocusFilter is { IsOn: true } filter)
        {
            var content = filter.Content(lists);
            if (!content.IsEmpty)
            {
                // The filter keeps its own strictness uncapped, unlike blocks and focus, which are
                // limited to Firm.
                candidates.Add(new ActiveSource(
                    SourceKind.FocusFilter, input.FocusFilterName, filter.Interval(now.Wall), filter.Strictness, content));
            }
        }

        // Sources are ordered by strictness, highest first. Bounded sources come before open-ended
        // ones, because false sorts before true. Later ends come first after that, so of two Firm
        // sources ending 12:00 and 17:00, the 17:00 one leads.
        var sorted = ImmutableCollectionsMarshal.AsImmutableArray(candidates
            .OrderByDescending(source => source.Strictness)
            .ThenBy(source => source.IsOpenEnded)
            .ThenByDescending(source => source.Interval.End)
            .ToArray());

        // A grant stays only while it is active and no Firm-or-stronger source started after the
        // grant did. For example, a grant from 10:00 is dropped if a Firm source starts at 10:30.
        var move = ImmutableCollectionsMarshal.AsImmutableArray(input.Grants.Where(grant => grant.IsActive(now.Wall) && !sorted.Any(
            source => source.Strictness >= Strictness.Firm && source.Interval.Start > grant.Start)).ToArray());
        // This converts a trusted-clock deadline into wall time. If the earliest stretch began 10
        // minutes ago by the trusted clock and the maximum stretch were 60 minutes, the result is
        // the wall time now plus 50 minutes.
        DateTimeOffset? reEvaluateAt = heldRuns.Count == 0 ? null
            : now.Wall + (heldRuns.Min(run => run.StretchStart) + UltraHardRuns.MaximumStretch - now.Trusted);
        TimeSpan? remaining = heldRuns.Count == 0 ? null : heldRuns.Min(run => run.Remaining(now.Trusted));

        return new BlockPlan(sorted, move, runs, input.AlwaysOpen, reEvaluateAt, remaining);
    }

    /// <summary>
    /// The next wall-clock moment at which the plan can change on its own, or null.
    /// </summary>
    /// <remarks>
    /// Candidates are each enabled block's current occurrence end, next occurrence start and pending
    /// turn-off, each active grant's end, and the active focus session's end.
    /// </remarks>
    public static DateTimeOffset? NextWallChange(BlockInput input, DateTimeOffset now, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(calendar);

        var candidates = new List<DateTimeOffset>();
        foreach (var block in input.Blocks.Where(block => block.IsEnabled))
        {
            if (block.Schedule.Occurrence(now, calendar) is { } current)
            {
                candidates.Add(current.End);
            }

            if (block.Schedule.NextOccurrence(now, calendar) is { } next)
            {
                candidates.Add(next.Start);
            }

            if (block.UltraHardOff is { } turnOff)
            {
                candidates.Add(turnOff.EffectiveAt);
            }
        }

        candidates.AddRange(input.Grants.Where(grant => grant.IsActive(now)).Select(grant => grant.End));

        if (input.Focus is { } focus && focus.IsActive(now))
        {
            candidates.Add(focus.End);
        }

        // Boundaries at or before now are dropped, so the result is strictly in the future, or
        // null when nothing remains.
        var future = candidates.Where(candidate => candidate > now).ToList();
        return future.Count == 0 ? null : future.Min();
    }

    /// <summary>
    /// When several active, not-ended runs match the block, the one with the latest trusted end
    /// wins.
    /// </summary>
    private static UltraHardRun? HeldRun(Block block, ImmutableArray<UltraHardRun> runs, BlockInput input, Moment now)
        => runs.Where(run => run.Source is { Kind: RunSourceKind.Block } source &&
                source.Id == block.Id && run.IsActive(now.Trusted) && !input.IsEnded(block.Id, run.Source.OccurrenceStart))
            .MaxBy(run => run.TrustedEnd);

    internal static UltraHardRun? HeldRun(FocusSession? focus, ImmutableArray<UltraHardRun> runs, Moment now)
    {
        // Only an ultra-hard session that has not been ended early can be held.
        if (focus is not { IsUltraHard: true, EndedEarlyAt: null })
        {
            return null;
        }

        // Runs are matched by the session's id and its start time together.
        var source = RunSource.OfFocus(focus.Id, focus.StartedAt);
        return runs.FirstOrDefault(run => run.Source == source && run.IsActive(now.Trusted));
    }

    private static ActiveSource HeldSource(
        SourceKind kind,
        string name,
        BlockContent content,
        UltraHardRun run,
        TimeRange? occurrence,
        Moment now)
    {
        var heldEnd = run.EndsAt(now);
        // The range reaches whichever is later, the occurrence end or the held end. For example,
        // an occurrence of 9:00 to 12:00 held until 12:30 gives 9:00 to 12:30.
        var end = occurrence is { } interval && interval.End > heldEnd ? interval.End : heldEnd;
        var start = occurrence?.Start ?? run.StartsAt(now);
        // Clamping keeps the range from being inverted when the start would fall after the end.
        if (start > end)
        {
            start = end;
        }

        return new ActiveSource(
            kind, name, new TimeRange(start, end), Strictness.UltraHard, content,
            run.Source.OccurrenceStart, heldEnd);
    }
}
