using Dalraro.Domain;
using CopyBlocking = Dalraro.Localization.Copy.Blocking;
using CopyCore = Dalraro.Localization.Copy.Core;
using CopyNotifications = Dalraro.Localization.Copy.Notifications;
using CopySettings = Dalraro.Localization.Copy.Settings;
using CopyTray = Dalraro.Localization.Copy.Tray;
using CopyWhen = Dalraro.Localization.Copy.When;
using Utterances = Dalraro.Localization.Formats;

namespace Dalraro.App.Tray;

/// <summary>
/// The copy the tray shows, and the order the menu opens in, as pure functions with no
/// window in them.
/// </summary>
internal static class TrayText
{
    /// <summary>"09:41", in the zone the facts carry.</summary>
    private static string Time(TrayFacts f, DateTimeOffset at) => Utterances.Time(at, f.Zone);

    /// <summary>
    /// The mode as far as anyone can look at it without opening Dalraro: "Ultra Hard", "Firm",
    /// "Gentle".
    /// </summary>
    private static string ModeChip(TrayMode mode) => mode switch
    {
        TrayMode.Gentle => CopyCore.Gentle,
        TrayMode.Firm => CopyCore.Firm,
        _ => CopyCore.FirmUltraHard,
    };

    /// <summary>
    /// The same in a sentence — "Ultra Hard" alone reads as an adjective attached to nothing.
    /// </summary>
    private static string ModeSpoken(TrayMode mode) =>
        mode == TrayMode.UltraHard ? CopyTray.UltraHardSpoken : ModeChip(mode);

    /// <summary>
    /// "09:41", "tomorrow at 09:41", or "Tuesday at 09:41".
    /// </summary>
    public static string When(TrayFacts f, DateTimeOffset at, DateTimeOffset now)
    {
        // Both days are taken in the facts' zone, so "tomorrow" follows the local calendar rather
        // than UTC. A start at 00:30 local the next day reads "tomorrow at 00:30" even when UTC
        // still has the same date.
        var start = TimeZoneInfo.ConvertTime(at, f.Zone).Date;
        var day = TimeZoneInfo.ConvertTime(now, f.Zone).Date;
        var time = Time(f, at);
        if (start == day) return CopyWhen.At(time);
        // Anything further off, and anything already in the past, is named by its weekday. That
        // includes a start seven or more days away, which gets the same name as this week's day.
        if (start == day.AddDays(1)) return CopyWhen.TomorrowAt(time);
        return CopyWhen.OnDayAt(Utterances.DayName(start.DayOfWeek), time);
    }

    /// <summary>0 at the start, 1 at the end. A stretch with no length has none passed.</summary>
    private static double Share(DateTimeOffset start, DateTimeOffset end, DateTimeOffset now)
    {
        // A zero or backwards stretch gives 0 here, not a division by zero. So a bar over it shows
        // as full rather than as NaN.
        var length = (end - start).TotalSeconds;
        // This is clamped so that a now before the start, or after the end, still gives 0 or 1.
        // For example, 10:00–11:00 at 10:15 gives 0.25.
        return length <= 0 ? 0 : Math.Clamp((now - start).TotalSeconds / length, 0, 1);
    }

    /// <summary>
    /// One line for the tray icon's tooltip: a problem first, then an unlock, a focus, a
    /// running block, the next one, or nothing.
    /// </summary>
    public static string Tooltip(TrayFacts f, DateTimeOffset now)
    {
        // Only the startup problem takes over the tooltip. A switched-off state falls through to the
        // usual lines and is shown in the flyout instead.
        if (f.Problem is TrayProblem.Startup)
            return CopyTray.TipFix(CopyTray.ProblemStartup);

        // An unlock is checked before the running block, so while one is open the tooltip talks
        // about it and not the block it runs inside.
        if (f.Unlock is { } unlock)
            return CopyTray.TipUnlock(unlock.App, Time(f, unlock.Until), Utterances.Remaining(unlock.Until - now));

        // A focus with an end is tested before the open-ended one. Swapping these two checks would
        // mean the timed line is never reached.
        if (f.Running is { IsFocus: true, Until: { } until })
            return CopyTray.TipFocus(Time(f, until), Utterances.Remaining(until - now));
        if (f.Running is { IsFocus: true })
            return CopyTray.TipFocusOpen;

        // A running block with no end, and not a focus, gets no line of its own. It falls through
        // to the next block, or to nothing.
        if (f.Running is { Until: { } block })
            return CopyTray.TipRunning(f.Running.Name, Time(f, block), ModeChip(f.Running.Mode));

        if (f.Next is { } next)
            return CopyTray.TipNext(next.Name, When(f, next.At, now));

        return CopyTray.TipNothing;
    }

