namespace Dalraro.Blocking;

/// <summary>
/// Who a window belongs to: its identity (package family, executable or pid), the name people know
/// it by, the process it runs in, and the app category Windows gives it ("games"), if any.
/// </summary>
public sealed record AppIdentity(
    string Id,
    string Name,
    int ProcessId,
    string? Category = null,
    string? Path = null,
    string? PackageFamily = null);
