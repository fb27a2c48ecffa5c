using System.Runtime.InteropServices;
using Dalraro.AppCore;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input.KeyboardAndMouse;

namespace Dalraro.App.Shell;

/// <summary>
/// Keeps the two system-wide shortcuts aligned with settings.
///
/// The shortcuts are <b>global</b> - they must reach whatever window the
/// user is standing in - so they belong to the host and not to the visible
/// window. The core, which compares the registrations it has been handed
/// with the settings it holds, turns a clash into a nudge rather than a
/// surprise; a shortcut that could not be registered is passed on, so an
/// unexplained silence is never all there is.
/// </summary>
internal sealed class Shortcuts : IDisposable
{
    /// <summary>
    /// The ids are the ones passed to RegisterHotKey and UnregisterHotKey, so each shortcut owns
    /// exactly one id on this window.
    /// </summary>
    public const int BreatheId = 1, FocusId = 2;

    /// <summary>
    /// Win32 error code returned when another program already holds the same key combination.
    /// </summary>
    private const int ErrorHotKeyAlreadyRegistered = 1409;

    private readonly nint _window;
    private readonly AppModel _model;

    /// <summary>
    /// Records what settings asked for, not what registered; a failed registration is still stored
    /// here, so an unchanged pair is not retried unless forced.
    /// </summary>
    private (Hotkey? Breathe, Hotkey? Focus) _registered;
    private bool _suspended;

    public Shortcuts(nint window, AppModel model)
    {
        _window = window;
        _model = model;
    }

    /// <summary>Align registrations with settings; an unchanged pair is a no-op unless forced.</summary>
    public void Update(bool force = false)
    {
        var wanted = (_model.Settings.BreatheShortcut, _model.Settings.FocusShortcut);
        // Tuple equality compares each Hotkey, so this depends on how Hotkey defines equality.
        if (!force && wanted == _registered)
        {
            return;
        }

        // Both ids are released before re-registering, so a chord moving from one shortcut to the
        // other cannot collide with itself.
        Unregister();
        _registered = wanted;
        // While suspended, the wanted pair is stored but nothing is registered; resuming forces a
        // registration from it.
        if (_suspended)
        {
            return;
        }

        var breathe = Register(BreatheId, wanted.BreatheShortcut);
        var focus = Register(FocusId, wanted.FocusShortcut);
        // The core hears the outcome of both registrations together, including Taken or
        // Unavailable, so it can explain a shortcut that does nothing.
        _model.NoteShortcutRegistrations(new ShortcutRegistrations(breathe, focus));
    }

    /// <summary>Release registrations while the user is assigning one - otherwise the new chord would fire the old action.</summary>
    public void Suspend(bool suspended)
    {
        _suspended = suspended;
        if (suspended)
        {
            Unregister();
            return;
        }

        // Forced because the pair stored on suspend usually equals settings, which would otherwise
        // make Update return early.
        Update(force: true);
    }

    private HotkeyRegistration? Register(int id, Hotkey? hotkey)
    {
        if (hotkey is null)
        {
            return null;
        }

        // MOD_NOREPEAT keeps a held chord from firing its action repeatedly.
        var m = HOT_KEY_MODIFIERS.MOD_NOREPEAT;
        if (hotkey.Modifiers.HasFlag(HotkeyModifiers.Control))
        {
            m |= HOT_KEY_MODIFIERS.MOD_CONTROL;
        }
        if (hotkey.Modifiers.HasFlag(HotkeyModifiers.Alt))
        {
            m |= HOT_KEY_MODIFIERS.MOD_ALT;
        }
        if (hotkey.Modifiers.HasFlag(HotkeyModifiers.Shift))
        {
            m |= HOT_KEY_MODIFIERS.MOD_SHIFT;
        }
        if (hotkey.Modifiers.HasFlag(HotkeyModifiers.Windows))
        {
            m |= HOT_KEY_MODIFIERS.MOD_WIN;
        }

        if (PInvoke.RegisterHotKey(new HWND(_window), id, m, (uint)hotkey.VirtualKey))
        {
            return HotkeyRegistration.Registered;
        }

        // GetLastWin32Error is only meaningful straight after the failed call, before any other
        // interop runs.
        return Marshal.GetLastWin32Error() == ErrorHotKeyAlreadyRegistered
            ? HotkeyRegistration.Taken
            : HotkeyRegistration.Unavailable;
    }

    private void Unregister()
    {
        PInvoke.UnregisterHotKey(new HWND(_window), BreatheId);
        PInvoke.UnregisterHotKey(new HWND(_window), FocusId);
    }

    public void Dispose() => Unregister();
}
