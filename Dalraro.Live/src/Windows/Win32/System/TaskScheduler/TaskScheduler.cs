/*
 * Exposes a COM class by its class ID, creatable only through CreateInstance, which hands that ID
 * to CoCreateInstance and returns its HRESULT. The constructor only throws NotSupportedException.
 */
using System;
using Windows.Win32.System.Com;

namespace Windows.Win32.System.TaskScheduler;

[global::System.Runtime.InteropServices.Guid("0F87369F-A4E5-4CFC-BD3E-73E6154572DD")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal class TaskScheduler
{
    private static readonly global::System.Guid CLSID_TaskScheduler = new global::System.Guid(0x0F87369Fu, 0xA4E5, 0x4CFC, 0xBD, 0x3E, 0x73, 0xE6, 0x15, 0x45, 0x72, 0xDD);

    [global::System.ObsoleteAttribute("Marshaling is disabled, so direct instantiation of co-creatable classes is not supported. Use TaskScheduler.CreateInstance<T> instead.")]
    public TaskScheduler() => throw new global::System.NotSupportedException("Marshaling is disabled, so direct instantiation of co-creatable classes is not supported. Use TaskScheduler.CreateInstance<T> instead.");

    /// <summary>
    /// T chooses the requested interface, and CLSCTX_SERVER allows in-process, local or remote
    /// servers. Check the HRESULT before using instance.
    /// </summary>
    public static unsafe global::Windows.Win32.Foundation.HRESULT CreateInstance<T>(out T* instance) where T : unmanaged => PInvoke.CoCreateInstance<T>(in CLSID_TaskScheduler, null, CLSCTX.CLSCTX_SERVER, out instance);
}
