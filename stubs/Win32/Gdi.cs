// Stand-in for part of the CsWin32 source generator's output (Windows.Win32.Graphics.Gdi): device
// contexts, bitmaps and monitors.
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Gdi;

/// <summary>
/// In this stub, HDC and HMONITOR have no constructor or conversion from nint, so only default or
/// marshalled values exist. The generated handle structs convert from nint.
/// </summary>
internal readonly struct HDC
{
    internal readonly nint Value;
}

internal readonly struct HGDIOBJ
{
    internal HGDIOBJ(nint value) => Value = value;
    internal readonly nint Value;
    public static explicit operator HGDIOBJ(nint value) => new(value);
}

internal readonly struct HBITMAP
{
    internal HBITMAP(nint value) => Value = value;
    internal readonly nint Value;
    public static implicit operator HGDIOBJ(HBITMAP value) => new(value.Value);
    public static explicit operator HBITMAP(nint value) => new(value);
}

internal readonly struct HMONITOR
{
    internal readonly nint Value;
}

internal enum DIB_USAGE : uint
{
    DIB_RGB_COLORS = 0,
}

internal struct BITMAPINFOHEADER
{
    internal uint biSize;
    internal int biWidth;
    internal int biHeight;
    internal ushort biPlanes;
    internal ushort biBitCount;
    internal uint biCompression;
    internal uint biSizeImage;
    internal int biXPelsPerMeter;
    internal int biYPelsPerMeter;
    internal uint biClrUsed;
    internal uint biClrImportant;
}

internal struct RGBQUAD
{
    internal byte rgbBlue;
    internal byte rgbGreen;
    internal byte rgbRed;
    internal byte rgbReserved;
}

internal struct BITMAPINFO
{
    internal BITMAPINFOHEADER bmiHeader;
    internal VariableLengthInlineArray<RGBQUAD> bmiColors;
}

internal struct BITMAP
{
    internal int bmType;
    internal int bmWidth;
    internal int bmHeight;
    internal int bmWidthBytes;
    internal ushort bmPlanes;
    internal ushort bmBitsPixel;
    internal unsafe void* bmBits;
}

internal struct MONITORINFO
{
    internal uint cbSize;
    internal RECT rcMonitor;
    internal RECT rcWork;
    internal uint dwFlags;
}
