using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Accessibility;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Dalraro.Blocking.Platform;

/// Window events, delivered on the thread that installed the hooks. The raw
/// event code goes no further than the translation below, so a new event costs
/// one line here.
public sealed partial class WinEvents : IDisposable
{
    readonly List<HWINEVENTHOOK> _hooks = [];
    readonly Dictionary<int, HWINEVENTHOOK> _locationHooks = new();

    /// The hook callback is a static method and so holds no reference to its instance: it dispatches the active one. Dispose clears it.
    static WinEvents? s_current;

    public event Action<nint>? Foreground, Shown, Destroyed, Uncloaked,
        MinimizeStarted, MinimizeEnded, Moved, NameChanged;

    /// When the last foreground change was dispatched.
    public long LastForegroundTimestamp { get; private set; }

    public void Start()
    {
        s_current = this;
        // Each call hooks a range of event codes; the third argument is the process to watch, 0
        // meaning every process.
        Hook(PInvoke.EVENT_SYSTEM_FOREGROUND, PInvoke.EVENT_SYSTEM_FOREGROUND, 0);
        Hook(PInvoke.EVENT_SYSTEM_MINIMIZESTART, PInvoke.EVENT_SYSTEM_MINIMIZEEND, 0);
        // DESTROY through HIDE also delivers SHOW, which the switch below handles; HIDE arrives
        // but is ignored.
        Hook(PInvoke.EVENT_OBJECT_DESTROY, PInvoke.EVENT_OBJECT_HIDE, 0);
        Hook(PInvoke.EVENT_OBJECT_UNCLOAKED, PInvoke.EVENT_OBJECT_UNCLOAKED, 0);
        Hook(PInvoke.EVENT_OBJECT_NAMECHANGE, PInvoke.EVENT_OBJECT_NAMECHANGE, 0);
    }

    /// Ends the subscription to the moves of one process's windows.
    public void StopFollowing(int pid)
    {
        // Removing returns the hook so it is unhooked only if it was registered, and twice is
        // harmless.
        if (_locationHooks.Remove(pid, out var hook)) PInvoke.UnhookWinEvent(hook);
    }

    /// Unsafe only in that the runtime turns it into an unmanaged function pointer.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static unsafe void Callback(HWINEVENTHOOK hook, uint evt, HWND hwnd, int idObject, int idChild,
                                uint thread, uint time)
    {
        var self = s_current;
        // Only the window itself counts: events for child objects or carets inside it, or with no
        // window, are dropped.
        if (self is null || idObject != (int)OBJECT_IDENTIFIER.OBJID_WINDOW || idChild != 0
            || hwnd == HWND.Null) return;
        var value = (nint)hwnd.Value;
        // An exception must not cross back into the OS through an unmanaged callback, so every
        // handler failure is reported instead.
        try
        {
            switch (evt)
            {
                case PInvoke.EVENT_SYSTEM_FOREGROUND:
                    // Stamped before the handlers run, so they already see this change as the
                    // latest.
                    self.LastForegroundTimestamp = Stopwatch.GetTimestamp();
                    self.Foreground?.Invoke(value);
                    break;
                case PInvoke.EVENT_OBJECT_SHOW:
                    self.Shown?.Invoke(value);
                    break;
                case PInvoke.EVENT_OBJECT_DESTROY:
                    self.Destroyed?.Invoke(value);
                    break;
                case PInvoke.EVENT_OBJECT_UNCLOAKED:
                    self.Uncloaked?.Invoke(value);
                    break;
                case PInvoke.EVENT_SYSTEM_MINIMIZESTART:
                    self.MinimizeStarted?.Invoke(value);
                    break;
                case PInvoke.EVENT_SYSTEM_MINIMIZEEND:
                    self.MinimizeEnded?.Invoke(value);
                    break;
                case PInvoke.EVENT_OBJECT_LOCATIONCHANGE:
                    self.Moved?.Invoke(value);
                    break;
                case PInvoke.EVENT_OBJECT_NAMECHANGE:
                    self.NameChanged?.Invoke(value);
                    break;
            }
        }
        catch (Exception ex)
        {
            Diagnostics.Report(ex);
        }
    }

    public void Dispose()
    {
        foreach (var h in _hooks) PInvoke.UnhookWinEvent(h);
        foreach (var h in _locationHooks.Values) PInvoke.UnhookWinEvent(h);
        _hooks.Clear();
        _locationHooks.Clear();
        // Cleared only if this instance is still the active one, so disposing an older instance
        // does not silence a newer one.
        if (ReferenceEquals(s_current, this)) s_current = null;
    }
}
