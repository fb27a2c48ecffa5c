namespace Dalraro.App.Tray;

using Dalraro.Design;
using Dalraro.AppCore;
using Dalraro.Localization;
using Dalraro.Domain;
using Microsoft.UI.Dispatching;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Graphics;

/// <summary>Builds the facts from the model, owns the icon and the two surfaces,
/// and routes gestures (Brand \u00A74.8). The model's change events land here, with a
/// slow refresh between them and a one-second one while the flyout is open.</summary>
internal sealed class TrayController : IDisposable
{
    /// <summary>
    /// Window in which a tray click right after the flyout closes is treated as the click that
    /// closed it.
    /// </summary>
    private static readonly TimeSpan ClickThrough = TimeSpan.FromMilliseconds(300);
    private readonly AppModel _model;
    private readonly ITrayCommands _commands;
    private readonly NotifyIcon _icon;
    private readonly TrayPopup _flyoutPopup;
    private readonly TrayPopup _menuPopup;
    private readonly DispatcherQueueTimer _drain;
    private readonly DispatcherQueueTimer _second;
    private bool _wasRunning;
    private readonly FlyoutView _flyout = new();
    private readonly TrayMenuView _menu = new();

    public event EventHandler<string[]>? ArgumentsReceived;

    public TrayController(
        AppModel model, ITrayCommands commands, Guid iconGuid, DispatcherQueue ui)
    {
        _model = model;
        _commands = commands;
        _icon = new NotifyIcon(iconGuid, ui);
        _icon.Invoked += OnInvoked;
        // Arguments are re-raised with this controller as the sender.
        _icon.ArgumentsReceived += (_, args) => ArgumentsReceived?.Invoke(this, args);

        _flyoutPopup = new TrayPopup(_flyout, width: 320);
        _menuPopup = new TrayPopup(_menu, width: 300);
        // Each view's commands are routed with the popup they came from, so Run hides that surface
        // first.
        _flyout.Invoked += (_, c) => Run(c, _flyoutPopup);
        _menu.Invoked += (_, c) => Run(c, _menuPopup);
        _flyout.CloseRequested += (_, _) => _flyoutPopup.Hide();
        _menu.CloseRequested += (_, _) => _menuPopup.Hide();

        // Refresh between events, so expired grants age out, and keep the live
        // times true while the flyout is open (\u00A74.8).
        _drain = ui.CreateTimer();
        _drain.Interval = TimeSpan.FromSeconds(30);
        _drain.Tick += (_, _) => Update();
        _second = ui.CreateTimer();
        _second.Interval = TimeSpan.FromSeconds(1);
        _second.Tick += (_, _) =>
        {
            // The one-second tick re-renders only while the flyout is open. Opened and Closed
            // start and stop it, and this check guards a tick that is already queued.
            if (_flyoutPopup.IsOpen)
            {
                _flyout.Render(TrayText.Flyout(Facts(), _model.Env.Clocks.Now()));
            }
        };
        _flyoutPopup.Opened += (_, _) => _second.Start();
        _flyoutPopup.Closed += (_, _) => _second.Stop();

        // Changed can fire off the UI thread, so the update is queued onto the dispatcher.
        _model.Changed += (_, _) => ui.TryEnqueue(Update);
    }

    public NotifyIcon Icon => _icon;

    public void Start()
    {
        _icon.Start();
        Update();
        _drain.Start();
    }

    public void Update()
    {
        var facts = Facts();
        var now = _model.Env.Clocks.Now();
        _icon.Show(TrayText.Icon(facts, now), TrayText.Tooltip(facts, now));

        // A block *rising* gets the one breath the taskbar is allowed (Brand
        // \u00A74.6) \u2014 not a block already running when the icon appears. Focus does
        // not breathe here (Brand \u00A76.2).
        if (facts.Running is { IsFocus: false } && !_wasRunning)
        {
            // Breathes only on a change from not running to running; _wasRunning starts false, so
            // the first Update after Start also counts a running block as rising.
            _icon.BreatheOnce();
        }

        // Recorded after the check above so the next Update can see the change. A Focus session
        // counts as not running here.
        _wasRunning = facts.Running is { IsFocus: false };

        if (_flyoutPopup.IsOpen)
        {
            _flyout.Render(TrayText.Flyout(facts, now));
        }

        if (_menuPopup.IsOpen)
        {
            _menu.Render(TrayText.Menu(facts));
        }
    }

