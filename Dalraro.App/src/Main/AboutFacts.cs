using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Dalraro.Localization;
using static Dalraro.Localization.Copy;

namespace Dalraro.App.Main;

///
/// The three facts the About block states, read once from the
/// executable's own identity rather than typed twice. The build is the
/// text in parentheses after the version, or "0" when there is none;
/// the architecture is the process's, not a hard-coded guess that a
/// non-x64 install would have to fix.
///
internal sealed record AboutFacts(string Version, string Build, string Architecture)
{
    public static AboutFacts Current { get; } = Read();

    public string Line => Copy.Settings.Version(Version, Build, Architecture);

    private static AboutFacts Read()
    {
        string fileVersion = typeof(AboutFacts).Assembly
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
            ?? "1.0";
        // Split always yields at least one element, so this always matches and drops everything
        // from the first '+', such as build metadata appended to the informational version.
        if (fileVersion.Split('+') is [var strippedFileVersion, ..])
        {
            fileVersion = strippedFileVersion;
        }

        int leftParen = fileVersion.IndexOf('(', StringComparison.Ordinal);
        int rightParen = fileVersion.IndexOf(')', StringComparison.Ordinal);
        // A '(' at index 0 counts as absent, which leaves the version non-empty. For example,
        // "2.3.1 (417)" gives version "2.3.1" and build "417".
        string macro = leftParen > 0 ? fileVersion[..leftParen].Trim() : fileVersion.Trim();
        // A ')' before the '(' or a missing ')' falls back to "0".
        string build = leftParen > 0 && rightParen > leftParen
            ? fileVersion[(leftParen + 1)..rightParen]
            : "0";

        string architecture = RuntimeInformation.ProcessArchitecture == System.Runtime.InteropServices.Architecture.Arm64 ? "Arm64" : "x64";
        return new AboutFacts(macro, build, architecture);
    }
}
