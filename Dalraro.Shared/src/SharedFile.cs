using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace Dalraro.Shared;

/// <summary>One JSON file that one process writes and another reads.</summary>
public sealed class SharedFile<T>(string path, JsonTypeInfo<T> type) where T : class
{
    public string Path { get; } = path;

    /// <summary>The file's value, or null when it is missing or unreadable.</summary>
    public T? Read()
    {
        try
        {
            // Sharing delete and write lets the writer move a new file over this one mid-read.
            using var stream = new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            return JsonSerializer.Deserialize(stream, type);
        }
        catch (Exception error) when (error is IOException or UnauthorizedAccessException or JsonException)
        {
            return null;
        }
    }

    /// <summary>Writes a temporary file beside it and moves it over, so a reader never sees half a file.</summary>
    public void Write(T value)
    {
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path)!);
        var temporary = Path + ".tmp";
        File.WriteAllBytes(temporary, JsonSerializer.SerializeToUtf8Bytes(value, type));
        File.Move(temporary, Path, overwrite: true);
    }
}

/// <summary>The folder the app shares with the watcher, the widgets and the uninstaller.</summary>
public static class SharedFolder
{
    /// <summary><c>%LOCALAPPDATA%\Dalraro\Shared</c>, or under Dalraro-Debug for a debug build.</summary>
    public static string Default(bool debug = false) =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            debug ? "Dalraro-Debug" : "Dalraro", "Shared");

    public static SharedFile<WidgetSnapshot> Widgets(string folder) =>
        new(Path.Combine(folder, "widgets.json"), SharedJsonContext.Default.WidgetSnapshot);

    public static SharedFile<KeepAliveState> KeepAlive(string folder) =>
        new(Path.Combine(folder, "keepalive.json"), SharedJsonContext.Default.KeepAliveState);
}
