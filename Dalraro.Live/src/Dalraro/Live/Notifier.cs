using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Dalraro.AppCore;
using Dalraro.Shared;
using Microsoft.Win32;

namespace Dalraro.Live;

/// <summary>
/// How the <see cref="Notifier"/> attributes, registers and links its toasts.
/// </summary>
public sealed record NotifierOptions
{
    /// <summary>
    /// These defaults apply unless an init setter overrides them, so a caller that only sets
    /// AppUserModelId still gets a name, a registry branch, a scheme, a clock and a log that
    /// discards everything.
    /// </summary>
    public NotifierOptions()
    {
        DisplayName = "Dalraro";
        Register = true;
        RegistrationKey = "Software\\Classes\\AppUserModelId";
        LinkScheme = "dalraro";
        Clocks = new SystemClocks();
        Log = _ => { };
    }

    /// <summary>The identity the toasts are attributed to. Required — toasts
    /// for no identity attribute to nobody.</summary>
    public required string AppUserModelId { get; init; }

    /// <summary>The name Windows shows above the text.</summary>
    public string? DisplayName { get; init; }

    /// <summary>The bitmap Windows shows at the left. <c>null</c> when there is
    /// none, in which case <see cref="Notifier.Register"/> takes a left-over
    /// one away.</summary>
    public string? IconPath { get; init; }

    /// <summary>
    /// Whether <see cref="Notifier.Register"/> runs once, at construction — on
    /// by default.
    /// </summary>
    public bool Register { get; init; }

    /// <summary>The registry branch the identity's registration is written
    /// under (<see cref="Notifier.Register"/>).</summary>
    public string? RegistrationKey { get; init; }

    /// <summary>The URI scheme a notification's link points at — the same one
    /// <see cref="Dalraro.Live.JumpList"/> points its tasks at.</summary>
    public string? LinkScheme { get; init; }

    /// <summary>Where the current time comes from.</summary>
    public IClocks Clocks { get; init; }

    /// <summary>Problems only — the host owns the log.</summary>
    public Action<string> Log { get; init; }
}

public sealed partial class Notifier : INotifier
{
    internal const string Group = "dalraro";

    private readonly NotifierOptions _options;
    private readonly IToastPlatform _toasts;

    /// <summary>
    /// 10.0.22621 is the lowest build for which the urgent scenario is emitted; on older builds the
    /// attribute is left out entirely.
    /// </summary>
    internal bool UrgentSupported { get; init; } = OperatingSystem.IsWindowsVersionAtLeast(10, 0, 22621);

    internal Notifier(NotifierOptions options, IToastPlatform toasts)
    {
        ArgumentNullException.ThrowIfNull(options);

        _options = options;
        _toasts = toasts;

        // Registration runs inside the constructor, so a registry failure propagates out of `new`
        // unless Register is turned off.
        if (options.Register) Register();
    }

    /// <summary><see cref="Dalraro.AppCore.NotificationSetting"/>. A platform that throws here reads as
    /// <c>Enabled</c>: a check that could fail would fail exactly when nothing
    /// else works either.</summary>
    public NotificationSetting Setting
    {
        get
        {
            try
            {
                // Every value that is not mapped to a disabled state, including any that Windows
                // adds later, reads as Enabled.
                return _toasts.Setting switch
                {
                    Windows.UI.Notifications.NotificationSetting.DisabledForApplication
                        or Windows.UI.Notifications.NotificationSetting.DisabledByManifest =>
                        NotificationSetting.DisabledForDalraro,
                    Windows.UI.Notifications.NotificationSetting.DisabledForUser =>
                        NotificationSetting.DisabledForUser,
                    Windows.UI.Notifications.NotificationSetting.DisabledByGroupPolicy =>
                        NotificationSetting.DisabledByPolicy,
                    _ => NotificationSetting.Enabled,
                };
            }
            catch (COMException)
            {
                return NotificationSetting.Enabled;
            }
        }
    }

    public void Schedule(DalraroNotification notification)
    {
        ArgumentNullException.ThrowIfNull(notification);

        // Without this, rescheduling an id leaves *both* toasts: the scheduled one
        // and the one already shown.
        Cancel([notification.Id]);

        // Any target time no more than one second after now is shown immediately rather than
        // scheduled. For example, with now at 12:00:00, a target of 12:00:01 is shown at once,
        // while 12:00:02 is scheduled.
        var now = _options.Clocks.Now();
        var at = notification.At is { } future && future > now + TimeSpan.FromSeconds(1) ? (DateTimeOffset?)future : null;
        // Expiry counts from the moment the toast actually appears. A "breatheBreak" scheduled for
        // 14:00 expires at 14:30, whatever the time when it was queued.
        var request = new ToastRequest(
            Xml(notification),
            Tag(notification.Id), Group,
            // `Expires` bounds how long the toast may sit: one whose moment has
            // passed must not be left where it still reads as something to do.
            Expires: Expiry(notification.Id, at ?? now));

        try
        {
            if (at is { } when)
            {
                _toasts.Schedule(request, when);
            }
            else
                _toasts.Show(request);
        }
        catch (Exception e) when (e is COMException or ArgumentException or InvalidOperationException
          or UnauthorizedAccessException)
        {
            // Windows refusing one notification is not a reason to lose the rest of this
            // pass.
            _options.Log($"Notifications: Windows refused '{notification.Id}' (0x{e.HResult:X8}).");
        }
    }

