namespace Dalraro.App.Main;

// One figure in the day's strip. Value and label travel together.
internal sealed record TodayNumber
{
    /// <summary>
    /// Assigned together through a tuple, so neither value can be set without the other.
    /// </summary>
    public TodayNumber(string Value, string Label) => (this.Value, this.Label) = (Value, Label);

    public string Value { get; init; }
    public string Label { get; init; }
}
