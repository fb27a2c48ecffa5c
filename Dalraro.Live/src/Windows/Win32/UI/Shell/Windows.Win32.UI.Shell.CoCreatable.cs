/*
 * Creates the COM class identified by CLSID_ShellLink. Constructing ShellLink with new always
 * throws. CreateInstance<T> instead calls CoCreateInstance with that class ID, no outer object and
 * CLSCTX_SERVER, and returns the HRESULT along with a raw T* written to instance.
 */
namespace Windows.Win32.UI.Shell
{
    [global::System.Runtime.InteropServices.Guid("00021401-0000-0000-C000-000000000046")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal class ShellLink
    {
        /// <inheritdoc cref="global::System.Object.Object()" />
        [global::System.Obsolete("Marshaling is disabled, so direct instantiation of co-creatable classes is not supported. Use ShellLink.CreateInstance<T> instead.")]
        public ShellLink()
        {
            throw new global::System.NotSupportedException("Marshaling is disabled, so direct instantiation of co-creatable classes is not supported. Use ShellLink.CreateInstance<T> instead.");
        }

        /// <inheritdoc cref="global::Windows.Win32.PInvoke.CoCreateInstance{T}(Guid*, IUnknown*, CLSCTX, T**)" />
        public static unsafe global::Windows.Win32.Foundation.HRESULT CreateInstance<T>(out T* instance)
            where T : unmanaged => PInvoke.CoCreateInstance(CLSID_ShellLink, null, global::Windows.Win32.System.Com.CLSCTX.CLSCTX_SERVER, out instance);

        /// <summary>
        /// Holds the same value as the Guid attribute on this class, and CreateInstance passes it
        /// as the class ID, so the two must stay identical.
        /// </summary>
        private static readonly global::System.Guid CLSID_ShellLink = new global::System.Guid(0x00021401, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);
    }
}
