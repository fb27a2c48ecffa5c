// Stand-in for the part of the CsWin32 source generator's output that calls through each of 010's
// checked-in COM structs: one method per slot of its table (HRESULTs that fail are thrown), and a
// property for each get_/put_ pair.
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
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ICustomDestinationList*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((ICustomDestinationList*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((ICustomDestinationList*)Unsafe.AsPointer(ref this));
        internal HRESULT SetAppID(PCWSTR p0) => ((Vtbl*)lpVtbl)->SetAppID_4((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT BeginList(uint* p0, Guid* p1, void** p2) => ((Vtbl*)lpVtbl)->BeginList_5((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT AppendCategory(PCWSTR p0, IObjectArray* p1) => ((Vtbl*)lpVtbl)->AppendCategory_6((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT AppendKnownCategory(KNOWNDESTCATEGORY p0) => ((Vtbl*)lpVtbl)->AppendKnownCategory_7((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT AddUserTasks(IObjectArray* p0) => ((Vtbl*)lpVtbl)->AddUserTasks_8((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT CommitList() => ((Vtbl*)lpVtbl)->CommitList_9((ICustomDestinationList*)Unsafe.AsPointer(ref this)).ThrowOnFailure();
        internal HRESULT GetRemovedDestinations(Guid* p0, void** p1) => ((Vtbl*)lpVtbl)->GetRemovedDestinations_10((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT DeleteList(PCWSTR p0) => ((Vtbl*)lpVtbl)->DeleteList_11((ICustomDestinationList*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT AbortList() => ((Vtbl*)lpVtbl)->AbortList_12((ICustomDestinationList*)Unsafe.AsPointer(ref this)).ThrowOnFailure();
    }

    internal unsafe partial struct IShellItemImageFactory
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IShellItemImageFactory*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IShellItemImageFactory*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IShellItemImageFactory*)Unsafe.AsPointer(ref this));
        internal HRESULT GetImage(SIZE p0, SIIGBF p1, HBITMAP* p2) => ((Vtbl*)lpVtbl)->GetImage_4((IShellItemImageFactory*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
    }

    internal unsafe partial struct IShellLinkW
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IShellLinkW*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IShellLinkW*)Unsafe.AsPointer(ref this));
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
        internal HRESULT SetHotkey(ushort p0) => ((Vtbl*)lpVtbl)->SetHotkey_14((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetShowCmd(global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD* p0) => ((Vtbl*)lpVtbl)->GetShowCmd_15((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT SetShowCmd(global::Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD p0) => ((Vtbl*)lpVtbl)->SetShowCmd_16((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetIconLocation(global::Windows.Win32.Foundation.PWSTR p0, int p1, int* p2) => ((Vtbl*)lpVtbl)->GetIconLocation_17((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT SetIconLocation(global::Windows.Win32.Foundation.PCWSTR p0, int p1) => ((Vtbl*)lpVtbl)->SetIconLocation_18((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SetRelativePath(global::Windows.Win32.Foundation.PCWSTR p0, uint p1) => ((Vtbl*)lpVtbl)->SetRelativePath_19((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT Resolve(global::Windows.Win32.Foundation.HWND p0, uint p1) => ((Vtbl*)lpVtbl)->Resolve_20((IShellLinkW*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SetPath(global::Windows.Win32.Foundation.PCWSTR p0) => ((Vtbl*)lpVtbl)->SetPath_21((IShellLinkW*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
    }
}

namespace Windows.Win32.System.Com
{
    internal unsafe partial struct IPersist
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IPersist*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IPersist*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IPersist*)Unsafe.AsPointer(ref this));
        internal HRESULT GetClassID(global::System.Guid* p0) => ((Vtbl*)lpVtbl)->GetClassID_4((IPersist*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
    }

    internal unsafe partial struct IPersistFile
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IPersistFile*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IPersistFile*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IPersistFile*)Unsafe.AsPointer(ref this));
        internal HRESULT GetClassID(global::System.Guid* p0) => ((Vtbl*)lpVtbl)->GetClassID_4((IPersistFile*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT IsDirty() => ((Vtbl*)lpVtbl)->IsDirty_5((IPersistFile*)Unsafe.AsPointer(ref this)).ThrowOnFailure();
        internal HRESULT Load(PCWSTR p0, STGM p1) => ((Vtbl*)lpVtbl)->Load_6((IPersistFile*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT Save(PCWSTR p0, BOOL p1) => ((Vtbl*)lpVtbl)->Save_7((IPersistFile*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT SaveCompleted(PCWSTR p0) => ((Vtbl*)lpVtbl)->SaveCompleted_8((IPersistFile*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetCurFile(PWSTR* p0) => ((Vtbl*)lpVtbl)->GetCurFile_9((IPersistFile*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
    }

    internal unsafe partial struct IPersistStream
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IPersistStream*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IPersistStream*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IPersistStream*)Unsafe.AsPointer(ref this));
        internal HRESULT GetClassID(global::System.Guid* p0) => ((Vtbl*)lpVtbl)->GetClassID_4((IPersistStream*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT IsDirty() => ((Vtbl*)lpVtbl)->IsDirty_5((IPersistStream*)Unsafe.AsPointer(ref this)).ThrowOnFailure();
        internal HRESULT Load(IStream* p0) => ((Vtbl*)lpVtbl)->Load_6((IPersistStream*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT Save(IStream* p0, BOOL p1) => ((Vtbl*)lpVtbl)->Save_7((IPersistStream*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT GetSizeMax(ulong* p0) => ((Vtbl*)lpVtbl)->GetSizeMax_8((IPersistStream*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
    }
}

namespace Windows.Win32.System.TaskScheduler
{
    internal unsafe partial struct IPrincipal
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IPrincipal*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IPrincipal*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IPrincipal*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IPrincipal*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetTypeInfo(uint p0, uint p1, global::Windows.Win32.System.Com.ITypeInfo** p2) => ((Vtbl*)lpVtbl)->GetTypeInfo_5((IPrincipal*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, global::Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IPrincipal*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, global::Windows.Win32.System.Com.DISPATCH_FLAGS p3, global::Windows.Win32.System.Com.DISPPARAMS* p4, global::Windows.Win32.System.Variant.VARIANT* p5, global::Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IPrincipal*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal global::Windows.Win32.Foundation.BSTR Id
        {
            get { global::Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_Id_8((IPrincipal*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Id_9((IPrincipal*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal global::Windows.Win32.Foundation.BSTR DisplayName
        {
            get { global::Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_DisplayName_10((IPrincipal*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_DisplayName_11((IPrincipal*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal global::Windows.Win32.Foundation.BSTR UserId
        {
            get { global::Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_UserId_12((IPrincipal*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_UserId_13((IPrincipal*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal TASK_LOGON_TYPE LogonType
        {
            get { TASK_LOGON_TYPE value; ((Vtbl*)lpVtbl)->get_LogonType_14((IPrincipal*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_LogonType_15((IPrincipal*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal global::Windows.Win32.Foundation.BSTR GroupId
        {
            get { global::Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_GroupId_16((IPrincipal*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_GroupId_17((IPrincipal*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal TASK_RUNLEVEL_TYPE RunLevel
        {
            get { TASK_RUNLEVEL_TYPE value; ((Vtbl*)lpVtbl)->get_RunLevel_18((IPrincipal*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_RunLevel_19((IPrincipal*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
    }

    internal unsafe partial struct IRegisteredTaskCollection
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetTypeInfo(uint p0, uint p1, Windows.Win32.System.Com.ITypeInfo** p2) => ((Vtbl*)lpVtbl)->GetTypeInfo_5((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, Windows.Win32.System.Com.DISPATCH_FLAGS p3, Windows.Win32.System.Com.DISPPARAMS* p4, Windows.Win32.System.Variant.VARIANT* p5, Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal HRESULT get_Item(Windows.Win32.System.Variant.VARIANT p0, IRegisteredTask** p1) => ((Vtbl*)lpVtbl)->get_Item_9((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal int Count
        {
            get { int value; ((Vtbl*)lpVtbl)->get_Count_8((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal Windows.Win32.System.Com.IUnknown* _NewEnum
        {
            get { Windows.Win32.System.Com.IUnknown* value; ((Vtbl*)lpVtbl)->get__NewEnum_10((IRegisteredTaskCollection*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
    }

    internal unsafe partial struct IRegistrationInfo
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IRegistrationInfo*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IRegistrationInfo*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IRegistrationInfo*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IRegistrationInfo*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetTypeInfo(uint p0, uint p1, Windows.Win32.System.Com.ITypeInfo** p2) => ((Vtbl*)lpVtbl)->GetTypeInfo_5((IRegistrationInfo*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IRegistrationInfo*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, Windows.Win32.System.Com.DISPATCH_FLAGS p3, Windows.Win32.System.Com.DISPPARAMS* p4, Windows.Win32.System.Variant.VARIANT* p5, Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IRegistrationInfo*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal Windows.Win32.Foundation.BSTR Description
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_Description_8((IRegistrationInfo*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Description_9((IRegistrationInfo*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal Windows.Win32.Foundation.BSTR Author
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_Author_10((IRegistrationInfo*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Author_11((IRegistrationInfo*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal Windows.Win32.Foundation.BSTR Version
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_Version_12((IRegistrationInfo*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Version_13((IRegistrationInfo*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal Windows.Win32.Foundation.BSTR Date
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_Date_14((IRegistrationInfo*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Date_15((IRegistrationInfo*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal Windows.Win32.Foundation.BSTR Documentation
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_Documentation_16((IRegistrationInfo*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Documentation_17((IRegistrationInfo*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal Windows.Win32.Foundation.BSTR XmlText
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_XmlText_18((IRegistrationInfo*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_XmlText_19((IRegistrationInfo*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal Windows.Win32.Foundation.BSTR URI
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_URI_20((IRegistrationInfo*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_URI_21((IRegistrationInfo*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal Windows.Win32.System.Variant.VARIANT SecurityDescriptor
        {
            get { Windows.Win32.System.Variant.VARIANT value; ((Vtbl*)lpVtbl)->get_SecurityDescriptor_22((IRegistrationInfo*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_SecurityDescriptor_23((IRegistrationInfo*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal Windows.Win32.Foundation.BSTR Source
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_Source_24((IRegistrationInfo*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Source_25((IRegistrationInfo*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
    }

    internal unsafe partial struct IRepetitionPattern
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IRepetitionPattern*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IRepetitionPattern*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IRepetitionPattern*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IRepetitionPattern*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetTypeInfo(uint p0, uint p1, ITypeInfo** p2) => ((Vtbl*)lpVtbl)->GetTypeInfo_5((IRepetitionPattern*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(Guid* p0, PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IRepetitionPattern*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, Guid* p1, uint p2, DISPATCH_FLAGS p3, DISPPARAMS* p4, VARIANT* p5, EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IRepetitionPattern*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal BSTR Interval
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_Interval_8((IRepetitionPattern*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Interval_9((IRepetitionPattern*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal BSTR Duration
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_Duration_10((IRepetitionPattern*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Duration_11((IRepetitionPattern*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL StopAtDurationEnd
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_StopAtDurationEnd_12((IRepetitionPattern*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_StopAtDurationEnd_13((IRepetitionPattern*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
    }

    internal unsafe partial struct IRunningTask
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((IRunningTask*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((IRunningTask*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((IRunningTask*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((IRunningTask*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetTypeInfo(uint p0, uint p1, ITypeInfo** p2) => ((Vtbl*)lpVtbl)->GetTypeInfo_5((IRunningTask*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(Guid* p0, PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((IRunningTask*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, Guid* p1, uint p2, DISPATCH_FLAGS p3, DISPPARAMS* p4, VARIANT* p5, EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((IRunningTask*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal HRESULT Stop() => ((Vtbl*)lpVtbl)->Stop_13((IRunningTask*)Unsafe.AsPointer(ref this)).ThrowOnFailure();
        internal HRESULT Refresh() => ((Vtbl*)lpVtbl)->Refresh_14((IRunningTask*)Unsafe.AsPointer(ref this)).ThrowOnFailure();
        internal BSTR Name
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_Name_8((IRunningTask*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal BSTR InstanceGuid
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_InstanceGuid_9((IRunningTask*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal BSTR Path
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_Path_10((IRunningTask*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal TASK_STATE State
        {
            get { TASK_STATE value; ((Vtbl*)lpVtbl)->get_State_11((IRunningTask*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal BSTR CurrentAction
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_CurrentAction_12((IRunningTask*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal uint EnginePID
        {
            get { uint value; ((Vtbl*)lpVtbl)->get_EnginePID_15((IRunningTask*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
    }

    internal unsafe partial struct ITaskFolder
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ITaskFolder*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((ITaskFolder*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((ITaskFolder*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((ITaskFolder*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetTypeInfo(uint p0, uint p1, Windows.Win32.System.Com.ITypeInfo** p2) => ((Vtbl*)lpVtbl)->GetTypeInfo_5((ITaskFolder*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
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
        internal Windows.Win32.Foundation.BSTR Name
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_Name_8((ITaskFolder*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal Windows.Win32.Foundation.BSTR Path
        {
            get { Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_Path_9((ITaskFolder*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
    }

    internal unsafe partial struct ITaskFolderCollection
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ITaskFolderCollection*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((ITaskFolderCollection*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((ITaskFolderCollection*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((ITaskFolderCollection*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetTypeInfo(uint p0, uint p1, global::Windows.Win32.System.Com.ITypeInfo** p2) => ((Vtbl*)lpVtbl)->GetTypeInfo_5((ITaskFolderCollection*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, global::Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((ITaskFolderCollection*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, global::Windows.Win32.System.Com.DISPATCH_FLAGS p3, global::Windows.Win32.System.Com.DISPPARAMS* p4, global::Windows.Win32.System.Variant.VARIANT* p5, global::Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((ITaskFolderCollection*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal HRESULT get_Item(global::Windows.Win32.System.Variant.VARIANT p0, global::Windows.Win32.System.TaskScheduler.ITaskFolder** p1) => ((Vtbl*)lpVtbl)->get_Item_9((ITaskFolderCollection*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal int Count
        {
            get { int value; ((Vtbl*)lpVtbl)->get_Count_8((ITaskFolderCollection*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal global::Windows.Win32.System.Com.IUnknown* _NewEnum
        {
            get { global::Windows.Win32.System.Com.IUnknown* value; ((Vtbl*)lpVtbl)->get__NewEnum_10((ITaskFolderCollection*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
    }

    internal unsafe partial struct ITaskService
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ITaskService*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((ITaskService*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((ITaskService*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((ITaskService*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetTypeInfo(uint p0, uint p1, global::Windows.Win32.System.Com.ITypeInfo** p2) => ((Vtbl*)lpVtbl)->GetTypeInfo_5((ITaskService*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(global::System.Guid* p0, global::Windows.Win32.Foundation.PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((ITaskService*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, global::System.Guid* p1, uint p2, global::Windows.Win32.System.Com.DISPATCH_FLAGS p3, global::Windows.Win32.System.Com.DISPPARAMS* p4, global::Windows.Win32.System.Variant.VARIANT* p5, global::Windows.Win32.System.Com.EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((ITaskService*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal HRESULT GetFolder(global::Windows.Win32.Foundation.BSTR p0, global::Windows.Win32.System.TaskScheduler.ITaskFolder** p1) => ((Vtbl*)lpVtbl)->GetFolder_8((ITaskService*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT GetRunningTasks(int p0, global::Windows.Win32.System.TaskScheduler.IRunningTaskCollection** p1) => ((Vtbl*)lpVtbl)->GetRunningTasks_9((ITaskService*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT NewTask(uint p0, global::Windows.Win32.System.TaskScheduler.ITaskDefinition** p1) => ((Vtbl*)lpVtbl)->NewTask_10((ITaskService*)Unsafe.AsPointer(ref this), p0, p1).ThrowOnFailure();
        internal HRESULT Connect(global::Windows.Win32.System.Variant.VARIANT p0, global::Windows.Win32.System.Variant.VARIANT p1, global::Windows.Win32.System.Variant.VARIANT p2, global::Windows.Win32.System.Variant.VARIANT p3) => ((Vtbl*)lpVtbl)->Connect_11((ITaskService*)Unsafe.AsPointer(ref this), p0, p1, p2, p3).ThrowOnFailure();
        internal global::Windows.Win32.Foundation.VARIANT_BOOL Connected
        {
            get { global::Windows.Win32.Foundation.VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_Connected_12((ITaskService*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal global::Windows.Win32.Foundation.BSTR TargetServer
        {
            get { global::Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_TargetServer_13((ITaskService*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal global::Windows.Win32.Foundation.BSTR ConnectedUser
        {
            get { global::Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_ConnectedUser_14((ITaskService*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal global::Windows.Win32.Foundation.BSTR ConnectedDomain
        {
            get { global::Windows.Win32.Foundation.BSTR value; ((Vtbl*)lpVtbl)->get_ConnectedDomain_15((ITaskService*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
        internal uint HighestVersion
        {
            get { uint value; ((Vtbl*)lpVtbl)->get_HighestVersion_16((ITaskService*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
        }
    }

    internal unsafe partial struct ITaskSettings
    {
        internal HRESULT QueryInterface(Guid* riid, void** ppvObject) => ((Vtbl*)lpVtbl)->QueryInterface_1((ITaskSettings*)Unsafe.AsPointer(ref this), riid, ppvObject);
        internal uint AddRef() => ((Vtbl*)lpVtbl)->AddRef_2((ITaskSettings*)Unsafe.AsPointer(ref this));
        internal uint Release() => ((Vtbl*)lpVtbl)->Release_3((ITaskSettings*)Unsafe.AsPointer(ref this));
        internal HRESULT GetTypeInfoCount(uint* p0) => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((ITaskSettings*)Unsafe.AsPointer(ref this), p0).ThrowOnFailure();
        internal HRESULT GetTypeInfo(uint p0, uint p1, ITypeInfo** p2) => ((Vtbl*)lpVtbl)->GetTypeInfo_5((ITaskSettings*)Unsafe.AsPointer(ref this), p0, p1, p2).ThrowOnFailure();
        internal HRESULT GetIDsOfNames(Guid* p0, PWSTR* p1, uint p2, uint p3, int* p4) => ((Vtbl*)lpVtbl)->GetIDsOfNames_6((ITaskSettings*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4).ThrowOnFailure();
        internal HRESULT Invoke(int p0, Guid* p1, uint p2, DISPATCH_FLAGS p3, DISPPARAMS* p4, Variant.VARIANT* p5, EXCEPINFO* p6, uint* p7) => ((Vtbl*)lpVtbl)->Invoke_7((ITaskSettings*)Unsafe.AsPointer(ref this), p0, p1, p2, p3, p4, p5, p6, p7).ThrowOnFailure();
        internal VARIANT_BOOL AllowDemandStart
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_AllowDemandStart_8((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_AllowDemandStart_9((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal BSTR RestartInterval
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_RestartInterval_10((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_RestartInterval_11((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal int RestartCount
        {
            get { int value; ((Vtbl*)lpVtbl)->get_RestartCount_12((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_RestartCount_13((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal TASK_INSTANCES_POLICY MultipleInstances
        {
            get { TASK_INSTANCES_POLICY value; ((Vtbl*)lpVtbl)->get_MultipleInstances_14((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_MultipleInstances_15((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL StopIfGoingOnBatteries
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_StopIfGoingOnBatteries_16((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_StopIfGoingOnBatteries_17((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL DisallowStartIfOnBatteries
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_DisallowStartIfOnBatteries_18((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_DisallowStartIfOnBatteries_19((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL AllowHardTerminate
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_AllowHardTerminate_20((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_AllowHardTerminate_21((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL StartWhenAvailable
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_StartWhenAvailable_22((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_StartWhenAvailable_23((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal BSTR XmlText
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_XmlText_24((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_XmlText_25((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL RunOnlyIfNetworkAvailable
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_RunOnlyIfNetworkAvailable_26((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_RunOnlyIfNetworkAvailable_27((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal BSTR ExecutionTimeLimit
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_ExecutionTimeLimit_28((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_ExecutionTimeLimit_29((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL Enabled
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_Enabled_30((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Enabled_31((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal BSTR DeleteExpiredTaskAfter
        {
            get { BSTR value; ((Vtbl*)lpVtbl)->get_DeleteExpiredTaskAfter_32((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_DeleteExpiredTaskAfter_33((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal int Priority
        {
            get { int value; ((Vtbl*)lpVtbl)->get_Priority_34((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Priority_35((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal TASK_COMPATIBILITY Compatibility
        {
            get { TASK_COMPATIBILITY value; ((Vtbl*)lpVtbl)->get_Compatibility_36((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Compatibility_37((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL Hidden
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_Hidden_38((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_Hidden_39((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal IIdleSettings* IdleSettings
        {
            get { IIdleSettings* value; ((Vtbl*)lpVtbl)->get_IdleSettings_40((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_IdleSettings_41((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL RunOnlyIfIdle
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_RunOnlyIfIdle_42((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_RunOnlyIfIdle_43((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal VARIANT_BOOL WakeToRun
        {
            get { VARIANT_BOOL value; ((Vtbl*)lpVtbl)->get_WakeToRun_44((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_WakeToRun_45((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
        internal INetworkSettings* NetworkSettings
        {
            get { INetworkSettings* value; ((Vtbl*)lpVtbl)->get_NetworkSettings_46((ITaskSettings*)Unsafe.AsPointer(ref this), &value).ThrowOnFailure(); return value; }
            set => ((Vtbl*)lpVtbl)->put_NetworkSettings_47((ITaskSettings*)Unsafe.AsPointer(ref this), value).ThrowOnFailure();
        }
    }
}
