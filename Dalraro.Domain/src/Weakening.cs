/*
 * A closed set of weakening kinds, each a nested sealed record; only RemovesList carries data, the
 * id of the dropped list.
 */
namespace Dalraro.Domain;

/// <summary>
/// Where a proposed edit made a block weaker.
/// </summary>
public abstract record Weakening
{
	/// <summary>
	/// Private, so only the nested records can derive from it.
	/// </summary>
	private Weakening()
	{
	}

	public sealed record RemovesList(Guid ListId) : Weakening;
	public sealed record RemovesApps : Weakening;
	public sealed record RemovesWebsites : Weakening;
	public sealed record ShortensSchedule : Weakening;
	public sealed record LowersMode : Weakening;
	public sealed record TurnsOffUltraHard : Weakening;
	public sealed record TurnsOff : Weakening;
	public sealed record Deletes : Weakening;
}
