/*
 * Holds the complete input to block planning as one immutable record. Every collection property is
 * normalized in its init accessor, so the constructor, `with` copies and JSON deserialization all
 * go through the same step. Applying folds a clock reading into a copy, and IsEnded and ListsById
 * answer lookups over the stored arrays. Equals and GetHashCode compare the collections through
 * Equality rather than by reference.
 */
using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>
/// Everything block planning reads, as one immutable value: the blocks, the app
/// lists, the focus session, unlock grants, ended occurrences, Ultra Hard runs and
/// the latest clock look.
/// </summary>
public sealed record BlockInput
{
    /// <summary>
    /// System.Text.Json deserializes through this constructor, so omitted JSON members take the
    /// defaults shown, and a null alwaysOpen becomes an empty set.
    /// </summary>
    [JsonConstructor]
    public BlockInput(
        ImmutableArray<Block> blocks,
        ImmutableArray<AppList> lists,
        FocusSession? focus = null,
        ImmutableArray<UnlockGrant> grants = default,
        ImmutableArray<EndedOccurrence> endedOccurrences = default,
        ImmutableArray<UltraHardRun> runs = default,
        TrustedInstant? lastLook = null,
        bool clockSteady = false,
        ImmutableHashSet<AppId>? alwaysOpen = null,
        string focusName = "",
        FocusFilter? focusFilter = null,
        string focusFilterName = "")
    {
        // Each assignment goes through the property's init accessor, so the normalization declared
        // on the properties also applies to constructor arguments.
        Blocks = blocks;
        Lists = lists;
        Focus = focus;
        Grants = grants;
        EndedOccurrences = endedOccurrences;
        Runs = runs;
        LastLook = lastLook;
        ClockSteady = clockSteady;
        AlwaysOpen = alwaysOpen ?? ImmutableHashSet.Create<AppId>();
        FocusName = focusName;
        FocusFilter = focusFilter;
        FocusFilterName = focusFilterName;
    }

    /// <summary>
    /// The init accessor writes the backing field through the field keyword after passing the value
    /// through OrEmpty, so this runs on every set, including `with` expressions.
    /// </summary>
    public ImmutableArray<Block> Blocks { get; init => field = value.OrEmpty(); }
    public ImmutableArray<AppList> Lists { get; init => field = value.OrEmpty(); }
    public FocusSession? Focus { get; init; }
    public ImmutableArray<UnlockGrant> Grants { get; init => field = value.OrEmpty(); }
    public ImmutableArray<EndedOccurrence> EndedOccurrences { get; init => field = value.OrEmpty(); }
    public ImmutableArray<UltraHardRun> Runs { get; init => field = value.OrEmpty(); }
    public TrustedInstant? LastLook { get; init; }
    public bool ClockSteady { get; init; }
    public ImmutableHashSet<AppId> AlwaysOpen { get; init => field = value ?? ImmutableHashSet.Create<AppId>(); }
    public string FocusName { get; init; }
    public FocusFilter? FocusFilter { get; init; }
    public string FocusFilterName { get; init; }

    /// <summary>The app lists by identity; the first list with a given id wins.</summary>
    [JsonIgnore]
    public IReadOnlyDictionary<Guid, AppList> ListsById
    {
        get
        {
            // A new dictionary is built on every read, so callers doing repeated lookups should
            // keep the result; TryAdd skips later duplicates, so for lists [A, B] that share an
            // id, the entry holds A.
            var dictionary = new Dictionary<Guid, AppList>();
            foreach (var list in Lists) dictionary.TryAdd(list.Id, list);
            return dictionary;
        }
    }

    /// <summary>Records the latest clock look and whether the clock is steady.</summary>
    public BlockInput Applying(TrustedStep step)
    {
        // A null step throws ArgumentNullException; otherwise the `with` copy changes only the two
        // clock fields and leaves this instance untouched.
        ArgumentNullException.ThrowIfNull(step);
        return this with { LastLook = step.LastLook, ClockSteady = step.Steady };
    }

    /// <summary>Whether the stored occurrence has already ended.</summary>
    public bool IsEnded(Guid blockId, DateTimeOffset occurrenceStart) =>
        EndedOccurrences.Any(ended => ended.Matches(blockId, occurrenceStart));

    /// <summary>Dictionary and hash order must not change value equality.</summary>
    public bool Equals(BlockInput? other) =>
        other is not null &&
        Equality.Same(Blocks, other.Blocks) &&
        Equality.Same(Lists, other.Lists) &&
        Focus == other.Focus &&
        Equality.Same(Grants, other.Grants) &&
        Equality.Same(EndedOccurrences, other.EndedOccurrences) &&
        Equality.Same(Runs, other.Runs) &&
        LastLook == other.LastLook &&
        ClockSteady == other.ClockSteady &&
        Equality.Same(AlwaysOpen, other.AlwaysOpen) &&
        FocusName == other.FocusName &&
        FocusFilter == other.FocusFilter &&
        FocusFilterName == other.FocusFilterName;

    public override int GetHashCode()
    {
        // Mirrors Equals member by member, using Equality.Hash wherever Equals uses Equality.Same;
        // a property added to the record must be added to both methods.
        var hash = new HashCode();
        hash.Add(Equality.Hash(Blocks));
        hash.Add(Equality.Hash(Lists));
        hash.Add(Focus);
        hash.Add(Equality.Hash(Grants));
        hash.Add(Equality.Hash(EndedOccurrences));
        hash.Add(Equality.Hash(Runs));
        hash.Add(LastLook);
        hash.Add(ClockSteady);
        hash.Add(Equality.Hash(AlwaysOpen));
        hash.Add(FocusName);
        hash.Add(FocusFilter);
        hash.Add(FocusFilterName);
        return hash.ToHashCode();
    }
}
