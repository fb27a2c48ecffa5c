using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;

namespace Dalraro.Live;

public sealed partial class Notifier
{
    /// <summary>The notifier of the running app: its toasts go through Windows' own toast notifier.</summary>
    public Notifier(NotifierOptions options) : this(options, new WindowsToasts(options.AppUserModelId))
    {
    }
}

/// <summary>Windows' toast notifier for one app identity: shown, scheduled, and taken back by tag and group.</summary>
internal sealed class WindowsToasts(string appUserModelId) : IToastPlatform
{
    private readonly ToastNotifier _notifier = ToastNotificationManager.CreateToastNotifier(appUserModelId);

    public NotificationSetting Setting => _notifier.Setting;

    public void Show(ToastRequest toast) =>
        _notifier.Show(new ToastNotification(Document(toast.Xml)) { Tag = toast.Tag, Group = toast.Group, ExpirationTime = toast.Expires });

    public void Schedule(ToastRequest toast, DateTimeOffset at) =>
        _notifier.AddToSchedule(new ScheduledToastNotification(Document(toast.Xml), at) { Tag = toast.Tag, Group = toast.Group, ExpirationTime = toast.Expires });

    public void Remove(string tag, string group)
    {
        foreach (var scheduled in _notifier.GetScheduledToastNotifications().Where(s => s.Tag == tag && s.Group == group))
            _notifier.RemoveFromSchedule(scheduled);
        ToastNotificationManager.History.Remove(tag, group, appUserModelId);
    }

    public void Clear()
    {
        foreach (var scheduled in _notifier.GetScheduledToastNotifications()) _notifier.RemoveFromSchedule(scheduled);
        ToastNotificationManager.History.Clear(appUserModelId);
    }

    private static XmlDocument Document(string xml)
    {
        var document = new XmlDocument();
        document.LoadXml(xml);
        return document;
    }
}
