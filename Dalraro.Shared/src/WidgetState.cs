/*
 * Models what a widget shows as a closed set of states, serialized to JSON with a "kind"
 * discriminator. WidgetRunning's shorter constructor funnels into the JSON constructor, so
 * deserialized and hand-built instances get the same list fallbacks. Its equality compares the
 * name lists by content.
 */
using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace Dalraro.Shared;

public sealed record WidgetRunning
{
    [JsonConstructor]
    public WidgetRunning(string name, ImmutableArray<string> names, WidgetLook look,
        DateTimeOffset start, DateTimeOffset? end, WidgetLevel level,
        ImmutableArray<string> listNames, WidgetUnlock? unlock)
    {
        Name = name;
        // An empty or missing list falls back to the single name, so Name "Alpha" with no names
        // yields Names ["Alpha"].
        Names = names.IsDefaultOrEmpty ? [name] : names;
        Look = look;
        Start = start;
        End = end;
        Level = level;
        // A missing list becomes empty, so later enumeration and SequenceEqual see a real array
        // rather than a default value.
        ListNames = listNames.IsDefault ? [] : listNames;
        Unlock = unlock;
    }

    /// <summary>
    /// Before the main constructor runs, null names become a one-item list holding name, and null
    /// listNames become an empty list.
    /// </summary>
    public WidgetRunning(string name, DateTimeOffset start, DateTimeOffset? end, WidgetLevel level,
        IEnumerable<string>? names = null, WidgetLook? look = null, IEnumerable<string>? listNames = null, WidgetUnlock? unlock = null)
        : this(name, [.. names ?? [name]], look, start, end, level, [.. listNames ?? []], unlock)
    {
    }

    public string Name { get; init; }

    public ImmutableArray<string> Names { get; init; }

    public WidgetLook Look { get; init; }

    public DateTimeOffset Start { get; init; }

    public DateTimeOffset? End { get; init; }

    public WidgetLevel Level { get; init; }

    public ImmutableArray<string> ListNames { get; init; }

    public WidgetUnlock? Unlock { get; init; }

    /// <summary>
    /// Compares the arrays by content, because ImmutableArray's own equality only matches arrays
    /// that share the same backing storage.
    /// </summary>
    public bool Equals(WidgetRunning? other) =>
        other is not null && Name == other.Name && Names.SequenceEqual(other.Names) && Look == other.Look &&
        Start == other.Start && End == other.End && Level == other.Level &&
        ListNames.SequenceEqual(other.ListNames) && Unlock == other.Unlock;

    /// <summary>
    /// Hashes the array lengths rather than their contents, which stays consistent with the
    /// element-wise Equals above.
    /// </summary>
    public override int GetHashCode() =>
        HashCode.Combine(Name, Names.Length, Look, Start, End, Level, ListNames.Length, Unlock);
}

public sealed record WidgetUpcoming(string Name, WidgetLook Look, DateTimeOffset Start, DateTimeOffset End, WidgetLevel Level);

/// <summary>
/// Объединение состояний виджета.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "kind"), JsonDerivedType(typeof(Block), "block"),
 JsonDerivedType(typeof(Focus), "focus"), JsonDerivedType(typeof(FocusFilter), "focusFilter"),
 JsonDerivedType(typeof(Next), "next"), JsonDerivedType(typeof(NothingScheduled), "nothingScheduled"),
 JsonDerivedType(typeof(NoBlocks), "noBlocks")]
public abstract record WidgetState
{
    /// <summary>
    /// Because the constructor is private protected, only deriving types in this assembly can
    /// create a state, which keeps the set of states closed.
    /// </summary>
    private protected WidgetState()
    {
    }

    /// <summary>
    /// Если сейчас идёт таймер до окончания <see cref="Block"/>/<see cref="Focus"/> — возвращает
    /// его окончание, иначе <see langword="null"/>.
    /// </summary>
    [JsonIgnore]
    public DateTimeOffset? CountdownEnd =>
        this switch
        {
            Block { Running.End: var end } => end, Focus { Running.End: var end } => end, _ => null
        };

    public sealed record Block
        ( WidgetRunning Running
        ) : WidgetState;

    public sealed record Focus
        ( WidgetRunning Running
        ) : WidgetState;

    public sealed record FocusFilter(
        WidgetRunning Running
    ) : WidgetState;

    public sealed record Next
        (WidgetUpcoming Upcoming
        ) : WidgetState;
    /// <summary>
    /// These two states carry no data, so only the kind discriminator tells them apart in JSON.
    /// </summary>
    public sealed record NothingScheduled() : WidgetState;
    public sealed record NoBlocks() : WidgetState;
}
