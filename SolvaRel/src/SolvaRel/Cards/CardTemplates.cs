/*
 * Builds what a Windows widget card needs: a template read once per size from the assembly's
 * embedded resources, and a JSON data object holding the card's words plus two pictures of the
 * Orb. The pictures are drawn here as a radial gradient clipped to a soft-edged circle, encoded as
 * PNG by hand (scanlines, zlib, chunks with CRC-32), and carried as base64 data URIs. Each picture
 * is made only on first use and then reused for every card.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using Dalraro.Shared;

namespace SolvaRel.Cards;

/// <summary>
/// The cards' templates, and the data bound to them.
/// </summary>
internal static class CardTemplates
{
    /// <summary>
    /// The verbs a card's buttons name.
    /// </summary>
    public const string OpenVerb = "open";
    public const string BreatheVerb = "breathe";

    /// <summary>
    /// Small and Large get their own templates; every other size, Medium included, falls back to
    /// the medium one.
    /// </summary>
    public static string For(CardSize size) => size switch
    {
        CardSize.Small => s_small.Value,
        CardSize.Large => s_large.Value,
        _ => s_medium.Value,
    };

    /// <summary>
    /// Where a verb goes; <c>null</c> for one this build doesn't know.
    /// </summary>
    public static DalraroLink? LinkFor(string verb, WidgetCard? card) => verb switch
    {
        OpenVerb => card?.Link ?? new DalraroLink.Today(),
        BreatheVerb => new DalraroLink.Breathe(),
        _ => null,
    };

    /// <summary>
    /// The data bound to a card's template: what to be drawn, and the words to draw it with,
    /// in Dalraro's language.
    /// </summary>
    public static string Data(WidgetCard card)
    {
        ArgumentNullException.ThrowIfNull(card);

        using var stream = new MemoryStream();
        // The writer is disposed in its own block before the stream is read, because disposing
        // flushes its buffered bytes; reading the stream inside the block could return cut-off
        // JSON.
        using (var writer = new Utf8JsonWriter(stream))
        {
            writer.WriteStartObject();
            // The first card to be drawn pays for rendering and encoding both Orb pictures; later
            // cards get the same strings.
            writer.WriteString("orbDark", OrbArt.Dark);
            writer.WriteString("orbLight", OrbArt.Light);
            writer.WriteString("smallLine", card.SmallLine);
            writer.WriteString("name", card.Name);
            writer.WriteString("line", card.Line);
            writer.WriteStartArray("numbers");
            foreach (var number in card.Numbers)
            {
                writer.WriteStartObject();
                writer.WriteString("value", number.Value);
                writer.WriteString("label", number.Label);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
            // The fixed words come from the localization copy, not from the card, so every card
            // carries them whatever its content.
            writer.WriteString("todayTitle", Dalraro.Localization.Copy.Widgets.Today);
            writer.WriteStartArray("today");
            foreach (var row in card.Today)
            {
                writer.WriteStartObject();
                writer.WriteString("line", row.Line);
                writer.WriteString("right", row.Right);
                writer.WriteBoolean("isNow", row.IsNow);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
            // This flag lets the template choose between the today rows and the noBlocksToday line
            // without inspecting the array.
            writer.WriteBoolean("hasToday", !card.Today.IsEmpty);
            writer.WriteString("noBlocksToday", Dalraro.Localization.Copy.Widgets.NoBlocksToday);
            writer.WriteString("breatheNow", Dalraro.Localization.Copy.Widgets.BreatheNow);
            writer.WriteString("openDalraro", Dalraro.Localization.Copy.Widgets.OpenDalraro);
            writer.WriteEndObject();
        }

        return Encoding.UTF8.GetString(stream.ToArray());
    }

    private static string Load(string name)
    {
        // A missing resource throws here, inside the Lazy's factory; the Lazy caches that
        // exception and rethrows it on each later read.
        using var stream = typeof(CardTemplates).Assembly.GetManifestResourceStream($"Cards/{name}.json")
            ?? throw new InvalidOperationException($"The {name} card's template isn't built in.");
        using var reader = new StreamReader(stream, Encoding.UTF8);
        return reader.ReadToEnd();
    }

    private static readonly System.Lazy<string> s_small = new(() => Load("Small"));
    private static readonly System.Lazy<string> s_medium = new(() => Load("Medium"));
    private static readonly System.Lazy<string> s_large = new(() => Load("Large"));
}

/// <summary>
/// The day's Orb, as a picture behind a card.
/// </summary>
internal static class OrbArt
{
    /// <summary>
    /// At is a position from 0 to 1 along the gradient, the colour channels run 0–255, and A is an
    /// opacity from 0 to 1.
    /// </summary>
    internal readonly record struct Stop(double At, byte R, byte G, byte B, double A)
    {
        public (double R, double G, double B, double A) Color => (R, G, B, A);
    }

    /// <summary>
    /// Stops must run in increasing At, since At walks them in order; the last stop is fully
    /// transparent, so the gradient fades out past 0.72.
    /// </summary>
    private static readonly Stop[] DarkStops =
    [
        new(0.00, 255, 247, 234, 1),
        new(0.26, 254, 228, 191, 1),
        new(0.47, 248, 201, 149, 1),
        new(0.60, 242, 176, 122, 0.62),
        new(0.72, 242, 176, 122, 0),
    ];

    private static readonly Stop[] LightStops =
    [
        new(0.00, 255, 243, 224, 1),
        new(0.26, 249, 207, 155, 1),
        new(0.47, 240, 174, 114, 1),
        new(0.60, 232, 154, 94, 0.62),
        new(0.72, 232, 154, 94, 0),
    ];

    public const int Pixels = 120;

    private static readonly System.Lazy<string> s_dark = new(() => DataUri(Png(Pixels, dark: true)));
    private static readonly System.Lazy<string> s_light = new(() => DataUri(Png(Pixels, dark: false)));

    public static string Dark => s_dark.Value;
    public static string Light => s_light.Value;

    public static byte[] Png(int size, bool dark) =>
        Encode(size, size, Draw(size, dark ? DarkStops : LightStops));

    /// <summary>RGBA8, rows top to bottom.</summary>
    internal static byte[] Draw(int size, IReadOnlyList<Stop> stops)
    {
        // Four bytes per pixel, so 120 pixels a side gives 57,600 bytes.
        var pixels = new byte[size * size * 4];
        var center = 0.5 * size;
        // The gradient's centre sits a little above the image centre: for 120 pixels it is (60,
        // 57.6).
        var radiusY = 0.48 * size;
        var corner = System.Math.Max(center, size - center);
        var side = System.Math.Max(radiusY, size - radiusY);
        // This distance scales positions into the stops' range. For 120 pixels, corner is 60 and
        // side is 62.4, so diagonal ≈ 86.6, and even the farthest pixel centre (0.5, 119.5) only
        // reaches t ≈ 0.99.
        var diagonal = System.Math.Sqrt(corner * corner + side * side);

        for (var y = 0; y < size; y++)
        {
            for (var x = 0; x < size; x++)
            {
                // Pixels are sampled at their centres, so the picture stays symmetric.
                var px = x + 0.5;
                var py = y + 0.5;
                var distance = System.Math.Sqrt((px - center) * (px - center)
                    + (py - radiusY) * (py - radiusY));

                var (r, g, b, a) = At(stops, distance / diagonal);

                var edge = center - System.Math.Sqrt(
                    (px - center) * (px - center) + (py - center) * (py - center));
                // edge is how far the pixel centre lies inside the circle of radius size/2. Adding
                // 0.5 and clamping gives a one-pixel soft rim: a centre exactly on the circle
                // keeps half its alpha, and anything a half-pixel outside becomes transparent.
                a *= System.Math.Clamp(edge + 0.5, 0, 1);

                var i = (y * size + x) * 4;
                pixels[i] = (byte)System.Math.Round(r);
                pixels[i + 1] = (byte)System.Math.Round(g);
                pixels[i + 2] = (byte)System.Math.Round(b);
                pixels[i + 3] = (byte)System.Math.Round(a * 255);
            }
        }

        return pixels;
    }

    private static (double R, double G, double B, double A) At(IReadOnlyList<Stop> stops, double t)
    {
        // Positions at or before the first stop take its colour unchanged.
        if (t <= stops[0].At)
        {
            return stops[0].Color;
        }

        for (var i = 1; i < stops.Count; i++)
        {
            // The first stop at or beyond t brackets it together with the stop before it.
            if (t > stops[i].At)
            {
                continue;
            }

            var from = stops[i - 1];
            var to = stops[i];
            // For example, t = 0.66 between 0.60 and 0.72 gives f = 0.5 and a = 0.31.
            var f = (t - from.At) / (to.At - from.At);
            var a = from.A + (to.A - from.A) * f;

            // Premultiplied before interpolating: straight alpha would pass a black through
            // the middle.
            double Mix(double start, double end) =>
                (start * from.A + (end * to.A - start * from.A) * f) / a;

            // Mix divides by a to get back to straight colour, so a zero alpha would divide by
            // zero; that case returns the later stop's colour, fully transparent.
            return a <= 0
                ? (to.R, to.G, to.B, 0)
                : (Mix(from.R, to.R), Mix(from.G, to.G), Mix(from.B, to.B), a);
        }

        // Only t beyond the last stop reaches here.
        return stops[^1].Color;
    }

    private static string DataUri(byte[] png) => "data:image/png;base64," +
        System.Convert.ToBase64String(png);

    /// <summary>
    /// A PNG, by hand: the format is nothing but a signature and a list of chunks, and
    /// writing one needs only <c>System.IO.Compression</c>.
    /// </summary>
    internal static byte[] Encode(int width, int height, byte[] rgba)
    {
        using var pixels = new MemoryStream();

        // Each scanline is prefixed with its filter type (0: none) before deflating.
        using (var deflate = new ZLibStream(pixels, CompressionLevel.SmallestSize, leaveOpen: true))
        {
            // Each row is width × 4 bytes of the RGBA buffer, and it is preceded by a zero filter
            // byte.
            for (var y = 0; y < height; y++)
            {
                deflate.WriteByte(0);
                deflate.Write(rgba, y * width * 4, width * 4);
            }
        }

        // The last three bytes stay zero, which in PNG means deflate compression, adaptive
        // filtering and no interlacing.
        var header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
        header[8] = 8;              // bit depth
        header[9] = 6;              // color type: RGBA

        using var png = new MemoryStream();
        // The fixed eight-byte PNG signature.
        png.Write([0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A]);
        Chunk(png, "IHDR", header);
        // The ZLibStream was disposed above, which writes its final block; leaveOpen kept this
        // stream readable for that.
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", []);
        return png.ToArray();
    }

    private static void Chunk(Stream png, string type, byte[] data)
    {
        // This buffer first holds the big-endian data length and is then reused for the CRC.
        Span<byte> length = stackalloc byte[4];
        BinaryPrimitives.WriteInt32BigEndian(length, data.Length);
        png.Write(length);

        // The CRC covers the type and the data, not the length.
        var body = new byte[4 + data.Length];
        for (var i = 0; i < 4; i++)
        {
            // Chunk types are four ASCII letters, so each char fits in one byte.
            body[i] = (byte)type[i];
        }
        data.CopyTo(body, 4);
        png.Write(body);

        BinaryPrimitives.WriteUInt32BigEndian(length, Crc32(body));
        png.Write(length);
    }

    /// <summary>
    /// This is the lookup table for the reflected CRC-32 polynomial 0xEDB88320, the CRC that PNG
    /// chunks use.
    /// </summary>
    private static readonly uint[] CrcTable = Enumerable.Range(0, 256)
        .Select(n =>
        {
            var c = (uint)n;
            for (var k = 0; k < 8; k++)
            {
                c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            }
            return c;
        })
        .ToArray();

    internal static uint Crc32(System.ReadOnlySpan<byte> bytes)
    {
        // The register starts at all ones and is inverted at the end, as standard CRC-32 requires.
        var crc = 0xFFFFFFFFu;
        foreach (var b in bytes)
        {
            // Each input byte indexes the table with the low byte of the register, which consumes
            // eight bits per step.
            crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
        }
        return crc ^ 0xFFFFFFFFu;
    }
}

/// <summary>
/// A line with its figure on the right.
/// </summary>
internal sealed record CardRow(
    string Line,
    string Right,
    // the block being followed
    bool IsNow
);

/// <summary>
/// One of a big card's words that are worth seeing from the other side of the desk.
/// </summary>
internal sealed record CardNumber(
    string Value,   // pre-formatted
    string Label
);
