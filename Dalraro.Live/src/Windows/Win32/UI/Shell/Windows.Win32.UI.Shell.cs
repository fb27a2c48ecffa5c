/*
 * Describes the COM interface IShellLinkW in two forms that share one slot order: IShellLinkW is a
 * struct laid over a native object whose first field points at a Vtbl of stdcall function
 * pointers, and Interface is a managed ComImport interface with the same methods. The internal
 * instance methods take spans, strings, ref and out arguments, pin them with fixed, and hand raw
 * pointers and lengths to pointer overloads. The static UnmanagedCallersOnly methods carry calls
 * the other way. A native caller passes pThis, ComHelpers.UnwrapCCW recovers the managed Interface
 * object, the call is forwarded, and failures or exceptions return to the caller as HRESULTs.
 */
using global::System;
using global::Windows.Win32.Foundation;
using global::Windows.Win32.Storage.FileSystem;
using global::Windows.Win32.UI.Shell.Common;
using global::Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32.UI.Shell
{
    [global::System.Runtime.InteropServices.Guid("000214F9-0000-0000-C000-000000000046")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct IShellLinkW : IVTable<IShellLinkW, IShellLinkW.Vtbl>, IVTable, IComIID
    {
        /// <summary>
        /// Must stay the first field, because native code reads the object's first pointer-sized
        /// field as its function table pointer and finds every method slot through it.
        /// </summary>
        private void** lpVtbl;

        /// <summary>
        /// Gets the interface ID from typeof(T).GUID, so T should carry a Guid attribute for the
        /// interface it stands for, as IShellLinkW does. ppvObject is assigned from ppv whatever
        /// the result, so check the returned HRESULT before using the pointer.
        /// </summary>
        internal global::Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T* ppvObject)
            where T : unmanaged
        {
            // Copied into a local so its address can be taken with & for the Guid* parameter,
            // since the GUID property value cannot be addressed directly.
            Guid guid = typeof(T).GUID;
            void* ppv;
            // The pointer overload fills ppv. The cast to T* on the next line changes only the
            // static type, not the address.
            HRESULT __result = this.QueryInterface(&guid, &ppv);
            ppvObject = (T*)ppv;
            return __result;
        }

        /// <summary>
        /// Passes the span's length as cch, the number of chars the native side may write, so a
        /// 260-char span gives a cch of 260. Both pfd and the span stay pinned only while the
        /// nested fixed blocks run, so the native call must not keep either pointer.
        /// </summary>
        internal unsafe global::Windows.Win32.Foundation.HRESULT GetPath(global::System.Span<char> pszFile, ref global::Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW pfd, uint fFlags)
        {
            fixed (global::Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW* pfdLocal = &pfd)
            {
                // GetPinnableReference returns a null reference for an empty span, so an empty
                // span reaches the native call as a null pointer with cch 0.
                fixed (char* pszFileLocal = &pszFile.GetPinnableReference())
                {
                    // The pinned char pointer is wrapped as PWSTR, and the HRESULT from the
                    // pointer overload is returned to the caller unchanged.
                    return this.GetPath((global::Windows.Win32.Foundation.PWSTR)pszFileLocal, pszFile.Length, pfdLocal, fFlags);
                }
            }
        }

        /// <summary>
        /// Entry point for native callers: UnmanagedCallersOnly with stdcall means it is reached
        /// only through a function pointer and cannot be called from managed code. The body sits in
        /// try/catch because an exception must not cross back into native code, so every failure is
        /// turned into an HRESULT instead.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT GetPath(IShellLinkW* pThis, global::Windows.Win32.Foundation.PWSTR pszFile, int cch, global::Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW* pfd, uint fFlags)
        {
            try
            {
                // Recovers the managed object that implements Interface for the native pThis. When
                // that lookup fails, its HRESULT is returned as is and pThisInterface is never
                // used.
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                // The buffer pointer, cch, find-data pointer and flags are forwarded unchanged, so
                // the managed implementation writes straight into the caller's memory and has to
                // stay within cch.
                return pThisInterface.GetPath(pszFile, cch, pfd, fFlags);
            }
            catch (global::System.Exception __exception)
            {
                // Uses the exception's HResult property, so an exception raised with a specific
                // code reaches the native caller with that same code.
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// OverloadResolutionPriority(1) makes the compiler prefer this out-parameter form when
        /// another GetIDList overload matches equally well. Pinning the out variable yields an
        /// ITEMIDLIST** that the native method writes the list pointer through.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe global::Windows.Win32.Foundation.HRESULT GetIDList(out global::Windows.Win32.UI.Shell.Common.ITEMIDLIST* ppidl)
        {
            fixed (global::Windows.Win32.UI.Shell.Common.ITEMIDLIST** ppidlLocal = &ppidl)
            {
                // Returns the native HRESULT directly. ppidl holds whatever the native side wrote,
                // so read it only after checking for success.
                return this.GetIDList(ppidlLocal);
            }
        }

        /// <summary>
        /// Native-to-managed path for GetIDList: ppidl is passed on as a raw double pointer, so the
        /// implementation stores the list pointer through it itself.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT GetIDList(IShellLinkW* pThis, global::Windows.Win32.UI.Shell.Common.ITEMIDLIST** ppidl)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.GetIDList(ppidl);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Passes the address of the in argument, which stays fixed while the pointer overload
        /// runs. This form returns void, so any failure handling rests with the pointer overload it
        /// calls.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void SetIDList(in global::Windows.Win32.UI.Shell.Common.ITEMIDLIST pidl)
        {
            fixed (global::Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidlLocal = &pidl)
            {
                this.SetIDList(pidlLocal);
            }
        }

        /// <summary>
        /// Hands the raw ITEMIDLIST pointer to the managed implementation without reading or
        /// checking it.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT SetIDList(IShellLinkW* pThis, global::Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidl)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.SetIDList(pidl);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Follows the same buffer rule as GetPath: the span's length becomes cch, so a 128-char
        /// span lets the native side write up to 128 chars, and an empty span arrives as a null
        /// pointer with length 0.
        /// </summary>
        internal unsafe void GetDescription(global::System.Span<char> pszName)
        {
            fixed (char* pszNameLocal = &pszName.GetPinnableReference())
            {
                this.GetDescription((global::Windows.Win32.Foundation.PWSTR)pszNameLocal, pszName.Length);
            }
        }

        /// <summary>
        /// Uses the same unwrap, forward and catch sequence as the other native entry points, here
        /// passing on the description buffer and its cch.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT GetDescription(IShellLinkW* pThis, global::Windows.Win32.Foundation.PWSTR pszName, int cch)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.GetDescription(pszName, cch);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Pinning a string gives a pointer to its first char, and .NET strings keep a null char
        /// after their last one, so the PCWSTR is terminated as native code expects. A null string
        /// pins to a null pointer.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void SetDescription(string pszName)
        {
            fixed (char* pszNameLocal = pszName)
            {
                this.SetDescription((global::Windows.Win32.Foundation.PCWSTR)pszNameLocal);
            }
        }

        /// <summary>
        /// Receives a read-only PCWSTR from native code and forwards the pointer itself, so the
        /// implementation gets the caller's memory rather than a managed string.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT SetDescription(IShellLinkW* pThis, global::Windows.Win32.Foundation.PCWSTR pszName)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.SetDescription(pszName);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Fills the caller's span with the working directory text. cch is the span's length, so a
        /// 0-length span gives a null pointer and leaves no room to write.
        /// </summary>
        internal unsafe void GetWorkingDirectory(global::System.Span<char> pszDir)
        {
            fixed (char* pszDirLocal = &pszDir.GetPinnableReference())
            {
                this.GetWorkingDirectory((global::Windows.Win32.Foundation.PWSTR)pszDirLocal, pszDir.Length);
            }
        }

        /// <summary>
        /// Forwards pszDir and cch unchanged after the same unwrap step, so the managed
        /// implementation sees exactly the native buffer and its size.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT GetWorkingDirectory(IShellLinkW* pThis, global::Windows.Win32.Foundation.PWSTR pszDir, int cch)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.GetWorkingDirectory(pszDir, cch);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Pins pszDir only for the duration of the call. The native side gets a null-terminated
        /// PCWSTR, or a null pointer if pszDir is null.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void SetWorkingDirectory(string pszDir)
        {
            fixed (char* pszDirLocal = pszDir)
            {
                this.SetWorkingDirectory((global::Windows.Win32.Foundation.PCWSTR)pszDirLocal);
            }
        }

        /// <summary>
        /// The string pointer is passed through without being read here, and any exception thrown
        /// by the implementation is turned into its HResult.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT SetWorkingDirectory(IShellLinkW* pThis, global::Windows.Win32.Foundation.PCWSTR pszDir)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.SetWorkingDirectory(pszDir);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Uses the same buffer pattern as GetDescription: the span is pinned and its length sent
        /// as cch. The wrapper writes nothing itself, so any text in the span comes from the native
        /// call.
        /// </summary>
        internal unsafe void GetArguments(global::System.Span<char> pszArgs)
        {
            fixed (char* pszArgsLocal = &pszArgs.GetPinnableReference())
            {
                this.GetArguments((global::Windows.Win32.Foundation.PWSTR)pszArgsLocal, pszArgs.Length);
            }
        }

        /// <summary>
        /// Forwards the arguments buffer and its capacity. A failed unwrap returns early, before
        /// the implementation is touched.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT GetArguments(IShellLinkW* pThis, global::Windows.Win32.Foundation.PWSTR pszArgs, int cch)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.GetArguments(pszArgs, cch);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Pins pszArgs and passes it as PCWSTR. The whole argument line travels as one string, and
        /// a null string arrives as a null pointer.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void SetArguments(string pszArgs)
        {
            fixed (char* pszArgsLocal = pszArgs)
            {
                this.SetArguments((global::Windows.Win32.Foundation.PCWSTR)pszArgsLocal);
            }
        }

        /// <summary>
        /// Forwards the argument string pointer unchanged. An exception from the implementation
        /// becomes its HResult instead of unwinding into native code.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT SetArguments(IShellLinkW* pThis, global::Windows.Win32.Foundation.PCWSTR pszArgs)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.SetArguments(pszArgs);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Pins the out ushort so the native call can write the hotkey value through a ushort*.
        /// This form returns void, so the value means something only if the pointer overload
        /// succeeded.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void GetHotkey(out ushort pwHotkey)
        {
            fixed (ushort* pwHotkeyLocal = &pwHotkey)
            {
                this.GetHotkey(pwHotkeyLocal);
            }
        }

        /// <summary>
        /// Passes the raw ushort* through, so the implementation writes the hotkey straight into
        /// native memory.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT GetHotkey(IShellLinkW* pThis, ushort* pwHotkey)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.GetHotkey(pwHotkey);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// wHotkey arrives by value, so there is nothing to pin, and the value goes straight to the
        /// managed implementation.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT SetHotkey(IShellLinkW* pThis, ushort wHotkey)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.SetHotkey(wHotkey);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// The SHOW_WINDOW_CMD is written through a pointer to the pinned out variable. Pinning is
        /// needed because an out argument can refer to a field of a movable object.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void GetShowCmd(out global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD piShowCmd)
        {
            fixed (global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD* piShowCmdLocal = &piShowCmd)
            {
                this.GetShowCmd(piShowCmdLocal);
            }
        }

        /// <summary>
        /// Forwards the SHOW_WINDOW_CMD pointer unchanged, so the implementation stores the show
        /// command directly at the caller's address.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT GetShowCmd(IShellLinkW* pThis, global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD* piShowCmd)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.GetShowCmd(piShowCmd);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// iShowCmd arrives as an enum value and is passed on without range checks, so values
        /// outside the named members reach the implementation as they are.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT SetShowCmd(IShellLinkW* pThis, global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD iShowCmd)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.SetShowCmd(iShowCmd);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Pins two things in nested fixed blocks: first the out icon index, then the path buffer,
        /// whose length becomes cch. For example, with a 260-char span and an icon at index 2, the
        /// path lands in the span and 2 lands in piIcon.
        /// </summary>
        internal unsafe void GetIconLocation(global::System.Span<char> pszIconPath, out int piIcon)
        {
            fixed (int* piIconLocal = &piIcon)
            {
                fixed (char* pszIconPathLocal = &pszIconPath.GetPinnableReference())
                {
                    this.GetIconLocation((global::Windows.Win32.Foundation.PWSTR)pszIconPathLocal, pszIconPath.Length, piIconLocal);
                }
            }
        }

        /// <summary>
        /// Forwards the path buffer, its cch and the icon index pointer together, so the
        /// implementation fills both outputs in one call.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT GetIconLocation(IShellLinkW* pThis, global::Windows.Win32.Foundation.PWSTR pszIconPath, int cch, int* piIcon)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.GetIconLocation(pszIconPath, cch, piIcon);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// The path string and the icon index go together. The index is passed by value, so only
        /// the string needs pinning.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void SetIconLocation(string pszIconPath, int iIcon)
        {
            fixed (char* pszIconPathLocal = pszIconPath)
            {
                this.SetIconLocation((global::Windows.Win32.Foundation.PCWSTR)pszIconPathLocal, iIcon);
            }
        }

        /// <summary>
        /// Receives the icon path pointer and index by value and forwards both unchanged.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT SetIconLocation(IShellLinkW* pThis, global::Windows.Win32.Foundation.PCWSTR pszIconPath, int iIcon)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.SetIconLocation(pszIconPath, iIcon);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// dwReserved is passed through untouched, and pszPathRel is pinned the same way as in the
        /// other string setters.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void SetRelativePath(string pszPathRel, uint dwReserved)
        {
            fixed (char* pszPathRelLocal = pszPathRel)
            {
                this.SetRelativePath((global::Windows.Win32.Foundation.PCWSTR)pszPathRelLocal, dwReserved);
            }
        }

        /// <summary>
        /// Forwards the relative path pointer and dwReserved unchanged after unwrapping pThis.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT SetRelativePath(IShellLinkW* pThis, global::Windows.Win32.Foundation.PCWSTR pszPathRel, uint dwReserved)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.SetRelativePath(pszPathRel, dwReserved);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Takes hwnd and fFlags by value, so native callers reach the implementation with no
        /// pinning or conversion.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT Resolve(IShellLinkW* pThis, global::Windows.Win32.Foundation.HWND hwnd, uint fFlags)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.Resolve(hwnd, fFlags);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Pins pszFile and passes it as PCWSTR. A null string reaches the native side as a null
        /// pointer.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void SetPath(string pszFile)
        {
            fixed (char* pszFileLocal = pszFile)
            {
                this.SetPath((global::Windows.Win32.Foundation.PCWSTR)pszFileLocal);
            }
        }

        /// <summary>
        /// Forwards the target path pointer. Like every entry point here, it returns a failed
        /// unwrap's HRESULT before calling the implementation.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Windows.Win32.Foundation.HRESULT SetPath(IShellLinkW* pThis, global::Windows.Win32.Foundation.PCWSTR pszFile)
        {
            try
            {
                HRESULT hresult = ComHelpers.UnwrapCCW<IShellLinkW, Interface>(pThis, out Interface? pThisInterface);
                if (hresult.Failed)
                {
                    return hresult;
                }
                return pThisInterface.SetPath(pszFile);
            }
            catch (global::System.Exception __exception)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
            }
        }

        /// <summary>
        /// Same value as the Guid attribute on this struct and on Interface. All three must stay
        /// identical, because this value identifies the interface when it is requested.
        /// </summary>
        internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x000214F9, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

        /// <summary>A managed interface that represents the COM interface <see cref="global::Windows.Win32.UI.Shell.IShellLinkW" />.</summary>
        [global::System.Runtime.InteropServices.ComImport]
        [global::System.Runtime.InteropServices.Guid("000214F9-0000-0000-C000-000000000046")]
        [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal unsafe interface Interface
        {
            /// <summary>
            /// With ComImport and InterfaceIsIUnknown, declaration order decides slot order after
            /// the three IUnknown slots. These methods must therefore stay in the same order as the
            /// Vtbl fields GetPath_4 through SetPath_21. PreserveSig keeps each HRESULT as a return
            /// value instead of turning failures into exceptions.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT GetPath(global::Windows.Win32.Foundation.PWSTR pszFile, int cch, global::Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW* pfd, uint fFlags);

            /// <summary>
            /// The out value is a double pointer, so the implementation stores the list pointer in
            /// *ppidl.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT GetIDList(global::Windows.Win32.UI.Shell.Common.ITEMIDLIST** ppidl);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT SetIDList(global::Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidl);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT GetDescription(global::Windows.Win32.Foundation.PWSTR pszName, int cch);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT SetDescription(global::Windows.Win32.Foundation.PCWSTR pszName);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT GetWorkingDirectory(global::Windows.Win32.Foundation.PWSTR pszDir, int cch);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT SetWorkingDirectory(global::Windows.Win32.Foundation.PCWSTR pszDir);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT GetArguments(global::Windows.Win32.Foundation.PWSTR pszArgs, int cch);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT SetArguments(global::Windows.Win32.Foundation.PCWSTR pszArgs);

            /// <summary>
            /// The hotkey is a 16-bit ushort in both directions, matching the Vtbl slots
            /// GetHotkey_13 and SetHotkey_14.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT GetHotkey(ushort* pwHotkey);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT SetHotkey(ushort wHotkey);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT GetShowCmd(global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD* piShowCmd);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT SetShowCmd(global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD iShowCmd);

            /// <summary>
            /// cch gives the capacity of pszIconPath in chars, and the icon index comes back
            /// separately through piIcon.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT GetIconLocation(global::Windows.Win32.Foundation.PWSTR pszIconPath, int cch, int* piIcon);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT SetIconLocation(global::Windows.Win32.Foundation.PCWSTR pszIconPath, int iIcon);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT SetRelativePath(global::Windows.Win32.Foundation.PCWSTR pszPathRel, uint dwReserved);

            /// <summary>
            /// Resolve takes a window handle and flags by value and has no pointer arguments.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT Resolve(global::Windows.Win32.Foundation.HWND hwnd, uint fFlags);

            /// <summary>
            /// Last slot, matching SetPath_21. Any method added after it would need a matching Vtbl
            /// field at the same position.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            global::Windows.Win32.Foundation.HRESULT SetPath(global::Windows.Win32.Foundation.PCWSTR pszFile);
        }

        /// <summary>A <see href="https://docs.microsoft.com/en-us/windows/win32/api/unknwn/nn-unknwn-iunknown">COM vtable</see> for the <see href="https://docs.microsoft.com/en-us/windows/win32/api/unknwn/nn-unknwn-iunknown">COM interface</see> <see cref="global::Windows.Win32.UI.Shell.IShellLinkW" />.</summary>
        internal unsafe struct Vtbl
        {
            /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, Guid*, void**, global::Windows.Win32.Foundation.HRESULT> QueryInterface_1;

            /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.AddRef" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, uint> AddRef_2;

            /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.Release" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, uint> Release_3;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.GetPath(Span{char}, ref WIN32_FIND_DATAW, uint)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PWSTR, int, global::Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW*, uint, global::Windows.Win32.Foundation.HRESULT> GetPath_4;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.GetIDList(out ITEMIDLIST*)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.UI.Shell.Common.ITEMIDLIST**, global::Windows.Win32.Foundation.HRESULT> GetIDList_5;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.SetIDList(in ITEMIDLIST)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.UI.Shell.Common.ITEMIDLIST*, global::Windows.Win32.Foundation.HRESULT> SetIDList_6;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.GetDescription(Span{char})" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PWSTR, int, global::Windows.Win32.Foundation.HRESULT> GetDescription_7;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.SetDescription(string)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.Foundation.HRESULT> SetDescription_8;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.GetWorkingDirectory(Span{char})" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PWSTR, int, global::Windows.Win32.Foundation.HRESULT> GetWorkingDirectory_9;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.SetWorkingDirectory(string)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.Foundation.HRESULT> SetWorkingDirectory_10;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.GetArguments(Span{char})" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PWSTR, int, global::Windows.Win32.Foundation.HRESULT> GetArguments_11;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.SetArguments(string)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.Foundation.HRESULT> SetArguments_12;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.GetHotkey(out ushort)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, ushort*, global::Windows.Win32.Foundation.HRESULT> GetHotkey_13;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.SetHotkey(ushort)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, ushort, global::Windows.Win32.Foundation.HRESULT> SetHotkey_14;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.GetShowCmd(out SHOW_WINDOW_CMD)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD*, global::Windows.Win32.Foundation.HRESULT> GetShowCmd_15;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.SetShowCmd(SHOW_WINDOW_CMD)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD, global::Windows.Win32.Foundation.HRESULT> SetShowCmd_16;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.GetIconLocation(Span{char}, out int)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PWSTR, int, int*, global::Windows.Win32.Foundation.HRESULT> GetIconLocation_17;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.SetIconLocation(string, int)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PCWSTR, int, global::Windows.Win32.Foundation.HRESULT> SetIconLocation_18;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.SetRelativePath(string, uint)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PCWSTR, uint, global::Windows.Win32.Foundation.HRESULT> SetRelativePath_19;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.Resolve(HWND, uint)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.HWND, uint, global::Windows.Win32.Foundation.HRESULT> Resolve_20;

            /// <inheritdoc cref="global::Windows.Win32.UI.Shell.IShellLinkW.SetPath(string)" />
            internal delegate* unmanaged[Stdcall]<IShellLinkW*, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.Foundation.HRESULT> SetPath_21;
        }
    }
}
