/*
 * Exposes which Windows focus mode is watched, whether it's active, and change notifications.
 */
namespace Dalraro.Live;

internal interface IFocusSource : IDisposable
{
    event EventHandler Changed;

    WindowsFocusSource Kind { get; }
    bool IsActive { get; }
}
