using System.Collections.Immutable;

namespace Dalraro.Domain;

/// <summary>
/// The templates' data and the actions that instantiate them, with no views.
/// Every template is a fresh Firm block with by-activity default content.
/// </summary>
public static class BlockTemplateExtensions
{
    /// <summary>
    /// Any template not named, Blank included, falls to the default arms: a weekdays 9:00 to 17:00
    /// schedule and no suggested lists.
    /// </summary>
    extension(BlockTemplate template)
    {
        /// <summary>The template's schedule — always inside the v1 schedule shapes.</summary>
        public Schedule Schedule => template switch
        {
            BlockTemplate.DeepWork => Domain.Schedule.Range(Days.Weekdays, new TimeOfDay(9, 0), new TimeOfDay(12, 0)),
            BlockTemplate.WindDown => Domain.Schedule.Range(Days.EveryDay, new TimeOfDay(22, 0), new TimeOfDay(7, 0)),
            BlockTemplate.WeekendOff => Domain.Schedule.AllDay(Days.Weekend),
            _ => Domain.Schedule.Range(Days.Weekdays, new TimeOfDay(9, 0), new TimeOfDay(17, 0)),
        };

        /// <summary>The built-in lists a template suggests.</summary>
        public ImmutableArray<ReadyMadeListId> SuggestedLists => template switch
        {
            BlockTemplate.DeepWork => [ReadyMadeListId.Social, ReadyMadeListId.Chat],
            BlockTemplate.WindDown => [ReadyMadeListId.Social, ReadyMadeListId.Video],
            BlockTemplate.WeekendOff => [ReadyMadeListId.Games],
            _ => [],
        };

        /// <summary>The icon and colour the instantiated block gets.</summary>
        public Look Look => template switch
        {
            BlockTemplate.DeepWork => new Look(IdentityColor.Lavender, IdentitySymbol.Book),
            BlockTemplate.WindDown => new Look(IdentityColor.Mauve, IdentitySymbol.Moon),
            BlockTemplate.WeekendOff => new Look(IdentityColor.Sage, IdentitySymbol.Leaf),
            _ => new Look(IdentityColor.Periwinkle, IdentitySymbol.Sun),
        };
    }

    /// <summary>Instantiate the template: a fresh Firm block.</summary>
    public static Block MakeBlock(this BlockTemplate template, string name, IEnumerable<Guid> listIds, DateTimeOffset createdAt, Guid? id = null)
        => new(
            name: name,
            look: template.Look,
            schedule: template.Schedule,
            createdAt: createdAt,
            listIds: listIds,
            mode: Mode.Firm,
            template: template,
            id: id);

    /// <summary>Each suggested list's id in the caller's lists, missing ones skipped.</summary>
    public static ImmutableArray<Guid> ListIds(this BlockTemplate template, IEnumerable<AppList> lists)
    {
        ArgumentNullException.ThrowIfNull(lists);
        // Copied once so a lazily evaluated sequence is enumerated a single time across the loop.
        var pool = lists.ToList();
        var ids = ImmutableArray.CreateBuilder<Guid>();
        foreach (var readyMade in template.SuggestedLists)
        {
            // The first list with the matching ready-made id wins; the result follows
            // SuggestedLists order, not the caller's order.
            if (pool.FirstOrDefault(list => list.ReadyMade == readyMade) is { } list)
            {
                ids.Add(list.Id);
            }
        }

        return ids.ToImmutable();
    }
}

/// <summary>The picker order and the empty state's suggestion order (SPEC 6.4, 6.7).</summary>
public static class BlockTemplates
{
    /// <summary>
    /// Blank is offered in the picker but left out of the empty-state suggestions.
    /// </summary>
    private static readonly ImmutableArray<BlockTemplate> Picker =
        [BlockTemplate.DeepWork, BlockTemplate.WindDown, BlockTemplate.WeekendOff, BlockTemplate.Blank];
    private static readonly ImmutableArray<BlockTemplate> EmptyState =
        [BlockTemplate.DeepWork, BlockTemplate.WindDown, BlockTemplate.WeekendOff];

    public static ImmutableArray<BlockTemplate> PickerOrder => Picker;
    public static ImmutableArray<BlockTemplate> EmptyStateOrder => EmptyState;
}
