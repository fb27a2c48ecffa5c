namespace Dalraro.AppCore;

/// <summary>
/// Fixed settings pages the app opens. Each page maps to a fixed address, so no caller
/// can smuggle in a URI scheme or a path that leaves the Windows settings namespace.
/// </summary>
public static class WindowsSettingsPages
{
    extension(WindowsSettingsPage page)
    {
        // A new Uri is built on each read; the strings are fixed, so parsing cannot fail.
        public Uri Address => new(page switch
        {
            WindowsSettingsPage.Taskbar => "ms-settings:taskbar",
            WindowsSettingsPage.StartupApps => "ms-settings:startupapps",
            WindowsSettingsPage.Notifications => "ms-settings:notifications",
            WindowsSettingsPage.Colours => "ms-settings:colors",
            WindowsSettingsPage.TextSize => "ms-settings:easeofaccess-display",
            WindowsSettingsPage.VisualEffects => "ms-settings:easeofaccess-visualeffects",
            _ => "ms-settings:quiethours",
        });
    }
}
