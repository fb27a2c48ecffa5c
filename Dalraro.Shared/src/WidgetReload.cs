using System.Threading;

namespace Dalraro.Shared;

/// <summary>The shared auto-reset event that makes widget snapshot refreshes immediate.</summary>
public static class WidgetReload
{
    /// <summary>
    /// Both names carry the Local prefix, so the event is only shared within one session.
    /// </summary>
    public static string Name(bool debug) =>
        debug ? @"Local\Dalraro-Debug.Widgets.Reload" : @"Local\SolvaRel.Reload";

    /// <summary>
    /// Opens or creates the named auto-reset event via plain constructor.
    /// </summary>
    public static EventWaitHandle Open(bool debug)
    {
        // Opens the event if it exists, otherwise creates it unsignalled.
        return new(
            initialState: false,
            mode: EventResetMode.AutoReset,
            name: Name(debug));
    }
}
