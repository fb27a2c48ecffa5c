using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.System.Com.StructuredStorage;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.Shell.Common;
using Windows.Win32.UI.Shell.PropertiesSystem;

namespace Dalraro.Live;

public static partial class JumpList
{
    private const ushort VT_LPWSTR = 31;

    /// <summary>Replaces the jump list's tasks with <paramref name="tasks"/>, each a link to <paramref name="exePath"/>.</summary>
    private static unsafe void Write(string appId, string exePath, IReadOnlyList<JumpTask> tasks)
    {
        DestinationList.CreateInstance<ICustomDestinationList>(out var list).ThrowOnFailure();
        try
        {
            list->SetAppID(appId);
            uint slots;
            var arrayId = typeof(IObjectArray).GUID;
            void* removed;
            list->BeginList(&slots, &arrayId, &removed);
            ((IUnknown*)removed)->Release();

            EnumerableObjectCollection.CreateInstance<IObjectCollection>(out var collection).ThrowOnFailure();
            try
            {
                foreach (var task in tasks) collection->AddObject((IUnknown*)Link(exePath, task));
                list->AddUserTasks((IObjectArray*)collection);
            }
            finally { collection->Release(); }
            list->CommitList();
        }
        finally { list->Release(); }
    }

    /// <summary>A shell link that starts the app with the task's link, titled and described as the task.</summary>
    private static unsafe IShellLinkW* Link(string exePath, JumpTask task)
    {
        ShellLink.CreateInstance<IShellLinkW>(out var link).ThrowOnFailure();
        link->SetPath(exePath);
        link->SetArguments(task.Link);
        link->SetDescription(task.Description);
        link->QueryInterface<IPropertyStore>(out var properties).ThrowOnFailure();
        try
        {
            var title = new PROPVARIANT { vt = VT_LPWSTR, pwszVal = (char*)Marshal.StringToCoTaskMemUni(task.Title) };
            try
            {
                properties->SetValue(PInvoke.PKEY_Title, title);
                properties->Commit();
            }
            finally { PInvoke.PropVariantClear(ref title); }
        }
        finally { properties->Release(); }
        return link;
    }
}
