using System.Collections.Immutable;
using System.Text.Json.Serialization;
using Dalraro.Domain;

namespace Dalraro.Breathing;

/// <summary>The timed script of one narrated session: its phase markers and captions.</summary>
public sealed record SessionScript
{
    // Normalised at the door, whatever wrote this value: the narration is read by index,
    // and a file handed in whole need not be in order for that to hold.
    [JsonConstructor]
    public SessionScript(
        SessionKey key,
        double duration,
        ImmutableArray<PhaseMarker> markers,
        ImmutableArray<CaptionMarker> captions,
        string? variant = null)
    {
        Key = key;
        Duration = duration;
        // Sorted by time because Locate binary-searches the markers; the sort is stable, so equal
        // times keep their file order.
        Markers = (markers.IsDefault ? [] : markers).OrderBy(marker => marker.T).ToArray().ToImmutableArray();
        Captions = (captions.IsDefault ? [] : captions).OrderBy(caption => caption.T).ToArray().ToImmutableArray();
        Variant = variant;
    }

    public SessionKey Key { get; init; }

    public double Duration { get; init; }

    public ImmutableArray<PhaseMarker> Markers
    {
        get;
        // Init setters skip the constructor's sort, so a value set through a with-expression keeps
        // the order it was given.
        init => field = value.IsDefault ? [] : value;
    }

    public ImmutableArray<CaptionMarker> Captions
    {
        get;
        init => field = value.IsDefault ? [] : value;
    }

    public string? Variant { get; init; }

    /// <summary>The pose of the breathing shape at this time.</summary>
    public OrbPose Pose(double time)
    {
        var position = Locate(time);
        var eased = EaseBreath.Value(position.Progress);
        // Natural breaths swing only between low and halfway, and every other phase in them rests
        // low.
        if (position.Index >= 0 && position.Index < Markers.Length && Markers[position.Index].IsNatural)
        {
            var middle = OrbPose.Low.Interpolated(OrbPose.High, 0.5);
            return position.Phase switch
            {
                BreathPhase.Inhale => OrbPose.Low.Interpolated(middle, eased),
                BreathPhase.Exhale => middle.Interpolated(OrbPose.Low, eased),
                _ => OrbPose.Low,
            };
        }
        switch (position.Phase)
        {
            case BreathPhase.Settle:
                return OrbPose.Low;
            case BreathPhase.Inhale:
            {
                // An inhale followed by a top-up stops at ResetFirst, so the top-up can carry on
                // from there to High.
                BreathPhase? next = position.Index + 1 < Markers.Length ? Markers[position.Index + 1].Phase : null;
                return OrbPose.Low.Interpolated(next == BreathPhase.TopUp ? OrbPose.ResetFirst : OrbPose.High, eased);
            }
            case BreathPhase.TopUp:
                return OrbPose.ResetFirst.Interpolated(OrbPose.High, eased);
            case BreathPhase.HoldIn:
            {
                var held = OrbPose.High;
                // Brightness fades from 1.08 to 1.04 over the hold, e.g. 1.06 halfway.
                held = held with { Brightness = 1.08 - 0.04 * position.Progress };
                return held;
            }
            case BreathPhase.Exhale:
            {
                var from = OrbPose.High;
                if (PreviousPhase(position.Index) == BreathPhase.HoldIn)
                {
                    // Starts at 1.04, where the hold before it ended, so brightness does not jump
                    // at the change.
                    from = @from with { Brightness = 1.04 };
                }
                return from.Interpolated(OrbPose.Low, eased);
            }
            default:
            {
                var resting = OrbPose.Low;
                // Resting brightness dims from 0.82 to 0.80 over the span.
                resting = resting with { Brightness = 0.82 - 0.02 * position.Progress };
                return resting;
            }
        }
    }