    public TrayFacts Facts()
    {
        var now = _model.Env.Clocks.Now();
        var facts = new TrayFacts { Zone = _model.Env.Calendar.TimeZone };

        // The day's count (\u00A75.2): absent on a first day with nothing counted yet.
        facts.Today = !_model.IsFirstDay || _model.Today is not { Breaths: 0, StayedOff: 0, SecondsBreathed: 0 }
            ? (_model.Today.Breaths, _model.Today.MinutesBreathed, _model.Today.StayedOff)
            : null;
        facts.BreatheMinutes = _model.Settings.Session.Length.Minutes;
        facts.BreatheKey = ShortcutText(_model.Settings.BreatheShortcut);
        facts.FocusKey = ShortcutText(_model.Settings.FocusShortcut);

        // A fix is read in the flyout (Brand \u00A74.5); being switched off outranks
        // startup (\u00A78).
        facts.Problem = _model.Fixes.Contains(Fix.SwitchedOff)
            ? TrayProblem.SwitchedOff
            : _model.Fixes.Contains(Fix.StartupOff) ? TrayProblem.Startup : null;

        // What keeps running when quitting is refused (\u00A74.5).
        if (_model.QuitDecision is QuitDecision.Refused { Refusal: var refusal })
        {
            facts = facts with
            {
                KeepsRunning = (refusal.Name, refusal.Until, refusal.IsUltraHard),
            };
        }

        facts = _model.NowStatus switch
        {
            NowStatus.Blocks blocks => facts with { Running = Running(blocks) },

            // The flyout is Focus's *only* UI outside the workflow (Brand \u00A74.5) \u2014
            // it says Focus and its end.
            NowStatus.Focus focus => facts with { Running = Running(focus.Session) },
            NowStatus.FocusFilter filter => facts with
            {
                Running = new(filter.Name, Mode(filter.Strictness), filter.Since, null,
                    "focus", DalraroTokens.Colors.ToggleOn, true)
                {
                    Lists = ListNames(filter.ListIds),
                },
            },
            NowStatus.NextBlock next => facts with { Next = (next.Name, next.StartsAt) },
            _ => facts,
        };

        // The Next from NowStatus only covers the idle case. When blocks are running it is
        // recomputed, so Next never names a block that is already running.
        if (facts.Running is not null && _model.NowStatus is NowStatus.Blocks)
        {
            // While blocks are running, Next is the next block that is not one
            // of them (Brand \u00A74.5).
            if (NextAfterNow() is var (next, at))
            {
                facts = facts with { Next = (next, at) };
            }
        }

        // A grant is live over the half-open interval [Start, Start + Window minutes). When
        // several overlap, the one that started most recently wins.
        if (_model.Grants
            .Where(g => g.Start <= now && g.Start + TimeSpan.FromMinutes((int)g.Window) > now)
            .OrderByDescending(g => g.Start).FirstOrDefault() is not { } grant)
        {
            return facts;
        }

        facts = facts with
        {
            Unlock = new TrayUnlock(
                _model.Name(grant.Target), grant.Start,
                grant.Start + TimeSpan.FromMinutes((int)grant.Window)),
        };

        return facts;
    }

    private TrayRunning Running(NowStatus.Blocks blocks)
    {
        // When the primary block has no plan source, its start falls back to blocks.Until.
        var primary = _model.Plan.Sources.FirstOrDefault(
            s => s.Kind.BlockId == blocks.PrimaryBlockId);
        var look = _model.Block(blocks.PrimaryBlockId)?.Look;
        return new TrayRunning(
            Formats.List(blocks.Names),
            Mode(blocks.Strictness),
            primary?.Interval.Start ?? blocks.Until,
            blocks.Until,
            look?.Symbol is { } symbol ? Symbol(symbol) : "book",
            look?.Color is { } colour ? Colour(colour) : DalraroTokens.Colors.BlockLavender,
            IsFocus: false);
    }

    private TrayRunning Running(FocusSession session) =>
        new(Copy.Core.Focus, Mode(session.Strictness),
            session.StartedAt, session.End, "focus", DalraroTokens.Colors.ToggleOn, IsFocus: true)
            {
                Lists = ListNames(session.ListIds),
            };

    private (string Name, DateTimeOffset StartsAt)? NextAfterNow()
    {
        var now = _model.Env.Clocks.Now();
        var running = _model.Plan.Sources.Select(s => s.Kind.BlockId)
            .OfType<Guid>().ToHashSet();
        return _model.BlockStatuses
            .Where(p => !running.Contains(p.Key) && p.Value is BlockStatus.NextUp)
            .Select(p => (Name: _model.Block(p.Key)?.Name ?? "",
                StartsAt: ((BlockStatus.NextUp)p.Value).StartsAt))
            .Where(n => n.StartsAt > now && n.Name.Length > 0)
            .OrderBy(n => n.StartsAt)
            .Cast<(string, DateTimeOffset)?>()
            .FirstOrDefault();
    }

    private IReadOnlyList<string> ListNames(IEnumerable<Guid> ids) =>
        [.. ids.Select(id => _model.List(id)?.Name).OfType<string>()];

    private static TrayMode Mode(Strictness strictness) => strictness switch
    {
        Strictness.Firm => TrayMode.Firm,
        Strictness.UltraHard => TrayMode.UltraHard,
        _ => TrayMode.Gentle,
    };

    /// <summary>The flyout's icon name for a block's look symbol — the same picture
    /// the block's row shows (Brand \u00A74.10), named for the vector the flyout finds.</summary>
    public static string Symbol(IdentitySymbol symbol) =>
        char.ToLowerInvariant(symbol.ToString()[0]) + symbol.ToString()[1..];

