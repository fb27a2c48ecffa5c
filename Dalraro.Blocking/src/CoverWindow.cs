using Dalraro.Blocking.Veil;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Windows.Graphics;

namespace Dalraro.Blocking;

using Windows = Dalraro.Blocking.Platform.Windows;

/// <summary>
/// The window that lies over a blocked app's window (or a part of it, or the whole work area for the
/// room) and shows the policy's content: borderless, kept out of Alt+Tab, owned by the window it
/// covers so that it stays above it, and moved with it.
/// </summary>
public sealed class CoverWindow
{
    private readonly Window _window;
    private nint _target;
    /// <summary>Where a covered part lies, relative to its window's frame, so it moves with it.</summary>
    private PixelRect? _offset;
    private bool _closed;

    public CoverWindow(string title)
    {
        _window = new Window { Title = title };
        var appWindow = _window.AppWindow;
        if (appWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.SetBorderAndTitleBar(false, false);
            presenter.IsResizable = false;
            presenter.IsMaximizable = false;
            presenter.IsMinimizable = false;
        }
        appWindow.IsShownInSwitchers = false;
        // Closing it (Alt+F4) asks for the reach to end instead; only Close really closes it.
        appWindow.Closing += (_, e) =>
        {
            if (_closed) return;
            e.Cancel = true;
            CloseRequested?.Invoke(this, EventArgs.Empty);
        };
        Handle = Win32Interop.GetWindowFromWindowId(appWindow.Id);
    }

    /// <summary>The cover's own window handle.</summary>
    public nint Handle { get; }

    /// <summary>The reach the cover shows, or null while it only rests an app.</summary>
    public Reach? Reach { get; set; }

    public string Title
    {
        get => _window.Title;
        set => _window.Title = value;
    }

    /// <summary>Raised when someone tries to close the cover itself.</summary>
    public event EventHandler? CloseRequested;

    public void SetBlur(bool blur) => _window.SystemBackdrop = blur ? new DesktopAcrylicBackdrop() : null;

    public void SetContent(UIElement content) => _window.Content = content;

    /// <summary>Lies over the whole frame of <paramref name="window"/>.</summary>
    public void Cover(nint window)
    {
        Attach(window, null);
        Follow();
    }

    /// <summary>Lies over <paramref name="area"/> of <paramref name="window"/>, such as a browser's page.</summary>
    public void CoverArea(nint window, PixelRect area)
    {
        var frame = Windows.Frame(window);
        Attach(window, new PixelRect(area.Left - frame.Left, area.Top - frame.Top, area.Right - frame.Left, area.Bottom - frame.Top));
        Follow();
    }

    /// <summary>Fills a monitor's work area, owned by nothing: the room.</summary>
    public void FillWorkArea(PixelRect work)
    {
        Attach(0, null);
        Place(work);
    }

    /// <summary>Moves with the covered window after it moved or resized.</summary>
    public void Follow()
    {
        if (_target == 0 || !Windows.Exists(_target)) return;
        var frame = Windows.Frame(_target);
        Place(_offset is { } part
            ? new PixelRect(frame.Left + part.Left, frame.Top + part.Top, frame.Left + part.Right, frame.Top + part.Bottom)
            : frame);
    }

    /// <summary>Brings the cover to the front with the keyboard, on the content's default control.</summary>
    public void TakeKeyboard()
    {
        _window.Activate();
        Windows.TakeForeground(Handle);
        (_window.Content as IKeyboardTarget)?.FocusDefault();
    }

    public void Hide() => _window.AppWindow.Hide();

    /// <summary>Ready for another use: no reach, no content, nothing covered, hidden.</summary>
    public void Release()
    {
        Reach = null;
        _window.Content = null;
        Attach(0, null);
        Hide();
    }

    public void Close()
    {
        _closed = true;
        _window.Close();
    }

    private void Attach(nint window, PixelRect? offset)
    {
        _target = window;
        _offset = offset;
        Windows.SetOwner(Handle, window);
    }

    private void Place(PixelRect rect)
    {
        if (rect.IsEmpty) return;
        _window.AppWindow.MoveAndResize(new RectInt32(rect.Left, rect.Top, rect.Width, rect.Height));
        _window.AppWindow.Show(false);
    }
}
