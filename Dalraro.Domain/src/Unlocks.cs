using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>An app or website opened for a few minutes after a breath, from a gentle source.</summary>
public sealed record UnlockGrant(
    UnlockTarget Target,
    Guid? BlockId,
    DateTimeOffset Start,
    UnlockWindow Window,
    Guid? FocusId = null)
{
    public Guid Id { get; init; } = Guid.NewGuid();

    [JsonIgnore]
    public DateTimeOffset End => Start + TimeSpan.FromMinutes((int)Window);

    /// <summary>When the grant has one minute left.</summary>
    [JsonIgnore]
    public DateTimeOffset OneMinuteWarning => End - TimeSpan.FromMinutes(1);

    public bool IsActive(DateTimeOffset instant) => Start <= instant && instant < End;
}

public static class UnlockWindows
{
    /// <summary>The length offered until one has been chosen.</summary>
    public const UnlockWindow Default = UnlockWindow.Ten;

    public static ImmutableArray<UnlockWindow> All { get; } = [UnlockWindow.Five, UnlockWindow.Ten, UnlockWindow.Fifteen];
}

/// <summary>Why quitting is refused: the source that holds, and until when.</summary>
public sealed record QuitRefusal(
    string Name,
    Guid? BlockId,
    Guid? FocusId,
    bool IsUltraHard,
    DateTimeOffset Until,
    bool IsOpenEnded);

/// <summary>What holds a reached app or website, as the pause shows it.</summary>
public sealed record PauseContext(
    PauseVariant Variant,
    Strictness Strictness,
    UnlockTarget? Target,
    string? SourceName = null,
    DateTimeOffset? Until = null,
    bool IsOpenEnded = false,
    Guid? BlockId = null,
    Guid? FocusId = null)
{
    /// <summary>The most binding source of <paramref name="plan"/> that blocks <paramref name="target"/>.</summary>
    public static PauseContext Make(BlockPlan plan, UnlockTarget? target, AppCategory? category)
    {
        ArgumentNullException.ThrowIfNull(plan);
        var source = target switch
        {
            { Website: { } website } => plan.Sources.FirstOrDefault(source => source.Blocks(website)),
            { App: { } app } when !plan.IsOpen(app, category) => plan.Sources.FirstOrDefault(source => source.Shields(app, category)),
            _ => null,
        };
        if (source is null) return new(PauseVariant.NotBlocked, Strictness.Gentle, target);
        var variant = source.Strictness switch
        {
            Strictness.UltraHard => PauseVariant.UltraHard,
            Strictness.Firm => PauseVariant.Firm,
            _ => PauseVariant.Gentle,
        };
        return new(variant, source.Strictness, target, source.Name,
            source.IsOpenEnded ? null : source.UltraHardUntil ?? source.Interval.End,
            source.IsOpenEnded, source.BlockId, source.FocusId);
    }
}

/// <summary>The small print under the check-in.</summary>
public abstract record CheckInFootnote
{
    private CheckInFootnote() { }

    /// <summary>The source ends at a time; until then only staying off is offered.</summary>
    public sealed record EndsAt(string Name, DateTimeOffset At) : CheckInFootnote;

    /// <summary>The breath was left early, and opening needs a whole one.</summary>
    public sealed record NeedsFullBreath : CheckInFootnote;
}

/// <summary>What the check-in after a breath offers.</summary>
public sealed record CheckInOptions(
    bool CanOpen,
    ImmutableArray<UnlockWindow> Lengths,
    UnlockWindow? Highlighted = null,
    CheckInFootnote? Footnote = null)
{
    public static CheckInOptions StayOffOnly { get; } = new(false, []);

    /// <summary>
    /// A gentle source opens for a length after a completed breath; a firm or ultra hard one only
    /// says when it ends.
    /// </summary>
    public static CheckInOptions Make(PauseContext context, bool completed, UnlockWindow last)
    {
        ArgumentNullException.ThrowIfNull(context);
        return context.Variant switch
        {
            PauseVariant.Gentle when completed => new(true, UnlockWindows.All, last),
            PauseVariant.Gentle => StayOffOnly with { Footnote = new CheckInFootnote.NeedsFullBreath() },
            PauseVariant.Firm or PauseVariant.UltraHard when context is { SourceName: { } name, Until: { } until } =>
                StayOffOnly with { Footnote = new CheckInFootnote.EndsAt(name, until) },
            _ => StayOffOnly,
        };
    }
}
