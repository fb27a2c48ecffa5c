using System.Runtime.CompilerServices;

namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.Common
{
	/// <summary>
	/// Auto-initializes the Windows App Runtime.
	/// </summary>
	internal class AutoInitialize
	{
		/// <summary>
		/// Auto-initializes the Windows App Runtime.
		/// </summary>
		[ModuleInitializer]
		internal static void InitializeWindowsAppSDK()
		{
			// Runs as a module initializer, so the runtime is located before any WinUI type is
			// touched.
			Foundation.UndockedRegFreeWinRTCS.AutoInitialize.AccessWindowsAppSDK();
		}
	}
}
