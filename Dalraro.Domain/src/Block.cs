using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>A saved, switchable combination of block lists and a schedule.</summary>
public sealed record Block
{
    /// <summary>The most blocks anyone keeps.</summary>
    public const int MaximumCount = 8;

    /// <summary>A block's name counts display characters, so emoji and marks count whole.</summary>
    public const int MaximumNameLength = 24;

    public Block() { }

    [SetsRequiredMembers]
    public Block(
        string name,
        Look look,
        Schedule schedule,
        DateTimeOffset createdAt,
        IEnumerable<Guid>? listIds = null,
        IEnumerable<AppRef>? extraApps = null,
        IEnumerable<string>? extraWebsites = null,
        Mode mode = Mode.Firm,
        bool ultraHard = false,
        PendingTurnOff? ultraHardOff = null,
        bool isEnabled = true,
        BlockTemplate? template = null,
        Guid? id = null)
    {
        // A fresh id is drawn on every call without one, so rebuilding the same block through this
        // constructor yields a different block unless the id is passed back in.
        Id = id ?? Guid.NewGuid();
        Name = name;
        Look = look;
        // The input is copied once here, so a caller that later changes its own collection does
        // not change the block. A null argument becomes an empty list.
        ListIds = (listIds ?? []).ToArray().ToImmutableArray();
        ExtraApps = (extraApps ?? []).ToArray().ToImmutableArray();
        ExtraWebsites = (extraWebsites ?? []).ToArray().ToImmutableArray();
        Schedule = schedule;
        // The dial belongs to firm: for any other mode it is dropped rather than refused.
        Mode = mode;
        // Outside firm the flag is stored as false whatever was asked.
        UltraHard = mode == Mode.Firm && ultraHard;
        UltraHardOff = ultraHardOff;
        IsEnabled = isEnabled;
        Template = template;
        CreatedAt = createdAt;
    }

    public required Guid Id { get; init; }
    public required string Name { get; init; }
    public required Look Look { get; init; }
    /// <summary>
    /// Runs on every init, including `with` expressions, so the stored array is never the default
    /// one that throws on Length.
    /// </summary>
    public ImmutableArray<Guid> ListIds { get; init => field = value.OrEmpty(); } = [];
    public ImmutableArray<AppRef> ExtraApps { get; init => field = value.OrEmpty(); } = [];
    public ImmutableArray<string> ExtraWebsites { get; init => field = value.OrEmpty(); } = [];

    /// <summary>When the block is on.</summary>
    public required Schedule Schedule { get; init; }

    /// <summary>The mode it runs in. Defaults to firm.</summary>
    public Mode Mode { get; init; } = Mode.Firm;

    /// <summary>Whether this block runs its toggle as ultra hard.</summary>
    /// <remarks>A gentle block never runs anything as ultra hard, so it is kept false
    /// alongside the mode rather than letting a value the app will ignore linger; switching
    /// a block to gentle clears the turn-off pending with it.</remarks>
    public bool UltraHard { get; init; }

    /// <summary>A turn-off requested during ultra hard that has not yet taken effect.</summary>
    public PendingTurnOff? UltraHardOff { get; init; }

    public bool IsEnabled { get; init; } = true;
    public BlockTemplate? Template { get; init; }
    public required DateTimeOffset CreatedAt { get; init; }

    /// <summary>The apps this block adds beyond its lists, as a selection. Derived from
    /// <see cref="ExtraApps"/>, which stays the wire shape.</summary>
    [JsonIgnore]
    public AppSelection ExtraSelection
        => new(ExtraApps.Select(app => app.Id).ToImmutableHashSet());

    /// <summary>Whether the hard treatment is in force on this clock, with any pending
    /// turn-off applied when it is due.</summary>
    public bool IsUltraHard(Moment now)
        => Mode == Mode.Firm && UltraHard && UltraHardOff?.IsEffective(now) != true;

    /// <summary>The same question on the wall clock, with the instant already read.</summary>
    internal bool IsUltraHardOnWallClock(DateTimeOffset instant)
        => Mode == Mode.Firm && UltraHard
           && UltraHardOff?.IsEffectiveOnWallClock(instant) != true;

