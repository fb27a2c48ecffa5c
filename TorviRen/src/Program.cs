using TorviRen.Platform;

namespace TorviRen;

/// <summary>
/// <para>
/// By default this is the Guard service. A debug build keeps its state in its own folder.
/// </para>
/// <para><c>--install</c> and <c>--uninstall</c> manage the service.</para>
/// </summary>
internal static class Program
{
#if DEBUG
    private const bool Debug = true;
#else
    private const bool Debug = false;
#endif

    private static int Main(string[] args)
    {
        if (Array.Exists(args, static arg => string.Equals(arg, "--install", StringComparison.OrdinalIgnoreCase)))
            return ServiceInstaller.Install(Debug) ? 0 : 1;

        if (Array.Exists(args, static arg => string.Equals(arg, "--uninstall", StringComparison.OrdinalIgnoreCase)))
            return ServiceInstaller.Uninstall(Debug) ? 0 : 1;

        ServiceHost.Run(Debug);
        return 0;
    }
}
