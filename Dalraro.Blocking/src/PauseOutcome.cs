using System;

namespace Dalraro.Blocking;

/// What comes of pausing from a room that reaches something. The values are fixed.
/// - **Stay off the product** — nothing changes.
/// - **Open** — the app is let open until the given deadline.
/// - **Close the app** — the app is closed.
public abstract record PauseOutcome
{
    /// <summary>
    /// The private constructor means only the three nested outcomes below can exist, so a switch
    /// over them is complete.
    /// </summary>
    private PauseOutcome() { }

    public sealed record StayOff() : PauseOutcome;
    public sealed record Open(DateTimeOffset Until) : PauseOutcome;
    public sealed record CloseApp() : PauseOutcome;
}
