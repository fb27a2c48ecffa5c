// Stand-in for the part of the CsWin32 source generator's output that calls through Dalraro.Live's checked-in
// COM structs: the methods and get_/put_ properties that Dalraro calls, each through its slot of the
// struct's table (HRESULTs that fail are thrown).
using System.Runtime.CompilerServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.Storage.FileSystem;
using Windows.Win32.System.Com;
using Windows.Win32.System.TaskScheduler;
using Windows.Win32.System.Variant;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.Shell.Common;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32.UI.Shell
{
    internal unsafe partial struct ICustomDestinationList
    {
        /// <summary>
        /// This stub lacks AddRef, AppendKnownCategory and AbortList, which CsWin32's struct has.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ICustomDestinationList*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((ICustomDestinationList*)Unsafe.AsPointer(ref this));
        internal HRESULT SetAppID(PCWSTR p0) => ((Vtbl*)lpVtbl)->SetAppID_4((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT BeginList(uint* p0, Guid* p1, void** p2) => ((Vtbl*)lpVtbl)->BeginList_5((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT AppendCategory(PCWSTR p0, IObjectArray* p1) => ((Vtbl*)lpVtbl)->AppendCategory_6((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT AddUserTasks(IObjectArray* p0) => ((Vtbl*)lpVtbl)->AddUserTasks_8((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT CommitList() => ((Vtbl*)lpVtbl)->CommitList_9((ICustomDestinationList*)Unsafe.AsPointer(ref this)).ThrowOnFailure();
        internal HRESULT GetRemovedDestinations(Guid* p0, void** p1) => ((Vtbl*)lpVtbl)->GetRemovedDestinations_10((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT DeleteList(PCWSTR p0) => ((Vtbl*)lpVtbl)->DeleteList_11((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
    }

    internal unsafe partial struct IShellItemImageFactory
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IShellItemImageFactory*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IShellItemImageFactory*)Unsafe.AsPointer(ref this));
        internal HRESULT GetImage(SIZE p0, SIIGBF p1, HBITMAP* p2) => ((Vtbl*)lpVtbl)->GetImage_4((IShellItemImageFactory*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
    }

    internal unsafe partial struct IShellLinkW
    {
        /// <summary>
        /// This stub lacks AddRef, SetHotkey, SetShowCmd and Resolve, which CsWin32's struct has.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IShellLinkW*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IShellLinkW*)Unsafe.AsPointer(ref this));
        internal HRESULT GetPath(global::Windows.Win32.Foundation.PWSTR p0, int p1, global::Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW* p2, uint p3) => ((Vtbl*)lpVtbl)->GetPath_4((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1, p2, p3).ThrowOnFailure();
        internal HRESULT GetIDList(global::Windows.Win32.UI.Shell.Common.ITEMIDLIST** p0) => ((Vtbl*)lpVtbl)->GetIDList_5((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT SetIDList(global::Windows.Win32.UI.Shell.Common.ITEMIDLIST* p0) => ((Vtbl*)lpVtbl)->SetIDList_6((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetDescription(global::Windows.Win32.Foundation.PWSTR p0, int p1) => ((Vtbl*)lpVtbl)->GetDescription_7((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SetDescription(global::Windows.Win32.Foundation.PCWSTR p0) => ((Vtbl*)lpVtbl)->SetDescription_8((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetWorkingDirectory(global::Windows.Win32.Foundation.PWSTR p0, int p1) => ((Vtbl*)lpVtbl)->GetWorkingDirectory_9((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SetWorkingDirectory(global::Windows.Win32.Foundation.PCWSTR p0) => ((Vtbl*)lpVtbl)->SetWorkingDirectory_10((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetArguments(global::Windows.Win32.Foundation.PWSTR p0, int p1) => ((Vtbl*)lpVtbl)->GetArguments_11((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SetArguments(global::Windows.Win32.Foundation.PCWSTR p0) => ((Vtbl*)lpVtbl)->SetArguments_12((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetHotkey(ushort* p0) => ((Vtbl*)lpVtbl)->GetHotkey_13((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetShowCmd(global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD* p0) => ((Vtbl*)lpVtbl)->GetShowCmd_15((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIconLocation(global::Windows.Win32.Foundation.PWSTR p0, int p1, int* p2) => ((Vtbl*)lpVtbl)->GetIconLocation_17((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT SetIconLocation(global::Windows.Win32.Foundation.PCWSTR p0, int p1) => ((Vtbl*)lpVtbl)->SetIconLocation_18((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SetRelativePath(global::Windows.Win32.Foundation.PCWSTR p0, uint p1) => ((Vtbl*)lpVtbl)->SetRelativePath_19((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SetPath(global::Windows.Win32.Foundation.PCWSTR p0) => ((Vtbl*)lpVtbl)->SetPath_21((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
    }
}

namespace Windows.Win32.System.Com
{
    internal unsafe partial struct IPersist
    {
        /// <summary>
        /// There is no Release here, unlike CsWin32's struct.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IPersist*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal HRESULT GetClassID(global::System.Guid* p0) => ((Vtbl*)lpVtbl)->GetClassID_4((IPersist*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
    }

    internal unsafe partial struct IPersistFile
    {
        /// <summary>
        /// This stub lacks AddRef and IsDirty, which CsWin32's struct has.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IPersistFile*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IPersistFile*)Unsafe.AsPointer(ref this));
        internal HRESULT GetClassID(global::System.Guid* p0) => ((Vtbl*)lpVtbl)->GetClassID_4((IPersistFile*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT Load(PCWSTR p0, STGM p1) => ((Vtbl*)lpVtbl)->Load_6((IPersistFile*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT Save(PCWSTR p0, BOOL p1) => ((Vtbl*)lpVtbl)->Save_7((IPersistFile*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SaveCompleted(PCWSTR p0) => ((Vtbl*)lpVtbl)->SaveCompleted_8((IPersistFile*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetCurFile(PWSTR* p0) => ((Vtbl*)lpVtbl)->GetCurFile_9((IPersistFile*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
    }

    internal unsafe partial struct IPersistStream
    {
        /// <summary>
        /// This stub has no Release, IsDirty, Load or Save, unlike CsWin32's struct.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IPersistStream*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal HRESULT GetClassID(global::System.Guid* p0) => ((Vtbl*)lpVtbl)->GetClassID_4((IPersistStream*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetSizeMax(ulong* p0) => ((Vtbl*)lpVtbl)->GetSizeMax_8((IPersistStream*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
    }
}

namespace Windows.Win32.System.TaskScheduler
{
    internal unsafe partial struct IPrincipal
    {
        /// <summary>
        /// Only QueryInterface and three IDispatch calls are declared, with no Release, GetTypeInfo
        /// or the principal's own properties; CsWin32's struct has all of them.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IPrincipal*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IPrincipal*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, global::Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IPrincipal*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, global::Windows.Win32.System.Com.DISPATCH_FLAGS p3, global::Windows.Win32.System.Com.DISPPARAMS* p4, global::Windows.Win32.System.Variant.VARIANT* p5, global::Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IPrincipal*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
    }

    internal unsafe partial struct IRegisteredTaskCollection
    {
        /// <summary>
        /// This stub lacks GetTypeInfo, get_Item and get__NewEnum, so tasks can be counted but not
        /// reached; CsWin32's struct has them.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, Windows.Win32.System.Com.DISPATCH_FLAGS p3, Windows.Win32.System.Com.DISPPARAMS* p4, Windows.Win32.System.Variant.VARIANT* p5, Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal int Count
        {
            get { int value; ((Vtbl*)lpVtbl)->get_Count_8((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
    }

    internal unsafe partial struct IRegistrationInfo
    {
        /// <summary>
        /// Only QueryInterface and IDispatch calls are declared, with none of the interface's own
        /// properties, unlike CsWin32's struct.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IRegistrationInfo*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IRegistrationInfo*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IRegistrationInfo*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, Windows.Win32.System.Com.DISPATCH_FLAGS p3, Windows.Win32.System.Com.DISPPARAMS* p4, Windows.Win32.System.Variant.VARIANT* p5, Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IRegistrationInfo*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
    }

    internal unsafe partial struct IRepetitionPattern
    {
        /// <summary>
        /// Only QueryInterface and IDispatch calls are declared, with none of the interface's own
        /// properties, unlike CsWin32's struct.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IRepetitionPattern*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IRepetitionPattern*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(Guid* p0, PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IRepetitionPattern*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, Guid* p1, uint p2, DISPATCH_FLAGS p3, DISPPARAMS* p4, VARIANT* p5, EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IRepetitionPattern*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
    }

    internal unsafe partial struct IRunningTask
    {
        /// <summary>
        /// Only QueryInterface and IDispatch calls are declared, with none of the interface's own
        /// properties, unlike CsWin32's struct.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IRunningTask*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IRunningTask*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(Guid* p0, PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IRunningTask*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, Guid* p1, uint p2, DISPATCH_FLAGS p3, DISPPARAMS* p4, VARIANT* p5, EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IRunningTask*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
    }

    internal unsafe partial struct ITaskFolder
    {
        /// <summary>
        /// This stub lacks GetTypeInfo, get_Name and get_Path, which CsWin32's struct has.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ITaskFolder*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((ITaskFolder*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((ITaskFolder*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, Windows.Win32.System.Com.DISPATCH_FLAGS p3, Windows.Win32.System.Com.DISPPARAMS* p4, Windows.Win32.System.Variant.VARIANT* p5, Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal HRESULT GetFolder(Windows.Win32.Foundation.BSTR p0, ITaskFolder** p1) => ((Vtbl*)lpVtbl)->GetFolder_10((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT GetFolders(int p0, ITaskFolderCollection** p1) => ((Vtbl*)lpVtbl)->GetFolders_11((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT CreateFolder(Windows.Win32.Foundation.BSTR p0, Windows.Win32.System.Variant.VARIANT p1, ITaskFolder** p2) => ((Vtbl*)lpVtbl)->CreateFolder_12((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT DeleteFolder(Windows.Win32.Foundation.BSTR p0, int p1) => ((Vtbl*)lpVtbl)->DeleteFolder_13((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT GetTask(Windows.Win32.Foundation.BSTR p0, IRegisteredTask** p1) => ((Vtbl*)lpVtbl)->GetTask_14((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT GetTasks(int p0, IRegisteredTaskCollection** p1) => ((Vtbl*)lpVtbl)->GetTasks_15((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT DeleteTask(Windows.Win32.Foundation.BSTR p0, int p1) => ((Vtbl*)lpVtbl)->DeleteTask_16((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT RegisterTask(Windows.Win32.Foundation.BSTR p0, Windows.Win32.Foundation.BSTR p1, int p2, Windows.Win32.System.Variant.VARIANT p3, Windows.Win32.System.Variant.VARIANT p4, TASK_LOGON_TYPE p5, Windows.Win32.System.Variant.VARIANT p6, IRegisteredTask** p7) => ((Vtbl*)lpVtbl)->RegisterTask_17((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal HRESULT RegisterTaskDefinition(Windows.Win32.Foundation.BSTR p0, ITaskDefinition* p1, int p2, Windows.Win32.System.Variant.VARIANT p3, Windows.Win32.System.Variant.VARIANT p4, TASK_LOGON_TYPE p5, Windows.Win32.System.Variant.VARIANT p6, IRegisteredTask** p7) => ((Vtbl*)lpVtbl)->RegisterTaskDefinition_18((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal HRESULT GetSecurityDescriptor(int p0, Windows.Win32.Foundation.BSTR* p1) => ((Vtbl*)lpVtbl)->GetSecurityDescriptor_19((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SetSecurityDescriptor(Windows.Win32.Foundation.BSTR p0, int p1) => ((Vtbl*)lpVtbl)->SetSecurityDescriptor_20((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
    }

    internal unsafe partial struct ITaskFolderCollection
    {
        /// <summary>
        /// This stub lacks get_Item and get__NewEnum, which CsWin32's struct has.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ITaskFolderCollection*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((ITaskFolderCollection*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((ITaskFolderCollection*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, global::Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((ITaskFolderCollection*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, global::Windows.Win32.System.Com.DISPATCH_FLAGS p3, global::Windows.Win32.System.Com.DISPPARAMS* p4, global::Windows.Win32.System.Variant.VARIANT* p5, global::Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((ITaskFolderCollection*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal int Count
        {
            get { int value; ((Vtbl*)lpVtbl)->get_Count_8((ITaskFolderCollection*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
    }

    internal unsafe partial struct ITaskService
    {
        /// <summary>
        /// This stub lacks GetRunningTasks, NewTask and the connection properties, which CsWin32's
        /// struct has.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ITaskService*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((ITaskService*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((ITaskService*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, global::Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((ITaskService*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, global::Windows.Win32.System.Com.DISPATCH_FLAGS p3, global::Windows.Win32.System.Com.DISPPARAMS* p4, global::Windows.Win32.System.Variant.VARIANT* p5, global::Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((ITaskService*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal HRESULT GetFolder(global::Windows.Win32.Foundation.BSTR p0, global::Windows.Win32.System.TaskScheduler.ITaskFolder** p1) => ((Vtbl*)lpVtbl)->GetFolder_8((ITaskService*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT Connect(global::Windows.Win32.System.Variant.VARIANT p0, global::Windows.Win32.System.Variant.VARIANT p1, global::Windows.Win32.System.Variant.VARIANT p2, global::Windows.Win32.System.Variant.VARIANT p3) => ((Vtbl*)lpVtbl)->Connect_11((ITaskService*)Unsafe.AsPointer(ref this), p0, p1, p2, p3).ThrowOnFailure();
    }

    internal unsafe partial struct ITaskSettings
    {
        /// <summary>
        /// Only QueryInterface and IDispatch calls are declared, with none of the settings
        /// properties, unlike CsWin32's struct.
        /// </summary>
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ITaskSettings*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((ITaskSettings*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(Guid* p0, PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((ITaskSettings*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, Guid* p1, uint p2, DISPATCH_FLAGS p3, DISPPARAMS* p4, Variant.VARIANT* p5, EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((ITaskSettings*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
    }
}
