namespace Dalraro.Domain;

/// <summary>The window within which two schedules coincide, on a repeating day.</summary>
/// <param name="Start">Where the coinciding window begins.</param>
/// <param name="End">Where it ends.</param>
public readonly record struct ScheduleOverlap(TimeOfDay Start, TimeOfDay End);