    /// <summary>The treatment this block imposes right now.</summary>
    public Strictness Strictness(Moment now)
        => StrictnessFactory.Of(Mode, IsUltraHard(now));

    /// <summary>The block put into a mode.</summary>
    /// <remarks>The dial belongs to firm. Switching to gentle clears it with the pending
    /// turn-off.</remarks>
    public Block WithMode(Mode mode)
        => mode is Mode.Gentle
            ? this with { Mode = mode, UltraHard = false, UltraHardOff = null }
            : this with { Mode = mode };

    /// <summary>What the block covers, resolving its lists against the known entries.</summary>
    public BlockContent Content(IReadOnlyDictionary<Guid, AppList> lists)
    {
        ArgumentNullException.ThrowIfNull(lists);

        // Duplicates are removed exactly for display and the count: storage preserves them.
        var seen = new List<string>();
        // Removes duplicates with ordinal, case-sensitive comparison and keeps the first
        // occurrence's position. For example, a.com, b.com, a.com shows as a.com, b.com, while
        // ExtraWebsites still holds three entries.
        foreach (var domain in ExtraWebsites)
        {
            if (!seen.Contains(domain))
            {
                seen.Add(domain);
            }
        }

        // The extra websites come first, so they lead the resolved list ahead of anything a list
        // contributes.
        var content = new BlockContent(ExtraSelection, seen.ToArray().ToImmutableArray());

        foreach (var id in ListIds)
        {
            // An id with no entry, such as a deleted list, is skipped silently rather than
            // reported.
            if (lists.TryGetValue(id, out var list))
            {
                content = content.Adding(list);
            }
        }

        return content;
    }

    /// <summary><paramref name="name"/> cut to the length a block's name may be.</summary>
    /// <remarks>Counts what people see rather than UTF-16 units, so a family of emoji joined
    /// by marks is never split in half.</remarks>
    public static string ClampName(string name)
    {
        ArgumentNullException.ThrowIfNull(name);

        // Walks grapheme clusters (text elements), not chars, so one visible character may span
        // several UTF-16 units.
        var enumerator = StringInfo.GetTextElementEnumerator(name);
        var count = 0;

        while (enumerator.MoveNext())
        {
            // This is true only on reaching the 25th element. ElementIndex is where that element
            // starts, so the slice keeps exactly the first 24. A 30-element name keeps 24, while
            // names of 24 or fewer, including the empty string, come back unchanged.
            if (count == MaximumNameLength)
            {
                return name[..enumerator.ElementIndex];
            }
            count++;
        }

        return name;
    }

    /// <summary>Everything the edit screens need to say.</summary>
    /// <remarks>Names are checked before the schedule, which is checked before sizes: the
    /// first thing a user has to change reads first.</remarks>
    public ImmutableArray<BlockProblem> Problems(
        IReadOnlyDictionary<Guid, AppList> lists, int existingBlockCount, bool isNew)
    {
        var problems = ImmutableArray.CreateBuilder<BlockProblem>();

        // Whitespace-only names count as empty. The length is not checked here, so ClampName has
        // to run before saving.
        if (string.IsNullOrWhiteSpace(Name))
        {
            problems.Add(new BlockProblem.EmptyName());
        }

        var content = Content(lists);
        // Empty is judged after the lists resolve, so a block whose only lists were deleted
        // reports nothing to block.
        if (content.IsEmpty)
        {
            problems.Add(new BlockProblem.NothingToBlock());
        }

        // Every schedule problem is passed through in the schedule's own order, one entry each.
        foreach (var problem in Schedule.Problems)
        {
            problems.Add(new BlockProblem.Schedule(problem));
        }

        // Counts distinct sites after merging the extras with every list, so 41 or more trips it
        // even if no single source is that large.
        if (content.SiteCount > 40)
        {
            problems.Add(new BlockProblem.TooManyWebsites(content.SiteCount));
        }

        // Only new blocks are held to the cap. Saving an edit with 8 or more blocks already
        // present raises nothing, while creating a ninth when 8 exist does.
        if (isNew && existingBlockCount >= MaximumCount)
        {
            problems.Add(new BlockProblem.LimitReached());
        }

        return problems.ToImmutable();
    }

