/*
 * Describes one active source of restrictions (a block, a focus or the focus filter) with its
 * interval, strictness and content. App and website checks defer to the content, and block or
 * focus ids come from the kind.
 */
namespace Dalraro.Domain;

public sealed record ActiveSource
{
    public ActiveSource(
        SourceKind kind,
        string name,
        TimeRange interval,
        Strictness strictness,
        BlockContent content,
        DateTimeOffset? occurrenceStart = null,
        DateTimeOffset? ultraHardUntil = null)
    {
        Kind = kind;
        Name = name;
        Interval = interval;
        Strictness = strictness;
        Content = content;
        // Without an explicit occurrence start, the interval's start is used.
        OccurrenceStart = occurrenceStart ?? interval.Start;
        UltraHardUntil = ultraHardUntil;
    }

    public SourceKind Kind { get; init; }

    public string Name { get; init; }

    public TimeRange Interval { get; init; }

    public Strictness Strictness { get; init; }

    public BlockContent Content { get; init; }

    public DateTimeOffset OccurrenceStart { get; init; }

    public DateTimeOffset? UltraHardUntil { get; init; }

    public Guid? BlockId => Kind.BlockId;

    public Guid? FocusId => Kind.FocusId;

    /// <summary>
    /// Only the focus filter kind is open-ended.
    /// </summary>
    public bool IsOpenEnded => Kind.Type == SourceType.FocusFilter;

    public bool Shields(AppId app, AppCategory? category) => Content.Contains(app, category);

    public bool Blocks(string website) => Content.ContainsWebsite(website);
}
