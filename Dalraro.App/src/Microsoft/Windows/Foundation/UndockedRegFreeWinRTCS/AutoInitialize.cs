using System;
using System.Globalization;

namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
	/// <summary>
	/// Auto-initializes the Windows App Runtime.
	/// </summary>
	internal class AutoInitialize
	{
		/// <summary>
		/// Ensures Windows App Runtime is loaded.
		/// </summary>
		internal static void AccessWindowsAppSDK()
		{
			// Both variables are set before the load call, which reads them to find the runtime
			// beside this executable for this process only.
			Environment.SetEnvironmentVariable(
				"MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY",
				AppContext.BaseDirectory);
			Environment.SetEnvironmentVariable(
				"MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY_PID",
				Environment.ProcessId.ToString(CultureInfo.InvariantCulture));

			// Must come after the two variables above; loading first would not see them.
			NativeMethods.WindowsAppRuntime_EnsureIsLoaded();
		}
	}
}
