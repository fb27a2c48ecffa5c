/*
 * Captures a window's client area and saves it as a PNG, and declares a record pairing a sample
 * name and size with a function that builds its element. Grab draws the whole window with
 * PrintWindow into an off-screen bitmap and reads it as top-down 32-bit pixels. It then cuts out
 * the client rectangle and makes every pixel opaque. SavePngAsync encodes those pixels, optionally
 * resized, and writes the bytes to disk.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Dalraro.App.FirstRun;
using Dalraro.Localization;
using Dalraro.Live;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.Graphics;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.Storage.Xps;
using WinRT.Interop;
using Buffer = System.Buffer;

namespace Dalraro.App.Gallery;

internal sealed record GallerySample(string Name, int Width, int Height,
    Func<FrameworkElement> Build, string? Board = null);

/// <summary>
/// 用 PrintWindow 抓窗口客户区，存成 PNG。
/// </summary>
internal static class WindowCapture
{
    /// <summary>
    /// The output size is the captured size times scale divided by displayScale.
    /// </summary>
    public static async Task SavePngAsync(nint hwnd, string path, double displayScale = 1, double scale = 1)
    {
        var (pixels, width, height) = Grab(new HWND(hwnd));
        // GetFullPath lets a bare file name resolve to the current directory before its folder is
        // created.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);

        using var stream = new InMemoryRandomAccessStream();
        var builder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, stream);
        builder.SetPixelData(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Ignore,
            (uint)width, (uint)height, 96, 96, pixels);
        // Resizing happens only when the two scales differ by more than 0.01; a 1500x900 capture
        // with displayScale 1.5 and scale 1 becomes 1000x600.
        if (Math.Abs(displayScale - scale) > 0.01)
        {
            builder.BitmapTransform.ScaledWidth = (uint)Math.Round(width * scale / displayScale);
            builder.BitmapTransform.ScaledHeight = (uint)Math.Round(height * scale / displayScale);
            builder.BitmapTransform.InterpolationMode = BitmapInterpolationMode.Fant;
        }
        await builder.FlushAsync();

        // The encoded PNG sits in the memory stream, which is rewound to the start and read out
        // whole before writing.
        var bytes = new byte[stream.Size];
        stream.Seek(0);
        using var reader = new DataReader(stream);
        await reader.LoadAsync((uint)stream.Size);
        reader.ReadBytes(bytes);
        await File.WriteAllBytesAsync(path, bytes);
    }

    /// <summary>
    /// Returns four bytes per pixel, rows packed with no padding, sized to the client rectangle.
    /// </summary>
    public static unsafe (byte[] Pixels, int Width, int Height) Grab(HWND h)
    {
        PInvoke.GetClientRect(h, out RECT client);
        PInvoke.GetWindowRect(h, out RECT window);
        var origin = new System.Drawing.Point(0, 0);
        PInvoke.ClientToScreen(h, ref origin);

        // The client rect starts at 0,0, so right and bottom are its size; window left 100 and
        // client origin x 108 give offsetX 8.
        int clientWidth = client.right;
        int clientHeight = client.bottom;
        int windowWidth = window.right - window.left;
        int windowHeight = window.bottom - window.top;
        int offsetX = origin.X - window.left;
        int offsetY = origin.Y - window.top;

        HDC screen = PInvoke.GetDC(HWND.Null);
        HDC memory = PInvoke.CreateCompatibleDC(screen);
        // The bitmap covers the whole window because PrintWindow draws the window frame too.
        HBITMAP bitmap = PInvoke.CreateCompatibleBitmap(screen, windowWidth, windowHeight);
        HGDIOBJ previous = PInvoke.SelectObject(memory, (HGDIOBJ)bitmap);
        PInvoke.PrintWindow(h, memory, PRINT_WINDOW_FLAGS.PW_RENDERFULLCONTENT);

        var info = default(BITMAPINFO);
        info.bmiHeader.biSize = (uint)sizeof(BITMAPINFOHEADER);
        info.bmiHeader.biWidth = windowWidth;
        // A negative height asks for top-down rows, so array row 0 is the window's top, as the
        // crop loop assumes.
        info.bmiHeader.biHeight = -windowHeight;
        info.bmiHeader.biPlanes = 1;
        info.bmiHeader.biBitCount = 32;

        var full = new byte[windowWidth * windowHeight * 4];
        fixed (byte* bits = full)
        {
            PInvoke.GetDIBits(memory, bitmap, 0, (uint)windowHeight, bits, &info, DIB_USAGE.DIB_RGB_COLORS);
        }

        // The earlier object is selected back before the bitmap is deleted, then both device
        // contexts are freed.
        PInvoke.SelectObject(memory, previous);
        PInvoke.DeleteObject((HGDIOBJ)bitmap);
        PInvoke.DeleteDC(memory);
        PInvoke.ReleaseDC(HWND.Null, screen);

        // 从整窗图里裁出客户区
        var cropped = new byte[clientWidth * clientHeight * 4];
        for (int row = 0; row < clientHeight; row++)
        {
            // Each client row is copied from its position shifted by the frame offsets.
            Buffer.BlockCopy(full, ((row + offsetY) * windowWidth + offsetX) * 4,
                cropped, row * clientWidth * 4, clientWidth * 4);
        }
        // Every fourth byte is alpha; setting each to 255 makes the returned image opaque.
        for (int alpha = 3; alpha < cropped.Length; alpha += 4)
        {
            cropped[alpha] = 255;
        }
        return (cropped, clientWidth, clientHeight);
    }
}
