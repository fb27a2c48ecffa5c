using Windows.Win32.Storage.FileSystem;
using Windows.Win32.System.Com;
using Windows.Win32.UI.Shell;

namespace Dalraro.Live.Platform;

/// <summary>What a shortcut (.lnk) starts: its target and its arguments.</summary>
internal static class ShellLinks
{
    /// <summary>The target and arguments of the shortcut at <paramref name="path"/>, or null when it can't be read.</summary>
    public static unsafe (string Path, string Arguments)? Read(string path)
    {
        if (ShellLink.CreateInstance<IShellLinkW>(out var link).Failed) return null;
        try
        {
            if (link->QueryInterface<IPersistFile>(out var file).Failed) return null;
            try { file->Load(path, STGM.STGM_READ); }
            finally { file->Release(); }

            Span<char> target = stackalloc char[1024];
            var found = default(WIN32_FIND_DATAW);
            link->GetPath(target, ref found, 0);
            Span<char> arguments = stackalloc char[1024];
            link->GetArguments(arguments);
            var text = new string(target[..Math.Max(0, target.IndexOf('\0'))]);
            return text.Length == 0 ? null : (text, new string(arguments[..Math.Max(0, arguments.IndexOf('\0'))]));
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            return null;
        }
        finally { link->Release(); }
    }
}
