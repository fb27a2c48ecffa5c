using System.Collections.Immutable;
using Dalraro.Domain;

namespace Dalraro.AppCore;

/// <summary>Why an edit was not saved.</summary>
public abstract record EditRefusal
{
    private EditRefusal() { }

    /// <summary>The block has problems to mend first.</summary>
    public sealed record Problems(ImmutableArray<BlockProblem> Found) : EditRefusal;

    /// <summary>An Ultra Hard block that holds can't be changed at all.</summary>
    public sealed record ReadOnly : EditRefusal;

    /// <summary>The edit would weaken a block that holds.</summary>
    public sealed record Weakens(ImmutableArray<Weakening> Weakenings) : EditRefusal;

    /// <summary>The list is in a block or focus that holds, so it may only grow.</summary>
    public sealed record ListInUse : EditRefusal;
}

/// <summary>The Ultra Hard hold running now: until when, and since when.</summary>
public sealed record UltraHardHold(DateTimeOffset Until, DateTimeOffset Started)
{
    /// <summary>Whether <paramref name="other"/> is this same hold, as told to or refused by the guard.</summary>
    public bool Matches(UltraHardHold? other) => other is not null && other.Until == Until && other.Started == Started;
}

/// <summary>Why something asked from outside was refused, in words for a toast.</summary>
public sealed record Refusal(string Message);

/// <summary>What something asked from outside came to: its value, or a refusal.</summary>
public sealed record Outcome<T>(T? Value, Refusal? Refusal);

public static class Outcome
{
    public static Outcome<T> Success<T>(T value) => new(value, null);

    public static Outcome<T> Refused<T>(string message) => new(default, new Refusal(message));
}

/// <summary>One small note a window shows for a moment.</summary>
public sealed record Toast(string Message);

/// <summary>Dalraro was switched off from starting with Windows: when, and by whom.</summary>
public sealed record SwitchedOffNotice(SwitchedOffWhen When, SwitchedOffBy By);

/// <summary>
/// Counts unbroken screen time since the last breath (or the last offer) and says when a breath
/// break is due: once each time <c>after</c> more of it has gone by.
/// </summary>
public sealed class BreatheBreakTracker
{
    private TimeSpan? _since;
    private DateTimeOffset? _lastBreath;

    /// <summary>Whether a breath break is due now.</summary>
    public bool Observe(TimeSpan screenTimeToday, DateTimeOffset now, DateTimeOffset? lastBreath, TimeSpan after)
    {
        // A new breath, a new day (today's time starts again from zero) or the first look starts
        // the count over from here.
        if (_since is not { } since || lastBreath != _lastBreath || screenTimeToday < since
            || lastBreath > now)
        {
            _since = screenTimeToday;
            _lastBreath = lastBreath;
            return false;
        }
        if (screenTimeToday - since < after) return false;
        _since = screenTimeToday;
        return true;
    }
}
