using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>Something that happened, for the counts and insights; stored with a "kind".</summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "kind")]
[JsonDerivedType(typeof(Breath), "breath")]
[JsonDerivedType(typeof(Unlock), "unlock")]
[JsonDerivedType(typeof(ReachedFor), "reachedFor")]
[JsonDerivedType(typeof(StayedOff), "stayedOff")]
[JsonDerivedType(typeof(EndedEarly), "endedEarly")]
[JsonDerivedType(typeof(EmergencyExit), "emergencyExit")]
[JsonDerivedType(typeof(UltraHardBypassed), "ultraHardBypassed")]
public abstract record ActivityEvent
{
    private ActivityEvent() { }

    /// <summary>When it happened, derived from the case's own fields.</summary>
    [JsonIgnore]
    public abstract DateTimeOffset Date { get; }

    public sealed record Breath(BreathRecord Record) : ActivityEvent
    {
        public override DateTimeOffset Date => Record.StartedAt;
    }

    public sealed record Unlock(UnlockGrant Grant) : ActivityEvent
    {
        public override DateTimeOffset Date => Grant.Start;
    }

    public sealed record ReachedFor(UnlockTarget? Target, DateTimeOffset At) : ActivityEvent
    {
        public override DateTimeOffset Date => At;
    }

    public sealed record StayedOff(StayedOffSource Source, DateTimeOffset At) : ActivityEvent
    {
        public override DateTimeOffset Date => At;
    }

    public sealed record EndedEarly(string Name, DateTimeOffset At) : ActivityEvent
    {
        public override DateTimeOffset Date => At;
    }

    public sealed record EmergencyExit(string Name, DateTimeOffset At) : ActivityEvent
    {
        public override DateTimeOffset Date => At;
    }

    public sealed record UltraHardBypassed(DateTimeOffset At) : ActivityEvent
    {
        public override DateTimeOffset Date => At;
    }
}

/// <summary>What the screen-time meter is told, each at its moment; stored with a "kind".</summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "kind")]
[JsonDerivedType(typeof(Started), "started")]
[JsonDerivedType(typeof(Stopped), "stopped")]
[JsonDerivedType(typeof(Slept), "slept")]
[JsonDerivedType(typeof(Woke), "woke")]
[JsonDerivedType(typeof(Locked), "locked")]
[JsonDerivedType(typeof(Unlocked), "unlocked")]
[JsonDerivedType(typeof(Frontmost), "frontmost")]
[JsonDerivedType(typeof(Activity), "activity")]
public abstract record ScreenTimeEvent(DateTimeOffset At)
{
    public sealed record Started(DateTimeOffset At) : ScreenTimeEvent(At);
    public sealed record Stopped(DateTimeOffset At) : ScreenTimeEvent(At);
    public sealed record Slept(DateTimeOffset At) : ScreenTimeEvent(At);
    public sealed record Woke(DateTimeOffset At) : ScreenTimeEvent(At);
    public sealed record Locked(DateTimeOffset At) : ScreenTimeEvent(At);
    public sealed record Unlocked(DateTimeOffset At) : ScreenTimeEvent(At);

    /// <summary>A new app has the front; null on the desktop.</summary>
    public sealed record Frontmost(AppId? App, DateTimeOffset At) : ScreenTimeEvent(At);

    /// <summary>Input was seen, last at <paramref name="LastInput"/>.</summary>
    public sealed record Activity(DateTimeOffset LastInput, DateTimeOffset At) : ScreenTimeEvent(At);
}

/// <summary>What one app earned in screen time.</summary>
public readonly record struct AppTime(AppId App, TimeSpan Duration);

/// <summary>A breathing exercise: its style and length.</summary>
public readonly record struct SessionKey(BreathStyle Style, BreathLength Length)
{
    public static SessionKey Default { get; } = new(BreathStyle.Calm, BreathLength.One);

    /// <summary>The stem of the session's script and audio files, such as "calm-3".</summary>
    [JsonIgnore]
    public string FileStem => $"{Style.ToString().ToLowerInvariant()}-{(int)Length}";
}

/// <summary>One breath taken, complete or left early.</summary>
public sealed record BreathRecord(
    SessionKey Session,
    BreathEntry Entry,
    DateTimeOffset StartedAt,
    double SecondsBreathed,
    bool Completed,
    Mood? Mood = null)
{
    public Guid Id { get; init; } = Guid.NewGuid();
}
