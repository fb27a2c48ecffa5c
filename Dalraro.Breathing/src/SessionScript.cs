using System.Collections.Immutable;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dalraro.Domain;

namespace Dalraro.Breathing;

/// <summary>One phase boundary in the narration.</summary>
public sealed record PhaseMarker
{
    /// <summary>
    /// JSON names the constructor parameters, so the short keys t, d and the rest bind here; the
    /// natural and spoken flags bind through the property names below.
    /// </summary>
    [JsonConstructor]
    public PhaseMarker(
        double t,
        BreathPhase phase,
        double? d = null,
        string? section = null,
        int? breath = null,
        bool isNatural = false,
        bool isSpoken = false)
    {
        T = t;
        Phase = phase;
        // D, when set, overrides the span worked out from the next marker's time in
        // SessionScript.Length.
        D = d;
        Section = section;
        Breath = breath;
        IsNatural = isNatural;
        IsSpoken = isSpoken;
    }

    public double T { get; init; }
    public BreathPhase Phase { get; init; }
    public double? D { get; init; }
    public string? Section { get; init; }
    public int? Breath { get; init; }

    [JsonPropertyName("natural")]
    public bool IsNatural { get; init; }

    [JsonPropertyName("spoken")]
    public bool IsSpoken { get; init; }

    /// <summary>True for markers in the unpaced meditation section.</summary>
    [JsonIgnore]
    public bool IsMeditation => Section == "meditate";
}

/// <summary>One timed caption: its text holds from T until Until.</summary>
public sealed record CaptionMarker(double T, double Until, string Text);

public enum SessionVariant { Standard, Pause }

public static class SessionVariants
{
    /// <summary>
    /// Only the pause entry has its own variant; every other entry plays the standard script.
    /// </summary>
    public static SessionVariant For(BreathEntry entry)
        => entry == BreathEntry.Pause ? SessionVariant.Pause : SessionVariant.Standard;

    /// <summary>
    /// Unknown text gives null rather than a default, so callers can tell a bad name from the
    /// standard one.
    /// </summary>
    public static SessionVariant? Parse(string text) => text switch
    {
        "standard" => SessionVariant.Standard,
        "pause" => SessionVariant.Pause,
        _ => null,
    };
}

public static class SessionVariantExtensions
{
    extension(SessionVariant variant)
    {
        // These names are the file-name suffixes Stem builds, so they must match the files on
        // disk.
        public string Name
            => variant == SessionVariant.Pause ? "pause" : "standard";
    }
}

/// <summary>Locates the script and audio files of sessions in one or more folders,
/// searched in order.</summary>
public sealed class SessionLibrary
{
    public SessionLibrary(IEnumerable<string> folders, string audioExtension = ".m4a", string ambienceExtension = ".caf")
    {
        ArgumentNullException.ThrowIfNull(folders);
        // Copied once, so later changes to the caller's sequence do not change the search order.
        Folders = [.. folders];
        AudioExtension = audioExtension;
        AmbienceExtension = ambienceExtension;
    }

    /// <summary>
    /// Passes the default extensions explicitly, since this overload cannot reach the optional
    /// parameters of the other.
    /// </summary>
    public SessionLibrary(params string[] folders) : this(folders, ".m4a", ".caf") { }

    public ImmutableArray<string> Folders { get; }
    public string AudioExtension { get; }
    public string AmbienceExtension { get; }

    /// <summary>Base file name of one session on disk: the key alone for the standard
    /// script, with its variant as a suffix for the others.</summary>
    public static string Stem(SessionKey key, SessionVariant variant)
        => variant == SessionVariant.Standard ? key.FileStem : $"{key.FileStem}-{variant.Name}";

    /// <summary>The script of one session: the variant's own, else the standard one, else
    /// a generated single settle marker spanning the session's length.</summary>
    public SessionScript Script(SessionKey key, SessionVariant variant = SessionVariant.Standard)
    {
        if (Load(Stem(key, variant)) is { } script)
        {
            return script;
        }
        // Falls back to the standard script only for a non-standard variant; for the standard one
        // this load already failed above.
        if (variant != SessionVariant.Standard && Load(Stem(key, SessionVariant.Standard)) is { } standard)
        {
            return standard;
        }
        // With no script at all, the whole session is one settle span, e.g. a 600 second key gives
        // one marker at 0 lasting 600.
        var length = key.Length.Seconds;
        return new SessionScript(key, length, [new PhaseMarker(0, BreathPhase.Settle, length)], [], null);
    }

    /// <summary>
    /// A variant without its own recording falls back to the standard voice file, mirroring Script.
    /// </summary>
    public string? VoicePath(SessionKey key, Voice voice, SessionVariant variant = SessionVariant.Standard)
        => Find($"{Stem(key, variant)}-{VoiceName(voice)}{AudioExtension}")
           ?? (variant != SessionVariant.Standard
               ? Find(key.FileStem + "-" + VoiceName(voice) + AudioExtension) : null);

    public string? TonesPath(SessionKey key) => Find($"{key.FileStem}-tones{AudioExtension}");

    public string? AmbiencePath(Ambience ambience) => ambience switch
    {
        Ambience.None => null,
        _ => Find($"ambience-{AmbienceName(ambience)}{AmbienceExtension}"),
    };

    /// <summary>Reads a script from its JSON; malformed input gives null.</summary>
    public static SessionScript? Parse(ReadOnlySpan<byte> json)
    {
        try
        {
            // Only JsonException is caught; anything else the serializer throws reaches the
            // caller.
            return JsonSerializer.Deserialize(json, BreathingJsonContext.Default.SessionScript);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private SessionScript? Load(string stem)
    {
        if (Find(stem + ".json") is not { } path)
        {
            return null;
        }
        try
        {
            return Parse(File.ReadAllBytes(path));
        }
        // A script that cannot be read is the same as one that was never there.
        catch (IOException) { return null; }
        catch (UnauthorizedAccessException) { return null; }
    }

    private string? Find(string fileName)
        => Folders.Select(folder => Path.Combine(folder, fileName)).FirstOrDefault(File.Exists);

    private static string VoiceName(Voice voice) => voice == Voice.Higher ? "higher" : "lower";

    private static string AmbienceName(Ambience ambience) => ambience switch
    {
        Ambience.Rain => "rain",
        Ambience.Ocean => "ocean",
        _ => "roomTone",
    };
}
