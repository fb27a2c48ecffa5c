using System;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
namespace Dalraro.Shared;
/// <summary>
/// What the guard service is asked to do, decoupled from the wire format so the
/// admin app and the service can agree on the contract without sharing pipe code.
/// </summary>
public sealed record GuardRequest
{
    /// <summary>What the guard is asked to do.</summary>
    public required GuardCommand Command { get; init; }
    /// <summary>
    /// Full path of the executable the command concerns, when it concerns one.
    /// </summary>
    public string? AppPath { get; init; }
    /// <summary>
    /// When the request expires, absolute on the machine clock, if it carries a bound.
    /// </summary>
    public DateTimeOffset? Until { get; init; }
    /// <summary>
    /// When the guarded session started, absent until known.
    /// </summary>
    public DateTimeOffset? Started { get; init; }
}
public sealed record GuardResponse
{
    public required bool Holding { get; init; }
    /// <summary>
    /// The bound the guard reports, if any.
    /// </summary>
    public DateTimeOffset? Until { get; init; }
    /// <summary>
    /// A shared instance; its init-only members cannot be changed after creation.
    /// </summary>
    public static GuardResponse NotHolding { get; } = new() { Holding = false };
}
/// <summary>
/// Newline-delimited JSON over a stream such as a named pipe: one request line, one
/// response line.
/// </summary>
public static class GuardProtocol
{
    /// <summary>Bounds a runaway peer.</summary>
    public const int MaxLineBytes = 8192;
    /// <summary>
    /// Debug and regular builds get distinct service and pipe names, so the two never share a name.
    /// </summary>
    public static string ServiceName(bool debug) =>
        debug ? "TorviRenDebug" : "TorviRen";
    public static string PipeName(bool debug) =>
        debug ? "TorviRen.Debug" : "TorviRen";
    public static async Task WriteRequestAsync(Stream stream, GuardRequest request,
        CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(stream);
        // Compact System.Text.Json output escapes line breaks inside strings, so each message fits
        // on one line.
        await WriteLineAsync(stream,
            JsonSerializer.SerializeToUtf8Bytes(request, SharedJsonContext.Default.GuardRequest),
            token).ConfigureAwait(false);
    }
    public static async Task WriteResponseAsync(Stream stream, GuardResponse response,
        CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(stream);
        await WriteLineAsync(stream,
            JsonSerializer.SerializeToUtf8Bytes(response, SharedJsonContext.Default.GuardResponse),
            token).ConfigureAwait(false);
    }
    /// <summary>
    /// Null when the peer closes without sending a line: a reachable state, so a
    /// server must hang up gracefully rather than die on it. A line over
    /// <see cref="MaxLineBytes"/> or one that is not valid JSON is treated the same way.
    /// </summary>
    public static async Task<GuardRequest?> ReadRequestAsync(Stream stream,
        CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(stream);
        var line = await ReadLineAsync(stream, token).ConfigureAwait(false);
        if (line is null)
            return null;
        try
        {
            // A literal null line returns null, and an empty line throws JsonException; both reach
            // callers as null.
            return JsonSerializer.Deserialize(line, SharedJsonContext.Default.GuardRequest);
        }
        catch (JsonException)
        {
            // Malformed input is reported like a closed peer, so callers handle both with the same
            // null check.
            return null;
        }
    }
    /// <summary>
    /// Null when the peer closes without sending a line: a service that stopped
    /// mid-conversation is a reachable state, not a bug at this layer.
    /// </summary>
    public static async Task<GuardResponse?> ReadResponseAsync(Stream stream,
        CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(stream);
        var line = await ReadLineAsync(stream, token).ConfigureAwait(false);
        if (line is null)
            return null;
        try
        {
            return JsonSerializer.Deserialize(line, SharedJsonContext.Default.GuardResponse);
        }
        catch (JsonException)
        {
            return null;
        }
    }
    private static readonly byte[] Newline = [0x0A];
    private static async Task WriteLineAsync(Stream stream, byte[] json, CancellationToken token)
    {
        await stream.WriteAsync(json, token).ConfigureAwait(false);
        await stream.WriteAsync(Newline, token).ConfigureAwait(false);
        // Flush after the newline so the peer's line read can finish instead of the bytes waiting
        // in a buffer.
        await stream.FlushAsync(token).ConfigureAwait(false);
    }
    /// <summary>
    /// Byte-at-a-time on purpose: the pipe is not seekable, so buffering would need
    /// a leftover-bytes handoff between calls. An empty line is a line; only EOF
    /// with nothing read is not.
    /// </summary>
    private static async Task<byte[]?> ReadLineAsync(Stream stream, CancellationToken token)
    {
        // Starts at 256 and doubles up to 8192; the length check below stops any growth past that.
        var buffer = new byte[256];
        var length = 0;
        var one = new byte[1];
        while (true)
        {
            var read = await stream.ReadAsync(one, token).ConfigureAwait(false);
            // EOF after some bytes still yields them as the final line, even without a newline.
            if (read == 0)
                return length == 0 ? null : TrimEnd(buffer, length);
            if (one[0] == 0x0A)
                return TrimEnd(buffer, length);
            // Checked before storing, so up to 8192 bytes are accepted; an 8193rd byte that is not
            // a newline drops the whole line.
            if (length >= MaxLineBytes)
                return null;
            if (length == buffer.Length)
                Array.Resize(ref buffer, buffer.Length * 2);
            buffer[length++] = one[0];
        }
    }
    private static byte[] TrimEnd(byte[] buffer, int length)
    {
        // One trailing CR is removed so CRLF-terminated lines parse the same as LF ones.
        if (length > 0 && buffer[length - 1] == 0x0D)
            length--;
        var line = new byte[length];
        Array.Copy(buffer, line, length);
        return line;
    }
    public static string Describe(GuardRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);
        return request.Command.ToString();
    }
}
