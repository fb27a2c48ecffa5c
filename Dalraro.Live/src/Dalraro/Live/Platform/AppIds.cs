using Dalraro.Domain;

namespace Dalraro.Live.Platform;

/// <summary>
/// The key an app is known by, whether it is a classic or a packaged build.
/// </summary>
/// <remarks>
/// A classic build is keyed by its executable's file name, in lower case; a packaged build
/// by its package name, the full name up to its first underscore.
/// </remarks>
internal static class AppIds
{
    public static AppId Classic(string executablePath) =>
        new(Path.GetFileName(executablePath).ToLowerInvariant());

    /// <summary>
    /// A name without an underscore is kept whole.
    /// </summary>
    public static AppId Packaged(string packageFullName) =>
        new(packageFullName.Split('_')[0]);
}
