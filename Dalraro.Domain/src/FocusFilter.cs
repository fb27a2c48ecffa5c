using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>
/// One goes all day, until it's turned off: no end time and nothing to stop it
/// ending early. A session is the timed thing -- it has an end, a queue, and a way
/// to skip ahead. Keep the two apart.
/// </summary>
public sealed record FocusFilter(
	ImmutableArray<Guid> ListIds,
	DateTimeOffset StartedAt,
	Mode Mode = FocusFilter.DefaultMode)
{
	public const Mode DefaultMode = Mode.Gentle;

	/// <summary>
	/// Default arrays become empty here, so IsOn and Content never see a default array.
	/// </summary>
	public ImmutableArray<Guid> ListIds { get; init; } = ListIds.OrEmpty();

	[JsonIgnore]
	public Strictness Strictness => StrictnessFactory.Of(Mode, false);

	[JsonIgnore]
	public bool IsOn => ListIds.Length > 0;

	public BlockContent Content(IReadOnlyDictionary<Guid, AppList> lists) =>
		BlockContent.Of(ListIds, lists);

	/// <summary>From when it was turned on, with no end.</summary>
	public TimeRange Interval(DateTimeOffset now) => new(StartedAt < now ? StartedAt : now, Instants.DistantFuture);

	/// <summary>
	/// Equality compares list contents rather than array references, which records wouldn't
	/// otherwise do.
	/// </summary>
	public bool Equals(FocusFilter? other) =>
		other is not null
		&& Equality.Same(ListIds, other.ListIds)
		&& StartedAt == other.StartedAt
		&& Mode == other.Mode;

	public override int GetHashCode() => HashCode.Combine(Equality.Hash(ListIds), StartedAt, Mode);
}
