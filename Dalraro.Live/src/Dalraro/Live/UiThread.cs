using Microsoft.UI.Dispatching;

namespace Dalraro.Live;

/// <summary>The adapter from <c>DispatcherQueue</c> to the contract's <c>postToUiThread</c> delegate.</summary>
/// <remarks>Kept apart from a queue-taking constructor, so the one WinRT type the setup touches stays out of its signature.</remarks>
public static class UiThread
{
    public static Action<Action> Of(DispatcherQueue queue)
    {
        ArgumentNullException.ThrowIfNull(queue);
        // TryEnqueue's result is dropped, so an action posted after the queue shuts down is
        // silently lost.
        return action => queue.TryEnqueue(() => action());
    }
}
