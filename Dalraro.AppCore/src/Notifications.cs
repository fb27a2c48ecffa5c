using System.Runtime.CompilerServices;
using Dalraro.Shared;

namespace Dalraro.AppCore;

/// <summary>
/// One notification, as the app thinks of it.
/// </summary>
public sealed record DalraroNotification(
    string Id,
    string Title,
    string Body,
    DateTimeOffset? At = null,
    DalraroLink? Link = null,
    bool Urgent = false);

/// <summary>
/// Identifiers that always mean the same thing, however the notification is
/// refreshed. A fixed id means a fixed event: to the system it replaces the
/// one already shown rather than stacking them up.
/// </summary>
public static class NotificationIds
{
    /// <summary>
    /// One id per grant, so each unlock's notification stands on its own.
    /// </summary>
    public static string OneMinute(Guid grant) => $"unlock.{grant:N}";
    /// <summary>
    /// Each focus session has its own id, so completions never replace one another.
    /// </summary>
    public static string FocusDone(Guid focus) => $"focus.{focus:N}";
    /// <summary>
    /// Lowercased so that "Chrome" and "chrome" share one notification; an upper-case name is
    /// converted rather than kept.
    /// </summary>
    public static string Uncovered(string browser) => "uncovered." + browser.ToLowerInvariant();
    /// <summary>
    /// With no block id, all such notifications share "ended.focus" and replace each other.
    /// </summary>
    public static string Ended(Guid? block) =>
        block is { } value ? $"ended.{value:N}" : "ended.focus";
    public const string BreatheBreak = "breatheBreak";

    /// <summary>
    /// This morning's recap. One fixed id, so a new one replaces the last.
    /// </summary>
    public const string Recap = "recap";

    public const string Relaunch = "relaunch";

    public const string StartupSwitchedOff = "startup.switchedOff";

    public const string StillRunning = "stillRunning";
}

/// <summary>
/// Records every request, for tests.
/// </summary>
public sealed class FakeNotifier(NotificationSetting setting = NotificationSetting.Enabled) : INotifier
{
    public NotificationSetting Setting { get; set; } = setting;
    public List<DalraroNotification> Scheduled { get; } = [];
    public List<string> Cancelled { get; } = [];

    /// <summary>Everything ever posted, replaced entries included.</summary>
    public List<DalraroNotification> Sent { get; } = [];

    public void Schedule(DalraroNotification notification)
    {
        ArgumentNullException.ThrowIfNull(notification);
        // Scheduling an id that is already pending replaces it, as the system would, while Sent
        // keeps every post.
        Scheduled.RemoveAll(note => note.Id == notification.Id);
        Scheduled.Add(notification);
        Sent.Add(notification);
    }

    public void Cancel(IReadOnlyCollection<string> ids)
    {
        ArgumentNullException.ThrowIfNull(ids);
        Cancelled.AddRange(ids);
        // Records every id it is asked to cancel, including ids that were never scheduled.
        Scheduled.RemoveAll(note => ids.Contains(note.Id));
    }
}
