namespace Dalraro.App.Main;

// What the day shows when no block is ongoing, with one action of its own.
internal sealed record TodayEmpty
{
    /// <summary>
    /// Action takes no null here, so the empty state always offers one action, labelled by
    /// ActionLabel.
    /// </summary>
    public TodayEmpty(string Title, string Line, string ActionLabel, TodayAction Action)
    {
        this.Title = Title; this.Line = Line; this.ActionLabel = ActionLabel; this.Action = Action;
    }

    public string Title { get; init; }
    public string Line { get; init; }
    public string ActionLabel { get; init; }
    public TodayAction Action { get; init; }
}
