using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using Dalraro.Shared;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Threading;

namespace TorviRen.Platform;

/// <summary>
/// Accepts one client at a time. A caller that holds up a connection delays the next ones by that
/// much, so connections are served inline rather than given a thread each.
/// </summary>
internal sealed class GuardPipeServer
{
    private readonly string _pipeName;
    private readonly Func<GuardRequest, GuardPeer, GuardResponse> _handle;
    private readonly IGuardLog _log;

    public GuardPipeServer(string pipeName, Func<GuardRequest, GuardPeer, GuardResponse> handle, IGuardLog log)
    {
        _pipeName = pipeName;
        _handle = handle;
        _log = log;
    }

    /// <summary>
    /// Returns on cancellation, or when a pipe instance can't be created. After that return nothing
    /// accepts connections again until the service restarts.
    /// </summary>
    public async Task ServeAsync(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            NamedPipeServerStream server;
            try
            {
                // A new instance is made for each client, because an instance is disposed once its
                // single exchange ends.
                server = Create();
            }
            catch (IOException failure)
            {
                // Most likely something else holds this name.
                _log.Write($"couldn't open the pipe ({failure.Message})");
                return;
            }

            try
            {
                await server.WaitForConnectionAsync(token).ConfigureAwait(false);
                await ServeOneAsync(server, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Disposing here and again in finally is harmless, because a second Dispose does
                // nothing.
                server.Dispose();
                return;
            }
            catch (IOException)
            {
                // The person went away before asking. Nothing to record.
            }
            finally
            {
                server.Dispose();
            }
        }
    }

    private async Task ServeOneAsync(NamedPipeServerStream server, CancellationToken token)
    {
        // The client is identified only after it has sent a readable request, so silent or
        // malformed callers cost no process lookups.
        GuardRequest? request = await GuardProtocol.ReadRequestAsync(server, token).ConfigureAwait(false);
        if (request is null)
            return; // Said nothing, or said something we don't have a shape for.

        var peer = new GuardPeer(ClientImagePath(server));

        GuardResponse response;
        try
        {
            // Only I/O and invalid-state failures are turned into a "not holding" answer. Any
            // other exception ends ServeAsync, and with it the pipe.
            response = _handle(request, peer);
        }
        catch (Exception failure) when (failure is IOException or InvalidOperationException)
        {
            _log.Write($"a {GuardProtocol.Describe(request)} message failed ({failure.Message})");
            // A failed handler still answers, so the client isn't left waiting on a reply that
            // never comes.
            response = GuardResponse.NotHolding;
        }

        await GuardProtocol.WriteResponseAsync(server, response, token).ConfigureAwait(false);
    }

    /// <summary>
    /// SYSTEM, the local administrators, and the interactive user; nobody else. The interactive
    /// user may connect but not create instances, so only the service can serve this name.
    /// </summary>
    private NamedPipeServerStream Create()
    {
        var security = new PipeSecurity();
        security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
        security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));

        // WriteData comes without ChangePermissions or TakeOwnership, so an interactive client
        // can't rewrite this ACL.
        security.AddAccessRule(new PipeAccessRule(
            new SecurityIdentifier(WellKnownSidType.InteractiveSid, null),
            PipeAccessRights.ReadData | PipeAccessRights.WriteData
                | PipeAccessRights.ReadExtendedAttributes
                | PipeAccessRights.WriteExtendedAttributes | PipeAccessRights.ReadAttributes
                | PipeAccessRights.WriteAttributes | PipeAccessRights.ReadPermissions,
            AccessControlType.Allow));

        // MaxAllowedServerInstances places no limit on the instances the service opens.
        // Zero buffer sizes leave buffering to the system.
        return NamedPipeServerStreamAcl.Create(
            _pipeName,
            PipeDirection.InOut,
            NamedPipeServerStream.MaxAllowedServerInstances,
            PipeTransmissionMode.Byte,
            PipeOptions.Asynchronous,
            inBufferSize: 0,
            outBufferSize: 0,
            security);
    }

    /// <summary>
    /// Null when the pid, the process handle or the image name can't be had, for example when the
    /// client has already exited. GuardPeer then carries no path.
    /// </summary>
    private static string? ClientImagePath(NamedPipeServerStream server)
    {
        if (!PInvoke.GetNamedPipeClientProcessId(server.SafePipeHandle, out uint pid))
            return null;

        using var process = PInvoke.OpenProcess_SafeHandle(PROCESS_ACCESS_RIGHTS.PROCESS_QUERY_LIMITED_INFORMATION, bInheritHandle: false, pid);
        if (process.IsInvalid)
            return null;

        // 1024 characters covers long paths short of the extended limit. A longer path makes the
        // query fail, and the result is null.
        Span<char> buffer = stackalloc char[1024];
        uint length = (uint)buffer.Length;
        if (!PInvoke.QueryFullProcessImageName(process, PROCESS_NAME_FORMAT.PROCESS_NAME_WIN32, buffer, ref length))
            return null;

        // On success, length is updated to the number of characters written, without the
        // terminator.
        return new string(buffer[..(int)length]);
    }
}
