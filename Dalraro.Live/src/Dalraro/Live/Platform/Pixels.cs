namespace Dalraro.Live.Platform;

/// <summary>A picture as BGRA bytes, rows top to bottom, and whether its colour is premultiplied by alpha.</summary>
internal sealed record Pixels(byte[] Bgra, int Width, int Height, bool Premultiplied);
