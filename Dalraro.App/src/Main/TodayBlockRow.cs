using Dalraro.Design;

namespace Dalraro.App.Main;

// One row of Blocks, small: its name, its colour and its span.
internal sealed record TodayBlockRow
{
    /// <summary>
    /// All six values are positional with no defaults, so every row states IsNow even when it is
    /// false.
    /// </summary>
    public TodayBlockRow(string Name, ThemeColor Colour, string Span, string Tag, bool IsNow, string Sentence)
    {
        this.Name = Name; this.Colour = Colour; this.Span = Span; this.Tag = Tag; this.IsNow = IsNow; this.Sentence = Sentence;
    }

    public string Name { get; init; }
    public ThemeColor Colour { get; init; }
    public string Span { get; init; }
    public string Tag { get; init; }
    /// <summary>
    /// Marks the row for the block that is ongoing now, kept beside Span so the list needs no
    /// clock.
    /// </summary>
    public bool IsNow { get; init; }
    public string Sentence { get; init; }
}
