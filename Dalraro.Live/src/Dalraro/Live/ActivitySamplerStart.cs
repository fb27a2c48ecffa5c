using Dalraro.AppCore;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Power;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Dalraro.Live;

/// <summary>What the activity sensor reads the time from, and the id its own windows report under.</summary>
public sealed record ActivitySamplerOptions
{
    public IClocks Clocks { get; init; } = new SystemClocks();
    public string OwnAppId { get; init; } = "dalraro.exe";
}

public sealed unsafe partial class ActivitySampler
{
    /// <summary>How often the last input is read: well inside screen time's two-minute idle limit.</summary>
    private static readonly TimeSpan InputPoll = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Starts reporting: a message-only window for power and session changes, a foreground hook, and
    /// the input poll; then the front app and the last input, as they are now.
    /// </summary>
    public void Start(Action<ActivityFact> report)
    {
        ArgumentNullException.ThrowIfNull(report);
        if (IsRunning) return;
        _report = report;

        fixed (char* name = ClassName)
        {
            var instance = PInvoke.GetModuleHandle((PCWSTR)null);
            if (!s_classRegistered)
            {
                var windowClass = new WNDCLASSEXW
                {
                    cbSize = (uint)sizeof(WNDCLASSEXW),
                    lpfnWndProc = &WindowProcedure,
                    hInstance = instance,
                    lpszClassName = name,
                };
                s_classRegistered = PInvoke.RegisterClassEx(&windowClass) != 0;
            }
            // HWND_MESSAGE: a window that is never shown and only receives messages.
            _window = PInvoke.CreateWindowEx(0, name, name, 0, 0, 0, 0, 0, new HWND(-3), default, instance, null);
        }
        lock (s_lock) s_byWindow[(nint)_window.Value] = this;

        PInvoke.SetTimer(_window, InputTimer, (uint)InputPoll.TotalMilliseconds, null);
        _hook = PInvoke.SetWinEventHook(PInvoke.EVENT_SYSTEM_FOREGROUND, PInvoke.EVENT_SYSTEM_FOREGROUND,
            HMODULE.Null, &Foreground, 0, 0, PInvoke.WINEVENT_OUTOFCONTEXT);
        lock (s_lock) s_byHook[(nint)_hook.Value] = this;
        var display = PInvoke.GUID_CONSOLE_DISPLAY_STATE;
        _display = PInvoke.RegisterPowerSettingNotification(new HANDLE((nint)_window.Value), &display,
            REGISTER_NOTIFICATION_FLAGS.DEVICE_NOTIFY_WINDOW_HANDLE);
        _suspend = PInvoke.RegisterSuspendResumeNotification(new HANDLE((nint)_window.Value),
            REGISTER_NOTIFICATION_FLAGS.DEVICE_NOTIFY_WINDOW_HANDLE);
        PInvoke.WTSRegisterSessionNotification(_window, PInvoke.NOTIFY_FOR_THIS_SESSION);

        ReportFrontmost(Blocking.Platform.Windows.Foreground());
        SampleInput();
    }
}