    /// <summary>
    /// The tray icon's shape: an unlock's gauge, a focus's arc, a running block's cutout, or the
    /// quiet dot, with the fix badge while a problem stands.
    /// </summary>
    public static OrbIconState Icon(TrayFacts f, DateTimeOffset now)
    {
        var fix = f.Problem is not null;
        if (f.Unlock is { } unlock) return new(OrbIconKind.Unlock, 1 - Share(unlock.Started, unlock.Until, now), fix);
        if (f.Running is { IsFocus: true } focus)
            return new(OrbIconKind.Focus, focus.Until is { } until ? 1 - Share(focus.Started, until, now) : 1, fix);
        return new(f.Running is null ? OrbIconKind.None : OrbIconKind.Running, 1, fix);
    }

    /// <summary>Everything the opened flyout shows, against the moment it was asked about.</summary>
    public static FlyoutState Flyout(TrayFacts f, DateTimeOffset now)
    {
        var state = new FlyoutState
        {
            Group = CopyCore.Dalraro,
            NumberLabels = [CopyTray.Breaths, CopyTray.MinBreathed, CopyTray.StayedOff],
            BreatheNow = CopyTray.BreatheNow,
            BreatheDetail = CopyTray.BreatheMinutes(Utterances.N(f.BreatheMinutes)),
            BreatheKey = f.BreatheKey,
        };

        // With no day numbers, Numbers stays as the initializer left it, and only the sentence
        // says so.
        if (f.Today is { } today)
        {
            state = state with
            {
                Numbers = [Utterances.N(today.Breaths), Utterances.N(today.Minutes), Utterances.N(today.Distractions)],
                NumbersSentence = CopyTray.Numbers(CopyNotifications.RecapBreaths(today.Breaths), CopyNotifications.RecapMinutes(today.Minutes), CopyNotifications.RecapTimes(today.Distractions)),
            };
        }
        else
        {
            state = state with { NumbersSentence = CopyTray.NumbersEmpty };
        }

        // This is worked out once, before the block branch, because the row list further down uses
        // it when nothing is running.
        var ultraHard = f.Running?.Mode == TrayMode.UltraHard;
        if (f.Running is { } block)
        {
            var mode = ModeChip(block.Mode);
            string line, sentence;
            if (block.Until is { } until)
            {
                var untilTime = Time(f, until);
                // While an unlock is open, the remaining time is left off this line and moved into
                // the unlock row, so there are not two countdowns.
                line = f.Unlock is null
                    ? CopyTray.Until(untilTime, Utterances.Remaining(until - now))
                    : CopyTray.UntilOnly(untilTime);
                // A block and an unlock at once read as two sentences about one question —
                // "stay open until 09:41, until 10:06 (Credit Card)". So the sentence gets
                // told how long; the next row gets the time it becomes possible again.
                sentence = f.Unlock is { } unlockFor
                    ? CopyTray.NowUnlockSentence(block.Name, ModeSpoken(block.Mode), untilTime, unlockFor.App, Utterances.Spoken(unlockFor.Until - now))
                    : CopyTray.NowSentence(block.Name, ModeSpoken(block.Mode), untilTime, Utterances.Spoken(until - now));
            }
            else
            {
                // A block with no end has no time to give, so the line and the sentence both fall
                // back to the open-ended wording.
                line = CopyTray.WhileWindowsFocus;
                sentence = $"{block.Name}, {ModeSpoken(block.Mode)}, {line}";
            }
            state = state with
            {
                Now = new FlyoutNow
                {
                    Name = block.Name,
                    Line = line,
                    Mode = mode,
                    Symbol = block.IsFocus ? "focus" : block.Symbol,
                    Colour = block.IsFocus ? Design.DalraroTokens.Colors.ToggleOn : block.Colour,
                    Left = block.Until is { } end ? 1 - Share(block.Started, end, now) : null,
                    IsFocus = block.IsFocus,
                    Sentence = sentence,
                },
            };

            // The unlock row is only built inside a running block. An unlock with nothing running
            // shows no row in the flyout.
            if (f.Unlock is { } unlock)
            {
                var countdown = Utterances.Countdown(unlock.Until - now);
                state = state with
                {
                    Unlock = new FlyoutUnlock(
                        CopyTray.OpenUntil(unlock.App, Time(f, unlock.Until)),
                        countdown,
                        CopyTray.CountdownLeft(countdown),
                        1 - Share(unlock.Started, unlock.Until, now)),
                };
            }

            // Only one of these goes in Next, in this order: the Ultra Hard note wins over the
            // quiet list, and the list wins over the next block.
            if (ultraHard && block.Until is { } hardUntil)
            {
                state = state with { UltraNote = CopyTray.UltraNote(Time(f, hardUntil)) };
            }
            else if (block.IsFocus && block.Lists.Count > 0)
            {
                // The stay-quiet list is the part of a focus that surprises people, so the
                // flyout says it out loud rather than leaving it in the settings.
                var names = Utterances.List(block.Lists);
                // With allow-only the list names the apps that stay open. Otherwise the verb
                // agrees with the count: one list "stays", more "stay".
                state = state with
                {
                    Next = block.AllowOnly
                        ? CopyTray.AllButQuiet(names)
                        : block.Lists.Count == 1 ? CopyTray.StaysQuiet(names) : CopyTray.StayQuiet(names),
                };
            }
            else if (f.Next is { } next)
            {
                state = state with { Next = CopyTray.Next(next.Name, When(f, next.At, now)) };
            }
        }
        else
        {
            state = state with
            {
                NoneTitle = CopyTray.NoBlocksToday,
                NoneDetail = f.Next is { } next ? CopyTray.Next(next.Name, When(f, next.At, now)) : CopyTray.NothingThisWeek,
            };
        }

        var rows = new List<FlyoutRow>();
        // Ending a focus early replaces "focus now". An Ultra Hard focus offers neither, and a
        // switched-off tool offers no new focus.
        if (f.Running is { IsFocus: true, Mode: not TrayMode.UltraHard })
            rows.Add(new FlyoutRow(CopyTray.EndFocusEarly, null, TrayCommand.EndFocusEarly));
        else if (!ultraHard && f.Problem != TrayProblem.SwitchedOff)
            rows.Add(new FlyoutRow(CopyTray.FocusNow, f.FocusKey, TrayCommand.FocusNow));

        rows.Add(new FlyoutRow(CopyTray.OpenDalraro, null, TrayCommand.OpenDalraro));
        rows.Add(new FlyoutRow(CopyTray.Settings, null, TrayCommand.Settings));
        rows.Add(new FlyoutRow(CopyCore.DalraroForPhone, null, TrayCommand.DalraroForPhone, CopySettings.OpensBrowser));
        state = state with { Rows = rows };

        state = f.Problem switch
        {
            TrayProblem.Startup => state with { FixLine = CopyTray.FixStartup, FixAction = CopyTray.TurnBackOn },
            TrayProblem.SwitchedOff => state with { FixLine = CopyTray.FixSwitchedOff, FixAction = CopyTray.TurnBackOn },
            _ => state,
        };

        return state;
    }

