namespace Dalraro.Shared;

/// What a widget's button means, carried to the host as the button's action.
public enum GuardCommand
{
    /// <summary>
    /// The stored or sent value follows declaration order, so new members go at the end.
    /// </summary>
    Begin,

    Heartbeat,

    End,

    SessionEnding,
}
