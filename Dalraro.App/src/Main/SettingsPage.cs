/*
 * Builds the Settings page's view from an app model and a router, and draws one pane of cards at a
 * time inside a frame that holds the pane-name strip. Render first collects every value the cards
 * are drawn from into a Facts record. It rebuilds the pane only when that record differs from the
 * last one drawn. Router property changes and update-status events call back into Render, and each
 * pane's controls write changes through model.Update or the model's setter methods. Shortcut rows
 * keep a small listening state that suspends global shortcuts through the router while keys are
 * being captured. A reset-all-data confirmation is shown whenever the router's Dialog asks for
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.UI.Core;
using Page = Dalraro.AppCore.Page;
using Window = Dalraro.AppCore.Window;
using WinVirtualKey = Windows.System.VirtualKey;

namespace Dalraro.App.Main;

/// <summary>The Settings page: one pane at a time, chosen from a strip of pane names.</summary>
internal sealed class SettingsPage : IMainPage
{
    /// <summary>
    /// The order here must match the names array in Render, because Array.IndexOf on this array
    /// gives the selected strip index and Select maps a strip index back through it. For example,
    /// Browsers is index 2 in both lists. Adding a pane means changing this array, the names and
    /// the switch in Render together.
    /// </summary>
    private static readonly SettingsPane[] Panes =
    [
        SettingsPane.General, SettingsPane.Blocking, SettingsPane.Browsers,
        SettingsPane.Breathing, SettingsPane.Notifications, SettingsPane.About,
    ];

    private readonly AppModel _model;
    private readonly Router _router;
    /// <summary>
    /// Owns the root element and registers controls under string ids such as "general.start". Those
    /// ids double as automation ids, and StopListeningSoon relies on them.
    /// </summary>
    private readonly PaneFrame _frame = new();
    /// <summary>
    /// The last Facts that were drawn. It is null before the first Render, so the first call always
    /// draws.
    /// </summary>
    private Facts? _drawn;
    /// <summary>
    /// The shortcut row that is capturing keys, if any. While it is non-null, global shortcuts have
    /// been suspended through the router, and every path that clears it resumes them.
    /// </summary>
    private Shortcut? _listening;
    /// <summary>
    /// An error shown under one shortcut row. Listen and StopListening both clear it, so a message
    /// lasts only until the next attempt or until the row is left.
    /// </summary>
    private (Shortcut Shortcut, string Message)? _problem;
    /// <summary>
    /// True while the reset confirmation is on screen, so repeated router notifications don't open
    /// a second dialog.
    /// </summary>
    private bool _asking;

    /// <summary>
    /// Defaults to AboutFacts.Current. Because it is init-only, a different value can be given only
    /// when the page is created.
    /// </summary>
    public AboutFacts About { get; init; } = AboutFacts.Current;

    private static readonly Uri FaqLink = new("https://dalraro.example/faq");
    private static readonly Uri UltraHardLink = new("https://dalraro.example/faq#ultra-hard-mode");
    private static readonly Uri LicenceLink = new("https://openfontlicense.org");

    /// <summary>
    /// Restores the last pane the user chose, but only when the router is still on General. That
    /// way an explicit request for another pane wins. A stored string that doesn't parse as a pane
    /// name (case is ignored) leaves General in place.
    /// </summary>
    public SettingsPage(AppModel model, Router router)
    {
        _model = model;
        _router = router;

        if (router.SettingsPane == SettingsPane.General
            && Enum.TryParse(model.Settings.LastSettingsPane, true, out SettingsPane stored))
        {
            router.SettingsPane = stored;
        }

        // The page subscribes on Loaded and unsubscribes on Unloaded, so it listens to the router
        // and updates only while it is shown. RecheckSystem runs before Render, so the first draw
        // sees whatever it refreshes. AnswerDialog then picks up a reset request that was made
        // before the page loaded.
        View.Loaded += (_, _) =>
        {
            _router.PropertyChanged += OnRouter;
            _model.Env.Updates.Changed += OnUpdates;
            _model.RecheckSystem();
            Render();
            AnswerDialog();
        };
        View.Unloaded += (_, _) =>
        {
            _router.PropertyChanged -= OnRouter;
            _model.Env.Updates.Changed -= OnUpdates;
            // Leaving the page mid-capture must still resume global shortcuts. No render is done
            // because the view is going away.
            if (_listening is not null) StopListening(render: false);
        };
    }

    public FrameworkElement View => _frame.Root;

    /// <summary>Everything the pane is drawn from, in one comparison, so a render that would change
    /// nothing is skipped.</summary>
    private sealed record Facts(
        SettingsPane Pane, string Language, bool Dark, bool Contrast, double TextScale,
        WindowsSettings Settings, string? LockName, Strictness? LockStrictness, string LockUntil,
        ShortcutRegistrations Shortcuts, OrbVisibility Orb, BlockingHealth Health,
        GuardState Guard, bool Admin, bool CanLetGuardGo, int ExitsLeft,
        DateTimeOffset ExitsReset, NotificationSetting Notifications,
        System.Collections.Immutable.ImmutableArray<AppList> Lists,
        bool UpdatesAvailable, DateTimeOffset? LastChecked, bool Checking,
        string? NewVersion, bool CanInstall, DateOnly Today,
        Shortcut? Listening, string? Problem);

    /// <summary>
    /// Gathers the inputs of every pane into one value. Records compare field by field, so Render
    /// can skip work with a single equality test. Today is included so that crossing midnight
    /// redraws day-based text such as the last update check.
    /// </summary>
    private Facts Read()
    {
        AppModel model = _model;
        IUpdates updates = model.Env.Updates;
        ActiveSource? source = model.SettingsLock;
        // LastSettingsPane is blanked before comparison because Select writes it on every pane
        // change. The pane itself is already compared through the first field, so the stored copy
        // would only add noise.
        return new Facts(
            _router.SettingsPane, Strings.Language, Appearance.IsDark, Appearance.IsContrast,
            Appearance.TextScale, model.Settings with { LastSettingsPane = "" },
            source?.Name, source?.Strictness, model.SettingsLockUntil,
            model.ShortcutRegistrations, model.OrbVisibility, model.Health,
            model.Guard, model.IsAdministrator, model.CanLetGuardGo, model.EmergencyExitsLeft,
            model.EmergencyExitsReset, model.Notifications, model.Lists,
            updates.IsAvailable, updates.LastChecked, updates.IsChecking,
            updates.AvailableVersion, model.CanInstallUpdate, model.Env.Calendar.Day(model.Now.Wall),
            _listening, _problem?.Message);
    }

    /// <summary>
    /// Redraws only when something the pane reads has changed. A value read by a pane but left out
    /// of Facts would not cause a redraw by itself, so new inputs belong in the record.
    /// </summary>
    public void Render()
    {
        Facts state = Read();
        if (state == _drawn) return;
        _drawn = state;

        // Pane titles in the same order as Panes, so strip index i names Panes[i].
        string[] names =
        [
            Copy.Settings.General, Copy.Settings.Blocking, Copy.Settings.Browsers,
            Copy.Settings.Breathing, Copy.Settings.Notifications, Copy.Settings.About,
        ];
        // Any pane without its own arm falls back to General.
        IEnumerable<UIElement> cards = _router.SettingsPane switch
        {
            SettingsPane.Blocking => Blocking(),
            SettingsPane.Browsers => Browsers(),
            SettingsPane.Breathing => Breathing(),
            SettingsPane.Notifications => Notifications(),
            SettingsPane.About => AboutPane(),
            _ => General(),
        };
        // The spread runs each pane's iterator exactly once and hands the frame a fixed array of
        // cards.
        _frame.Show(Copy.Main.Settings, names, Array.IndexOf(Panes, _router.SettingsPane),
            Select, [.. cards]);
    }

    /// <summary>
    /// Called by the frame with a strip index, and also by the Blocking pane's browsers link.
    /// Choosing the current pane does nothing. Otherwise capture is stopped without rendering,
    /// because OnRouter redraws once SettingsPane changes. The pane name is then persisted so the
    /// constructor can restore it next time.
    /// </summary>
    private void Select(int index)
    {
        SettingsPane pane = Panes[index];
        if (pane == _router.SettingsPane) return;
        if (_listening is not null) StopListening(render: false);
        _router.SettingsPane = pane;
        _model.Update(settings => settings with { LastSettingsPane = pane.ToString() });
    }

    /// <summary>
    /// Only two router properties matter here: a pane change redraws, and a dialog change may open
    /// the reset confirmation. Other property names are ignored.
    /// </summary>
    private void OnRouter(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Router.SettingsPane)) Render();
        if (e.PropertyName == nameof(Router.Dialog)) AnswerDialog();
    }

    /// <summary>
    /// Render is queued on the view's dispatcher, so it runs on the UI thread whatever thread
    /// raises Changed.
    /// </summary>
    private void OnUpdates(object? sender, EventArgs e) => View.DispatcherQueue.TryEnqueue(Render);

    /// <summary>The first pane: startup, the orb, shortcuts, appearance and language.</summary>
    private IEnumerable<UIElement> General()
    {
        // Builds the General pane lazily: each yield produces one section when Render spreads the
        // sequence.
        AppModel model = _model;
        WindowsSettings settings = model.Settings;
        // When startup has been turned off outside the app, the startup card swaps its detail text
        // and is emphasized.
        bool startupOff = model.Health.Startup == StartupState.TurnedOff;

        Border startup = SettingsUi.Card(
            Copy.Settings.StartWithWindows,
            startupOff ? Copy.Settings.StartupTurnedOff : Copy.Settings.StartWithWindowsDetail,
            SettingsUi.Switch(_frame, "general.start", model.StartsWithWindows, true,
                on => model.SetStartWithWindows(on)),
            emphasized: startupOff);

        // One taskbar-settings button is shared by every orb state. It either stands alone or sits
        // beside a status chip.
        PlainButton fixStartup = SettingsUi.Button(_frame, "general.taskbar",
            Copy.Settings.OpenTaskbarSettings, true,
            () => model.OpenWindowsSettings(WindowsSettingsPage.Taskbar), opensExternally: true,
            accent: Copy.Settings.OpensWindowsSettings);

        // Hidden and Shown add a chip (Notice or Fine tone) beside the button. Any other
        // visibility shows the button alone.
        FrameworkElement orbAction = model.OrbVisibility switch
        {
            OrbVisibility.Hidden => SettingsUi.ChipAndButton(
                SettingsUi.Chip(Copy.Settings.OrbHidden, ChipTone.Notice), fixStartup),
            OrbVisibility.Shown => SettingsUi.ChipAndButton(
                SettingsUi.Chip(Copy.Settings.OrbShown, ChipTone.Fine), fixStartup),
            _ => fixStartup,
        };

        yield return SettingsUi.Section(Copy.Settings.DalraroSection, startup,
            SettingsUi.Card(Copy.Settings.OrbRow, Copy.Settings.OrbDetail, orbAction));

        yield return SettingsUi.Section(
            Copy.Settings.ShortcutsSection,
            ShortcutCard(Shortcut.Breathe),
            ShortcutCard(Shortcut.Focus));

        // A positive TextZoom switches the detail to the zoomed wording. The value shows TextScale
        // as a whole percentage, so 1.25 reads as 125 % in the app's number format.
        int zoom = settings.TextZoom;
        yield return SettingsUi.Section(Copy.Settings.AppearanceSection,
            SettingsUi.Card(Copy.Settings.AppearanceRow, null,
                SettingsUi.Link(_frame, "general.colours", Copy.Settings.OpenColourSettings,
                    () => model.OpenWindowsSettings(WindowsSettingsPage.Colours),
                    opensExternally: true, accent: Copy.Settings.OpensWindowsSettings)),
            SettingsUi.Card(Copy.Settings.TextSize,
                zoom > 0 ? Copy.Settings.TextSizeZoomed(Formats.N(zoom)) : Copy.Settings.TextSizeDetail,
                SettingsUi.Value((Appearance.TextScale).ToString("P0", Formats.Numbers))));

        // Choice position 0 is the system language, and shipped language i sits at position i + 1.
        IReadOnlyList<string> names = Strings.Shipped.Select(language => language.Name).ToList();
        // A code that matches no shipped language gives FindIndex −1, plus one is 0, so the System
        // entry is selected. Math.Max keeps the index at least 0.
        int currentLanguage = settings.Language == "system"
            ? 0
            : Strings.Shipped.ToList().FindIndex(language => language.Code == settings.Language) + 1;

        // The handler reverses the mapping. Index 0 stores "system", and index 3 stores the code
        // of Strings.Shipped[2].
        yield return SettingsUi.Section(Copy.Settings.LanguageSection,
            SettingsUi.Card(Copy.Settings.LanguageRow, Copy.Settings.LanguageDetail,
                SettingsUi.Choice(_frame, "general.language",
                    new List<string> { Copy.Settings.LanguageSystem }.Concat(names).ToList(),
                    Math.Max(0, currentLanguage), true,
                    index => model.Update(settings =>
                        settings with
                        {
                            Language = index == 0
                                ? "system"
                                : Strings.Shipped[index - 1].Code,
                        }))));
    }

    /// <summary>A change shortcut row. Listens only while eating
    /// keys; the press either lands on a combination or says what is wrong with it here.</summary>
    private Border ShortcutCard(Shortcut which)
    {
        // Reads the stored combination and its registration result for the row. The Breathe row
        // uses the Breathe fields, and any other row uses Focus.
        WindowsSettings settings = _model.Settings;
        Hotkey? current = which == Shortcut.Breathe ? settings.BreatheShortcut : settings.FocusShortcut;
        HotkeyRegistration? health = which == Shortcut.Breathe
            ? _model.ShortcutRegistrations.Breathe
            : _model.ShortcutRegistrations.Focus;
        string name = Name(which);

        // The badge shows the typing prompt while capturing. Otherwise it shows the no-shortcut
        // text or the combination spelled by Keys.
        bool listening = _listening == which;
        string badge = listening ? Copy.Settings.TypeShortcut : current is null ? Copy.Settings.NoShortcut : Keys(current);
        string? note = null;
        bool emphasized = false;
        bool warn = false;

        // Notes have a fixed precedence. A problem recorded for this row comes first, then the
        // listening hint, then a Taken or Unavailable warning. The warning appears only when a
        // combination is actually set, and only it turns on the warning style.
        if (_problem is ({ } problemWith, { } message) && problemWith == which)
        {
            note = message;
            emphasized = true;
        }
        else if (listening)
        {
            note = Copy.Settings.TypeShortcutDetail;
        }
        else if (current is not null
            && health is (HotkeyRegistration.Taken or HotkeyRegistration.Unavailable))
        {
            note = health == HotkeyRegistration.Taken
                ? Copy.Settings.ShortcutTaken(Keys(current))
                : Copy.Settings.ShortcutUnavailable(Keys(current));
            emphasized = true;
            warn = true;
        }

        // The id "general.Breathe" or "general.Focus" is the automation id StopListeningSoon
        // checks. If the two formats drift apart, tabbing off a row would stop capture even when
        // focus stayed on it.
        Border box = SettingsUi.ShortcutBox(
            _frame, $"general.{which}", name, badge, current is not null, warn, listening,
            onClick: () => Listen(which),
            onClear: () => SetShortcut(which, null),
            onKey: (_, e) => Typed(which, e),
            onLostFocus: () => StopListeningSoon(which));

        return SettingsUi.Card(name, note, box, emphasized: emphasized);
    }

    private static string Name(Shortcut which) => which == Shortcut.Breathe
        ? Copy.Settings.BreatheNow
        : Copy.Settings.FocusNow;

    /// <summary>How a combination reads: modifier words in the language, keys as the keyboard prints
    /// them.</summary>
    internal static string Keys(Hotkey hotkey) => string.Join('+', hotkey.KeyNames.Select(key => key switch
    {
        "Ctrl" => Copy.Keys.Ctrl,
        "Alt" => Copy.Keys.Alt,
        "Shift" => Copy.Keys.Shift,
        "Win" => Copy.Help.KeyWin,
        "Space" => Copy.Help.KeySpace,
        _ => key,
    }));

    /// <summary>
    /// Suspends global shortcuts so the combination being pressed reaches this row instead of
    /// firing its action. If the router supplies no callback, nothing is suspended.
    /// </summary>
    private void Listen(Shortcut which)
    {
        _listening = which;
        _problem = null;
        _router.SetShortcutsSuspended?.Invoke(true);
        Render();
    }

    /// <summary>
    /// Clears both pieces of capture state and resumes global shortcuts. Callers pass render: false
    /// when a redraw is coming anyway or the view is unloading.
    /// </summary>
    private void StopListening(bool render = true)
    {
        _listening = null;
        _problem = null;
        _router.SetShortcutsSuspended?.Invoke(false);
        if (render) Render();
    }

    /// <summary>Tabbing off the listener is how most people leave one, so it has to put the shortcuts
    /// back too. Deferred: the page often rebuilds its own strip on the way out, and the row being
    /// pressed must outlive that.</summary>
    private void StopListeningSoon(Shortcut which) =>
        View.DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
        {
            // If capture has already ended or moved to the other row, this late callback must not
            // stop it.
            if (_listening != which) return;
            // Focus that has landed back on a control with this row's automation id means the row
            // was rebuilt under the user, not left. Capture goes on in that case; any other focus
            // target ends it.
            XamlRoot? root = View.XamlRoot;
            bool stillHere = root is not null
                && FocusManager.GetFocusedElement(root) is Control control
                && AutomationProperties.GetAutomationId(control) == $"general.{which}";
            if (!stillHere) StopListening();
        });

    /// <summary>Records a shortcut from a press in the listening row: Esc walks away, Delete or
    /// Backspace clears, a modifier held alone is ignored, and anything else must carry Ctrl or
    /// Alt or it would eat words as you type them.</summary>
    private void Typed(Shortcut which, KeyRoutedEventArgs e)
    {
        // Reads the live keyboard state, because the key event reports only the key that changed,
        // not which modifiers are held.
        static bool Down(WinVirtualKey key) =>
            InputKeyboardSource.GetKeyStateForCurrentThread(key).HasFlag(CoreVirtualKeyStates.Down);

        WinVirtualKey key = e.Key;
        // Tab is left unhandled so focus moves on. The row's LostFocus then ends capture through
        // StopListeningSoon.
        if (key is WinVirtualKey.Tab) return;
        // Every other key is consumed here so it doesn't also act on the page while capturing.
        e.Handled = true;

        if (key is WinVirtualKey.Escape) { StopListening(); return; }
        if (key is WinVirtualKey.Back or WinVirtualKey.Delete) { SetShortcut(which, null); return; }
        // A modifier pressed on its own waits for the real key. The range covers the left and
        // right Shift, Control and Alt keys, which arrive as their own virtual keys.
        if (key is WinVirtualKey.Control or WinVirtualKey.Menu or WinVirtualKey.Shift
            or WinVirtualKey.LeftWindows or WinVirtualKey.RightWindows
            or >= WinVirtualKey.LeftShift and <= WinVirtualKey.RightMenu)
            return;

        // Modifiers are collected as flags; the left and right Windows keys both count as Windows.
        HotkeyModifiers modifiers = HotkeyModifiers.None;
        if (Down(WinVirtualKey.Control)) modifiers |= HotkeyModifiers.Control;
        if (Down(WinVirtualKey.Menu)) modifiers |= HotkeyModifiers.Alt;
        if (Down(WinVirtualKey.Shift)) modifiers |= HotkeyModifiers.Shift;
        if (Down(WinVirtualKey.LeftWindows) || Down(WinVirtualKey.RightWindows))
            modifiers |= HotkeyModifiers.Windows;

        // Only digits 0–9, letters A–Z and F1–F24 are accepted as the main key. For example,
        // Ctrl+Shift+B (0x42) passes, Shift+B fails for lacking Ctrl or Alt, and Ctrl+Space fails
        // because Space lies outside these ranges.
        int code = (int)key;
        bool printable = code is >= 0x30 and <= 0x39 or >= 0x41 and <= 0x5A or >= 0x70 and <= 0x87;
        if (!printable || (modifiers & (HotkeyModifiers.Control | HotkeyModifiers.Alt)) == 0)
        {
            // A rejected press keeps the row listening and shows the reason, so the next press can
            // try again.
            _problem = (which, Copy.Settings.ShortcutNeedsModifier);
            Render();
            return;
        }

        SetShortcut(which, new Hotkey(modifiers, code));
    }

    /// <summary>Writes it, or says why not: two features fighting over one key is no use, so when
    /// the combination can't be taken the row names the other shortcut.</summary>
    private void SetShortcut(Shortcut which, Hotkey? hotkey)
    {
        // The model setter reports whether the combination could be taken. Clearing with null
        // always ends capture, whatever the setter returns.
        bool free = which == Shortcut.Breathe
            ? _model.SetBreatheShortcut(hotkey)
            : _model.SetFocusShortcut(hotkey);
        if (!free && hotkey is not null)
        {
            // The refusal message names the other shortcut, so it assumes the clash is with the
            // other row.
            Shortcut other = which == Shortcut.Breathe ? Shortcut.Focus : Shortcut.Breathe;
            _problem = (which, Copy.Settings.ShortcutInUse(Keys(hotkey), Name(other)));
            Render();
        }
        else
        {
            // On success, capture ends and Render shows the new badge.
            StopListening();
        }
    }

    private IEnumerable<UIElement> Blocking()
    {
        // While a settings lock is active, the mode and minimise controls are disabled and their
        // cards are drawn in the locked style.
        AppModel model = _model;
        WindowsSettings settings = model.Settings;
        ActiveSource? source = model.SettingsLock;
        bool locked = source is not null;
        if (source is not null)
        {
            // A missing lock end date becomes empty text rather than null inside the banner.
            string until = model.SettingsLockUntil ?? "";
            // UltraHard locks get their own banner wording. Any other strictness uses the Firm
            // wording.
            yield return SettingsUi.Banner(source.Strictness == Strictness.UltraHard
                ? Copy.Settings.LockedUltraHard(source.Name, until)
                : Copy.Settings.LockedFirm(source.Name, until), locked: true);
        }

        // Any mode other than Gentle shows as Firm (index 1). Choosing index 0 stores Gentle, and
        // index 1 stores Firm.
        yield return SettingsUi.Section(Copy.Settings.NewBlocksSection,
            SettingsUi.Card(Copy.Settings.NewBlockMode, null,
                SettingsUi.Choice(_frame, "blocking.mode",
                    new[] { Copy.Core.Gentle, Copy.Core.Firm }.ToList(),
                    settings.NewBlockMode != Mode.Gentle ? 1 : 0, !locked, index =>
                        model.Update(settings =>
                            settings with { NewBlockMode = index == 0 ? Mode.Gentle : Mode.Firm }), false),
                false, locked));

        yield return SettingsUi.Section(Copy.Settings.ForwardSection,
            SettingsUi.Card(Copy.Settings.MinimiseOnStayOff, Copy.Settings.MinimiseOnStayOffDetail,
                SettingsUi.Switch(_frame, "blocking.minimise", settings.MinimiseOnStayOff, !locked,
                    on => model.Update(settings => settings with { MinimiseOnStayOff = on }), false),
                false, locked),
            SettingsUi.Card(Copy.Settings.SmallWindows, null,
                SettingsUi.Value(Copy.Settings.TheRoom), false, locked));

        // Browsers in catalog order. The card's link text counts both installed and covered ones.
        List<BrowserCoverage> browsers = Installed();
        // Resting counts as covered here; only browsers NotCoveredYet are left out of the count.
        int pagesCovered = browsers.Count(coverage => coverage.State != CoverageState.NotCoveredYet);
        // With no browsers the card has no link. Otherwise the link jumps to the Browsers pane
        // through Select, which also persists the pane.
        yield return SettingsUi.Section(Copy.Settings.ThisPcSection,
            SettingsUi.Card(Copy.Settings.Websites, WebsitesLine(browsers),
                browsers.Count == 0 ? null : SettingsUi.Link(_frame, "blocking.browsers",
                    Copy.Settings.BrowsersCovered(browsers.Count, Formats.N(pagesCovered)),
                    () => Select(Array.IndexOf(Panes, SettingsPane.Browsers)),
                    opensExternally: false, accent: null)));

        // The detail depends on whether the app guards itself and, if it does, whether the user is
        // an administrator.
        string ultra = !model.GuardsItself ? Copy.Settings.UltraHardDetail
            : model.IsAdministrator ? Copy.Settings.UltraHardDetailGuardedAdmin
            : Copy.Settings.UltraHardDetailGuarded;
        // With exits left, the count is shown. At zero, the card shows the day and month when
        // exits reset.
        int exits = model.EmergencyExitsLeft;
        yield return SettingsUi.Section(Copy.Settings.UltraHardSection,
            SettingsUi.Card(Copy.Settings.UltraHardRow, ultra,
                SettingsUi.Link(_frame, "blocking.ultrahard", Copy.Settings.WhatItDoes,
                    () => model.OpenLink(UltraHardLink), opensExternally: true,
                    accent: Copy.Settings.OpensBrowser)),
            GuardCard(),
            SettingsUi.Card(Copy.Settings.EmergencyExits, null,
                SettingsUi.Value(exits > 0
                    ? Copy.Settings.ExitsLeft(exits)
                    : Copy.Settings.ExitsNone(Formats.DayMonth(model.EmergencyExitsReset)))));
    }

    /// <summary>The guard row: while the guard runs it can be switched off only when it may be let
    /// go; otherwise the row says how it stands and offers its setup.</summary>
    private Border GuardCard()
    {
        // Each guard state gets its own card. The switch and both setup buttons share the id
        // "blocking.guard", which is possible because only one of them exists per render.
        AppModel model = _model;
        switch (model.Guard)
        {
            case GuardState.Running:
                // While running, the switch shows on and is enabled only if the guard may be let
                // go. Turning it on does nothing; only turning it off calls LetGuardGo.
                bool off = model.CanLetGuardGo;
                return SettingsUi.Card(
                    Copy.Settings.GuardRow,
                    off ? Copy.Settings.GuardOnDetail : Copy.Settings.GuardOnLocked,
                    SettingsUi.Switch(_frame, "blocking.guard", true, off, on =>
                    {
                        if (!on) model.LetGuardGo();
                    }));
            // While waiting for an administrator, the card shows only a Notice chip and offers no
            // action.
            case GuardState.WaitingForAdministrator:
                return SettingsUi.Card(
                    Copy.Settings.GuardRow, Copy.Settings.GuardWaitingDetail,
                    SettingsUi.Chip(Copy.Settings.GuardWaiting, ChipTone.Notice));
            // A stopped guard offers its setup again. The router opens a GuardSetup dialog on the
            // Settings page with steps chosen for the current state.
            case GuardState.StoppedByAdministrator:
                return SettingsUi.Card(
                    Copy.Settings.GuardRow, Copy.Settings.GuardStoppedDetail,
                    SettingsUi.ChipAndButton(
                        SettingsUi.Chip(Copy.Settings.GuardStopped, ChipTone.Notice),
                        SettingsUi.Button(_frame, "blocking.guard", Copy.Settings.SetItUp, true,
                            () => _router.Show(Page.Settings, new Dialog.GuardSetup(
                                GuardSetupSteps.For(model.Guard))))));
            default:
                return SettingsUi.Card(
                    Copy.Settings.GuardRow, Copy.Settings.GuardOffDetail,
                    SettingsUi.Button(_frame, "blocking.guard", Copy.Settings.SetItUp, true,
                        () => _router.Show(Page.Settings, new Dialog.GuardSetup(
                            GuardSetupSteps.For(model.Guard)))));
        }
    }

    /// <summary>
    /// Orders the installed coverage by the catalog order of Browsers.All and takes the first entry
    /// for each browser. Catalog browsers without an entry are dropped by OfType. If the catalog
    /// lists A, B, C and only C and A are installed, the result is A, C.
    /// </summary>
    private List<BrowserCoverage> Installed()
    {
        IReadOnlyList<BrowserCoverage> installed = _model.InstalledBrowsers;
        return Dalraro.AppCore.Browsers.All
            .Select(browser => installed.FirstOrDefault(coverage => coverage.Browser == browser))
            .OfType<BrowserCoverage>().ToList();
    }

    /// <summary>The websites line: the installed browsers named by what each one is doing.</summary>
    private static string WebsitesLine(List<BrowserCoverage> browsers)
    {
        // Names the browsers in one coverage state, in the order given.
        List<string> Named(CoverageState state) => browsers
            .Where(coverage => coverage.State == state)
            .Select(coverage => coverage.Browser.DisplayName).ToList();
        // No browsers gives the NoBrowsers text, so the sentence builders below never see an empty
        // set.
        if (browsers.Count == 0) return Copy.Settings.NoBrowsers;

        List<string> covered = Named(CoverageState.Covered);
        List<string> rests = Named(CoverageState.WindowRests);
        List<string> exposed = Named(CoverageState.NotCoveredYet);

        // The first sentence names covered browsers, resting browsers, both, or neither (empty).
        // For example, A covered and B resting gives the combined wording with both lists.
        string first = covered.Count > 0 && rests.Count > 0
            ? Copy.Settings.WebsitesCoveredRests(Formats.List(covered), Formats.List(rests))
            : covered.Count > 0 ? Copy.Settings.WebsitesCovered(Formats.List(covered))
            : rests.Count > 0 ? Copy.Settings.WebsitesRests(Formats.List(rests))
            : "";
        // The uncovered sentence carries the count for pluralisation as well as the names.
        string uncovered = exposed.Count > 0
            ? Copy.Settings.WebsitesUncovered(exposed.Count, Formats.List(exposed)) : "";
        // Sentences joins the two only when both exist. Otherwise plain concatenation returns
        // whichever one is non-empty.
        return first.Length > 0 && uncovered.Length > 0
            ? Copy.Settings.Sentences(first, uncovered)
            : first + uncovered;
    }

    /// <summary>
    /// Two known browsers get longer names from the copy. Every other browser shows its display
    /// name.
    /// </summary>
    private static string FullName(KnownBrowser browser) => browser switch
    {
        KnownBrowser.Edge => Copy.Settings.BrowserEdge,
        KnownBrowser.Chrome => Copy.Settings.BrowserChrome,
        _ => browser.DisplayName,
    };

    private IEnumerable<UIElement> Browsers()
    {
        AppModel model = _model;
        yield return SettingsUi.Intro(Copy.Settings.BrowsersIntro);

        // One card per installed browser in catalog order. Covered and resting browsers get Fine
        // chips, and anything else gets a Plain NotCoveredYet chip with guidance.
        List<Border> cards = Installed().Select(coverage => coverage.State switch
        {
            CoverageState.Covered => SettingsUi.Card(
                FullName(coverage.Browser), null, SettingsUi.Chip(Copy.Settings.Covered, ChipTone.Fine)),
            CoverageState.WindowRests => SettingsUi.Card(
                FullName(coverage.Browser), Copy.Settings.WindowRestsDetail,
                SettingsUi.Chip(Copy.Settings.WindowRests, ChipTone.Fine)),
            _ => SettingsUi.Card(FullName(coverage.Browser),
                Copy.Settings.UncoveredDetail(coverage.Browser.DisplayName),
                SettingsUi.Chip(Copy.Settings.NotCoveredYet, ChipTone.Plain)),
        }).ToList();
        // With nothing installed, a single placeholder card keeps the section from being empty.
        if (cards.Count == 0) cards.Add(SettingsUi.Card(Copy.Settings.NoBrowsers, null));
        yield return SettingsUi.Section(Copy.Settings.BrowsersSection, [.. cards]);

        // The blocking option appears only when the model reports uncovered browsers.
        if (model.UncoveredBrowsers.IsEmpty) yield break;
        string uncovered = Formats.List([.. model.UncoveredBrowsers.Select(browser => browser.DisplayName)]);
        bool current = model.Settings.BlockUncoveredBrowsers;
        ActiveSource? source = model.SettingsLock;
        // The switch locks only when blocking is already on and a lock is active. Under a lock it
        // can still be turned on, but not off.
        bool locked = current && source is not null;
        FrameworkElement toggle = SettingsUi.Switch(_frame, "browsers.block", current, !locked,
            value => model.Update(settings => settings with { BlockUncoveredBrowsers = value }));
        // The section heading is the list of uncovered browser names itself.
        yield return SettingsUi.Section(uncovered,
            SettingsUi.Card(Copy.Settings.BlockUncovered(uncovered),
                locked ? Copy.Settings.BlockUncoveredLocked(source!.Name, model.SettingsLockUntil ?? "")
                       : Copy.Settings.BlockUncoveredDetail,
                toggle));
    }

    private IEnumerable<UIElement> Breathing()
    {
        AppModel model = _model;
        WindowsSettings settings = model.Settings;
        // Choice index i stores lengths[i]. A stored length missing from this array gives IndexOf
        // −1.
        BreathLength[] lengths = [BreathLength.One, BreathLength.Three, BreathLength.Five];

        // Style, sound and captions choices cast their index straight to the enum. The order of
        // each option list must match the enum's numbering.
        yield return SettingsUi.Section(Copy.Settings.BreathSection,
            SettingsUi.Card(Copy.Settings.Style, Copy.Settings.StyleDetail,
                SettingsUi.Choice(_frame, "breathing.style",
                    [Copy.Settings.StyleCalm, Copy.Settings.StyleReset, Copy.Settings.StyleGround],
                    (int)settings.Style, true, index =>
                        model.Update(settings =>
                            settings with { Style = (BreathStyle)index }))),
            SettingsUi.Card(Copy.Settings.Length, null,
                SettingsUi.Choice(_frame, "breathing.length",
                    [.. lengths.Select(length => Copy.Durations.MinutesLong(length.Minutes))],
                    Array.IndexOf(lengths, settings.Length), true, index =>
                        model.Update(settings =>
                            settings with { Length = lengths[index] }))));

        // Always (or any value other than the two named ones) shows no detail line.
        string? captionsLine = settings.Captions switch
        {
            CaptionsSetting.WhenNoHeadphones => Copy.Settings.CaptionsNoHeadphonesDetail,
            CaptionsSetting.Off => Copy.Settings.CaptionsOffDetail,
            _ => null,
        };
        // Voice index 0 is off (null) and index n is voice n − 1. A stored voice 1 therefore
        // selects index 2.
        yield return SettingsUi.Section(Copy.Settings.VoiceSection,
            SettingsUi.Card(Copy.Settings.Voice, null,
                SettingsUi.Choice(_frame, "breathing.voice",
                    [Copy.Settings.VoiceOff, Copy.Settings.VoiceLower, Copy.Settings.VoiceHigher],
                    settings.Voice is { } voice ? (int)voice + 1 : 0, true,
                    index => model.Update(settings =>
                        settings with { Voice = index == 0 ? null : (Voice)(index - 1) }))),
            SettingsUi.Card(Copy.Settings.Sound,
                settings.SoundOn ? null : Copy.Settings.SoundDetail,
                SettingsUi.Choice(_frame, "breathing.sound",
                    [Copy.Settings.SoundNone, Copy.Settings.SoundRain, Copy.Settings.SoundOcean,
                     Copy.Settings.SoundRoom],
                    (int)settings.Ambience, true, index =>
                        model.Update(settings => settings with { Ambience = (Ambience)index }))),
            SettingsUi.Card(Copy.Settings.Captions, captionsLine,
                SettingsUi.Choice(_frame, "breathing.captions",
                    [Copy.Settings.CaptionsAlways, Copy.Settings.CaptionsNoHeadphones,
                     Copy.Settings.CaptionsOff],
                    (int)settings.Captions, true, index =>
                        model.Update(settings =>
                            settings with { Captions = (CaptionsSetting)index }))));

        // A breathing break that is switched on but can't notify is flagged, and the card is
        // emphasized. The normal detail shows the break interval in whole minutes.
        bool breakDisabledByNotifications = settings.BreatheBreak
            && model.Notifications != NotificationSetting.Enabled;
        yield return SettingsUi.Section(Copy.Settings.BreakSection,
            SettingsUi.Card(Copy.Settings.BreakRow,
                breakDisabledByNotifications
                    ? Copy.Settings.BreakNoNotifications
                    : Copy.Settings.BreakDetail(Formats.N((int)WindowsSettings.BreatheBreakAfter.TotalMinutes)),
                SettingsUi.Switch(_frame, "breathing.break", settings.BreatheBreak, true,
                    on => model.Update(settings => settings with { BreatheBreak = on })),
                emphasized: breakDisabledByNotifications));

        yield return SettingsUi.Section(Copy.Settings.MotionSection,
            SettingsUi.Card(Copy.Settings.MotionRow, null,
                SettingsUi.Link(_frame, "breathing.motion", Copy.Settings.VisualEffects,
                    () => model.OpenWindowsSettings(WindowsSettingsPage.VisualEffects),
                    opensExternally: true, accent: Copy.Settings.OpensWindowsSettings)));
    }

    private IEnumerable<UIElement> Notifications()
    {
        AppModel model = _model;
        WindowsSettings settings = model.Settings;

        // When notifications aren't enabled, a banner leads the pane with a button into Windows
        // notification settings.
        if (model.Notifications != NotificationSetting.Enabled)
        {
            yield return SettingsUi.Banner(Copy.Settings.NotificationsOff, false,
                Copy.Settings.OpenNotificationSettings,
                () => model.OpenWindowsSettings(WindowsSettingsPage.Notifications),
                _frame);
        }

        // A fixed instant formatted in UTC, so the time in the recap detail is the same in every
        // time zone.
        string recapDay = Formats.Time(new DateTimeOffset(2026, 10, 18, 18, 0, 0, TimeSpan.Zero),
            TimeZoneInfo.Utc);
        yield return SettingsUi.Section(Copy.Settings.TellsYouSection,
            SettingsUi.Card(Copy.Settings.OneMinuteLeft, Copy.Settings.OneMinuteLeftDetail,
                SettingsUi.Switch(_frame, "notifications.minute", settings.NotifyOneMinuteLeft, true,
                    on => model.Update(settings => settings with { NotifyOneMinuteLeft = on }))),
            SettingsUi.Card(Copy.Settings.FocusDone, null,
                SettingsUi.Switch(_frame, "notifications.focus", settings.NotifyFocusDone, true,
                    on => model.Update(settings => settings with { NotifyFocusDone = on }))),
            SettingsUi.Card(Copy.Settings.WeeklyRecap, Copy.Settings.WeeklyRecapDetail(recapDay),
                SettingsUi.Switch(_frame, "notifications.recap", settings.NotifyWeeklyRecap, true,
                    on => model.Update(settings => settings with { NotifyWeeklyRecap = on }))),
            SettingsUi.Card(Copy.Settings.BreatheBreak, null,
                SettingsUi.Value(Copy.Settings.SetInBreathing)),
            SettingsUi.Card(Copy.Settings.StartedAgain, Copy.Settings.StartedAgainDetail,
                SettingsUi.Value(Copy.Settings.Always)));

        yield return SettingsUi.Section(Copy.Settings.DoNotDisturbSection,
            SettingsUi.Card(Copy.Settings.LetWarningThrough, Copy.Settings.LetWarningThroughDetail,
                SettingsUi.Switch(_frame, "notifications.dnd", settings.OneMinuteThroughDoNotDisturb, true,
                    on => model.Update(settings =>
                        settings with { OneMinuteThroughDoNotDisturb = on }))),
            SettingsUi.Card(Copy.Settings.OpenNotificationSettings, null,
                SettingsUi.Link(_frame, "notifications.open", Copy.Settings.NotificationSettingsPath,
                    () => model.OpenWindowsSettings(WindowsSettingsPage.Notifications),
                    opensExternally: true, accent: Copy.Settings.OpensWindowsSettings)));

        // Which lists go quiet while Windows Focus is on; the lists are offered only while
        // following it.
        bool onLike = settings.FollowWindowsFocus;
        // Keeps only chosen ids that still resolve to a list, so deleted lists are neither named
        // nor ticked.
        List<Guid> chosen = settings.WindowsFocusLists.Ids.Where(id => model.List(id) is not null).ToList();
        // The note names the chosen lists only while following Windows Focus with at least one
        // list. Otherwise it uses the off wording.
        string note = onLike && chosen.Count > 0
            ? Copy.Settings.WindowsFocusOn(Formats.List([.. chosen.Select(id => model.List(id)!.Name)]))
            : Copy.Settings.WindowsFocusOff;
        Border lists = SettingsUi.Card(Copy.Settings.WindowsFocusRow, note,
            SettingsUi.Choice(_frame, "notifications.windowsfocus",
                [Copy.Settings.WindowsFocusNothing, Copy.Settings.WindowsFocusKeepQuiet],
                onLike ? 1 : 0, true,
                index =>
                {
                    // Choosing Nothing only stops following. The chosen lists are kept for the
                    // next time it is turned on.
                    if (index == 0) { model.Update(settings => settings with { FollowWindowsFocus = false }); return; }
                    // with none chosen yet, start from the lists the focus setup uses
                    var carried = model.Settings.WindowsFocusLists.Ids.IsEmpty
                        ? model.FocusSetup.ListIds
                        : model.Settings.WindowsFocusLists.Ids;
                    // Turning following on keeps any lists already chosen. If none are, it starts
                    // from the lists in the focus setup.
                    model.Update(settings => settings with
                    {
                        FollowWindowsFocus = true,
                        WindowsFocusLists = new ListChoice(carried),
                    });
                }));

        // The list card exists only while following. It is emphasized with a hint when no list is
        // chosen.
        yield return SettingsUi.Section(Copy.Settings.WindowsFocusSection, lists,
            onLike ? SettingsUi.Card(Copy.Settings.WindowsFocusLists,
                chosen.Count == 0 ? Copy.Settings.WindowsFocusNoLists : null,
                ListChecks(chosen), emphasized: chosen.Count == 0) : null!);
    }

    /// <summary>Your lists as tickable boxes, wrapping in a row that grows as needed. Ticking picks
    /// the lists that go quiet while Windows Focus is on.</summary>
    private SettingsWrapRow ListChecks(List<Guid> chosen)
    {
        AppModel model = _model;

        // Reads the current settings rather than the snapshot passed in, so several ticks in a row
        // build on each other. Adding an id already present leaves the array unchanged, so it
        // never holds duplicates.
        void Toggle(Guid id, bool on)
        {
            System.Collections.Immutable.ImmutableArray<Guid> ids = model.Settings.WindowsFocusLists.Ids;
            System.Collections.Immutable.ImmutableArray<Guid> next =
                on ? ids.Contains(id) ? ids : ids.Add(id) : ids.Remove(id);
            model.Update(settings => settings with { WindowsFocusLists = new ListChoice(next) });
        }

        SettingsWrapRow row = new()
        {
            AlignEnd = true,
            Spacing = 12,
            RowSpacing = 4,
            VerticalAlignment = VerticalAlignment.Center,
        };
        AutomationProperties.SetName(row, Copy.Settings.WindowsFocusLists);
        // Every box uses the WinBody type role, scaled by the app's text scale.
        TypeRole role = Design.Text.Find("WinBody");
        foreach (AppList list in model.Lists)
        {
            Guid id = list.Id;
            // Each box is registered under an id that contains its list's Guid, so ids stay
            // distinct per list.
            CheckBox box = _frame.Register($"notifications.list.{id}", new CheckBox
            {
                Content = list.Name,
                IsChecked = chosen.Contains(id),
                FontFamily = Design.Text.FamilyFor(role),
                FontSize = Appearance.Scaled(role.Size),
                MinWidth = 0,
            });
            // Overrides the box's themed brushes for the rest, pointer-over and pressed states.
            // The empty suffix is the base resource key.
            ResourceDictionary brush = box.Resources;
            foreach (string state in new[] { "", "PointerOver", "Pressed" })
            {
                brush["CheckBoxCheckBackgroundFillChecked" + state] = SettingsUi.B("DalraroToggleOnBrush");
                brush["CheckBoxCheckBackgroundStrokeChecked" + state] = SettingsUi.B("DalraroToggleOnBrush");
                brush["CheckBoxCheckGlyphForegroundChecked" + state] = SettingsUi.B("DalraroSettingsToggleKnobOnBrush");
                brush["CheckBoxCheckBackgroundStrokeUnchecked" + state] = SettingsUi.B("DalraroTextSecondaryBrush");
                brush["CheckBoxForegroundChecked" + state] = SettingsUi.B("DalraroTextPrimaryBrush");
                brush["CheckBoxForegroundUnchecked" + state] = SettingsUi.B("DalraroTextPrimaryBrush");
            }

            SettingsUi.FocusRing(box);
            // Handlers are attached after IsChecked is set in the initializer, so the initial
            // state doesn't write settings back.
            box.Checked += (_, _) => Toggle(id, true);
            box.Unchecked += (_, _) => Toggle(id, false);

            row.Children.Add(box);
        }

        return row;
    }

    private IEnumerable<UIElement> AboutPane()
    {
        AppModel model = _model;
        WindowsSettings settings = model.Settings;
        // The phone link card sits in the About section after the version line.
        PlainButton phone = SettingsUi.Link(_frame, "about.phone", Copy.Settings.DalraroForPhoneLink,
            () => model.OpenLink(DalraroSite.Phone), opensExternally: true,
            accent: Copy.Settings.OpensBrowser);
        Border phoneCard = SettingsUi.Card(Copy.Core.DalraroForPhone,
            Copy.Settings.DalraroForPhoneDetail, phone);

        yield return SettingsUi.Section(Copy.Settings.AboutSection(About.Version),
            SettingsUi.Card(About.Line, null), phoneCard);

        IUpdates updates = model.Env.Updates;
        // Without an update service, the pane shows a single card explaining that updates are off.
        if (!updates.IsAvailable)
        {
            yield return SettingsUi.Section(Copy.Settings.UpdatesSection,
                SettingsUi.Card(Copy.Settings.UpdatesOff, Copy.Settings.UpdatesOffDetail));
        }
        else
        {
            ActiveSource? source = model.SettingsLock;
            // A check made today shows its clock time, an earlier check shows its day and month,
            // and no check yet shows NotCheckedYet.
            string last = updates.LastChecked is { } checked_
                ? model.Env.Calendar.Day(checked_) == model.Env.Calendar.Day(model.Now.Wall)
                    ? Copy.Settings.LastCheckedToday(model.ClockTime(checked_))
                    : Copy.Settings.LastChecked(Formats.DayMonth(checked_))
                : Copy.Settings.NotCheckedYet;

            // While a check runs, the button reads Checking and is disabled.
            PlainButton check = SettingsUi.Button(_frame, "about.check",
                updates.IsChecking ? Copy.Settings.Checking : Copy.Settings.CheckNow,
                !updates.IsChecking, model.CheckForUpdates);

            string? version = updates.AvailableVersion;
            // A card appears only once a version is known. Install is enabled only when the model
            // allows it. Otherwise the detail names the lock source, or Focus if there is none,
            // and when the lock ends.
            Border? availability = version is not null
                ? SettingsUi.Card(Copy.Settings.UpdateReady(version),
                    model.CanInstallUpdate
                        ? Copy.Settings.UpdateReadyDetail
                        : Copy.Settings.UpdateWaits(source?.Name ?? Copy.Core.Focus,
                            model.SettingsLockUntil ?? ""),
                    SettingsUi.Button(_frame, "about.install",
                        Copy.Settings.InstallUpdate, model.CanInstallUpdate, () => model.InstallUpdate()))
                : null;

            yield return SettingsUi.Section(Copy.Settings.UpdatesSection,
                SettingsUi.Card(Copy.Settings.CheckAutomatically, Copy.Settings.CheckAutomaticallyDetail,
                    SettingsUi.Switch(_frame, "about.automatic", settings.AutomaticUpdateChecks, true,
                        on => model.Update(settings =>
                            settings with { AutomaticUpdateChecks = on }))),
                SettingsUi.Card(last, null, check),
                availability!);
        }

        // Reset is disabled while a settings lock is active. Pressing it only sets the router's
        // Dialog, and OnRouter then calls AnswerDialog to ask.
        ActiveSource? current = model.SettingsLock;
        yield return SettingsUi.Section(Copy.Settings.HelpSection,
            SettingsUi.Card(Copy.Settings.HelpAndSupport, null,
                SettingsUi.Link(_frame, "about.help", Copy.Settings.FaqLink,
                    () => model.OpenLink(FaqLink), opensExternally: true,
                    accent: Copy.Settings.OpensBrowser)),
            SettingsUi.Card(Copy.Settings.Privacy, Copy.Settings.PrivacyDetail,
                SettingsUi.Value(Copy.Settings.PrivacyValue)),
            SettingsUi.Card(Copy.Settings.Acknowledgements, Copy.Settings.AcknowledgementsDetail,
                SettingsUi.Link(_frame, "about.licence", Copy.Settings.Read,
                    () => model.OpenLink(LicenceLink), opensExternally: true,
                    accent: Copy.Settings.OpensBrowser)),
            SettingsUi.Card(Copy.Settings.Reset,
                current is null ? Copy.Settings.ResetDetail
                    : Copy.Settings.ResetLocked(current.Name, model.SettingsLockUntil ?? ""),
                SettingsUi.Button(_frame, "about.reset", Copy.Settings.ResetButton,
                    current is null, () => _router.Dialog = new Dialog.ResetAllData())));
    }

    /// <summary>
    /// Shows the reset confirmation at most once at a time. The router's Dialog is cleared
    /// afterwards, whatever happens.
    /// </summary>
    private async void AnswerDialog()
    {
        if (_router.Dialog is not Dialog.ResetAllData || _asking) return;
        // Without a XamlRoot the page isn't in a window yet. Dialog stays set, so the Loaded
        // handler can answer it later.
        if (View.XamlRoot is not { } root) return;
        _asking = true;

        ContentDialogResult decision = default;
        try
        {
            // A COMException from showing the dialog is swallowed. The decision then stays at its
            // default, so nothing is reset.
            decision = await DialogLook.Create(root, Copy.Settings.ResetTitle, 
                Design.Dialogs.Paragraph(Copy.Settings.ResetBody), Copy.Settings.ResetConfirm, null, Copy.Settings.Cancel).ShowAsync();
        }
        catch (System.Runtime.InteropServices.COMException) { }
        finally
        {
            _asking = false;
            // Dialog is cleared only if it is still the reset request, so a different dialog set
            // meanwhile is left alone.
            if (_router.Dialog is Dialog.ResetAllData) _router.Dialog = null;
        }

        // Data is reset only on the primary button and only if the model reports success. The app
        // then moves to Today and opens the first-run window.
        if (decision == ContentDialogResult.Primary && _model.ResetAllData())
        {
            _router.Show(Page.Today);
            _router.Show(new Window.FirstRun());
        }
    }

    /// <summary>
    /// Which shortcut row a handler serves. Its member names appear in the row ids, such as
    /// "general.Focus".
    /// </summary>
    private enum Shortcut
    {
        Breathe = 0,
        Focus = 1,
    }
}
