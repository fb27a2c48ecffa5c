using Dalraro.Shared;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Threading;

namespace TorviRen;

/// <summary>The process that called, as the pipe reports it.</summary>
internal sealed record GuardPeer(string? ClientImagePath);