    /// <summary>The cube's colour name for a block's look.</summary>
    public static ThemeColor Colour(IdentityColor colour) => colour switch
    {
        IdentityColor.Periwinkle => DalraroTokens.Colors.BlockPeriwinkle,
        IdentityColor.Sky => DalraroTokens.Colors.BlockSky,
        IdentityColor.Teal => DalraroTokens.Colors.BlockTeal,
        IdentityColor.Sage => DalraroTokens.Colors.BlockSage,
        IdentityColor.Sand => DalraroTokens.Colors.BlockSand,
        IdentityColor.Rose => DalraroTokens.Colors.BlockRose,
        IdentityColor.Mauve => DalraroTokens.Colors.BlockMauve,
        _ => DalraroTokens.Colors.BlockLavender,
    };

    public static string? ShortcutText(Hotkey? hotkey)
    {
        if (hotkey is null)
        {
            return null;
        }

        var modifiers = hotkey.Modifiers;
        // Virtual-key codes for A–Z (0x41–0x5A) and 0–9 (0x30–0x39) equal their ASCII characters.
        // Every other key uses the last of its KeyNames.
        var key = hotkey.VirtualKey is >= 0x41 and <= 0x5A or >= 0x30 and <= 0x39
            ? ((char)hotkey.VirtualKey).ToString()
            : hotkey.KeyNames[^1];
        var core = Formats.Shortcut(
            modifiers.HasFlag(HotkeyModifiers.Control),
            modifiers.HasFlag(HotkeyModifiers.Alt),
            modifiers.HasFlag(HotkeyModifiers.Shift),
            key);
        // Win is prefixed outside the Formats.Shortcut call, which only takes Control, Alt and
        // Shift.
        return modifiers.HasFlag(HotkeyModifiers.Windows) ? $"Win+{core}" : core;
    }

    private void OnInvoked(object? sender, TrayInvoke e)
    {
        // One gesture, two surfaces (Brand \u00A74.8): a left click where the flyout is
        // now open closes it — the menu never mixes into the flyout.
        switch (e.Gesture)
        {
            // This arm must stay above the plain Select arm, because switch arms are tested in
            // order.
            case TrayGesture.Select when _flyoutPopup.IsOpen
                || DateTime.UtcNow - _flyoutPopup.LastClosed < ClickThrough:
                // The same click that dismissed the flyout lands here too: the
                // deactivation closed it already, and opening would only flash it
                // back.
                _flyoutPopup.Hide();
                break;
            case TrayGesture.Select:
                ShowFlyout();
                break;
            case TrayGesture.Open:
                _flyoutPopup.Hide();
                _commands.OpenDalraro();
                break;
            case TrayGesture.Menu:
                ShowMenu(e.Anchor);
                break;
        }
    }

    /// <summary>Open the flyout by the taskbar (\u00A74.8), placed against its edge
    /// and work area with a margin of 12 scaled pixels.</summary>
    public void ShowFlyout()
    {
        // Only one surface is ever open, so the flyout hides the menu and the menu hides the
        // flyout.
        _menuPopup.Hide();
        var facts = Facts();
        _flyout.Render(TrayText.Flyout(facts, _model.Env.Clocks.Now()));
        var bar = TaskbarInfo.Read();
        // Placement is computed from the popup's measured size, with the 12px margin scaled by the
        // taskbar's DPI scale. At scale 1.5 that is 18px.
        _flyoutPopup.Show(bar.Scale, size => TrayPlacement.Flyout(
            size, bar.Edge, bar.Bounds, bar.Work, (int)Math.Round(12 * bar.Scale)));
        _flyout.FocusFirst();
    }

    private void ShowMenu(PointInt32 anchor)
    {
        _flyoutPopup.Hide();
        _menu.Render(TrayText.Menu(Facts()));
        var bar = TaskbarInfo.Read();
        _menuPopup.Show(bar.Scale, size => TrayPlacement.Menu(
            size, anchor, bar.Edge, bar.Work));
        _menu.FocusFirst();
    }

    private void Run(TrayCommand command, TrayPopup from)
    {
        from.Hide();
        switch (command)
        {
            case TrayCommand.BreatheNow:
                _commands.BreatheNow();
                break;
            case TrayCommand.FocusNow:
                _commands.FocusNow();
                break;
            case TrayCommand.EndFocusEarly:
                _commands.EndFocusEarly();
                break;
            case TrayCommand.OpenDalraro:
                _commands.OpenDalraro();
                break;
            case TrayCommand.Settings:
                _commands.OpenSettings();
                break;
            case TrayCommand.DalraroForPhone:
                _commands.OpenDalraroForPhone();
                break;
            case TrayCommand.Quit:
                _commands.Quit();
                break;
            case TrayCommand.Fix:
                _commands.Fix();
                break;
        }
    }

    public void Dispose()
    {
        // Timers stop before the icon is disposed, so no tick can call Update on a disposed icon.
        _drain.Stop();
        _second.Stop();
        _flyoutPopup.Hide();
        _menuPopup.Hide();
        _icon.Dispose();
    }
}