    public void Cancel(IReadOnlyCollection<string> ids)
    {
        ArgumentNullException.ThrowIfNull(ids);

        // Each id is removed on its own, so one failed removal does not stop the rest. Any
        // exception type not listed here still aborts the loop.
        foreach (var id in ids)
        {
            try
            {
                _toasts.Remove(Tag(id), Group);
            }
            catch (Exception e) when
                (e is COMException or ArgumentException or InvalidOperationException)
            {
                _options.Log($"Notifications: taking back '{id}' failed (0x{e.HResult:X8}).");
            }
        }
    }

    /// <summary>
    /// Writes the per-user registration Windows reads for the toasts' name and
    /// icon.
    /// </summary>
    public void Register()
    {
        // `CreateSubKey`, not `OpenSubKey`: the branch is ours.
        using var key = Registry.CurrentUser.CreateSubKey(RegistrationPath, writable: true);

        // This assumes DisplayName is not null; a caller that sets it to null while keeping
        // registration on passes null into SetValue.
        key!.SetValue("DisplayName", _options.DisplayName!, RegistryValueKind.String);

        if (_options.IconPath is { } icon)
            key.SetValue("IconUri", icon, RegistryValueKind.String);
        else
            // No icon: one left over from an earlier run would still be drawn.
            key.DeleteValue("IconUri", throwOnMissingValue: false);
    }

    /// <summary>
    /// For an uninstaller and nothing else — *not* for "Quit".
    /// </summary>
    public void Unregister()
    {
        try
        {
            _toasts.Clear();
        }
        catch (COMException e)
        {
            _options.Log($"Notifications: clearing failed (0x{e.HResult:X8}).");
        }
        // The registry tree is removed even when clearing the toasts failed. A missing key is not
        // treated as an error.
        Registry.CurrentUser.DeleteSubKeyTree(RegistrationPath, throwOnMissingSubKey: false);
    }

    /// <summary>
    /// The full path is the branch plus the identity, so Debug and release builds register under
    /// separate keys.
    /// </summary>
    private string RegistrationPath =>
        _options.RegistrationKey + "\\" + _options.AppUserModelId;

    /// <summary>
    /// When a toast stops being presentable: each kind of notification names a
    /// moment, and one left on screen long after it passed invites an answer
    /// about time already gone.
    /// </summary>
    internal static DateTimeOffset Expiry(string id, DateTimeOffset shown)
    {
        ArgumentNullException.ThrowIfNull(id);

        // Arms are tested from the top down, so an id matching none of the prefixes or exact names
        // gets one day.
        var lifetime = id switch
        {
            _ when id.StartsWith("unlock.", StringComparison.Ordinal) => TimeSpan.FromMinutes(1),
            "breatheBreak" => TimeSpan.FromMinutes(30),
            _ when id.StartsWith("focus.", StringComparison.Ordinal) => TimeSpan.FromHours(1),
            _ when id.StartsWith("ended.", StringComparison.Ordinal) => TimeSpan.FromHours(1),
            "relaunch" or "stillRunning" => TimeSpan.FromHours(1),
            _ when id.StartsWith("uncovered.", StringComparison.Ordinal) => TimeSpan.FromHours(12),
            _ => TimeSpan.FromDays(1),
        };

        return shown + lifetime;
    }

    /// <summary>The toast tag for <paramref name="id"/>: the id itself, or its
    /// SHA-256 in hex when it is longer than 64 characters.</summary>
    internal static string Tag(string id)
    {
        // The 64-character limit is checked against the id's length. A hashed tag is 64 uppercase
        // hex characters, so every tag stays within 64 characters, and long ids map to the same
        // tag each time, which keeps Cancel able to find them.
        if (id.Length > 64)
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(id)));

        return id;
    }

    /// <param name="notification">Its <see cref="DalraroNotification.Urgent"/> flag asks for the
    /// urgent scenario where Windows supports it (<see cref="UrgentSupported"/>).</param>
    /// <returns>The toast XML.</returns>
    // `launch` is the destination, and it is Lénto's own URI, opened by protocol
    // activation.
    internal string Xml(DalraroNotification notification)
    {
        // A notification without a link opens the main view.
        var target = notification.Link ?? new DalraroLink.Main();
        var destination = target.ToUri(_options.LinkScheme).OriginalString;

        // A null child is skipped by XElement, so the scenario attribute is only present when it
        // applies. Title and Body are escaped as XML text.
        var xml = new XElement("toast",
            new XAttribute("launch", destination),
            new XAttribute("activationType", "protocol"),
            notification.Urgent && UrgentSupported
                ? new XAttribute("scenario", "urgent")
                : null,
            new XElement("visual", new XElement("binding",
                new XAttribute("template", "ToastGeneric"),
                new XElement("text", notification.Title),
                new XElement("text", notification.Body))));

        return xml.ToString(SaveOptions.DisableFormatting);
    }
}
