namespace Dalraro.Domain;

/// <summary>The answer to "may this block be quit now?": allowed, or refused with the source that holds.</summary>
public abstract record QuitDecision
{
    /// <summary>
    /// The private constructor means Allowed and Refused are the only cases, so a check on
    /// IsRefused covers every decision.
    /// </summary>
    private QuitDecision()
    {
    }

    /// <summary>Nothing keeps this plan: it quits, and quitting ends it.</summary>
    public static QuitDecision Allow { get; } = new Allowed();

    public bool IsRefused => this is Refused;

    /// <summary>Nothing keeps the plan: no active source is strict and its interval holds beyond now.</summary>
    public sealed record Allowed : QuitDecision;

    public sealed record Refused(QuitRefusal Refusal) : QuitDecision;
}

public static class QuitPolicy
{
    /// <summary>
    /// A plan is quittable exactly when no active source is strict over now. Active merely means
    /// holding at now; what keeps it is its strictness and the instant through which it holds.
    /// </summary>
    public static QuitDecision Evaluate(BlockPlan plan, Moment now)
    {
        ArgumentNullException.ThrowIfNull(plan);

        // A source keeps the plan only when it is Firm or stricter and holds past now; a source
        // ending exactly at now no longer keeps it.
        List<ActiveSource> keeping = plan.Sources
            .Where(source => source.Strictness >= Strictness.Firm && HoldsUntil(source) > now.Wall)
            .ToList();
        if (keeping.Count == 0) return QuitDecision.Allow;

        List<ActiveSource> bounded = keeping.Where(source => !source.IsOpenEnded).ToList();
        // When every keeping source is open-ended, no release instant exists, so the refusal
        // carries the first source's name and no ids.
        if (bounded.Count == 0) return new QuitDecision.Refused(new QuitRefusal(keeping[0].Name, null, null, false, Instants.DistantFuture, true));

        // The later instant among keeping sources releases the plan: an overlap holds to its end.
        DateTimeOffset releases = bounded.Max(HoldsUntil);
        // The refusal names the first bounded source, while the release instant may belong to
        // another bounded source.
        ActiveSource driver = bounded[0];
        return new QuitDecision.Refused(new QuitRefusal(
            driver.Name,
            driver.BlockId,
            driver.FocusId,
            driver.Strictness == Strictness.UltraHard,
            releases,
            false));
    }

    /// <summary>A source holds through its yield when one is open, otherwise through its scheduled end.</summary>
    private static DateTimeOffset HoldsUntil(ActiveSource source) =>
        source.UltraHardUntil is { } yield && yield > source.Interval.End ? yield : source.Interval.End;
}