    /// <summary>Seconds a marked span lasts. The last one has no end after it, and an
    /// uneven script keeps the length it was given rather than inventing one.</summary>
    public double Length(int index)
        => Markers[index].D
           ?? (index + 1 < Markers.Length ? Markers[index + 1].T : Duration) - Markers[index].T;

    /// <summary>Where in the script this time falls. Never fails: times outside the
    /// script are clamped to it.</summary>
    public PhasePosition Locate(double time)
    {
        if (Markers.IsEmpty)
        {
            // An empty script reads as one settle span covering the whole duration.
            return new PhasePosition(0, BreathPhase.Settle, 0, Duration, 0);
        }
        // Clamped so times before 0 or past the end land in the first or last span.
        var position = Math.Min(Math.Max(time, 0), Duration);
        // The first marker whose time is still to come; the phase is the one before it.
        (int lo, int hi) = (0, Markers.Length - 1);
        while (lo < hi)
        {
            // Rounds up so lo always advances and the loop ends; lo finishes at the last marker
            // with T at or below position, or 0 when none is.
            int mid = (lo + hi + 1) / 2;
            if (Markers[mid].T <= position) lo = mid; else hi = mid - 1;
        }
        // The span is floored at 0.0001 so equal marker times, or a last marker at Duration, never
        // divide by zero.
        var (start, duration) = (Markers[lo].T, Math.Max((lo + 1 < Markers.Length ? Markers[lo + 1].T : Duration) - Markers[lo].T, 0.0001));
        return new PhasePosition(lo, Markers[lo].Phase, start, duration, Math.Min(1, Math.Max(0, (position - start) / duration)));
    }

    /// <summary>The caption that holds at this time, if any.</summary>
    public CaptionMarker? Caption(double time)
        => Captions.LastOrDefault(caption => caption.T <= time && time < caption.Until);

    public BreathPhase? PreviousPhase(int index) => index <= 0 ? null : Markers[index - 1].Phase;

    public bool Equals(SessionScript? other)
        => other is not null
           && Key == other.Key
           && Duration.Equals(other.Duration)
           && Markers.SequenceEqual(other.Markers)
           && Captions.SequenceEqual(other.Captions)
           && Variant == other.Variant;

    /// <summary>
    /// Hashes only the counts of the arrays, which agrees with Equals since equal sequences have
    /// equal lengths.
    /// </summary>
    public override int GetHashCode()
        => HashCode.Combine(Key, Duration, Markers.Length, Captions.Length, Variant);
}

/// <summary>Where one instant of a breath falls in the script.</summary>
public readonly record struct PhasePosition(int Index, BreathPhase Phase, double Start, double Duration, double Progress);

/// <summary>The phase of a breath at one instant, as the script names it.</summary>
[JsonConverter(typeof(CamelCaseEnumConverter<BreathPhase>))]
public enum BreathPhase { Settle, Inhale, TopUp, HoldIn, Exhale, HoldOut }

public enum BreathCue { None, Inhale, Hold, Exhale }

public static class BreathPhaseExtensions
{
    extension(BreathPhase phase)
    {
        /// <summary>The cue spoken for a phase.</summary>
        public BreathCue Cue => phase switch
        {
            BreathPhase.Settle => BreathCue.None,
            BreathPhase.Inhale or BreathPhase.TopUp => BreathCue.Inhale,
            BreathPhase.HoldIn or BreathPhase.HoldOut => BreathCue.Hold,
            _ => BreathCue.Exhale,
        };
    }
}

/// <summary>How much of the guidance is spoken.</summary>
public enum CueLevel
{
    None,
    Full,
    Quieter,
    Meditation,
}

public interface IPhaseAnnouncer
{
    void Announce(BreathCue cue);
}

public enum PauseCause { Person, Interruption, RouteLost }

public enum RemoteCommand { Play, Pause, Toggle }

public interface INowPlayingCenter
{
    void Update(NowPlayingInfo info);
    void Clear();
    event EventHandler<RemoteCommand> Command;
}
