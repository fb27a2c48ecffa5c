/*
 * Holds a name together with the time its unlock ends.
 */
namespace Dalraro.Shared;

public sealed record WidgetUnlock(string Name, DateTimeOffset End);