    /// <summary>
    /// The right-click menu's rows, in order. In Ultra Hard there is no focus row.
    /// </summary>
    public static IReadOnlyList<MenuEntry> Menu(TrayFacts f)
    {
        var ultraHard = f.Running?.Mode == TrayMode.UltraHard;

        var entries = new List<MenuEntry>
        {
            new(CopyTray.BreatheNow, TrayCommand.BreatheNow, f.BreatheKey),
        };
        // Ultra Hard leaves out the focus row, so row positions move by one. Nothing that reads
        // this list should rely on indexes.
        if (!ultraHard)
            entries.Add(new(CopyTray.FocusNow, TrayCommand.FocusNow, f.FocusKey));

        entries.Add(new(CopyTray.OpenDalraro, TrayCommand.OpenDalraro, null, true));
        entries.Add(new(CopyTray.Settings, TrayCommand.Settings));
        entries.Add(MenuEntry.Separator);
        // Quit is always listed, even when it is refused. The reason is carried on the entry
        // instead of the row being removed.
        entries.Add(new(CopyTray.Quit, TrayCommand.Quit,
            UnavailableReason: f.KeepsRunning is { } keeps
                ? keeps.UltraHard
                    ? CopyBlocking.QuitRefusedUltraHard(keeps.Name, Time(f, keeps.Until))
                    : CopyBlocking.QuitRefused(keeps.Name, Time(f, keeps.Until))
                : null));

        return entries;
    }
}
