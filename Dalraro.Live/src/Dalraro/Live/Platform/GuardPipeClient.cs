using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Dalraro.AppCore;
using Dalraro.Shared;

namespace Dalraro.Live.Platform;

/// <summary>Talks to the guard over its named pipe; the pipe is present only while the guard's user is signed in.</summary>
internal sealed class GuardPipeClient
{
    /// <summary>
    /// A short connect bound, so an absent guard costs under a second rather than the whole message
    /// timeout.
    /// </summary>
    private static readonly TimeSpan ConnectTimeout = TimeSpan.FromMilliseconds(800);
    private static readonly TimeSpan MessageTimeout = TimeSpan.FromSeconds(2);

    private readonly string _pipeName;

    public GuardPipeClient(string pipeName) => _pipeName = pipeName;

    public Task<GuardReply> Begin(string appPath, System.DateTimeOffset until, System.DateTimeOffset started) =>
        Send(new GuardRequest
        {
            Command = GuardCommand.Begin,
            AppPath = appPath,
            Until = until,
            Started = started,
        });

    public Task<GuardReply> Heartbeat() => Send(new GuardRequest { Command = GuardCommand.Heartbeat });
    public Task<GuardReply> End() => Send(new GuardRequest { Command = GuardCommand.End });
    /// <summary>
    /// Fire and forget: the reply is not awaited, and Send returns Silent instead of throwing on
    /// the listed failures.
    /// </summary>
    public void SessionEnding() => Send(new GuardRequest { Command = GuardCommand.SessionEnding });

    private async Task<GuardReply> Send(GuardRequest request)
    {
        // One budget covers connecting, writing and reading together.
        using var cancel = new CancellationTokenSource(MessageTimeout);
        try
        {
            await using var pipe = new NamedPipeClientStream(
                ".",
                _pipeName,
                PipeDirection.InOut,
                PipeOptions.Asynchronous);

            await pipe.ConnectAsync(ConnectTimeout, cancel.Token).ConfigureAwait(false);
            await GuardProtocol.WriteRequestAsync(pipe, request, cancel.Token).ConfigureAwait(false);

            GuardResponse? response = await GuardProtocol.ReadResponseAsync(pipe, cancel.Token).ConfigureAwait(false);
            // A missing or unreadable response is neither Holding nor NotHolding.
            if (response is null)
                return GuardReply.Silent;
            return response.Holding ? GuardReply.Holding : GuardReply.NotHolding;
        }
        catch (Exception ex) when (
            ex is TimeoutException
            or OperationCanceledException
            or IOException
            or UnauthorizedAccessException)
        {
            // The pipe is per-user and may not have been created yet. Do not stall the
            // tick, and do not claim the guard is down.
            return GuardReply.Silent;
        }
    }
}
