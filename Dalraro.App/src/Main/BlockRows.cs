using Dalraro.App.Tray;
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dalraro.App.Main;

/// <summary>
/// One row of the Blocks manager, as sentences rather than numbers.
/// </summary>
internal sealed record BlockRowFacts
{
    /// <summary>
    /// Gets the entry's identity.
    /// </summary>
    public required Guid Id { get; init; }

    /// <summary>
    /// Gets the name exactly as typed.
    /// </summary>
    public required string Name { get; init; }

    /// <summary>
    /// Gets the look.
    /// </summary>
    public required Look Look { get; init; }

    /// <summary>
    /// Gets when it runs, as one line.
    /// </summary>
    public required string Schedule { get; init; }

    /// <summary>
    /// Gets how it is kept, said plainly.
    /// </summary>
    public required string Mode { get; init; }

    /// <summary>
    /// Gets how it stands: running until a moment, off, or what comes next.
    /// </summary>
    public required string Status { get; init; }

    /// <summary>
    /// Gets a value indicating whether it is running now.
    /// </summary>
    public required bool Running { get; init; }

    /// <summary>
    /// Gets a value indicating whether it is on.
    /// </summary>
    public required bool IsOn { get; init; }

    /// <summary>
    /// Gets why it cannot be changed or closed now, when it can be neither; <see langword="null"/> otherwise.
    /// </summary>
    public string? LockReason { get; init; }

    /// <summary>
    /// Gets the row as it would be read aloud.
    /// </summary>
    public required string Sentence { get; init; }
}

/// <summary>
/// An entry of the block menu: a command, or a division between the groups of them.
/// </summary>
/// <param name="Label">The words, exactly.</param>
/// <param name="Command">What it does; <see cref="BlockCommand.None"/> for a division.</param>
/// <param name="Key">The keystroke the label shows as a hint.</param>
/// <param name="UnavailableReason">Why it cannot run, when it cannot; <see langword="null"/> otherwise.</param>
internal sealed record BlockMenuItem(string Label, BlockCommand Command, string? Key = null, string? UnavailableReason = null)
{
    /// <summary>
    /// Gets the division between the groups of commands.
    /// </summary>
    public static BlockMenuItem Separator { get; } = new BlockMenuItem("", BlockCommand.None);

    /// <summary>
    /// Gets a value indicating whether this is a division rather than a command.
    /// </summary>
    public bool IsSeparator => Command == BlockCommand.None;
}

/// <summary>
/// Turns a block and the day into the words the Blocks manager, its editor, and the menu on Home show.
/// </summary>
internal static class BlocksText
{
    /// <summary>
    /// The most blocks there may be; duplicating stops offering itself at this count.
    /// </summary>
    const int MostBlocks = 8;

    /// <summary>
    /// Describes every block, in the order it is listed.
    /// </summary>
    /// <param name="model">The current state.</param>
    /// <returns>The rows, in order.</returns>
    public static IReadOnlyList<BlockRowFacts> Rows(AppModel model)
    {
        ArgumentNullException.ThrowIfNull(model);
        var rows = new List<BlockRowFacts>();
        rows.AddRange(model.SortedBlocks.Select(block => Row(model, block)));
        // The rows are wrapped so callers cannot add or remove entries after the list is built.
        return new Immutable<BlockRowFacts>(rows);
    }

