/*
 * Describes the shielding state a planning pass produces and answers per-app and per-website
 * questions against it. Openness checks consult exemptions before sources: an app is open when it
 * is in AlwaysOpen or a grant's target opens it, and a website is open when a grant's target opens
 * it. The SourceFor methods attribute an item to the first source that covers it, falling back to
 * the first source overall. Equals and GetHashCode compare the collections by their contents.
 */
using System.Collections.Immutable;

namespace Dalraro.Domain;

/// <summary>
/// The picture a planning pass leaves for Screen Time: blocking while
/// <see cref="Sources"/> is non-empty, and nothing blocked when it is empty.
/// </summary>
public sealed record BlockPlan
{
    /// <summary>
    /// A shared instance with no sources or unlocks, so IsBlocking is false and Strictness is null.
    /// </summary>
    public static BlockPlan Empty { get; } =
        new(ImmutableArray<ActiveSource>.Empty, ImmutableArray<UnlockGrant>.Empty);

    public BlockPlan(
        ImmutableArray<ActiveSource> sources,
        ImmutableArray<UnlockGrant> unlocks,
        ImmutableArray<UltraHardRun> runs = default,
        ImmutableHashSet<AppId>? alwaysOpen = null,
        DateTimeOffset? ultraHardCapAt = null,
        TimeSpan? ultraHardEndsIn = null)
    {
        Sources = sources;
        Unlocks = unlocks;
        Runs = runs;
        AlwaysOpen = alwaysOpen ?? ImmutableHashSet.Create<AppId>();
        UltraHardCapAt = ultraHardCapAt;
        UltraHardEndsIn = ultraHardEndsIn;
    }

    public ImmutableArray<ActiveSource> Sources { get; init => field = value.OrEmpty(); }
    public ImmutableArray<UnlockGrant> Unlocks { get; init => field = value.OrEmpty(); }
    public ImmutableArray<UltraHardRun> Runs { get; init => field = value.OrEmpty(); }

    /// <summary>
    /// Apps that stay reachable under any block, whatever their settings.
    /// </summary>
    public ImmutableHashSet<AppId> AlwaysOpen { get; init => field = value ?? ImmutableHashSet.Create<AppId>(); }

    public DateTimeOffset? UltraHardCapAt { get; init; }
    public TimeSpan? UltraHardEndsIn { get; init; }

    public bool IsBlocking => !Sources.IsEmpty;
    /// <summary>
    /// The strictest source by enum order decides; the empty check is needed because Max throws on
    /// an empty sequence.
    /// </summary>
    public Strictness? Strictness => Sources.IsEmpty
        ? null
        : Sources.Max(static source => source.Strictness);
    public bool IsUltraHardRunning => Sources.Any(static source => source.Strictness == Dalraro.Domain.Strictness.UltraHard);

    public bool IsOpen(AppId app, AppCategory? category = null)
    {
        // Exemptions win, so an app that a source would shield stays open if it is in AlwaysOpen
        // or any grant's target opens it.
        if (AlwaysOpen.Contains(app) || Unlocks.Any(grant => grant.Target.Opens(app))) return true;
        return !Sources.Any(source => source.Shields(app, category));
    }

    public bool IsOpen(string website) =>
        Unlocks.Any(grant => grant.Target.Opens(website)) ||
        !Sources.Any(source => source.Blocks(website));

    public ActiveSource? SourceFor(AppId? app, AppCategory? category = null)
    {
        // With sources [A, B] where only B shields the app, B is returned; if the app is null, in
        // AlwaysOpen, or shielded by neither, A is returned, and null only when there are no
        // sources.
        if (app is { } reached && !AlwaysOpen.Contains(reached) &&
            Sources.FirstOrDefault(source => source.Shields(reached, category)) is { } attributed)
            return attributed;

        return Sources.FirstOrDefault();
    }

    public ActiveSource? SourceForWebsite(string website)
    {
        return Sources.FirstOrDefault(source => source.Blocks(website))
               ?? Sources.FirstOrDefault();
    }

    /// <summary>
    /// An app on the target takes precedence over a website; a null target, or one with neither,
    /// falls back to the first source.
    /// </summary>
    public ActiveSource? SourceForTarget(UnlockTarget? target, AppCategory? category = null) =>
        target is { App: { } app }
            ? SourceFor(app, category)
            : target is { Website: { } website }
                ? SourceForWebsite(website)
                : Sources.FirstOrDefault();

    /// <summary>
    /// The unlock target for a website: the site a source's content matches, or the
    /// website itself when none matches.
    /// </summary>
    public UnlockTarget UnlockTargetForWebsite(string website)
    {
        // Sources are asked in order and the first non-null match is used, so an earlier source's
        // site wins over a later one's.
        var site = Sources.Select(source => source.Content.MatchingSite(website))
            .FirstOrDefault(site => site is not null);

        return UnlockTarget.ForWebsite(site ?? website);
    }

    /// <summary>
    /// Requires both an equal target and a grant active at the given instant, and returns null when
    /// no grant meets both.
    /// </summary>
    public UnlockGrant? Unlock(UnlockTarget target, DateTimeOffset instant) =>
        Unlocks.FirstOrDefault(grant => grant.Target == target && grant.IsActive(instant));

    public bool Equals(BlockPlan? other) =>
        other is not null &&
        Equality.Same(Sources, other.Sources) &&
        Equality.Same(Unlocks, other.Unlocks) &&
        Equality.Same(Runs, other.Runs) &&
        Equality.Same(AlwaysOpen, other.AlwaysOpen) &&
        UltraHardCapAt == other.UltraHardCapAt &&
        UltraHardEndsIn == other.UltraHardEndsIn;

    public override int GetHashCode() =>
        HashCode.Combine(
            Equality.Hash(Sources),
            Equality.Hash(Unlocks),
            Equality.Hash(Runs),
            Equality.Hash(AlwaysOpen),
            UltraHardCapAt,
            UltraHardEndsIn);
}
