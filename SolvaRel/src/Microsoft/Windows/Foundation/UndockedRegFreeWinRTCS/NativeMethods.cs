/*
 * Binds a native export of the Windows App Runtime library.
 */
using System.Runtime.InteropServices;


namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    using global::Windows.Win32;

    /// <summary>
    /// Native methods for the UndockedRegFreeWinRT.
    /// </summary>
    internal static partial class NativeMethods
    {
        /// <summary>
        /// LibraryImport generates the stub at build time, so the method is static partial; its int
        /// result returns unchanged.
        /// </summary>
        [LibraryImport("Microsoft.WindowsAppRuntime.dll", StringMarshalling = StringMarshalling.Utf16)]
        internal static partial int WindowsAppRuntime_EnsureIsLoaded();
    }
}
