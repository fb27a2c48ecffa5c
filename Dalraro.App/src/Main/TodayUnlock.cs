namespace Dalraro.App.Main;

// The unlock inside the current block. This only carries what is on screen.
internal sealed record TodayUnlock
{
    public TodayUnlock(string Line, string CountdownLeft, string Sentence)
    {
        this.Line = Line; this.CountdownLeft = CountdownLeft; this.Sentence = Sentence;
    }

    public string Line { get; init; }
    /// <summary>
    /// Held as text, so the countdown arrives already formatted, and this record never does time
    /// arithmetic.
    /// </summary>
    public string CountdownLeft { get; init; }
    public string Sentence { get; init; }
}
