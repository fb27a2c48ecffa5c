using System;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.TaskScheduler;
using Windows.Win32.System.Variant;

namespace Dalraro.Live.Platform;

/// <summary>
/// Registers, reads and deletes tasks through the Task Scheduler 2.0 COM interfaces.
/// </summary>
internal static class ScheduledTasks
{
    // What the service returns for a folder or a task path that names nothing.
    private const int FileNotFound = unchecked((int)0x80070002);
    /// <summary>
    /// The service reports a missing folder and a missing task with either code.
    /// </summary>
    private const int PathNotFound = unchecked((int)0x80070003);
    /// <summary>
    /// Hidden tasks must be counted as well, or deleting a folder that still holds one would fail.
    /// </summary>
    private const int TaskEnumHidden = 1;

    /// <summary>Whether a task path names a task in Task Scheduler 2.0.</summary>
    public static bool Exists(string folder, string name) => Xml(folder, name) != null;

    /// <summary>A task's definition, or <c>null</c> when there is none.</summary>
    /// <remarks>Read back as XML, which is the service's own serialisation.</remarks>
    public static unsafe string? Xml(string folder, string name)
    {
        // Each call connects afresh and releases everything it got, in reverse order, on every
        // path.
        ITaskService* service = Connect();
        try
        {
            ITaskFolder* parent = Folder(service, folder);
            if (parent == null) return null;
            try
            {
                IRegisteredTask* task = FindTask(parent, name);
                if (task == null) return null;
                try
                {
                    BSTR xml = task->Xml;
                    try { return xml.ToString(); }
                    finally { PInvoke.SysFreeString(xml); }
                }
                finally { task->Release(); }
            }
            finally { parent->Release(); }
        }
        finally { service->Release(); }
    }

    /// <summary>
    /// Registers a local task defined by its XML image.
    /// </summary>
    /// <param name="folder">The full <c>\Path\To</c> parent folder; created when it does not exist.</param>
    /// <param name="name">The task's base name.</param>
    /// <param name="xml">A task definition in Task Scheduler's XML form.</param>
    public static unsafe void Register(string folder, string name, string xml)
    {
        ITaskService* service = Connect();
        try
        {
            ITaskFolder* target = Folder(service, folder);
            // An existing folder is reused; the rest of the path is created as needed.
            if (target == null) target = CreateFolder(service, folder);
            try
            {
                using var baseName = new Bstr(name);
                using var definition = new Bstr(xml);
                IRegisteredTask* registered;
                // 6 lets a second registration replace the first instead of failing on a duplicate
                // name.
                target->RegisterTask(baseName.Value, definition.Value, 6 /* TASK_CREATE_OR_UPDATE */, default, default,
                    TASK_LOGON_TYPE.TASK_LOGON_INTERACTIVE_TOKEN, default, &registered);
                // Released at once; only the registration's side effect is wanted.
                registered->Release();
            }
            finally { target->Release(); }
        }
        finally { service->Release(); }
    }

    /// <summary>
    /// Deletes a task from a folder, or does nothing when it is not there; the folder is
    /// left standing.
    /// </summary>
    public static unsafe void Delete(string folder, string name)
    {
        ITaskService* service = Connect();
        try
        {
            ITaskFolder* target = Folder(service, folder);
            if (target == null) return;
            try
            {
                using var baseName = new Bstr(name);
                target->DeleteTask(baseName.Value, 0);
            }
            catch (Exception ex) when (IsNotFound(ex))
            {
                // Already gone.
            }
            finally { target->Release(); }
        }
        finally { service->Release(); }
    }

