using System.Collections.Immutable;
using Dalraro.Domain;

namespace Dalraro.AppCore;

/// <summary>
/// One installed program on the child's machine (scan-and-pick app registry). The stable
/// identity is the host key higher layers store and enforce on (exe file name on Windows,
/// bundle identifier on macOS); the display name, executable path and category are how the
/// app chooser shows it.
/// </summary>
public sealed record InstalledApp(
  AppId Id,
  string Name,
  string? Path = null,
  AppCategory? Category = null,
  string? PackageFamilyName = null)
{
  /// <summary>The apps a machine scan or window hears about are named this way: id + label.</summary>
  public AppRef Ref => new(Id, Name);
}
