using System;

namespace Dalraro.AppCore;

/// <summary>
/// A call from the Setup page to the <see cref="SetupService"/>. Most are one-shot
/// ("do this now"); the six guard calls form a sequence: begin (with a deadline),
/// heartbeat (refresh), end or session ending (withdrawal).
///
/// <para>A closed hierarchy: the base constructor is private, so only the nested records
/// below can derive from it.</para>
/// </summary>
public abstract record SetupCall
{
	/// <summary>
	/// Nested records can reach this private constructor because they sit inside the type; no other
	/// type can, and the base is abstract, so every SetupCall is one of the ten sealed records
	/// below. A new kind of call must be added here as another nested record. The C# compiler still
	/// cannot prove a switch over SetupCall is exhaustive, so such a switch needs a default arm
	/// even when it names all ten cases.
	/// </summary>
	private SetupCall()
	{
	}

	/// <summary>
	/// Ask for the app to start, or no longer start, with Windows.
	/// </summary>
	/// <param name="On">On or Off.</param>
	public sealed record StartWithWindows(bool On) : SetupCall;

	/// <summary>
	/// Ask for the Watcher to be switched on or off.
	/// </summary>
	/// <param name="On">On or Off.</param>
	public sealed record Watcher(bool On) : SetupCall;

	/// <summary>
	/// Open one of the Windows settings pages.
	/// </summary>
	/// <param name="Page">The Windows settings page to open (<see cref="WindowsSettingsPage"/>).</param>
	public sealed record Open(WindowsSettingsPage Page) : SetupCall;

	/// <summary>
	/// Open a link in the browser, e.g. for documentation.
	/// </summary>
	/// <param name="Link">The URI to open.</param>
	public sealed record OpenLink(Uri Link) : SetupCall;

	/// <summary>Arm the safeguard.</summary>
	public sealed record SetUpGuard : SetupCall;

	/// <summary>Release the safeguard.</summary>
	public sealed record LetGuardGo : SetupCall;

	/// <summary>
	/// The user has loosened the safeguard, with timing.
	/// </summary>
	/// <param name="Until">The moment the loosening is to run until.</param>
	/// <param name="Started">When the loosening began.</param>
	public sealed record GuardBegin(DateTimeOffset Until, DateTimeOffset Started) : SetupCall;

	/// <summary>
	/// The page is still open, so the loosening is still going; refresh the deadline.
	/// </summary>
	public sealed record GuardHeartbeat : SetupCall;

	/// <summary>
	/// The loosening ended.
	/// </summary>
	public sealed record GuardEnd : SetupCall;

	/// <summary>
	/// The session itself is ending; withdraw the loosening immediately.
	/// </summary>
	public sealed record GuardSessionEnding : SetupCall;
}
