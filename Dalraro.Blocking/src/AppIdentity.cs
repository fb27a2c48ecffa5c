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
    string? PackageFamily = null)
{
    /// <summary>
    /// A build run from a developer's machine rather than installed: it takes its own names for the
    /// Guard's service and pipe, as the Guard's debug build does, so the two never meet the
    /// installed ones.
    /// </summary>
#if DEBUG
    public static bool IsSideloaded => true;
#else
    public static bool IsSideloaded => false;
#endif
}