    /// <summary>Deletes a folder when it holds no tasks, hidden ones included, and no subfolders.</summary>
    public static unsafe void DeleteFolderIfEmpty(string folder)
    {
        var (parent, baseName) = Split(folder);
        // The root has an empty base name, for example "\" or "".
        if (baseName.Length == 0) return; // the root is never deleted
        ITaskService* service = Connect();
        try
        {
            ITaskFolder* folderObject = Folder(service, folder);
            if (folderObject == null) return;
            bool empty;
            try
            {
                IRegisteredTaskCollection* tasks;
                folderObject->GetTasks(TaskEnumHidden, &tasks);
                int tasksLeft = tasks->Count;
                tasks->Release();
                ITaskFolderCollection* folders;
                folderObject->GetFolders(0, &folders);
                int foldersLeft = folders->Count;
                folders->Release();
                empty = tasksLeft == 0 && foldersLeft == 0;
            }
            finally { folderObject->Release(); }
            // The folder pointer is released before the parent is opened, so the delete does not
            // run while this process still holds it.
            if (!empty) return;

            ITaskFolder* parentObject = Folder(service, parent);
            if (parentObject == null) return;
            try
            {
                using var name = new Bstr(baseName);
                parentObject->DeleteFolder(name.Value, 0);
            }
            catch (Exception ex) when (IsNotFound(ex)) { }
            finally { parentObject->Release(); }
        }
        finally { service->Release(); }
    }

    /// <summary>Whether a task folder exists.</summary>
    public static unsafe bool FolderExists(string folder)
    {
        ITaskService* service = Connect();
        try
        {
            ITaskFolder* found = Folder(service, folder);
            if (found == null) return false;
            found->Release();
            return true;
        }
        finally { service->Release(); }
    }

    /// <summary>The parent folder and the base name of a folder path.</summary>
    internal static (string Parent, string Name) Split(string folder)
    {
        string normalised = Normalize(folder);
        int slash = normalised.LastIndexOf('\\');
        // A top-level folder such as "\A" has its slash at 0, so the parent is the root.
        return slash > 0
            ? (normalised[..slash], normalised[(slash + 1)..])
            : ("\\", normalised.TrimStart('\\'));
    }

    /// <summary>The <c>\Path\To</c> form Task Scheduler 2.0 expects, with one leading backslash and no trailing one.</summary>
    internal static string Normalize(string folder)
    {
        ArgumentNullException.ThrowIfNull(folder);
        // "  A\B\ " becomes "\A\B", and an empty or blank path becomes "\", the root.
        return "\\" + folder.Trim().Trim('\\');
    }

    private static unsafe ITaskService* Connect()
    {
        ITaskService* service;
        global::Windows.Win32.System.TaskScheduler.TaskScheduler.CreateInstance(out service).ThrowOnFailure();
        try
        {
            // Empty arguments connect to the local service as the current user.
            service->Connect(default, default, default, default);
        }
        catch
        {
            // Released here because the caller never sees a pointer whose connection failed.
            service->Release();
            throw;
        }
        return service;
    }

    private static unsafe ITaskFolder* Folder(ITaskService* service, string folder)
    {
        using var path = new Bstr(Normalize(folder));
        try
        {
            ITaskFolder* found;
            service->GetFolder(path.Value, &found);
            return found;
        }
        catch (Exception ex) when (IsNotFound(ex)) { return null; }
    }

    // A parent that does not exist yet is created first.
    private static unsafe ITaskFolder* CreateFolder(ITaskService* service, string folder)
    {
        var (parent, baseName) = Split(folder);
        ITaskFolder* parentObject = Folder(service, parent);
        // Recursion ends at the root, which always exists.
        if (parentObject == null) parentObject = CreateFolder(service, parent);
        try
        {
            using var name = new Bstr(baseName);
            ITaskFolder* created;
            parentObject->CreateFolder(name.Value, default, &created);
            return created;
        }
        finally { parentObject->Release(); }
    }

    private static unsafe IRegisteredTask* FindTask(ITaskFolder* folder, string name)
    {
        using var baseName = new Bstr(name);
        try
        {
            IRegisteredTask* task;
            folder->GetTask(baseName.Value, &task);
            return task;
        }
        catch (Exception ex) when (IsNotFound(ex)) { return null; }
    }

    private static bool IsNotFound(Exception ex) => ex.HResult is FileNotFound or PathNotFound;

    private readonly struct Bstr : IDisposable
    {
        private readonly nint _text;
        /// <summary>
        /// Freed on Dispose, so a Bstr must stay alive until the native call that uses it returns.
        /// </summary>
        public Bstr(string text) => _text = Marshal.StringToBSTR(text);

        public BSTR Value => new(_text);
        public void Dispose() => Marshal.FreeBSTR(_text);
    }
}
