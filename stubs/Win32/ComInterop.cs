// Stand-in for the part of the CsWin32 source generator's output that Dalraro.Live's checked-in COM structs
// lean on and don't hold: the generic IVTable, ComHelpers (the managed object behind a COM
// callable wrapper), each struct's IComIID and IVTable members, and the bitmap SafeHandle.
using System.Reflection;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32
{
    /// <summary>A COM struct with its own table of methods, which it can serve to native callers.</summary>
    internal interface IVTable<TComInterface, TVTable> : IVTable
        where TComInterface : unmanaged
        where TVTable : unmanaged
    {
    }

    internal static unsafe class ComHelpers
    {
        private const int E_NOINTERFACE = unchecked((int)0x80004002);

        /// <summary>The managed object a COM callable wrapper stands for, as <typeparamref name="TInterface"/>.</summary>
        internal static HRESULT UnwrapCCW<TComInterface, TInterface>(TComInterface* pThis, out TInterface? managed)
            where TComInterface : unmanaged
            where TInterface : class
        {
            managed = ComWrappers.ComInterfaceDispatch.GetInstance<object>((ComWrappers.ComInterfaceDispatch*)pThis) as TInterface;
            return managed is null ? (HRESULT)E_NOINTERFACE : HRESULT.S_OK;
        }
    }

    /// <summary>
    /// Builds a struct's table of methods to serve it to native callers: IUnknown from the runtime,
    /// each other slot from the struct's own unmanaged-callable method of that name (the Vtbl
    /// field <c>GetFolder_8</c> is slot 8, served by <c>GetFolder</c>).
    /// </summary>
    internal static unsafe class ComVTables
    {
        /// <summary>
        /// This stub fills slots by matching Vtbl field names against the struct's methods, so a
        /// field with no static unmanaged-callable method of that name leaves its slot null. The
        /// generated structs instead fill every slot through their own PopulateVTable.
        /// </summary>
        internal static IUnknown.Vtbl* Build<TComInterface, TVTable>()
            where TVTable : unmanaged
        {
            var slots = (nint*)NativeMemory.AllocZeroed((nuint)sizeof(TVTable));
            ComWrappers.GetIUnknownImpl(out slots[0], out slots[1], out slots[2]);
            foreach (var field in typeof(TVTable).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var cut = field.Name.LastIndexOf('_');
                if (cut <= 0 || !int.TryParse(field.Name[(cut + 1)..], out var slot) || slot <= 3) continue;
                var method = typeof(TComInterface).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == field.Name[..cut] && m.IsDefined(typeof(UnmanagedCallersOnlyAttribute)));
                if (method is not null) slots[slot - 1] = method.MethodHandle.GetFunctionPointer();
            }
            return (IUnknown.Vtbl*)slots;
        }
    }

    /// <summary>A bitmap handle, deleted with DeleteObject.</summary>
    internal sealed class DeleteObjectHBITMAPSafeHandle : SafeHandle
    {
        internal DeleteObjectHBITMAPSafeHandle() : base(0, true) { }
        internal DeleteObjectHBITMAPSafeHandle(nint preexistingHandle, bool ownsHandle = true) : base(0, ownsHandle) => SetHandle(preexistingHandle);
        public override bool IsInvalid => handle == 0;
        protected override bool ReleaseHandle() => PInvoke.DeleteObject(new Graphics.Gdi.HGDIOBJ(handle));
    }
}

namespace Windows.Win32.UI.Shell
{
    internal unsafe partial struct ICustomDestinationList
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<ICustomDestinationList, Vtbl>();
    }

    internal unsafe partial struct IShellItemImageFactory
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IShellItemImageFactory, Vtbl>();
    }

    internal unsafe partial struct IShellLinkW
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IShellLinkW, Vtbl>();
    }
}

namespace Windows.Win32.System.Com
{
    internal unsafe partial struct IPersist
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IPersist, Vtbl>();
    }

    internal unsafe partial struct IPersistFile
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IPersistFile, Vtbl>();
    }

    internal unsafe partial struct IPersistStream
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IPersistStream, Vtbl>();
    }
}

namespace Windows.Win32.System.TaskScheduler
{
    internal unsafe partial struct IPrincipal
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IPrincipal, Vtbl>();
    }

    internal unsafe partial struct IRegisteredTaskCollection
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IRegisteredTaskCollection, Vtbl>();
    }

    internal unsafe partial struct IRegistrationInfo
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IRegistrationInfo, Vtbl>();
    }

    internal unsafe partial struct IRepetitionPattern
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IRepetitionPattern, Vtbl>();
    }

    internal unsafe partial struct IRunningTask
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<IRunningTask, Vtbl>();
    }

    internal unsafe partial struct ITaskFolder
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<ITaskFolder, Vtbl>();
    }

    internal unsafe partial struct ITaskFolderCollection
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<ITaskFolderCollection, Vtbl>();
    }

    internal unsafe partial struct ITaskService
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<ITaskService, Vtbl>();
    }

    internal unsafe partial struct ITaskSettings
    {
        static ref readonly Guid IComIID.Guid => ref IID_Guid;
        static IUnknown.Vtbl* IVTable.VTable { get; } = ComVTables.Build<ITaskSettings, Vtbl>();
    }
}
