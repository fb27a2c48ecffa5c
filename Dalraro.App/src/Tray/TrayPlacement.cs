using Windows.Graphics;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Shell;
using DalraroColors = Dalraro.Design.DalraroTokens.Colors;

namespace Dalraro.App.Tray;

/// <summary>
/// Where the tray's flyout and menu open, worked out from the taskbar and the work area.
/// </summary>
internal static class TrayPlacement
{
    /// <summary>
    /// Where the flyout's top-left corner goes: <paramref name="gap"/> away from the taskbar,
    /// at the end of the work area nearest the clock.
    /// </summary>
    public static PointInt32 Flyout(SizeInt32 size, TaskbarEdge edge, RECT taskbar, RECT work, int gap) =>
        edge switch
        {
            // The taskbar is up here, so the flyout hangs `gap` below it.
            TaskbarEdge.Top => new PointInt32(work.right - gap - size.Width, taskbar.bottom + gap),
            // Down a side edge the flyout's bottom sits `gap` above the end of the work area.
            TaskbarEdge.Left => new PointInt32(taskbar.right + gap, work.bottom - gap - size.Height),
            TaskbarEdge.Right => new PointInt32(taskbar.left - gap - size.Width, work.bottom - gap - size.Height),
            // Normally up from the bottom edge: the flyout's outer *bottom* end goes
            // `gap` above where the taskbar begins.
            _ => new PointInt32(work.right - gap - size.Width, taskbar.top - gap - size.Height),
        };

    /// <summary>
    /// Where a menu measuring <paramref name="size"/> opens from <paramref name="anchor"/>
    /// (the point where it was asked for — the cursor, or the tray's own rectangle).
    /// It appears above the anchor for a taskbar at the bottom, below for one at the top,
    /// and is kept on the desktop rather than half off it.
    /// </summary>
    public static PointInt32 Menu(SizeInt32 size, PointInt32 anchor, TaskbarEdge edge, RECT work)
    {
        // A right-side taskbar opens the menu to the left of the anchor. Every other edge opens it
        // to the right.
        var x = edge == TaskbarEdge.Right ? anchor.X - size.Width : anchor.X;
        var y = edge == TaskbarEdge.Top ? anchor.Y : anchor.Y - size.Height;

        // On a left taskbar the menu starts at the anchor and grows away from the bar.
        if (edge == TaskbarEdge.Left) x = anchor.X; // vertical taskbar: open from the cursor, not escape it
        // Whatever doesn't fit to the right flips to the left of the anchor before clamping.
        if (x + size.Width > work.right) x = anchor.X - size.Width;
        // Math.Max keeps the upper bound at or above the lower one, so a menu wider than the work
        // area pins to its left edge instead of throwing.
        x = Math.Clamp(x, work.left, Math.Max(work.left, work.right - size.Width));
        y = Math.Clamp(y, work.top, Math.Max(work.top, work.bottom - size.Height));

        return new PointInt32(x, y);
    }
}

/// <summary>Which edge the taskbar is on, and the two rectangles any placement is worked out against.</summary>
internal readonly record struct TaskbarInfo(
    TaskbarEdge Edge,
    RECT Bounds,
    RECT Work,
    double Scale)
{
    /// <summary>
    /// Read once, at the point of asking.
    /// </summary>
    public static unsafe TaskbarInfo Read()
    {
        const uint ABM_GETTASKBARPOS = 5;
        var abd = new APPBARDATA { cbSize = (uint)sizeof(APPBARDATA) };
        PInvoke.SHAppBarMessage(ABM_GETTASKBARPOS, ref abd);

        // Edge values 0–2 are left, top and right. Anything else, including 3 or a failed call, is
        // treated as bottom.
        var edge = abd.uEdge switch
        {
            0 => TaskbarEdge.Left,
            1 => TaskbarEdge.Top,
            2 => TaskbarEdge.Right,
            _ => TaskbarEdge.Bottom,
        };

        // The monitor is the one holding the taskbar, not the cursor, so a menu on another screen
        // still uses the taskbar's work area.
        var monitor = PInvoke.MonitorFromRect(abd.rc, Windows.Win32.Graphics.Gdi.MONITOR_FROM_FLAGS.MONITOR_DEFAULTTOPRIMARY);
        var info = new Windows.Win32.Graphics.Gdi.MONITORINFO { cbSize = (uint)sizeof(Windows.Win32.Graphics.Gdi.MONITORINFO) };
        PInvoke.GetMonitorInfo(monitor, ref info);

        // If the DPI query fails, 96 is used, which is a scale of 1.0. Only the horizontal DPI is
        // used.
        var dpi = PInvoke.GetDpiForMonitor(monitor, Windows.Win32.UI.HiDpi.MONITOR_DPI_TYPE.MDT_EFFECTIVE_DPI, out uint x, out _).Succeeded ? (int)x : 96;
        return new TaskbarInfo(edge, abd.rc, info.rcWork, dpi / 96.0);
    }
}
