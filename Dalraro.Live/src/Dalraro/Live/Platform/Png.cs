using System;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;

namespace Dalraro.Live.Platform;

/// <summary>Renders a picked image into a fixed square PNG. Dimensions are always enforced.</summary>
internal static class Png
{
    public static async Task<byte[]> Square(IRandomAccessStream source, int size)
    {
        var decoder = await BitmapDecoder.CreateAsync(source).AsTask().ConfigureAwait(false);
        // For example, 400×200 into 64 gives 64×32, later padded to 64×64.
        var (width, height) = Fit((int)decoder.PixelWidth, (int)decoder.PixelHeight, size);

        // The largest fit inside the tile; Pad then centres it on a transparent square.
        var transform = new BitmapTransform
        {
            ScaledWidth = (uint)width,
            ScaledHeight = (uint)height,
            InterpolationMode = BitmapInterpolationMode.Fant,
        };

        var pixels = await decoder.GetPixelDataAsync(
            BitmapPixelFormat.Bgra8,
            BitmapAlphaMode.Premultiplied,
            transform,
            ExifOrientationMode.RespectExifOrientation,
            ColorManagementMode.ColorManageToSRgb).AsTask().ConfigureAwait(false);

        // The decoder output is premultiplied, so the Pixels record says so and the encoder is
        // told the same alpha mode.
        // The scale applies before the EXIF rotation, so a quarter turn swaps the output sides.
        bool turned = decoder.OrientedPixelWidth != decoder.PixelWidth;
        return await Encode(Pad(new Pixels(pixels.DetachPixelData(), turned ? height : width, turned ? width : height, true), size)).ConfigureAwait(false);
    }

    public static async Task<byte[]> Square(Pixels pixels, int size)
    {
        byte[] png = await Encode(pixels).ConfigureAwait(false);
        // Already tile-sized, so the first encode is the result; otherwise the PNG is a way to
        // reuse the stream-based path.
        if (pixels.Width == size && pixels.Height == size) return png;

        // Not yet the tile's size: decode it again so it is fitted and padded.
        using var memory = new InMemoryRandomAccessStream();
        using (var writer = new DataWriter(memory))
        {
            writer.WriteBytes(png);
            await writer.StoreAsync().AsTask().ConfigureAwait(false);
            // Detached so disposing the writer does not close the stream before it is decoded.
            writer.DetachStream();
        }
        memory.Seek(0);
        return await Square(memory, size).ConfigureAwait(false);
    }

    /// <summary>The largest fit inside the tile, in whole pixels, clamped so that rounding can never make a side zero or larger than the tile.</summary>
    internal static (int Width, int Height) Fit(int width, int height, int size)
    {
        // A size of zero or less stays at zero or less here, since Clamp's lower bound is then
        // above its upper bound and the call throws.
        if (width <= 0 || height <= 0) return (size, size); // the decoder refused the file; nothing to scale
        double scale = Math.Min((double)size / width, (double)size / height);
        // Clamped because a very thin image would round its short side to 0, for example 1000×1
        // into 64 gives 64×0.064.
        return (Math.Clamp((int)Math.Round(width * scale), 1, size),
                Math.Clamp((int)Math.Round(height * scale), 1, size));
    }

    /// <summary>Centres the fit on a transparent square of the tile, for a cover whose own proportions are not 1:1.</summary>
    internal static Pixels Pad(Pixels pixels, int size)
    {
        if (pixels.Width == size && pixels.Height == size) return pixels;
        var square = new byte[size * size * 4];
        // Odd leftovers go right and bottom, so 64 with a 63-wide image gives left 0.
        int left = (size - pixels.Width) / 2;
        int top = (size - pixels.Height) / 2;
        // Rows are copied one by one because the source stride, width × 4, differs from the
        // square's stride, size × 4.
        for (int row = 0; row < pixels.Height; row++)
            Array.Copy(pixels.Bgra, row * pixels.Width * 4,
                       square, ((top + row) * size + left) * 4, pixels.Width * 4);
        return new Pixels(square, size, size, pixels.Premultiplied);
    }

    private static async Task<byte[]> Encode(Pixels pixels)
    {
        using var memory = new InMemoryRandomAccessStream();
        var encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, memory).AsTask().ConfigureAwait(false);
        encoder.SetPixelData(
            BitmapPixelFormat.Bgra8,
            pixels.Premultiplied ? BitmapAlphaMode.Premultiplied : BitmapAlphaMode.Straight,
            (uint)pixels.Width,
            (uint)pixels.Height,
            96,
            96,
            pixels.Bgra);
        await encoder.FlushAsync().AsTask().ConfigureAwait(false);

        // The stream is read back from position 0 because the encoder leaves it at its end.
        var bytes = new byte[memory.Size];
        using var reader = new DataReader(memory.GetInputStreamAt(0));
        await reader.LoadAsync((uint)memory.Size).AsTask().ConfigureAwait(false);
        reader.ReadBytes(bytes);
        return bytes;
    }
}
