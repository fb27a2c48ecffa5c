using System;

namespace Dalraro.Blocking.Platform;

/// The one place unexpected exceptions stop: absorbed everywhere the OS calls
/// us and reported here once, to whoever is listening.
public static class Diagnostics
{
    public static event Action<Exception>? Error;

    /// <summary>
    /// With no listener the exception is dropped.
    /// </summary>
    public static void Report(Exception ex) => Error?.Invoke(ex);
}
