/*
 * Gets the shell's icon for a file and copies it out as top-down BGRA bytes. Icon asks an image
 * factory for the picture, and Read copies that bitmap's pixels into a Pixels record; any failure
 * gives null.
 */
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.Shell;

namespace Dalraro.Live.Platform;

/// <summary>An executable's icon as the shell draws it, at a size.</summary>
internal static class ShellIcons
{
    /// <summary>The icon of the file at <paramref name="path"/>, <paramref name="size"/> pixels square, or null.</summary>
    public static unsafe Pixels? Icon(string path, int size)
    {
        if (PInvoke.SHCreateItemFromParsingName<IShellItemImageFactory>(path, null, out var factory).Failed) return null;
        try
        {
            // The shell may return a larger bitmap than asked, so Width and Height can exceed
            // size. A failure here arrives as the COMException caught below.
            factory->GetImage(new SIZE { cx = size, cy = size }, SIIGBF.SIIGBF_ICONONLY | SIIGBF.SIIGBF_BIGGERSIZEOK, out var bitmap);
            using (bitmap) return Read(bitmap);
        }
        catch (COMException)
        {
            return null;
        }
        finally { factory->Release(); }
    }

    /// <summary>The bitmap's pixels, top row first; the shell's 32-bit icons carry premultiplied alpha.</summary>
    private static unsafe Pixels? Read(SafeHandle bitmap)
    {
        Span<byte> header = stackalloc byte[sizeof(BITMAP)];
        if (PInvoke.GetObject(bitmap, header) == 0) return null;
        var description = MemoryMarshal.Read<BITMAP>(header);
        // A bottom-up bitmap reports a positive height and a top-down one a negative height, so
        // the absolute value is the row count.
        var (width, height) = (description.bmWidth, Math.Abs(description.bmHeight));
        var info = new BITMAPINFO
        {
            bmiHeader = new BITMAPINFOHEADER
            {
                biSize = (uint)sizeof(BITMAPINFOHEADER),
                biWidth = width,
                biHeight = -height,
                biPlanes = 1,
                biBitCount = 32,
            },
        };
        // At 32 bits, each pixel takes four bytes, so a 32 by 32 icon needs 4096 bytes.
        var bgra = new byte[width * height * 4];
        var screen = PInvoke.GetDC(HWND.Null);
        try
        {
            fixed (byte* bits = bgra)
                if (PInvoke.GetDIBits(screen, bitmap, 0, (uint)height, bits, &info, DIB_USAGE.DIB_RGB_COLORS) == 0) return null;
        }
        finally { PInvoke.ReleaseDC(HWND.Null, screen); }
        return new Pixels(bgra, width, height, Premultiplied: true);
    }
}
