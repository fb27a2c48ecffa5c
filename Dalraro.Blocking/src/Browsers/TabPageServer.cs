using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Dalraro.Blocking.Platform;

namespace Dalraro.Blocking.Browsers;

public sealed class TabPageServer : IDisposable
{
    /// <summary>
    /// ASCII bytes of Token, kept so each request's token can be compared with FixedTimeEquals
    /// without encoding it again.
    /// </summary>
    private readonly byte[] _token;
    private TcpListener? _listener;
    private CancellationTokenSource? _stop;
    internal const string SeenPath = "/seen";
    /// <summary>
    /// Only the key matters, since Live always stores true; Page gets the beacon script only for
    /// Guids found here.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, bool> _live = new();
    public const string PagePath = "/breathe-first";

    private static readonly Reply NotFound = new(404, "text/plain; charset=utf-8", "Not found"u8.ToArray());
    /// <summary>
    /// Volatile so a Look set from another thread is seen by connection handlers.
    /// </summary>
    private volatile TabPageLook _look = new("Breathe first · Dalraro", "#17152A", true, "en");

    public TabPageServer(string? token = null)
    {
        // A missing token becomes 16 random bytes written as 32 lowercase hex characters.
        Token = token ?? Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        _token = Encoding.ASCII.GetBytes(Token);
    }

    internal TabPageServer(string token, int port) : this(token) => Port = port;

    public string Token { get; }
    public int Port { get; private set; }
    public bool IsRunning => _listener is not null;
    public TabPageLook Look { get => _look; set => _look = value ?? throw new ArgumentNullException(nameof(value)); }

    public event Action<Guid>? Served;
    public event Action<Guid, int>? Seen;

    public void Start()
    {
        // A second Start while running does nothing, so the port in addresses already handed out
        // stays the same.
        if (_listener is not null) return;
        var listener = new TcpListener(IPAddress.Loopback, Port);
        listener.Start();
        // With Port zero the system picks a free port, and the Host check, PageFor and TryReadPage
        // all use the port read back here.
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        _listener = listener;
        _stop = new CancellationTokenSource();
        var stop = _stop.Token;
        _ = Task.Run(() => AcceptAsync(listener, stop), stop);
    }

    public void Stop()
    {
        // Port is left unchanged, so a later Start binds the same port again.
        _stop?.Cancel();
        _listener?.Stop();
        _listener = null;
        _stop?.Dispose();
        _stop = null;
    }

    public void Dispose() => Stop();

    public string PageFor(Guid reach) => string.Create(CultureInfo.InvariantCulture, $"http://127.0.0.1:{Port}{PagePath}?t={Token}&r={reach:N}");

    public void Live(Guid reach) => _live[reach] = true;
    public void Forget(Guid reach) => _live.TryRemove(reach, out _);

    public bool TryReadPage(string address, out Guid reach)
    {
        reach = Guid.Empty;
        if (string.IsNullOrEmpty(address) || Port == 0) return false;
        var a = address.Trim();
        // Only the scheme is matched case-insensitively; host, port and path must match exactly,
        // so a localhost address is rejected.
        if (a.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) a = a[7..];
        var host = string.Create(CultureInfo.InvariantCulture, $"127.0.0.1:{Port}{PagePath}?");
        if (!a.StartsWith(host, StringComparison.Ordinal)) return false;
        var q = Query(a[host.Length..]);
        // If the token fails, the parse is skipped and reach stays Guid.Empty.
        return TokenMatches(q.GetValueOrDefault("t")) && Guid.TryParseExact(q.GetValueOrDefault("r"), "N", out reach);
    }

    internal Reply Answer(string head)
    {
        var lines = head.Split("\r\n");
        var request = lines[0].Split(' ');
        if (request.Length != 3 || request[0] != "GET" || !request[2].StartsWith("HTTP/1.", StringComparison.Ordinal))
            return NotFound;
        var host = lines.Skip(1).Select(line => line.Split(':', 2)).FirstOrDefault(parts => parts.Length == 2 && parts[0].Trim().Equals("Host", StringComparison.OrdinalIgnoreCase));
        if (host is null || host[1].Trim() != string.Create(CultureInfo.InvariantCulture, $"127.0.0.1:{Port}")) return NotFound;
        var target = request[1];
        var cut = target.IndexOf('?', StringComparison.Ordinal);
        var path = cut < 0 ? target : target[..cut];
        var query = cut < 0 ? new Dictionary<string, string>() : Query(target[(cut + 1)..]);
        // Both paths need a matching t and an r in N format before the path is looked at.
        if (!TokenMatches(query.GetValueOrDefault("t")) || !Guid.TryParseExact(query.GetValueOrDefault("r"), "N", out var reach))
            return NotFound;
        switch (path)
        {
            case PagePath:
                Served?.Invoke(reach);
                return new Reply(200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(Page(reach, _live.ContainsKey(reach))));
            // h must be plain digits with no sign or spaces, between 1 and 10000; anything else
            // falls through to 404.
            case SeenPath when int.TryParse(query.GetValueOrDefault("h"), NumberStyles.None, CultureInfo.InvariantCulture, out var depth) && depth is >= 1 and <= 10000:
                Seen?.Invoke(reach, depth);
                return new Reply(204, null, []);
            default:
                return NotFound;
        }
    }

