/*
 * Appends each exception, with a timestamp, to crash.log under the user's local application data,
 * creating the Logs folder first.
 */
using System;
using System.IO;

namespace Dalraro.App;

internal static class CrashLog
{
    private const string Folder = "Dalraro";

    public static string Path => System.IO.Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        Folder, "Logs", "crash.log");

    public static void Write(Exception? ex)
    {
        try
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path)!);
            // A null exception writes a line holding only the timestamp.
            File.AppendAllText(Path, $"{DateTimeOffset.Now:O} {ex}{Environment.NewLine}");
        }
        catch (IOException) { }
    }
}
