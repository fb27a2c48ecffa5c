namespace Dalraro.Live.Platform;

internal static partial class WinSparkle
{
    /// <summary>
    /// Points the updater at its feed, in its language, with the key its downloads are checked
    /// against and the registry path it keeps its preferences under. False when the key is refused.
    /// </summary>
    public static bool Configure(string language, string feedUrl, string publicKey, string registryPath)
    {
        SetLanguage(language);
        SetAppcastUrl(feedUrl);
        SetRegistryPath(registryPath);
        return SetEddsaPublicKey(publicKey) != ReturnError;
    }
}
