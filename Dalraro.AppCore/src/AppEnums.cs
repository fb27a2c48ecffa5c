/*
 * Small enums shared across the app core, naming pages, settings panes, help topics, guard and
 * startup states, notification and orb visibility, Windows settings pages and hotkey results; each
 * holds only named values.
 */
namespace Dalraro.AppCore;

public enum Page
{
    Today, Blocks, Lists, Breathe, Insights, Settings, Help, BlockEditor, ListEditor,
}

public enum SettingsPane
{
    General, Blocking, Browsers, Breathing, Notifications, About,
}

/// <summary>
/// The converter attribute makes JSON hold each value as its member name instead of its number.
/// </summary>
[System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<CaptionsSetting>))]
public enum CaptionsSetting
{
    Always, WhenNoHeadphones, Off,
}

public enum HelpTopic { DalraroHelp, WhatsDifferentOnAPc, KeyboardShortcuts, SendFeedback }

public enum GuardReply { Holding, NotHolding, Silent }

public enum GuardSetupStep { Explain, Waiting, Done, Failed }

public enum GuardState { NotInstalled, WaitingForAdministrator, Running, StoppedByAdministrator }

public enum Seed
{
    Fresh, Running, Firm, UltraHard, Focus, Unlock, Next, Empty, FirstDay, Uncovered,
    StartupRemoved, Error, SwitchedOff, OrbHidden, TodayFocus, NothingThisWeek,
}

public enum SwitchedOffBy { StartupApps, Administrator }

public enum SwitchedOffWhen
{
    WhileRunning, WhileClosed,
}

public enum NotificationSetting { Enabled, DisabledForDalraro, DisabledForUser, DisabledByPolicy }

public enum OrbVisibility { Shown, Hidden, Unknown }

public enum WindowsSettingsPage
{
    Taskbar, StartupApps, Notifications, Colours, TextSize, VisualEffects, Focus,
}

/// <summary>
/// Each modifier is a distinct power of two, so they combine by bitwise OR: Control | Shift is 1 +
/// 4 = 5, and None (0) means no modifier.
/// </summary>
[Flags]
public enum HotkeyModifiers
{
    None = 0,
    Control = 1,
    Alt = 2,
    Shift = 4,
    Windows = 8,
}

public enum HotkeyRegistration { Registered, Taken, Unavailable }
