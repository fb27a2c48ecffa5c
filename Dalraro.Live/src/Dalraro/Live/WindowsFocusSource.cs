/*
 * Names which Windows mechanism, if any, signals that focus mode is on.
 */
namespace Dalraro.Live;

public enum WindowsFocusSource
{
    None,
    FocusSessions,
    QuietTime,
}
