using global::Windows.Win32;
using global::Windows.Win32.Foundation;

namespace Dalraro.Blocking.Platform;

public sealed partial class WinEvents
{
    /// <summary>Hooks the event codes from <paramref name="min"/> to <paramref name="max"/>, out of context.</summary>
    private unsafe void Hook(uint min, uint max, int pid)
    {
        var hook = PInvoke.SetWinEventHook(min, max, HMODULE.Null, &Callback, (uint)pid, 0, PInvoke.WINEVENT_OUTOFCONTEXT);
        if (!hook.IsNull) _hooks.Add(hook);
    }

    /// <summary>Subscribes to the moves of one process's windows, once per process.</summary>
    public unsafe void FollowProcess(int pid)
    {
        if (pid == 0 || _locationHooks.ContainsKey(pid)) return;
        var hook = PInvoke.SetWinEventHook(PInvoke.EVENT_OBJECT_LOCATIONCHANGE, PInvoke.EVENT_OBJECT_LOCATIONCHANGE,
            HMODULE.Null, &Callback, (uint)pid, 0, PInvoke.WINEVENT_OUTOFCONTEXT);
        if (!hook.IsNull) _locationHooks[pid] = hook;
    }
}
