/*
 * Abstracts toast delivery: show now, schedule for later, remove by tag and group, clear all, and
 * read the notification setting.
 */
using Windows.UI.Notifications;

namespace Dalraro.Live;

internal interface IToastPlatform
{
    NotificationSetting Setting { get; }

    void Show(ToastRequest toast);
    void Schedule(ToastRequest toast, DateTimeOffset at);
    void Remove(string tag, string group);
    void Clear();
}
