using System.Collections.Immutable;

namespace Dalraro.Domain;

/// <summary>
/// The rules for Ultra Hard blocks: an occurrence lasts at most 24 hours, and turning one off waits 24 hours.
/// </summary>
public static class UltraHardPolicy
{
    /// <summary>
    /// The longest an Ultra Hard occurrence may last: twenty-four hours at a time.
    /// </summary>
    public static readonly TimeSpan MaximumOccurrence = UltraHardRuns.MaximumStretch;

    /// <summary>
    /// How long turning an Ultra Hard block off must wait before it takes effect, on the wall clock and on
    /// the device's own clock together.
    /// </summary>
    public static readonly TimeSpan TurnOffDelay = TimeSpan.FromHours(24);

    /// <summary>
    /// Whether a block may be Ultra Hard: only when its occurrence is 24 hours or shorter.
    /// </summary>
    /// <param name="schedule">The block's schedule.</param>
    /// <returns><c>true</c> when the occurrence stays within 24 hours.</returns>
    public static bool CanRun(Schedule schedule)
    {
        ArgumentNullException.ThrowIfNull(schedule);
        // NominalMinutes is converted to a span so it compares against the same 24-hour cap the
        // run ledger uses; exactly 1440 minutes still qualifies.
        return TimeSpan.FromMinutes(schedule.NominalMinutes) <= MaximumOccurrence;
    }

    /// <summary>
    /// Decides what turning off an Ultra Hard block does. While the enabled block is on or still held,
    /// it is refused; otherwise it takes effect after the 24-hour delay on both clocks.
    /// </summary>
    public static TurnOffDecision TurnOff(Block block, Moment now, DalraroCalendar calendar, ImmutableArray<UltraHardRun> runs = default, ImmutableArray<EndedOccurrence> endedOccurrences = default)
    {
        ArgumentNullException.ThrowIfNull(block);
        // A disabled block is never refused, even mid-occurrence; an enabled one is refused both
        // inside its schedule and while a trusted-clock run still holds it after the wall clock
        // says it ended.
        if ((block.Schedule.IsActive(now.Wall, calendar) || IsHeld(block, now, runs, endedOccurrences)) && block.IsEnabled)
        {
            return new TurnOffDecision.NotWhileActive();
        }
        // Both deadlines move by the same 24 hours, so changing the wall clock alone cannot bring
        // the turn-off forward.
        return new TurnOffDecision.Scheduled(new PendingTurnOff(
            now.Wall + TurnOffDelay,
            now.Trusted + TurnOffDelay));
    }

    /// <summary>
    /// Whether an Ultra Hard block is being held right now: an Ultra Hard run of its occurrence is still
    /// going, on the device's own clock. A run whose occurrence has been ended does not count.
    /// </summary>
    public static bool IsHeld(Block block, Moment now, ImmutableArray<UltraHardRun> runs, ImmutableArray<EndedOccurrence> endedOccurrences = default)
    {
        ArgumentNullException.ThrowIfNull(block);
        // A block that is not Ultra Hard at this moment is never held, whatever runs remain in the
        // ledger.
        if (!block.IsUltraHard(now)) { return false; }
        // A default array is treated as empty, so callers may omit ended occurrences.
        var ended = endedOccurrences.OrEmpty();
        return runs.OrEmpty().Any(run => run.Source.Kind == RunSourceKind.Block
            && run.Source.Id == block.Id
            && run.IsActive(now.Trusted)
            && !ended.Any(occurrence => occurrence.Matches(block.Id, run.Source.OccurrenceStart)));
    }

    /// <summary>
    /// Whether adding items to a list needs checking against the 24-hour rule: only when the list gains
    /// items, and only when an Ultra Hard block uses that list.
    /// </summary>
    public static bool NeedsSafetyCheck(AppList listBefore, AppList listAfter, IEnumerable<Block> blocks, Moment now)
    {
        ArgumentNullException.ThrowIfNull(listBefore);
        ArgumentNullException.ThrowIfNull(listAfter);
        ArgumentNullException.ThrowIfNull(blocks);
        // Removing or keeping items never needs the check; only a gain can lengthen what an Ultra
        // Hard block restricts.
        if (!listBefore.GainsItems(listAfter)) { return false; }
        return blocks.Any(block => block.ListIds.Contains(listAfter.Id) && block.IsUltraHard(now));
    }
}

/// <summary>
/// What turning off an Ultra Hard block does.
/// </summary>
public abstract record TurnOffDecision
{
    /// <summary>
    /// The private constructor limits decisions to the two nested records.
    /// </summary>
    private TurnOffDecision() { }

    /// <summary>
    /// The block is still in use, so the switch stays on.
    /// </summary>
    public sealed record NotWhileActive : TurnOffDecision;

    /// <summary>
    /// The block will stop after the 24-hour delay.
    /// </summary>
    public sealed record Scheduled(PendingTurnOff Pending) : TurnOffDecision;
}