    /// <summary>
    /// ImmutableArray compares by reference, so the arrays are compared through Equality.Same
    /// instead. Any field added to the record has to be added here and in GetHashCode.
    /// </summary>
    public bool Equals(Block? other)
        => other is not null
           && Id == other.Id
           && Name == other.Name
           && Look == other.Look
           && Equality.Same(ListIds, other.ListIds)
           && Equality.Same(ExtraApps, other.ExtraApps)
           && Equality.Same(ExtraWebsites, other.ExtraWebsites)
           && Schedule == other.Schedule
           && Mode == other.Mode
           && UltraHard == other.UltraHard
           && UltraHardOff == other.UltraHardOff
           && IsEnabled == other.IsEnabled
           && Template == other.Template
           && CreatedAt == other.CreatedAt;

    public override int GetHashCode()
    {
        var hash = new HashCode();
        hash.Add(Id);
        hash.Add(Name);
        hash.Add(Look);
        // Hashes the array contents through Equality.Hash to match Equality.Same in Equals. The
        // raw array's hash would break equal blocks in sets and dictionaries.
        hash.Add(Equality.Hash(ListIds));
        hash.Add(Equality.Hash(ExtraApps));
        hash.Add(Equality.Hash(ExtraWebsites));
        hash.Add(Schedule);
        hash.Add(Mode);
        hash.Add(UltraHard);
        hash.Add(UltraHardOff);
        hash.Add(IsEnabled);
        hash.Add(Template);
        hash.Add(CreatedAt);
        return hash.ToHashCode();
    }
}

/// <summary>What a block covers once its lists are resolved.</summary>
public sealed record BlockContent
{
    public static BlockContent Empty { get; } = new();

    public BlockContent(
        AppSelection? selection = null,
        ImmutableArray<string> websites = default)
    {
        Selection = selection ?? AppSelection.Empty;
        // A default array here is turned into an empty one by the Websites init.
        Websites = websites;
    }

    public AppSelection Selection { get; init; }
    public ImmutableArray<string> Websites { get; init => field = value.OrEmpty(); } = [];

    /// <summary>
    /// IsEmpty is true only when there are no apps and no sites at all.
    /// </summary>
    public bool IsEmpty => Selection.IsEmpty && Websites.IsEmpty;
    public int AppCount => Selection.Apps.Count;
    public int SiteCount => Websites.Length;

    /// <summary>Whether <paramref name="app"/> is among the apps this block covers.</summary>
    /// <remarks>By id, but also by a listed category.</remarks>
    public bool Contains(AppId app, AppCategory? category)
        => Selection.Covers(app, category);

    /// <summary>The entry in <see cref="Websites"/> that <paramref name="domain"/> falls under.</summary>
    public string? MatchingSite(string domain)
        => Websites.FirstOrDefault(site => Dalraro.Domain.Websites.Covers(site, domain));

    /// <summary>Whether <paramref name="domain"/> is among the websites this block covers.</summary>
    public bool ContainsWebsite(string domain)
        => MatchingSite(domain) is not null;

    internal BlockContent Adding(AppList list)
    {
        // Works on a copy, so this content stays unchanged and a new one is returned.
        var sites = Websites.ToBuilder();
        foreach (var id in list.Websites)
        {
            // A linear scan, so merging many large lists costs time proportional to the product of
            // their sizes. Existing order is kept and new sites are appended.
            if (!sites.Contains(id))
            {
                sites.Add(id);
            }
        }

        return new BlockContent(
            Selection.Union(list.Selection),
            sites.ToImmutable());
    }

    /// <summary>What the given lists cover together, ignoring deleted ones.</summary>
    internal static BlockContent Of(
        IEnumerable<Guid> listIds, IReadOnlyDictionary<Guid, AppList> lists)
    {
        ArgumentNullException.ThrowIfNull(lists);

        var content = Empty;
        // Unlike Block.Content, this starts from no extras, so only list contents appear.
        foreach (var id in listIds)
        {
            if (lists.TryGetValue(id, out var list))
            {
                content = content.Adding(list);
            }
        }

        return content;
    }

    public bool Equals(BlockContent? other)
        => other is not null
           && Selection == other.Selection
           && Equality.Same(Websites, other.Websites);

    public override int GetHashCode()
        => HashCode.Combine(Selection, Equality.Hash(Websites));
}
