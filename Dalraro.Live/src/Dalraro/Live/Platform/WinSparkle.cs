/*
 * Binds the WinSparkle updater's exported C functions through source-generated LibraryImport
 * stubs, each declared Cdecl to match the native exports. Setters configure the feed, app
 * identity, check schedule and event callbacks, and are meant to run before Init starts the
 * updater; Cleanup shuts it down. Callbacks are unmanaged function pointers that the native
 * library calls back into.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Dalraro.Live.Platform;

internal static partial class WinSparkle
{
    /// <summary>
    /// A bare file name, so the default native library search locates the DLL at first call.
    /// </summary>
    private const string Dll = "WinSparkle.dll";
    /// <summary>
    /// Failure sentinel; the int-returning run-installer callback can return it to tell the native
    /// side that launching failed.
    /// </summary>
    public const int ReturnError = -1;

    [LibraryImport(Dll, EntryPoint = "win_sparkle_init")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void Init();
    [LibraryImport(Dll, EntryPoint = "win_sparkle_cleanup")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void Cleanup();
    /// <summary>
    /// state is a C int flag: 0 turns scheduled checks off, any other value turns them on.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_automatic_check_for_updates")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void SetAutomaticCheckForUpdates(int state);
    /// <summary>
    /// The interval is in seconds, for example 86400 for daily checks.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_update_check_interval")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void SetUpdateCheckInterval(int seconds);
    /// <summary>
    /// Returns the last check time as a 64-bit native time value, or ReturnError when none is
    /// known.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_get_last_check_time")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial long GetLastCheckTime();
    /// <summary>
    /// Checks at once and shows the updater window, independent of the automatic schedule.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_check_update_with_ui")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void CheckUpdateWithUi();

    /// <summary>
    /// Each callback target must be a static method marked UnmanagedCallersOnly with Cdecl; as a
    /// plain function pointer it needs no delegate kept alive against garbage collection.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_error_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetErrorCallback(delegate* unmanaged[Cdecl]<void> callback);
    /// <summary>
    /// The callback returns nonzero to allow shutting the app down for an install, zero to refuse.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_can_shutdown_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetCanShutdownCallback(delegate* unmanaged[Cdecl]<int> callback);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_shutdown_request_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetShutdownRequestCallback(delegate* unmanaged[Cdecl]<void> callback);

    /// <summary>
    /// Found, not found, cancelled, skipped, postponed and dismissed outcomes each get their own
    /// argument-less callback.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_did_find_update_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetDidFindUpdateCallback(delegate* unmanaged[Cdecl]<void> callback);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_did_not_find_update_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetDidNotFindUpdateCallback(delegate* unmanaged[Cdecl]<void> callback);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_update_cancelled_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetUpdateCancelledCallback(delegate* unmanaged[Cdecl]<void> callback);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_update_skipped_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetUpdateSkippedCallback(delegate* unmanaged[Cdecl]<void> callback);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_update_postponed_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetUpdatePostponedCallback(delegate* unmanaged[Cdecl]<void> callback);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_update_dismissed_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetUpdateDismissedCallback(delegate* unmanaged[Cdecl]<void> callback);
    /// <summary>
    /// The callback gets the installer path as a 16-bit char pointer, matching a wide C string, and
    /// returns an int status.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_user_run_installer_callback")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetUserRunInstallerCallback(delegate* unmanaged[Cdecl]<char*, int> callback);

    /// <summary>
    /// The setters below marked private take UTF-8 strings and are callable only from within this
    /// class.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_lang", StringMarshalling = StringMarshalling.Utf8)]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    private static unsafe partial void SetLanguage(string language);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_appcast_url", StringMarshalling = StringMarshalling.Utf8)]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    private static unsafe partial void SetAppcastUrl(string url);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_eddsa_public_key", StringMarshalling = StringMarshalling.Utf8)]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    private static unsafe partial int SetEddsaPublicKey(string key);
    /// <summary>
    /// UTF-16 marshalling, because these entry points take wide strings rather than the UTF-8 used
    /// by the private setters.
    /// </summary>
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_app_details", StringMarshalling = StringMarshalling.Utf16)]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetAppDetails(string company, string app, string version);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_app_build_version", StringMarshalling = StringMarshalling.Utf16)]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static unsafe partial void SetAppBuildVersion(string build);
    [LibraryImport(Dll, EntryPoint = "win_sparkle_set_registry_path", StringMarshalling = StringMarshalling.Utf8)]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    private static unsafe partial void SetRegistryPath(string path);
}
