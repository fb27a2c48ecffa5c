namespace Dalraro.Shared;
/// <summary>A phase of the schedule: its start time and state.</summary>
public sealed record WidgetPhase(DateTimeOffset Start, WidgetState State);