    private string Page(Guid reach, bool live)
    {
        // Read once so the title, colours and language all come from one Look even if it is
        // replaced meanwhile.
        var look = _look;
        var beacon = live
            ? string.Create(CultureInfo.InvariantCulture, $"new Image().src='{SeenPath}?t={Token}&r={reach:N}&h='+history.length;")
            : "if(history.length>1){history.back();}";
        return $"<!doctype html><html lang=\"{Html(look.Language)}\"><head><meta charset=\"utf-8\">"
            + $"<meta name=\"color-scheme\" content=\"{(look.Dark ? "dark" : "light")}\">"
            + $"<title>{Html(look.Title)}</title>"
            + $"<style>html,body{{margin:0;height:100%;background:{Html(look.Background)}}}</style>"
            + $"</head><body><script>{beacon}</script></body></html>";
    }

    /// <summary>
    /// &amp; is replaced first so the entities added by the later replacements are not escaped
    /// again.
    /// </summary>
    private static string Html(string text) => text.Replace("&", "&amp;", StringComparison.Ordinal)
        .Replace("<", "&lt;", StringComparison.Ordinal)
        .Replace(">", "&gt;", StringComparison.Ordinal)
        .Replace("\"", "&quot;", StringComparison.Ordinal);

    /// <summary>
    /// FixedTimeEquals returns false for inputs of different lengths.
    /// </summary>
    private bool TokenMatches(string? token) => token is not null && CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(token), _token);

    private static Dictionary<string, string> Query(string query)
    {
        var result = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (var pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = pair.Split('=', 2);
            // TryAdd keeps the first value of a repeated key; values are percent-decoded but keys
            // are not.
            result.TryAdd(parts[0], parts.Length == 2 ? Uri.UnescapeDataString(parts[1]) : "");
        }
        return result;
    }

    private async Task AcceptAsync(TcpListener listener, CancellationToken stop)
    {
        while (!stop.IsCancellationRequested)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(stop).ConfigureAwait(false); }
            catch (Exception e) when (e is ObjectDisposedException or OperationCanceledException or SocketException) { break; }
            _ = Task.Run(() => ServeAsync(client, stop), stop);
        }
    }

    private async Task ServeAsync(TcpClient client, CancellationToken stop)
    {
        using (client)
        {
            // Connection errors, timeouts and shutdown end the reply silently, while any other
            // exception goes to Diagnostics.Report.
            try
            {
                using var timeout = CancellationTokenSource.CreateLinkedTokenSource(stop);
                // The three-second limit covers reading and writing, and Stop cancels it through
                // the linked source.
                timeout.CancelAfter(TimeSpan.FromSeconds(3));
                var stream = client.GetStream();
                var buffer = new byte[8192];
                var read = 0;
                // A head with no blank line within 8192 bytes, or before the stream ends, gets
                // 404.
                while (read < buffer.Length)
                {
                    var n = await stream.ReadAsync(buffer.AsMemory(read), timeout.Token).ConfigureAwait(false);
                    if (n == 0) break;
                    read += n;
                    // Enough: the request is one GET with no body, and a browser keeps the connection open past it.
                    if (buffer.AsSpan(0, read).IndexOf("\r\n\r\n"u8) >= 0) break;
                }
                var raw = Encoding.ASCII.GetString(buffer, 0, read);
                var cut = raw.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                var reply = cut < 0 ? NotFound : Answer(raw[..cut]);
                var status = reply.Status switch { 200 => "200 OK", 204 => "204 No Content", _ => "404 Not Found" };
                // The CSP permits Page's inline script and style and images from the same origin,
                // which is how the beacon request is made.
                var head = new StringBuilder().Append(CultureInfo.InvariantCulture, $"HTTP/1.1 {status}\r\n")
                    .Append(reply.ContentType is null ? "" : $"Content-Type: {reply.ContentType}\r\n")
                    .Append(CultureInfo.InvariantCulture, $"Content-Length: {reply.Body.Length}\r\n")
                    .Append("Cache-Control: no-store\r\n")
                    .Append("X-Content-Type-Options: nosniff\r\n")
                    .Append("Referrer-Policy: no-referrer\r\n")
                    .Append("Content-Security-Policy: default-src 'none'; img-src 'self'; style-src 'unsafe-inline'; script-src 'unsafe-inline'\r\n")
                    .Append("Connection: close\r\n\r\n")
                    .ToString();
                await stream.WriteAsync(Encoding.ASCII.GetBytes(head), timeout.Token).ConfigureAwait(false);
                await stream.WriteAsync(reply.Body, timeout.Token).ConfigureAwait(false);
            }
            catch (Exception e) when (e is IOException or SocketException or OperationCanceledException or ObjectDisposedException) { }
            catch (Exception e) { Diagnostics.Report(e); }
        }
    }

    /// <summary>
    /// A null ContentType leaves out that header, and the length of Body becomes Content-Length.
    /// </summary>
    internal readonly record struct Reply(int Status, string? ContentType, byte[] Body);
}
