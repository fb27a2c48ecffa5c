using System.Runtime.InteropServices;
using Windows.UI.Shell;
using Windows.Win32;
using Windows.Win32.UI.Shell;

namespace Dalraro.Live;

/// <summary>
/// Whether Windows Focus is on.
/// </summary>
/// <remarks>
/// Focus sessions are read where Windows offers them; otherwise the shell's quiet-time
/// state is polled.
/// </remarks>
public sealed class WindowsFocus : IDisposable
{
    private readonly Action<Action> _post;
    private readonly IFocusSource? _source;
    private readonly Action<string> _log;
    private Action<bool>? _changed;
    private bool? _reported;

    /// <param name="post">Runs an action on the UI thread.</param>
    public WindowsFocus(Action<Action> post, Action<string>? log = null)
        : this(post, log ?? (_ => { }), Best(log ?? (_ => { }))) { }

    /// <remarks>
    /// Takes its source, so it can be tested without Windows's own.
    /// </remarks>
    internal WindowsFocus(Action<Action> post, Action<string>? log, IFocusSource? source)
    {
        ArgumentNullException.ThrowIfNull(post);

        _post = post;
        _log = log ?? (_ => { });
        _source = source;
    }

    /// <summary>Where Focus is read from.</summary>
    public WindowsFocusSource Source => _source?.Kind ?? WindowsFocusSource.None;

    /// <summary>Whether Focus can be read at all, here.</summary>
    public bool IsSupported => _source is not null;

    /// <summary>Whether it is on, now; <c>null</c> before it has been read.</summary>
    public bool? IsOn => _reported;

    /// <summary>Reports it now, and whenever Windows changes it.</summary>
    /// <remarks>
    /// Changes come on a system thread and are posted to the UI thread. A state that
    /// cannot be read is reported off.
    /// </remarks>
    public void Start(Action<bool> changed)
    {
        ArgumentNullException.ThrowIfNull(changed);
        // Start runs at most once; a second call, with another callback, is ignored.
        if (_changed is not null) return;

        _changed = changed;
        // Subscribed before the first Report, so a change between the two is not missed.
        if (_source is not null) _source.Changed += OnChanged;
        Report();
    }

    public void Dispose()
    {
        if (_source is not null)
        {
            _source.Changed -= OnChanged;
            _source.Dispose();
        }
        _changed = null;
    }

    /// <summary>
    /// Sources raise Changed on a system or timer thread, so reading and reporting are moved to the
    /// UI thread.
    /// </summary>
    private void OnChanged(object? sender, EventArgs e) => _post(Report);

    private void Report()
    {
        if (_changed is not { } changed) return;

        bool now;
        try
        {
            now = _source?.IsActive ?? false;
        }
        catch (Exception error) when (error is COMException or InvalidOperationException
            or UnauthorizedAccessException)
        {
            // It is taken to be off, and read again on the next change.
            _log($"Windows Focus: couldn't read it (0x{error.HResult:X8}); off.");
            now = false;
        }

        // Only a changed state is reported; the first read always reports, since _reported starts
        // null.
        if (now == _reported) return;
        _reported = now;
        changed(now);
    }

    private static IFocusSource? Best(Action<string> log)
    {
        if (FocusSessions.TryCreate(log) is { } sessions) return sessions;

        // Quiet time is the fallback whenever Focus sessions are not offered, so Best never
        // returns null.
        return new QuietTime();
    }

    /// <summary>Windows's Focus sessions, where it offers them.</summary>
    private sealed class FocusSessions : IFocusSource
    {
        private readonly FocusSessionManager _manager;

        private FocusSessions(FocusSessionManager manager)
        {
            _manager = manager;
            // Subscribed in the constructor and removed in Dispose, so the manager does not
            // outlive the source's handler.
            _manager.IsFocusActiveChanged += OnChanged;
        }

        public event EventHandler? Changed;
        public WindowsFocusSource Kind => WindowsFocusSource.FocusSessions;
        public bool IsActive => _manager.IsFocusActive;

        public static FocusSessions? TryCreate(Action<string> log)
        {
            try
            {
                // GetDefault is only reached where IsSupported says it exists.
                return FocusSessionManager.IsSupported ? new FocusSessions(FocusSessionManager.GetDefault()) : null;
            }
            catch (Exception error) when (error is COMException or TypeLoadException
                or InvalidCastException or UnauthorizedAccessException)
            {
                // Windows doesn't have it, or won't hand it to a desktop app.
                log($"Windows Focus: Focus sessions aren't available here (0x{error.HResult:X8}); following quiet time.");
                return null;
            }
        }

        public void Dispose() => _manager.IsFocusActiveChanged -= OnChanged;

        private void OnChanged(FocusSessionManager sender, object args) =>
            Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The shell's quiet-time state.
    /// </summary>
    /// <remarks>
    /// No event is raised for it, so it is polled, and a change is raised only where it did
    /// change.
    /// </remarks>
    private sealed class QuietTime : IFocusSource
    {
        private static readonly TimeSpan Every = TimeSpan.FromSeconds(30);

        private readonly Timer _timer;
        private bool _last;

        public QuietTime()
        {
            // Seeded with the current state so the first poll does not raise a change that did not
            // happen.
            _last = Read();
            // The first poll is one interval after creation, so a change may take up to 30 seconds
            // to show.
            _timer = new Timer(_ => Look(), null, Every, Every);
        }

        public event EventHandler? Changed;
        public WindowsFocusSource Kind => WindowsFocusSource.QuietTime;
        public bool IsActive => Read();

        public void Dispose() => _timer.Dispose();

        private void Look()
        {
            var now = Read();
            // Polls run on thread-pool threads; only a different value raises Changed.
            if (now == _last) return;
            _last = now;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A failed query reads as off, not as an error.
        /// </summary>
        private static bool Read() =>
            PInvoke.SHQueryUserNotificationState(out var state).Succeeded &&
            state == QUERY_USER_NOTIFICATION_STATE.QUNS_QUIET_TIME;
    }
}
