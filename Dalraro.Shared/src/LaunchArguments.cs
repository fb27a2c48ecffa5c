namespace Dalraro.Shared;

/// Command-line markers describing how the shell received control.
public static class LaunchArguments
{
    /// The marker a shell gives itself when it replaces an older copy of itself.
    public const string Relaunched = "--relaunched";

    /// <summary>
    /// Marks a launch made by system startup rather than by the user.
    /// </summary>
    public const string Startup = "--startup";

    /// <summary>
    /// Asks the shell whether uninstalling is allowed now.
    /// </summary>
    public const string CanUninstall = "--can-uninstall";
}
