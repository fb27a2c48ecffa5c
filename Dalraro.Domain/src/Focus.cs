using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>A timed focus session over some lists, started now for a preset length.</summary>
public sealed record FocusSession(
    Guid Id,
    DateTimeOffset StartedAt,
    FocusDuration Duration,
    ImmutableArray<Guid> ListIds,
    Mode Mode = Mode.Firm,
    bool UltraHard = false,
    DateTimeOffset? EndedEarlyAt = null)
{
    public ImmutableArray<Guid> ListIds { get; init; } = ListIds.OrEmpty();

    [JsonIgnore]
    public DateTimeOffset End => StartedAt + Duration.Interval;

    [JsonIgnore]
    public TimeRange Interval => new(StartedAt, End);

    /// <summary>Ultra hard belongs to firm, as for blocks.</summary>
    [JsonIgnore]
    public bool IsUltraHard => Mode == Mode.Firm && UltraHard;

    [JsonIgnore]
    public Strictness Strictness => StrictnessFactory.Of(Mode, IsUltraHard);

    /// <summary>Running at <paramref name="instant"/>: started, not yet at its end, and not ended early.</summary>
    public bool IsActive(DateTimeOffset instant) => EndedEarlyAt is null && Interval.Contains(instant);

    public BlockContent Content(IReadOnlyDictionary<Guid, AppList> lists) => BlockContent.Of(ListIds, lists);

    public bool Equals(FocusSession? other) =>
        other is not null && Id == other.Id && StartedAt == other.StartedAt && Duration == other.Duration
        && Equality.Same(ListIds, other.ListIds) && Mode == other.Mode && UltraHard == other.UltraHard
        && EndedEarlyAt == other.EndedEarlyAt;

    public override int GetHashCode() =>
        HashCode.Combine(Id, StartedAt, Duration, Equality.Hash(ListIds), Mode, UltraHard, EndedEarlyAt);
}

/// <summary>What a focus session is asked to be before it starts.</summary>
public sealed record FocusSetup(
    FocusDuration Duration = FocusDuration.Fifty,
    ImmutableArray<Guid> ListIds = default,
    Mode Mode = Mode.Firm,
    bool UltraHard = false,
    bool Arrive = true)
{
    /// <summary>The breath that arrives into a focus session.</summary>
    public static SessionKey ArriveBreath { get; } = new(BreathStyle.Calm, BreathLength.One);

    public ImmutableArray<Guid> ListIds { get; init; } = ListIds.OrEmpty();

    /// <summary>The setup to open with: what memory keeps, with its lists that still exist, else the blocks' lists.</summary>
    public static FocusSetup Opening(FocusMemory memory, IEnumerable<Block> blocks, IEnumerable<AppList> lists)
    {
        ArgumentNullException.ThrowIfNull(memory);
        var known = lists.Select(list => list.Id).ToHashSet();
        ImmutableArray<Guid> remembered = [.. memory.ListIds.Where(known.Contains)];
        if (remembered.IsEmpty)
            remembered = [.. blocks.SelectMany(block => block.ListIds).Where(known.Contains).Distinct()];
        return new(memory.Duration, remembered, Arrive: memory.Arrive);
    }

    /// <summary>Whether the chosen lists cover anything.</summary>
    public bool CanStart(IReadOnlyDictionary<Guid, AppList> lists) => !BlockContent.Of(ListIds, lists).IsEmpty;

    public FocusSession Session(DateTimeOffset now) => new(Guid.NewGuid(), now, Duration, ListIds, Mode, UltraHard);

    public bool Equals(FocusSetup? other) =>
        other is not null && Duration == other.Duration && Equality.Same(ListIds, other.ListIds)
        && Mode == other.Mode && UltraHard == other.UltraHard && Arrive == other.Arrive;

    public override int GetHashCode() => HashCode.Combine(Duration, Equality.Hash(ListIds), Mode, UltraHard, Arrive);
}

/// <summary>What the last focus setup leaves for the next one.</summary>
public sealed record FocusMemory(ImmutableArray<Guid> ListIds, FocusDuration Duration, bool Arrive)
{
    public ImmutableArray<Guid> ListIds { get; init; } = ListIds.OrEmpty();

    public FocusMemory Remembering(FocusSetup setup)
    {
        ArgumentNullException.ThrowIfNull(setup);
        return new(setup.ListIds, setup.Duration, setup.Arrive);
    }

    public bool Equals(FocusMemory? other) =>
        other is not null && Equality.Same(ListIds, other.ListIds) && Duration == other.Duration && Arrive == other.Arrive;

    public override int GetHashCode() => HashCode.Combine(Equality.Hash(ListIds), Duration, Arrive);
}
