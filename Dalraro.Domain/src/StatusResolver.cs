/*
 * Turns a block plan, the block list and a calendar into UI status: Now picks one headline status,
 * BlockStatuses labels every block, and Sorted orders blocks by those labels. NextBlock is the
 * shared search for the soonest upcoming enabled block, used by both Now and BlockStatuses. The
 * methods hold no state of their own.
 */
namespace Dalraro.Domain;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

public static class StatusResolver {
  /// <summary>What is on right now. A focus session the current plan serves comes first, then the blocks the plan runs, then an open-ended filter; otherwise the next block, if it starts within a week; otherwise nothing.</summary>
  public static NowStatus Now(BlockPlan plan, IEnumerable<Block> blocks, FocusSession? focus, Moment now, DalraroCalendar calendar, FocusFilter? focusFilter = null) {
    ArgumentNullException.ThrowIfNull(plan);
    ArgumentNullException.ThrowIfNull(blocks);

    // A focus session wins only if some plan source carries its id; otherwise it is ignored and
    // the checks below run.
    if (focus is not null && plan.Sources.Any(source => source.FocusId == focus.Id))
      return new NowStatus.Focus(focus);

    var block = plan.Sources.Where(source => source.BlockId is not null).ToList();
    // Names are sorted by interval start, but the id and strictness come from the first block
    // source in plan order, and the end is the latest of all ends. Sources A 9–10 and B 8–11 give
    // names B, A, A's id, and end 11.
    if (block.Count > 0 && block[0].BlockId is { } blockId)
      return new NowStatus.Blocks(
        ImmutableCollectionsMarshal.AsImmutableArray(block.OrderBy(source => source.Interval.Start).Select(source => source.Name).ToArray()),
        blockId,
        block[0].Strictness,
        block.Max(source => source.Interval.End)
      );

    var open = plan.Sources.FirstOrDefault(source => source.IsOpenEnded);
    // An open-ended source is reported only when a filter is passed; without one the code falls
    // through to the next block.
    if (open is not null && focusFilter is not null)
      return new NowStatus.FocusFilter(open.Name, focusFilter.ListIds, open.Strictness, open.Interval.Start);

    var next = NextBlock(blocks, now.Wall, calendar);
    // The week check is inclusive: a block starting exactly seven days away is still reported.
    if (next is not null && next.Value.StartsAt - now.Wall <= TimeSpan.FromDays(7)) {
      // Strictness is evaluated at the block's start time, not at now.
      var until = now.Adding(next.Value.StartsAt - now.Wall);
      return new NowStatus.NextBlock(next.Value.Block.Id, next.Value.Block.Name, next.Value.Block.Look, next.Value.StartsAt, next.Value.Block.Strictness(until));
    }

    return new NowStatus.NothingToday();
  }

  /// <summary>Each block's state, keyed by its id.</summary>
  public static System.Collections.Immutable.ImmutableDictionary<Guid, BlockStatus> BlockStatuses(IEnumerable<Block> blocks, BlockPlan plan, DateTimeOffset now, DalraroCalendar calendar) {
    ArgumentNullException.ThrowIfNull(blocks);
    ArgumentNullException.ThrowIfNull(plan);
    var all = blocks.ToList();
    var activeEnds = new Dictionary<Guid, DateTimeOffset>();
    foreach (var source in plan.Sources) {
      if (source.BlockId is not { } blockId) continue;
      // When several sources name one block, the latest end is kept: ends 10:00 and 11:00 give
      // 11:00.
      activeEnds[blockId] = activeEnds.TryGetValue(blockId, out var end) && end > source.Interval.End ? end : source.Interval.End;
    }

    // Running blocks are excluded so NextUp goes to a block that is not already active.
    var next = NextBlock(all.Where(block => block.IsEnabled && !activeEnds.ContainsKey(block.Id)), now, calendar);
    var builder = System.Collections.Immutable.ImmutableDictionary.CreateBuilder<Guid, BlockStatus>();
    foreach (var block in all) {
      // Active is checked before enabled, so a disabled block that the plan runs still shows as
      // Active.
      if (activeEnds.TryGetValue(block.Id, out var end)) {
        builder[block.Id] = new BlockStatus.Active(end);
      } else if (!block.IsEnabled) {
        builder[block.Id] = new BlockStatus.Off();
      } else if (next is not null && next.Value.Block.Id == block.Id) {
        builder[block.Id] = new BlockStatus.NextUp(next.Value.StartsAt);
      } else {
        builder[block.Id] = new BlockStatus.Scheduled();
      }
    }
    return builder.ToImmutable();
  }

  /// <summary>Active first, then the rest in their given order.</summary>
  public static System.Collections.Immutable.ImmutableArray<Block> Sorted(IEnumerable<Block> blocks, IReadOnlyDictionary<Guid, BlockStatus> statuses) {
    ArgumentNullException.ThrowIfNull(blocks);
    ArgumentNullException.ThrowIfNull(statuses);
    // OrderBy is stable, so the non-active blocks keep their input order; blocks missing from the
    // statuses sort with them.
    return ImmutableCollectionsMarshal.AsImmutableArray(blocks
      .OrderBy(block => statuses.TryGetValue(block.Id, out var status) && status is BlockStatus.Active ? 0 : 1)
      .ToArray());
  }

  /// <summary>The enabled block whose next occurrence after `now` starts soonest, paired with that start. Ties go to the block earlier in the sequence.</summary>
  public static (Block Block, DateTimeOffset StartsAt)? NextBlock(IEnumerable<Block> blocks, DateTimeOffset now, DalraroCalendar calendar) {
    ArgumentNullException.ThrowIfNull(blocks);

    (Block, DateTimeOffset)? best = null;
    foreach (var block in blocks.Where(block => block.IsEnabled)) {
      // The strict comparison keeps the earlier block on a tie; blocks with no next occurrence are
      // skipped.
      if (block.Schedule.NextOccurrence(now, calendar) is { } occurrence && (best is null || occurrence.Start < best.Value.Item2))
        best = (block, occurrence.Start);
    }

    return best;
  }
}