    /// <summary>
    /// Describes one block.
    /// </summary>
    /// <param name="model">The current state.</param>
    /// <param name="block">The block.</param>
    /// <returns>The row.</returns>
    /// <exception cref="ArgumentNullException">Either value is <see langword="null"/>.</exception>
    public static BlockRowFacts Row(AppModel model, Block block)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(block);
        // Strictness is read at the model's current moment, so the mode words can differ from one
        // call to the next as time passes.
        var strictness = block.Strictness(model.Now);
        var source = Source(model, block.Id);
        var guarded = model.IsGuarded(block);
        var schedule = ScheduleLine(model, block);
        var mode = Mode(strictness);
        return new BlockRowFacts
        {
            Id = block.Id,
            Name = block.Name,
            Look = block.Look,
            Schedule = schedule,
            Mode = mode,
            Status = Status(model, block, source, guarded),
            Running = source is not null,
            IsOn = block.IsEnabled,
            LockReason = guarded ? Reason(model, block) : null,
            Sentence = block.IsEnabled
                ? Copy.Blocks.RowSentence(block.Name, ModeSpoken(strictness), schedule)
                : Copy.Blocks.RowSentenceOff(block.Name, ModeSpoken(strictness), schedule),
        };
    }

    /// <summary>
    /// Gets the source a block made, when it is running now.
    /// </summary>
    /// <param name="model">The current state.</param>
    /// <param name="id">The block.</param>
    /// <returns>The source, or <see langword="null"/> when it is not running now.</returns>
    public static ActiveSource? Source(AppModel model, Guid id)
    {
        // When more than one source carries this block's id, the first in plan order is taken.
        return model.Plan.Sources.FirstOrDefault(source => source.BlockId == id);
    }

    /// <summary>
    /// The clock time at which a running block's matter comes back.
    /// </summary>
    /// <param name="model">The current state.</param>
    /// <param name="id">The block.</param>
    /// <returns>The clock time, or an empty string when the block is not running.</returns>
    public static string Until(AppModel model, Guid id)
    {
        var source = Source(model, id);
        // Returns an empty string rather than null when not running, so it can go straight into a
        // sentence.
        return source is null ? "" : model.ClockTime(source.Interval.End);
    }

    /// <summary>
    /// How a strictness is said plainly, from the choice.
    /// </summary>
    /// <param name="strictness">What is held.</param>
    /// <returns>The words for the strictness.</returns>
    public static string Mode(Strictness strictness) => strictness switch
    {
        Strictness.Gentle => Copy.Core.Gentle,
        Strictness.Firm => Copy.Core.Firm,
        _ => Copy.Core.FirmUltraHard,
    };

    /// <summary>
    /// How a strictness is said aloud, with no parentheses in it.
    /// </summary>
    /// <param name="strictness">What is held.</param>
    /// <returns>The words for the strictness, as read aloud.</returns>
    public static string ModeSpoken(Strictness strictness) => strictness == Strictness.UltraHard ? Copy.Blocks.UltraHardSpoken : Mode(strictness);

    /// <summary>
    /// Why a block cannot be turned off or closed now.
    /// </summary>
    /// <param name="model">The current state.</param>
    /// <param name="block">The block.</param>
    /// <returns>The sentence that pairs with locked controls.</returns>
    public static string Reason(AppModel model, Block block)
    {
        // The reason names the block and when it frees up; with no running source the time is
        // empty.
        return !model.IsReadOnly(block)
            ? Copy.Blocks.FirmReason(block.Name, Until(model, block.Id))
            : Copy.Blocks.UltraHardReason(block.Name, Until(model, block.Id));
    }

    static string Status(AppModel model, Block block, ActiveSource? source, bool guarded)
    {
        // A running block is described by its end time first, whatever its enabled flag says,
        // because the active source is what is holding things now.
        if (source is not null)
        {
            var until = Until(model, block.Id);
            if (!guarded)
            {
                return Copy.Blocks.RunningUntil(until);
            }

            // A guarded running block reads as Firm or Ultra Hard by whether the model holds it
            // read-only, matching the wording Reason picks for the same block.
            return !model.IsReadOnly(block) ? Copy.Blocks.FirmUntil(until) : Copy.Blocks.UltraHardUntil(until);
        }

        if (!block.IsEnabled)
        {
            return Copy.Blocks.StatusOff;
        }

        // A pending Ultra Hard turn-off is reported before the next occurrence, so an enabled
        // block whose commitment has not yet taken effect reads as ending soon rather than as
        // upcoming.
        if (block.UltraHardOff is { } commit && !commit.IsEffective(model.Now))
        {
            return Copy.Blocks.UltraHardOffFrom(model.RelativePhrase(commit.EffectiveAt));
        }

        var calendar = model.Env.Calendar;
        var next = block.Schedule.NextOccurrence(model.Now.Wall, calendar);
        // A block with no next occurrence, such as one with no days chosen, shows an empty status
        // rather than a made-up time.
        if (next is not { } upcoming)
        {
            return "";
        }

        // Day counts calendar days between now and the next start, not elapsed hours: a start at
        // 01:00 tomorrow seen at 23:00 today gives 1, so it reads as tomorrow.
        var day = calendar.DaysBetween(model.Now.Wall, upcoming.Start);
        var weekday = Formats.DayName(calendar.Weekday(upcoming.Start));
        if (block.Schedule.Window.IsAllDay)
        {
            // All-day windows have no today branch: a day of 0 or 1 both read as tomorrow, and
            // only 2 or more name the weekday.
            return day > 1 ? Copy.Blocks.NextOnAllDay(weekday) : Copy.Blocks.NextTomorrowAllDay;
        }

        var time = model.ClockTime(upcoming.Start);
        return day switch
        {
            0 => Copy.Blocks.NextToday(time),
            1 => Copy.Blocks.NextTomorrow(time),
            _ => Copy.Blocks.NextOn(weekday, time),
        };
    }

    /// <summary>
    /// Writes the block's rhythm and window in words.
    /// </summary>
    /// <param name="model">The current state.</param>
    /// <param name="block">The block.</param>
    /// <returns>The days and window, with the names of its lists when it has any.</returns>
    public static string ScheduleLine(AppModel model, Block block)
    {
        var rhythm = Days(block.Schedule.Days);
        var window = Window(block.Schedule);
        // Lists that no longer exist resolve to null and are dropped, so a stale id never leaves a
        // gap between separators.
        var named = block.ListIds.Select(id => model.List(id)?.Name).OfType<string>().ToList();
        // With no named lists left the plain schedule wording is used, not the list form with an
        // empty tail.
        return named.Count == 0
            ? Copy.Blocks.Schedule(rhythm, window)
            : Copy.Blocks.ScheduleWithLists(rhythm, window, string.Join(Copy.Lists.Separator, named));
    }

    /// <summary>
    /// Writes a day set in the fewest words that name it exactly.
    /// </summary>
    /// <param name="days">The days.</param>
    /// <returns>For example <c>Every day</c>, <c>Weekdays</c>, or the short names of the chosen days.</returns>
    public static string Days(IEnumerable<DayOfWeek> days)
    {
        // The description chooses the shortest exact wording: seven days read as every day, Monday
        // to Friday as weekdays.
        var description = DaySetDescription.Of(days);
        return description switch
        {
            DaySetDescription.EveryDay => Copy.Blocks.EveryDay,
            DaySetDescription.Weekdays => Copy.Blocks.Weekdays,
            DaySetDescription.None => Copy.Blocks.NoDays,
            var other => ShortDays(other is DaySetDescription.OneDay one
                ? [one.Day]
                : other is DaySetDescription.List chosen
                    ? chosen.Days
                    : [.. Dalraro.Domain.Days.DisplayOrder.Where(Dalraro.Domain.Days.Weekend.Contains)]),
        };
    }

    /// <summary>
    /// Writes a block's window in words, abbreviating nothing.
    /// </summary>
    /// <param name="schedule">The schedule.</param>
    /// <returns>The span from start to end, or the words for all day.</returns>
    public static string Window(Schedule schedule)
    {
        // All-day windows have no start or end worth showing, so only timed windows are written as
        // a span.
        if (!schedule.Window.IsAllDay)
        {
            return Copy.Blocks.Span(Time(schedule.StartTime), Time(schedule.EndTime));
        }

        return Copy.Blocks.AllDay;
    }

    static string ShortDays(ImmutableArray<DayOfWeek> days)
    {
        // Day names are abbreviated in the app's culture, not the machine's, so they match the
        // rest of the copy.
        return string.Join(Copy.Lists.Separator, days.Select(day => Strings.Culture.DateTimeFormat.GetAbbreviatedDayName(day)));
    }

    /// <summary>
    /// Writes a time of day the way this user reads one.
    /// </summary>
    /// <param name="time">The time.</param>
    /// <returns>For example <c>9:00 AM</c>.</returns>
    public static string Time(TimeOfDay time)
    {
        // Only hour and minute matter; the date is a fixed day and the offset zero, so formatting
        // in UTC never shifts the clock time shown. For example 9:00 stays 9:00.
        var reference = new DateTimeOffset(2026, 1, 5, time.Hour, time.Minute, 0, TimeSpan.Zero);
        return Formats.Time(reference, TimeZoneInfo.Utc);
    }

    /// <summary>
    /// Gets the name a symbol is read as.
    /// </summary>
    /// <param name="symbol">The symbol.</param>
    /// <returns>The name.</returns>
    public static string SymbolName(IdentitySymbol symbol) => symbol switch
    {
        IdentitySymbol.Sun => Copy.BlockEditor.SymbolSun,
        IdentitySymbol.Sunrise => Copy.BlockEditor.SymbolSunrise,
        IdentitySymbol.Moon => Copy.BlockEditor.SymbolMoon,
        IdentitySymbol.MoonStars => Copy.BlockEditor.SymbolMoonStars,
        IdentitySymbol.Leaf => Copy.BlockEditor.SymbolLeaf,
        IdentitySymbol.Cup => Copy.BlockEditor.SymbolCup,
        IdentitySymbol.Walk => Copy.BlockEditor.SymbolWalk,
        IdentitySymbol.House => Copy.BlockEditor.SymbolHouse,
        IdentitySymbol.Briefcase => Copy.BlockEditor.SymbolBriefcase,
        IdentitySymbol.Bed => Copy.BlockEditor.SymbolBed,
        IdentitySymbol.Heart => Copy.BlockEditor.SymbolHeart,
        _ => Copy.BlockEditor.SymbolBook,
    };

    /// <summary>
    /// Gets the name a colour is read as.
    /// </summary>
    /// <param name="colour">The colour.</param>
    /// <returns>The name.</returns>
    public static string ColourName(IdentityColor colour) => colour switch
    {
        IdentityColor.Periwinkle => Copy.BlockEditor.ColourPeriwinkle,
        IdentityColor.Sky => Copy.BlockEditor.ColourSky,
        IdentityColor.Teal => Copy.BlockEditor.ColourTeal,
        IdentityColor.Sage => Copy.BlockEditor.ColourSage,
        IdentityColor.Sand => Copy.BlockEditor.ColourSand,
        IdentityColor.Rose => Copy.BlockEditor.ColourRose,
        IdentityColor.Mauve => Copy.BlockEditor.ColourMauve,
        _ => Copy.BlockEditor.ColourLavender,
    };

    /// <summary>
    /// Writes a look as one name, for the readings that say both at once.
    /// </summary>
    /// <param name="look">The look.</param>
    /// <returns>The symbol and colour as one name.</returns>
    public static string LookValue(Look look)
    {
        return Copy.BlockEditor.LookValue(SymbolName(look.Symbol), ColourName(look.Color));
    }

    /// <summary>
    /// Lists the commands a block's menu offers, in order.
    /// </summary>
    /// <param name="model">The current state.</param>
    /// <param name="block">The block.</param>
    /// <returns>The entries of the menu.</returns>
    /// <exception cref="ArgumentNullException">Either value is <see langword="null"/>.</exception>
    public static IReadOnlyList<BlockMenuItem> Menu(AppModel model, Block block)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(block);
        var source = Source(model, block.Id);
        var guarded = model.IsGuarded(block);
        var items = new List<BlockMenuItem>
        {
            new BlockMenuItem(Copy.Blocks.MenuStartAsFocus, BlockCommand.StartAsFocus),
            new BlockMenuItem(Copy.Blocks.MenuEdit, BlockCommand.Edit, Copy.Keys.Enter),
            new BlockMenuItem(Copy.Blocks.MenuDuplicate, BlockCommand.Duplicate, Formats.Shortcut(true, false, false, "D"), model.Blocks.Length >= MostBlocks ? Copy.Blocks.LimitReason : null),
        };

        // Only one ending command is offered, chosen by the running source's strictness rather
        // than the block's own, since the source is what is being held; a block not running offers
        // on or off instead.
        if (source is not null && source.Strictness == Strictness.UltraHard)
        {
            items.Add(new BlockMenuItem(Copy.Blocks.MenuEmergency, BlockCommand.EmergencyExit));
        }
        else if (source is not null && source.Strictness == Strictness.Firm)
        {
            items.Add(new BlockMenuItem(Copy.Blocks.MenuEndEarly, BlockCommand.EndEarly));
        }
        else if (source is not null)
        {
            items.Add(new BlockMenuItem(Copy.Blocks.MenuTurnOffAsk, BlockCommand.TurnOffAsk));
        }
        else
        {
            items.Add(block.IsEnabled
                ? new BlockMenuItem(Copy.Blocks.MenuTurnOff, BlockCommand.TurnOff)
                : new BlockMenuItem(Copy.Blocks.MenuTurnOn, BlockCommand.TurnOn));
        }

        // The separator keeps Delete apart from the everyday commands above it.
        items.Add(BlockMenuItem.Separator);
        // Delete stays in the menu when guarded but carries the lock reason, so the menu can show
        // it as unavailable and say why.
        items.Add(new BlockMenuItem(Copy.Blocks.MenuDelete, BlockCommand.Delete, Copy.Keys.Delete, guarded ? Reason(model, block) : null));
        return items;
    }

    /// <summary>
    /// Gets the icon a symbol is shown as.
    /// </summary>
    /// <param name="symbol">The symbol.</param>
    /// <returns>The icon.</returns>
    public static string Icon(IdentitySymbol symbol) => TrayController.Symbol(symbol);

    /// <summary>
    /// Gets the theme colour a colour is shown as.
    /// </summary>
    /// <param name="colour">The colour.</param>
    /// <returns>The theme colour.</returns>
    public static ThemeColor Colour(IdentityColor colour) => TrayController.Colour(colour);
}
