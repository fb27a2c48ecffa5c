namespace Dalraro.Domain;

/// <summary>
/// Whether a block can be changed freely, only made stricter, or not at all.
///
/// A firm, enabled block is guarded while an ultra-hard run holds it, or while its current
/// occurrence runs and hasn't been documented as ended. A guarded ultra-hard block is read-only.
/// </summary>
public static class EditPolicy
{
	public static bool IsGuarded(
		Block block,
		Moment now,
		DalraroCalendar calendar,
		ImmutableArray<EndedOccurrence> endedOccurrences = default,
		ImmutableArray<UltraHardRun> runs = default)
	{
		ArgumentNullException.ThrowIfNull(block);

		if (!block.IsEnabled || block.Mode != Mode.Firm)
			return false;

		// The whole run is held, not just the part that's on the calendar: a daily block
		// ends at the end of its day, so its "current occurrence" runs out during the
		// daily break -- but it comes back when that break does.
		if (UltraHardPolicy.IsHeld(block, now, runs, endedOccurrences))
			return true;

		// With no occurrence at this moment, a firm block that no ultra-hard run holds can be
		// edited freely.
		if (block.Schedule.Occurrence(now.Wall, calendar) is not { } occurrence)
			return false;

		// An occurrence documented as ended frees the block early, but only that occurrence,
		// matched by its start.
		return !endedOccurrences.OrEmpty().Any(ended => ended.Matches(block.Id, occurrence.Start));
	}

	public static bool IsReadOnly(
		Block block,
		Moment now,
		DalraroCalendar calendar,
		ImmutableArray<EndedOccurrence> endedOccurrences = default,
		ImmutableArray<UltraHardRun> runs = default)
	{
		ArgumentNullException.ThrowIfNull(block);
		// Read-only needs both: an ultra-hard block outside its guard can still be edited.
		return IsGuarded(block, now, calendar, endedOccurrences, runs) && block.IsUltraHard(now);
	}

	/// <summary>The ways an edit makes the block weaker. Empty for a change that is purely stricter.</summary>
	public static ImmutableArray<Weakening> Weakenings(Block original, Block edited, Moment now)
	{
		ArgumentNullException.ThrowIfNull(original);
		ArgumentNullException.ThrowIfNull(edited);

		var found = ImmutableArray.CreateBuilder<Weakening>();

		foreach (var id in original.ListIds)
		{
			if (!edited.ListIds.Contains(id))
				found.Add(new Weakening.RemovesList(id));
		}

		// Apps count as removed when the edited selection no longer contains the whole original
		// one; adding apps never weakens.
		if (!edited.ExtraSelection.Contains(original.ExtraSelection))
			found.Add(new Weakening.RemovesApps());

		// Websites are compared as sets, so reordering or repeating entries doesn't count as a
		// removal.
		if (!original.ExtraWebsites.ToHashSet().IsSubsetOf(edited.ExtraWebsites))
			found.Add(new Weakening.RemovesWebsites());

		if (!original.Schedule.IsCoveredBy(edited.Schedule))
			found.Add(new Weakening.ShortensSchedule());

		// Only firm to gentle is reported; any other mode change isn't treated as a weakening.
		if (original.Mode == Mode.Firm && edited.Mode == Mode.Gentle)
			found.Add(new Weakening.LowersMode());

		// Both sides are checked at the same moment, so an ultra-hard setting that has already
		// lapsed doesn't count as turned off.
		if (original.IsUltraHard(now) && !edited.IsUltraHard(now))
			found.Add(new Weakening.TurnsOffUltraHard());

		if (original.IsEnabled && !edited.IsEnabled)
			found.Add(new Weakening.TurnsOff());

		return found.ToImmutable();
	}

	public static bool ListIsGuarded(
		AppList list,
		IEnumerable<Block> blocks,
		FocusSession? focus,
		Moment now,
		DalraroCalendar calendar,
		ImmutableArray<UltraHardRun> runs = default,
		FocusFilter? focusFilter = null)
	{
		ArgumentNullException.ThrowIfNull(list);
		ArgumentNullException.ThrowIfNull(blocks);

		// A firm filter holds its lists.
		if (focusFilter is { Mode: Mode.Firm } filter && filter.ListIds.Contains(list.Id))
			return true;

		var blockHolds = blocks.Any(block =>
			block.ListIds.Contains(list.Id) && IsGuarded(block, now, calendar, runs: runs));

		// A session guards the list only when it is firm and includes the list; otherwise only the
		// blocks decide.
		if (focus is not { Mode: Mode.Firm, ListIds: var listIds } || !listIds.Contains(list.Id))
			return blockHolds;

		var sessionRun = BlockPlanner.HeldRun(focus, runs.OrEmpty(), now) is not null;

		// A firm session holds its lists while it is active or while an ultra-hard run still holds
		// it.
		return blockHolds || focus.IsActive(now.Wall) || sessionRun;
	}

	public static bool ListCanBeDeleted(
		AppList list,
		IEnumerable<Block> blocks,
		FocusSession? focus,
		Moment now,
		DalraroCalendar calendar,
		ImmutableArray<UltraHardRun> runs = default,
		FocusFilter? focusFilter = null) =>
		!ListIsGuarded(list, blocks, focus, now, calendar, runs, focusFilter);

	public static ImmutableArray<Block> BlocksUsing(Guid list, IEnumerable<Block> blocks)
	{
		ArgumentNullException.ThrowIfNull(blocks);
		return [.. blocks.Where(block => block.ListIds.Contains(list))];
	}
}
