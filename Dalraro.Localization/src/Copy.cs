/*
 * Looks up interface text through Strings. Nested static classes group the text by screen or
 * feature. Each member passes Strings a literal key: the group name, a dot and the member name, as
 * in "Durations.UnderAMinute". Plain text goes through Strings.Get. Text with blanks goes through
 * Strings.Format with (placeholder, value) pairs, and text that carries a number goes through
 * Strings.Plural with an int count plus any further pairs. The file declares no fields, and every
 * property is expression-bodied, so each read calls Strings again and returns whatever it yields
 * at that moment. Apart from the int counts, callers pass values as finished strings, so times,
 * dates and numbers are turned into text before any call here.
 */
namespace Dalraro.Localization;

/// <summary>
/// Static and never instantiated; the nested classes only group the text, and callers reach it as
/// Copy.Group.Member. Each key's group prefix is typed as a literal, not taken from the class, so
/// renaming a nested class leaves its keys unchanged. Moving a member to another group also needs
/// its key edited if the lookup should follow.
/// </summary>
public static class Copy
{
    /// <summary>
    /// The compact forms take their numbers as strings and use Strings.Format, while MinutesLong
    /// and HoursLong take an int and use Strings.Plural. HoursMinutesLong takes strings again, so
    /// no int reaches Strings on that path and any count-dependent wording for its two parts must
    /// already be in them. HoursMinutes("3", "5") becomes Format("Durations.HoursMinutes") with
    /// hours = "3" and minutes = "5".
    /// </summary>
    public static class Durations
    {
        // "Under a minute", someone who was away less than that.
        public static string UnderAMinute => Strings.Get("Durations.UnderAMinute");

        // "45 min", the compact form Formats.Remaining shows.
        public static string Minutes(string minutes) =>
            Strings.Format("Durations.Minutes", ("minutes", minutes));

        // "3 h".
        public static string Hours(string hours) =>
            Strings.Format("Durations.Hours", ("hours", hours));

        // "3 h 5 min".
        public static string HoursMinutes(string hours, string minutes) =>
            Strings.Format("Durations.HoursMinutes", ("hours", hours), ("minutes", minutes));

        // How long somebody was away, and how long something was run for, in words.
        public static string MinutesLong(int count) => Strings.Plural("Durations.MinutesLong", count);

        // "3 hours", said out loud.
        public static string HoursLong(int count) => Strings.Plural("Durations.HoursLong", count);

        // "3 hours and 5 minutes", said out loud.
        public static string HoursMinutesLong(string hours, string minutes) =>
            Strings.Format("Durations.HoursMinutesLong", ("hours", hours), ("minutes", minutes));

    }
    /// <summary>
    /// A group of key names read with Strings.Get and no values to fill; Help.KeyEsc, Help.KeySpace
    /// and Pause.EnterKey read other keys, so editing an entry here changes only text that comes
    /// through this group.
    /// </summary>
    public static class Keys
    {
        // A modifier key (Control, Alt, Shift).
        public static string Ctrl => Strings.Get("Keys.Ctrl");
        public static string Alt => Strings.Get("Keys.Alt");
        public static string Shift => Strings.Get("Keys.Shift");

        /// <summary>
        /// Enter and Delete read their own Keys entries; Pause.EnterKey and Help.KeyDelete are
        /// separate keys, so a change here does not reach them.
        /// </summary>
        public static string Enter => Strings.Get("Keys.Enter");

        public static string Delete => Strings.Get("Keys.Delete");

    }
    /// <summary>
    /// Pair fills exactly two values in one entry, while Separator is plain text with no
    /// placeholder. A list of three or more is therefore assembled by the caller, using Separator
    /// between items and, if wanted, Pair for the last two.
    /// </summary>
    public static class Lists
    {
        // Two names read aloud together. "Social and News".
        public static string Pair(string first, string last) =>
            Strings.Format("Lists.Pair", ("first", first), ("last", last));

        // Between items of a spoken list.
        public static string Separator => Strings.Get("Lists.Separator");

    }
    /// <summary>
    /// Every member here is a bare Strings.Get on a Core key with no arguments. FirmUltraHard reads
    /// its own key rather than joining Firm and UltraHard, so its wording can differ from the two
    /// shown side by side.
    /// </summary>
    public static class Core
    {
        public static string Dalraro => Strings.Get("Core.Dalraro");

        public static string Focus => Strings.Get("Core.Focus");

        public static string Gentle => Strings.Get("Core.Gentle");

        public static string Firm => Strings.Get("Core.Firm");

        public static string UltraHard => Strings.Get("Core.UltraHard");

        public static string FirmUltraHard => Strings.Get("Core.FirmUltraHard");

        /// <summary>
        /// DalraroForPhone here and Settings.DalraroForPhoneDetail and DalraroForPhoneLink are
        /// three separate keys; none reads another.
        /// </summary>
        public static string DalraroForPhone => Strings.Get("Core.DalraroForPhone");

    }
    /// <summary>
    /// Names only, read through Strings.Get. ListEditor.SymbolSocial and its neighbours read
    /// separate keys, so a ready-made list's name and its symbol's name are translated apart.
    /// </summary>
    public static class ReadyMade
    {
        // Ready-made lists a new install opens with.
        public static string Social => Strings.Get("ReadyMade.Social");

        public static string Chat => Strings.Get("ReadyMade.Chat");

        public static string Video => Strings.Get("ReadyMade.Video");

        public static string News => Strings.Get("ReadyMade.News");

        public static string Games => Strings.Get("ReadyMade.Games");

    }
    /// <summary>
    /// Placeholder names are literal strings ("app", "time", "block") that happen to match the
    /// parameters. Renaming a parameter leaves the blanks unchanged, and a translated entry must
    /// use these same names for the values to land.
    /// </summary>
    public static class Blocking
    {
        // The notice shown while a block is on: the name of what was stopped,
        // and when the block is expected to end.
        public static string Resting(string app, string time) =>
            Strings.Format("Blocking.Resting", ("app", app), ("time", time));

        /// <summary>
        /// Takes the time alone and reads its own key; it does not call Resting, so no app name is
        /// passed to this entry.
        /// </summary>
        public static string RestingDetail(string time) =>
            Strings.Format("Blocking.RestingDetail", ("time", time));

        /// <summary>
        /// Only the app is passed, so an entry for this key has no time value to fill, unlike
        /// Resting.
        /// </summary>
        public static string RestingFocus(string app) =>
            Strings.Format("Blocking.RestingFocus", ("app", app));

        /// <summary>
        /// Plain text with no values; it is the no-argument counterpart in form to RestingDetail.
        /// </summary>
        public static string RestingFocusDetail => Strings.Get("Blocking.RestingFocusDetail");

        /// <summary>
        /// Passes three named values. BegunDetail below passes only the app, so the block and the
        /// time reach this entry alone.
        /// </summary>
        public static string Begun(string block, string app, string time) =>
            Strings.Format("Blocking.Begun", ("block", block), ("app", app), ("time", time));

        /// <summary>
        /// Repeats the app value that Begun also receives; the two calls are independent, so the
        /// caller passes the same string to each.
        /// </summary>
        public static string BegunDetail(string app) =>
            Strings.Format("Blocking.BegunDetail", ("app", app));

        // What is said when somebody tries to turn a block off ahead of time
        // and the rules say no.
        public static string QuitRefused(string block, string time) =>
            Strings.Format("Blocking.QuitRefused", ("block", block), ("time", time));

        /// <summary>
        /// Same arguments as QuitRefused but a separate key. Nothing here looks at a block's mode,
        /// so the caller chooses between the two.
        /// </summary>
        public static string QuitRefusedUltraHard(string block, string time) =>
            Strings.Format("Blocking.QuitRefusedUltraHard", ("block", block), ("time", time));

    }
    /// <summary>
    /// Each member reads one Toasts key; block names arrive as strings and are passed unchanged as
    /// the "block" value.
    /// </summary>
    public static class Toasts
    {
        // A block was turned off early.
        public static string EndedEarly(string block) =>
            Strings.Format("Toasts.EndedEarly", ("block", block));

        public static string EmergencyExit(string block, string @when) =>
            Strings.Format("Toasts.EmergencyExit", ("block", block), ("when", @when));

        /// <summary>
        /// BlockUpdated and BlockUpdatedActive read separate keys, and only the second takes a
        /// time; nothing here decides which applies, so the caller does.
        /// </summary>
        public static string BlockUpdated(string block) =>
            Strings.Format("Toasts.BlockUpdated", ("block", block));

        /// <summary>
        /// The "block" and "time" values are filled in the same entry, so both must be supplied
        /// even when the caller has only the block's new state in mind.
        /// </summary>
        public static string BlockUpdatedActive(string block, string time) =>
            Strings.Format("Toasts.BlockUpdatedActive", ("block", block), ("time", time));

        /// <summary>
        /// count is a string here, so it goes through Strings.Format and no int reaches Strings.
        /// The number arrives as finished text, for example "3", unlike the int counts of
        /// Notifications.RecapTimes.
        /// </summary>
        public static string StayedOff(string count) =>
            Strings.Format("Toasts.StayedOff", ("count", count));

    }
    /// <summary>
    /// Most titles are plain Strings.Get properties, while bodies take values; UncoveredTitle and
    /// EndedTitle are the titles that take arguments. A title and its body read separate keys, so
    /// each can be changed without the other.
    /// </summary>
    public static class Notifications
    {
        // About a minute before a block ends.
        public static string OneMinuteTitle => Strings.Get("Notifications.OneMinuteTitle");

        /// <summary>
        /// app and time are finished strings, so whatever clock format the time uses is chosen
        /// before this call.
        /// </summary>
        public static string OneMinuteBody(string app, string time) =>
            Strings.Format("Notifications.OneMinuteBody", ("app", app), ("time", time));

        // A focus block that ran out on its own.
        public static string FocusDoneTitle => Strings.Get("Notifications.FocusDoneTitle");

        /// <summary>
        /// minutes is a string, not an int, so this goes through Format. FocusDoneBodyLists reads a
        /// different key with an extra lists value, and the caller picks between them.
        /// </summary>
        public static string FocusDoneBody(string minutes) =>
            Strings.Format("Notifications.FocusDoneBody", ("minutes", minutes));

        /// <summary>
        /// The lists value is one string; joining several list names happens before the call, for
        /// example with Lists.Pair and Lists.Separator.
        /// </summary>
        public static string FocusDoneBodyLists(string minutes, string lists) =>
            Strings.Format("Notifications.FocusDoneBodyLists", ("minutes", minutes), ("lists", lists));

        // The weekly recap.
        public static string RecapTitle => Strings.Get("Notifications.RecapTitle");

        /// <summary>
        /// Takes three pieces of finished text. RecapBreaths, RecapMinutes and RecapTimes below
        /// return strings that fit these parameters, but nothing here links them; RecapBody fills
        /// whatever it is given.
        /// </summary>
        public static string RecapBody(string breaths, string minutes, string stayedOff) =>
            Strings.Format(
                "Notifications.RecapBody",
                ("breaths", breaths),
                ("minutes", minutes),
                ("stayedOff", stayedOff));

        /// <summary>
        /// count goes straight to Strings.Plural with no named values, so the entry has only the
        /// count to work with. For 4 the call is Plural("Notifications.RecapBreaths", 4).
        /// </summary>
        public static string RecapBreaths(int count) => Strings.Plural("Notifications.RecapBreaths", count);

        public static string RecapMinutes(int count) => Strings.Plural("Notifications.RecapMinutes", count);

        public static string RecapTimes(int count) => Strings.Plural("Notifications.RecapTimes", count);

        /// <summary>
        /// BreakTitle and BreakBody are both plain; no length or time is passed to either.
        /// </summary>
        public static string BreakTitle => Strings.Get("Notifications.BreakTitle");

        public static string BreakBody => Strings.Get("Notifications.BreakBody");

        public static string RelaunchTitle => Strings.Get("Notifications.RelaunchTitle");

        /// <summary>
        /// RelaunchBody and RelaunchBodyUltraHard take the same block and time and differ only in
        /// key, so which one is read is the caller's choice.
        /// </summary>
        public static string RelaunchBody(string block, string time) =>
            Strings.Format("Notifications.RelaunchBody", ("block", block), ("time", time));

        public static string RelaunchBodyUltraHard(string block, string time) =>
            Strings.Format(
                "Notifications.RelaunchBodyUltraHard",
                ("block", block),
                ("time", time));

        public static string StartupOffTitle => Strings.Get("Notifications.StartupOffTitle");

        /// <summary>
        /// The block name is the only value, so this entry cannot state a time through a
        /// placeholder.
        /// </summary>
        public static string StartupOffBody(string block) =>
            Strings.Format("Notifications.StartupOffBody", ("block", block));

        public static string StillRunningTitle => Strings.Get("Notifications.StillRunningTitle");

        public static string StillRunningBody => Strings.Get("Notifications.StillRunningBody");

        // Said when a browser is running but website blocks cannot take effect there.
        public static string UncoveredTitle(string browser) =>
            Strings.Format("Notifications.UncoveredTitle", ("browser", browser));

        /// <summary>
        /// browser also goes to UncoveredTitle; each call fills its own key, so the same browser
        /// string is passed once per entry. covered is a finished string such as a list of browser
        /// names.
        /// </summary>
        public static string UncoveredBody(string block, string covered, string browser) =>
            Strings.Format(
                "Notifications.UncoveredBody",
                ("block", block),
                ("covered", covered),
                ("browser", browser));

        public static string EndedTitle(string block) =>
            Strings.Format("Notifications.EndedTitle", ("block", block));

        public static string EndedBody(string when) =>
            Strings.Format("Notifications.EndedBody", ("when", when));

        /// <summary>
        /// Takes no when value, so of the two endings this is the one that can be read without a
        /// time.
        /// </summary>
        public static string EndedBodyNoReturn => Strings.Get("Notifications.EndedBodyNoReturn");

    }
    /// <summary>
    /// Three plain entries with no values. They read Announce keys, separate from Pause.CueIn,
    /// CueHold and CueOut, so the two sets can be worded apart.
    /// </summary>
    public static class Announce
    {
        public static string Inhale => Strings.Get("Announce.Inhale");

        public static string Hold => Strings.Get("Announce.Hold");

        public static string Exhale => Strings.Get("Announce.Exhale");

    }
    /// <summary>
    /// Holds plain labels, templates with named values and two Strings.Plural calls, TileLabel and
    /// PlayerLabel, which pass an int count together with string values in one call. None of these
    /// members calls another, so related phrases stay independent entries.
    /// </summary>
    public static class Pause
    {
        public static string BreatheFirst => Strings.Get("Pause.BreatheFirst");

        public static string NotRightNow => Strings.Get("Pause.NotRightNow");

        // The app, how long it stays closed, and the block doing it.
        public static string Blocked(string app, string time, string block) =>
            Strings.Format("Pause.Blocked", ("app", app), ("time", time), ("block", block));

        /// <summary>
        /// Same block and time pair as EndsAt, but its own key; the two are not derived from each
        /// other.
        /// </summary>
        public static string FirmContext(string block, string time) =>
            Strings.Format("Pause.FirmContext", ("block", block), ("time", time));

        public static string BlockedWhileFocus(string app) =>
            Strings.Format("Pause.BlockedWhileFocus", ("app", app));

        public static string NotBlocked(string app) =>
            Strings.Format("Pause.NotBlocked", ("app", app));

        /// <summary>
        /// Takes two finished strings and only places them. context can be any string, including
        /// the result of another member here, since they all return strings.
        /// </summary>
        public static string Arrival(string context, string title) =>
            Strings.Format("Pause.Arrival", ("context", context), ("title", title));

        public static string LengthGroup => Strings.Get("Pause.LengthGroup");

        /// <summary>
        /// Reset, Settle and Deep are plain names. BreatheWindow.Reset, BreathePage.Reset and
        /// Settings.StyleReset read other keys, so the same word can be translated differently in
        /// each place.
        /// </summary>
        public static string Reset => Strings.Get("Pause.Reset");

        public static string Settle => Strings.Get("Pause.Settle");

        public static string Deep => Strings.Get("Pause.Deep");

        // A length button.
        public static string TileLength(string minutes) =>
            Strings.Format("Pause.TileLength", ("minutes", minutes));

        /// <summary>
        /// count goes to Strings.Plural as an int while position and total travel as strings. For
        /// the second of three tiles the call carries position "2" and total "3", already
        /// formatted. Nothing here derives one argument from another, so the caller keeps them
        /// consistent.
        /// </summary>
        public static string TileLabel(int count, string name, string position, string total) =>
            Strings.Plural("Pause.TileLabel", count, ("name", name), ("position", position), ("total", total));

        public static string Begin => Strings.Get("Pause.Begin");

        public static string StayOff => Strings.Get("Pause.StayOff");

        /// <summary>
        /// EnterKey and EscKey read Pause keys, separate from Keys.Enter and Help.KeyEsc, so the
        /// key names here can be worded for this group alone.
        /// </summary>
        public static string EnterKey => Strings.Get("Pause.EnterKey");

        public static string EscKey => Strings.Get("Pause.EscKey");

        /// <summary>
        /// Four cue labels read plainly; CuePaused is its own entry and is not built from the other
        /// three.
        /// </summary>
        public static string CueIn => Strings.Get("Pause.CueIn");

        public static string CueHold => Strings.Get("Pause.CueHold");

        public static string CueOut => Strings.Get("Pause.CueOut");

        public static string CuePaused => Strings.Get("Pause.CuePaused");

        /// <summary>
        /// CaptionsOn and CaptionsOff, like SoundOn and SoundOff, return strings that fit Status's
        /// two parameters. Status does not read them itself, so the caller passes the matching
        /// pair.
        /// </summary>
        public static string CaptionsOn => Strings.Get("Pause.CaptionsOn");

        public static string CaptionsOff => Strings.Get("Pause.CaptionsOff");

        public static string SoundOn => Strings.Get("Pause.SoundOn");

        public static string SoundOff => Strings.Get("Pause.SoundOff");

        public static string Status(string captions, string sound) =>
            Strings.Format("Pause.Status", ("captions", captions), ("sound", sound));

        /// <summary>
        /// Plain text with no captions or sound values, unlike Status, so a paused state shows
        /// neither setting through placeholders.
        /// </summary>
        public static string PausedStatus => Strings.Get("Pause.PausedStatus");

        /// <summary>
        /// The int count goes to Strings.Plural and percent is a finished string, for example "40";
        /// any rounding or sign is applied before the call.
        /// </summary>
        public static string PlayerLabel(int count, string percent) =>
            Strings.Plural("Pause.PlayerLabel", count, ("percent", percent));

        /// <summary>
        /// HowDoYouFeel, MoodGroup and the three answers are plain entries with nothing to fill;
        /// each answer reads its own key.
        /// </summary>
        public static string HowDoYouFeel => Strings.Get("Pause.HowDoYouFeel");
        public static string MoodGroup => Strings.Get("Pause.MoodGroup");
        public static string Calmer => Strings.Get("Pause.Calmer");
        public static string Same => Strings.Get("Pause.Same");
        public static string Restless => Strings.Get("Pause.Restless");

        /// <summary>
        /// OpenFor and OpenLength split app and minutes into two entries, while OpenLabel passes
        /// both to one key. The three share no text, so editing one leaves the others unchanged.
        /// </summary>
        public static string OpenFor(string app) =>
            Strings.Format("Pause.OpenFor", ("app", app));

        public static string OpenLength(string minutes) =>
            Strings.Format("Pause.OpenLength", ("minutes", minutes));

        // The button's own combined label, for the speech reader.
        public static string OpenLabel(string app, string minutes) =>
            Strings.Format("Pause.OpenLabel", ("app", app), ("minutes", minutes));

        public static string EndsAt(string block, string time) =>
            Strings.Format("Pause.EndsAt", ("block", block), ("time", time));

        /// <summary>
        /// Same arguments as EndsAt under a separate key; nothing here knows the block's mode, so
        /// the caller picks.
        /// </summary>
        public static string EndsAtUltraHard(string block, string time) =>
            Strings.Format("Pause.EndsAtUltraHard", ("block", block), ("time", time));

        /// <summary>
        /// Shares its name with Toasts.EndedEarly and Insights.EndedEarly, but reads its own key
        /// and takes an app rather than a block; callers reach it only as Pause.EndedEarly.
        /// </summary>
        public static string EndedEarly(string app) =>
            Strings.Format("Pause.EndedEarly", ("app", app));

        /// <summary>
        /// minutes arrives as a string, so no int reaches Strings and any count-based wording must
        /// come from that text.
        /// </summary>
        public static string EndedTitle(string minutes) =>
            Strings.Format("Pause.EndedTitle", ("minutes", minutes));

        /// <summary>
        /// app and time fill one entry; the time is formatted before the call.
        /// </summary>
        public static string RestsAgain(string app, string time) =>
            Strings.Format("Pause.RestsAgain", ("app", app), ("time", time));

        public static string BreatheAgain => Strings.Get("Pause.BreatheAgain");

        /// <summary>
        /// RoomSmallWindow, RoomFullScreen, RoomGame and RoomAdministrator each take the app, and
        /// RoomFullScreenBrowser takes nothing. Nothing here inspects a window or an app, so the
        /// caller chooses which applies.
        /// </summary>
        public static string RoomSmallWindow(string app) =>
            Strings.Format("Pause.RoomSmallWindow", ("app", app));

        public static string RoomFullScreen(string app) =>
            Strings.Format("Pause.RoomFullScreen", ("app", app));

        /// <summary>
        /// The one Room entry with no app value, so no app name can appear in it through a
        /// placeholder.
        /// </summary>
        public static string RoomFullScreenBrowser => Strings.Get("Pause.RoomFullScreenBrowser");

        public static string RoomGame(string app) =>
            Strings.Format("Pause.RoomGame", ("app", app));

        public static string RoomAdministrator(string app) =>
            Strings.Format("Pause.RoomAdministrator", ("app", app));

        /// <summary>
        /// site and browser are both finished strings; TabTitle below is plain and takes neither.
        /// </summary>
        public static string TabWindow(string site, string browser) =>
            Strings.Format("Pause.TabWindow", ("site", site), ("browser", browser));

        public static string TabTitle => Strings.Get("Pause.TabTitle");

    }
    /// <summary>
    /// Time-bearing members take the time as a string, so clock times and day names are formatted
    /// before any call here. Mode-specific variants such as FirmUntil and UltraHardUntil are
    /// separate keys, chosen by the caller.
    /// </summary>
    public static class Blocks
    {
        /// <summary>
        /// Blocks.NewBlock, BlockEditor.NewBlock and Today.NewBlock share a member name but read
        /// three keys.
        /// </summary>
        public static string NewBlock => Strings.Get("Blocks.NewBlock");

        /// <summary>
        /// shortcut is inserted as given; Strings receives one finished string, not a list of keys
        /// to join.
        /// </summary>
        public static string NewBlockTip(string shortcut) =>
            Strings.Format("Blocks.NewBlockTip", ("shortcut", shortcut));

        // Read in place of the block list when there are none.
        public static string EmptyTitle => Strings.Get("Blocks.EmptyTitle");

        public static string EmptyDetail => Strings.Get("Blocks.EmptyDetail");

        // The ready-made shapes people make blocks in, shown as tiles.
        public static string Templates => Strings.Get("Blocks.Templates");

        /// <summary>
        /// The Template entries and the plain DeepWork, WindDown and WeekendOff entries are
        /// separate keys, so the two sets can be worded apart.
        /// </summary>
        public static string TemplateDeepWork => Strings.Get("Blocks.TemplateDeepWork");

        public static string TemplateWindDown => Strings.Get("Blocks.TemplateWindDown");

        public static string TemplateWeekendOff => Strings.Get("Blocks.TemplateWeekendOff");

        public static string DeepWork => Strings.Get("Blocks.DeepWork");

        public static string WindDown => Strings.Get("Blocks.WindDown");

        public static string WeekendOff => Strings.Get("Blocks.WeekendOff");

        // A block's schedule, read aloud and shown beside its name: the days, then
        // the hours.
        public static string Schedule(string days, string time) =>
            Strings.Format("Blocks.Schedule", ("days", days), ("time", time));

        /// <summary>
        /// Schedule plus a lists value under another key. Neither falls back to the other, so a
        /// caller with no lists reads Schedule.
        /// </summary>
        public static string ScheduleWithLists(string days, string time, string lists) =>
            Strings.Format("Blocks.ScheduleWithLists", ("days", days), ("time", time), ("lists", lists));

        // Start and end.
        public static string Span(string start, string end) =>
            Strings.Format("Blocks.Span", ("start", start), ("end", end));

        /// <summary>
        /// AllDay here, BlockEditor.AllDay and Today.AllDay share a member name but read three
        /// keys.
        /// </summary>
        public static string AllDay => Strings.Get("Blocks.AllDay");

        public static string EveryDay => Strings.Get("Blocks.EveryDay");

        public static string Weekdays => Strings.Get("Blocks.Weekdays");

        // A block that is on but has no day ticked.
        public static string NoDays => Strings.Get("Blocks.NoDays");

        // Time left while a block is running, said on its row.
        public static string RunningUntil(string time) =>
            Strings.Format("Blocks.RunningUntil", ("time", time));

        /// <summary>
        /// RunningUntil, FirmUntil and UltraHardUntil take the same time and differ only by key.
        /// The block's mode is not known here, so the caller selects the member;
        /// Today.UltraHardUntil is yet another key.
        /// </summary>
        public static string FirmUntil(string time) =>
            Strings.Format("Blocks.FirmUntil", ("time", time));

        public static string UltraHardUntil(string time) =>
            Strings.Format("Blocks.UltraHardUntil", ("time", time));

        // What a block says about its next run, when it has one.
        public static string NextToday(string time) =>
            Strings.Format("Blocks.NextToday", ("time", time));

        public static string NextTomorrow(string time) =>
            Strings.Format("Blocks.NextTomorrow", ("time", time));

        /// <summary>
        /// The day name is passed in as text, not worked out from a date here; for example day
        /// "Friday" and time "09:00" fill one entry.
        /// </summary>
        public static string NextOn(string day, string time) =>
            Strings.Format("Blocks.NextOn", ("day", day), ("time", time));

        /// <summary>
        /// The AllDay variants drop the time value rather than passing an empty one, so their
        /// entries have no time placeholder to fill.
        /// </summary>
        public static string NextTomorrowAllDay => Strings.Get("Blocks.NextTomorrowAllDay");

        public static string NextOnAllDay(string day) =>
            Strings.Format("Blocks.NextOnAllDay", ("day", day));

        // How a block with its switch off reads.
        public static string StatusOff => Strings.Get("Blocks.StatusOff");

        /// <summary>
        /// when is a finished string; the point it names is computed before the call.
        /// </summary>
        public static string UltraHardOffFrom(string when) =>
            Strings.Format("Blocks.UltraHardOffFrom", ("when", when));

        // A block's switch, as narrators read it.
        public static string SwitchOn => Strings.Get("Blocks.SwitchOn");

        /// <summary>
        /// SwitchOn and SwitchOff are separate entries; nothing here reads the switch's state.
        /// </summary>
        public static string SwitchOff => Strings.Get("Blocks.SwitchOff");

        // The sentence a block row's screen reader reads: the block, how it is
        // being kept, and its schedule.
        public static string RowSentence(string block, string mode, string schedule) =>
            Strings.Format("Blocks.RowSentence", ("block", block), ("mode", mode), ("schedule", schedule));

        /// <summary>
        /// Same three values as RowSentence under a separate key. mode and schedule are finished
        /// strings, for example a Schedule result, so this entry only orders them.
        /// </summary>
        public static string RowSentenceOff(string block, string mode, string schedule) =>
            Strings.Format(
                "Blocks.RowSentenceOff",
                ("block", block),
                ("mode", mode),
                ("schedule", schedule));

        /// <summary>
        /// Plain text separate from Core.UltraHard and Tray.UltraHardSpoken; any of them can serve
        /// as a mode value since all are strings, and this class does not pick.
        /// </summary>
        public static string UltraHardSpoken => Strings.Get("Blocks.UltraHardSpoken");

        // Why a block cannot be turned off.
        public static string FirmReason(string block, string time) =>
            Strings.Format("Blocks.FirmReason", ("block", block), ("time", time));

        /// <summary>
        /// Same arguments as FirmReason under its own key, so the caller's mode decides which
        /// refusal is read.
        /// </summary>
        public static string UltraHardReason(string block, string time) =>
            Strings.Format("Blocks.UltraHardReason", ("block", block), ("time", time));

        // Why a block will not save, from the editor.
        public static string LimitReason => Strings.Get("Blocks.LimitReason");

        // What the icon-only overflow button is called out as.
        public static string MoreHint => Strings.Get("Blocks.MoreHint");

        // The entries on a block's own overflow menu.
        public static string MenuStartAsFocus => Strings.Get("Blocks.MenuStartAsFocus");

        /// <summary>
        /// The menu entries are bare labels. MenuTurnOffAsk and MenuTurnOff are two turn-off labels
        /// on separate keys, and the caller decides which to show.
        /// </summary>
        public static string MenuEdit => Strings.Get("Blocks.MenuEdit");

        public static string MenuDuplicate => Strings.Get("Blocks.MenuDuplicate");

        public static string MenuTurnOffAsk => Strings.Get("Blocks.MenuTurnOffAsk");

        public static string MenuTurnOff => Strings.Get("Blocks.MenuTurnOff");

        public static string MenuTurnOn => Strings.Get("Blocks.MenuTurnOn");

        public static string MenuEndEarly => Strings.Get("Blocks.MenuEndEarly");

        public static string MenuEmergency => Strings.Get("Blocks.MenuEmergency");

        public static string MenuDelete => Strings.Get("Blocks.MenuDelete");

    }
    /// <summary>
    /// Symbol and colour names duplicate ListEditor's member names but read BlockEditor keys, so
    /// the two editors can name the same symbol differently. Problem entries, mode cards and footer
    /// buttons are likewise this group's own.
    /// </summary>
    public static class BlockEditor
    {
        // The window's own title when the block has never been saved.
        public static string NewBlock => Strings.Get("BlockEditor.NewBlock");

        // Section labels.
        public static string Name => Strings.Get("BlockEditor.Name");

        public static string NamePlaceholder => Strings.Get("BlockEditor.NamePlaceholder");

        public static string Look => Strings.Get("BlockEditor.Look");

        /// <summary>
        /// symbol and colour are strings, so passing, say, SymbolMoon and ColourSky places both in
        /// one entry; LookValue itself reads only its own key.
        /// </summary>
        public static string LookValue(string symbol, string colour) =>
            Strings.Format("BlockEditor.LookValue", ("symbol", symbol), ("colour", colour));

        public static string Symbol => Strings.Get("BlockEditor.Symbol");

        public static string Colour => Strings.Get("BlockEditor.Colour");

        // What each symbol is read as.
        public static string SymbolSun => Strings.Get("BlockEditor.SymbolSun");

        /// <summary>
        /// The symbol names run from Sun to Heart, twelve in all; ListEditor has the same twelve
        /// under its own keys plus seven more.
        /// </summary>
        public static string SymbolSunrise => Strings.Get("BlockEditor.SymbolSunrise");

        public static string SymbolMoon => Strings.Get("BlockEditor.SymbolMoon");

        public static string SymbolMoonStars => Strings.Get("BlockEditor.SymbolMoonStars");

        public static string SymbolBook => Strings.Get("BlockEditor.SymbolBook");

        public static string SymbolLeaf => Strings.Get("BlockEditor.SymbolLeaf");

        public static string SymbolCup => Strings.Get("BlockEditor.SymbolCup");

        public static string SymbolWalk => Strings.Get("BlockEditor.SymbolWalk");

        public static string SymbolHouse => Strings.Get("BlockEditor.SymbolHouse");

        public static string SymbolBriefcase => Strings.Get("BlockEditor.SymbolBriefcase");

        public static string SymbolBed => Strings.Get("BlockEditor.SymbolBed");

        public static string SymbolHeart => Strings.Get("BlockEditor.SymbolHeart");

        /// <summary>
        /// Eight colour names, Lavender through Mauve, each a plain entry; ListEditor has the same
        /// eight under ListEditor keys.
        /// </summary>
        public static string ColourLavender => Strings.Get("BlockEditor.ColourLavender");

        public static string ColourPeriwinkle => Strings.Get("BlockEditor.ColourPeriwinkle");

        public static string ColourSky => Strings.Get("BlockEditor.ColourSky");

        public static string ColourTeal => Strings.Get("BlockEditor.ColourTeal");

        public static string ColourSage => Strings.Get("BlockEditor.ColourSage");

        public static string ColourSand => Strings.Get("BlockEditor.ColourSand");

        public static string ColourRose => Strings.Get("BlockEditor.ColourRose");

        public static string ColourMauve => Strings.Get("BlockEditor.ColourMauve");

        /// <summary>
        /// A property named When: inside BlockEditor the simple name When means it, so code here
        /// must write Copy.When to reach the When class.
        /// </summary>
        public static string When => Strings.Get("BlockEditor.When");

        // One schedule's own fields.
        public static string Days => Strings.Get("BlockEditor.Days");

        public static string From => Strings.Get("BlockEditor.From");

        /// <summary>
        /// Until and To are separate entries for an end field; nothing here picks between them.
        /// </summary>
        public static string Until => Strings.Get("BlockEditor.Until");

        public static string To => Strings.Get("BlockEditor.To");

        public static string AllDay => Strings.Get("BlockEditor.AllDay");

        // An overlap with another block.
        public static string Overlap(string block, string start, string end) =>
            Strings.Format("BlockEditor.Overlap", ("block", block), ("start", start), ("end", end));

        /// <summary>
        /// Overlap plus a days value under another key. start and end are formatted times, for
        /// example "09:00" and "12:00", and days is a finished phrase.
        /// </summary>
        public static string OverlapDays(string block, string start, string end, string days) =>
            Strings.Format(
                "BlockEditor.OverlapDays",
                ("block", block),
                ("start", start),
                ("end", end),
                ("days", days));

        // The things the day picker's buttons expand into.
        public static string OnWeekdays => Strings.Get("BlockEditor.OnWeekdays");

        public static string EveryDay => Strings.Get("BlockEditor.EveryDay");

        public static string AtWeekends => Strings.Get("BlockEditor.AtWeekends");

        /// <summary>
        /// Covers any choice the three fixed phrases above do not, by taking the days as one
        /// string; all four are separate keys.
        /// </summary>
        public static string OnDays(string days) =>
            Strings.Format("BlockEditor.OnDays", ("days", days));

        public static string WhatToBlock => Strings.Get("BlockEditor.WhatToBlock");

        public static string AddList => Strings.Get("BlockEditor.AddList");

        /// <summary>
        /// RemoveList also exists in FirstRun and FocusNow, each on its own key; the list name is
        /// the only value.
        /// </summary>
        public static string RemoveList(string list) =>
            Strings.Format("BlockEditor.RemoveList", ("list", list));

        public static string NoListsLeft => Strings.Get("BlockEditor.NoListsLeft");

        public static string NewList => Strings.Get("BlockEditor.NewList");

        /// <summary>
        /// The list name is the only value; this entry is separate from RemoveList.
        /// </summary>
        public static string ListStays(string list) =>
            Strings.Format("BlockEditor.ListStays", ("list", list));

        // The lists card's summary line.
        public static string SummaryApps(int count) => Strings.Plural("BlockEditor.SummaryApps", count);

        public static string SummaryWebsites(int count) => Strings.Plural("BlockEditor.SummaryWebsites", count);

        /// <summary>
        /// SummaryApps and SummaryWebsites turn int counts into text through Strings.Plural, and
        /// their results fit these two string parameters, for example Summary(SummaryApps(3),
        /// SummaryWebsites(0)); Summary itself accepts any strings.
        /// </summary>
        public static string Summary(string apps, string websites) =>
            Strings.Format("BlockEditor.Summary", ("apps", apps), ("websites", websites));

        // The same words with the ready-made choices named in front.
        public static string SummaryReadyMade(string summary) =>
            Strings.Format("BlockEditor.SummaryReadyMade", ("summary", summary));

        // The mode picker, and each card.
        public static string HowFirm => Strings.Get("BlockEditor.HowFirm");

        public static string Mode => Strings.Get("BlockEditor.Mode");

        public static string GentleCard => Strings.Get("BlockEditor.GentleCard");

        public static string FirmCard => Strings.Get("BlockEditor.FirmCard");

        public static string UltraHardTitle => Strings.Get("BlockEditor.UltraHardTitle");

        public static string UltraHardDetail => Strings.Get("BlockEditor.UltraHardDetail");

        /// <summary>
        /// UltraHardTurnsOffLater, UltraHardNotWhileActive and UltraHardTooLong take no values, so
        /// no time or length is filled in; any figures would have to be part of the entry.
        /// </summary>
        public static string UltraHardTurnsOffLater => Strings.Get("BlockEditor.UltraHardTurnsOffLater");

        public static string UltraHardNotWhileActive => Strings.Get("BlockEditor.UltraHardNotWhileActive");

        public static string UltraHardTooLong => Strings.Get("BlockEditor.UltraHardTooLong");

        /// <summary>
        /// when is a finished string naming the point from which the change takes effect.
        /// </summary>
        public static string UltraHardOffPending(string when) =>
            Strings.Format("BlockEditor.UltraHardOffPending", ("when", when));

        public static string GentleAfterUltraHard => Strings.Get("BlockEditor.GentleAfterUltraHard");

        public static string Guarded(string block, string time) =>
            Strings.Format("BlockEditor.Guarded", ("block", block), ("time", time));

        public static string ReadOnly(string block, string time) =>
            Strings.Format("BlockEditor.ReadOnly", ("block", block), ("time", time));

        /// <summary>
        /// Guarded, ReadOnly and Weakens all take block and time and read three keys; the caller
        /// decides which state applies.
        /// </summary>
        public static string Weakens(string block, string time) =>
            Strings.Format("BlockEditor.Weakens", ("block", block), ("time", time));

        // Field-level explanations, shown only when a save is refused.
        public static string ProblemName => Strings.Get("BlockEditor.ProblemName");

        public static string ProblemNothing => Strings.Get("BlockEditor.ProblemNothing");

        public static string ProblemDays => Strings.Get("BlockEditor.ProblemDays");

        /// <summary>
        /// count is a string and goes through Strings.Format, so no int reaches Strings for this
        /// message, unlike ListEditor.OverCap, which passes an int to Strings.Plural.
        /// </summary>
        public static string ProblemWebsites(string count) =>
            Strings.Format("BlockEditor.ProblemWebsites", ("count", count));

        /// <summary>
        /// Separate from Blocks.LimitReason, so the editor's field-level text and the list's reason
        /// can be worded apart.
        /// </summary>
        public static string ProblemLimit => Strings.Get("BlockEditor.ProblemLimit");

        // How the editor works, spoken once at the foot of the window.
        public static string Hint => Strings.Get("BlockEditor.Hint");

        /// <summary>
        /// The read-only case has its own entry rather than a placeholder in Hint.
        /// </summary>
        public static string HintReadOnly => Strings.Get("BlockEditor.HintReadOnly");

        // Buttons at the foot of the form.
        public static string Cancel => Strings.Get("BlockEditor.Cancel");

        public static string SaveBlock => Strings.Get("BlockEditor.SaveBlock");

        /// <summary>
        /// SaveBlock and Save are separate labels; neither depends on whether the block has been
        /// saved before.
        /// </summary>
        public static string Save => Strings.Get("BlockEditor.Save");

        public static string Close => Strings.Get("BlockEditor.Close");

    }
    /// <summary>
    /// Titles and confirm buttons that name the block are methods taking it, and details that do
    /// not are properties. Each dialog's texts are separate keys, so a title can change without
    /// touching its detail.
    /// </summary>
    public static class BlockDialogs
    {
        /// <summary>
        /// One of several Cancel members, also in BlockEditor, ListEditor, Settings and Today, each
        /// reading its own key.
        /// </summary>
        public static string Cancel => Strings.Get("BlockDialogs.Cancel");

        // Deleting a block.
        public static string DeleteTitle(string block) =>
            Strings.Format("BlockDialogs.DeleteTitle", ("block", block));

        public static string DeleteDetail => Strings.Get("BlockDialogs.DeleteDetail");

        public static string DeleteConfirm(string block) =>
            Strings.Format("BlockDialogs.DeleteConfirm", ("block", block));

        // Turning a block off.
        public static string TurnOffTitle(string block) =>
            Strings.Format("BlockDialogs.TurnOffTitle", ("block", block));

        public static string TurnOffDetail => Strings.Get("BlockDialogs.TurnOffDetail");

        public static string TurnOffConfirm(string block) =>
            Strings.Format("BlockDialogs.TurnOffConfirm", ("block", block));

        // Turning off an UltraHard block.
        public static string UltraOffTitle(string block) =>
            Strings.Format("BlockDialogs.UltraOffTitle", ("block", block));

        public static string UltraOffDetail(string block) =>
            Strings.Format("BlockDialogs.UltraOffDetail", ("block", block));

        /// <summary>
        /// Unlike DeleteConfirm and TurnOffConfirm, takes no block, so the block name cannot reach
        /// this button's entry through a placeholder.
        /// </summary>
        public static string UltraOffConfirm => Strings.Get("BlockDialogs.UltraOffConfirm");

        public static string SafetyTitle => Strings.Get("BlockDialogs.SafetyTitle");

        /// <summary>
        /// SafetyIntro, SafetyNoEnd and SafetyUninstall take the block, while SafetyQuit,
        /// SafetyRelaunch, SafetyNeverBlocked and SafetyLength do not; each reads its own key.
        /// </summary>
        public static string SafetyIntro(string block) =>
            Strings.Format("BlockDialogs.SafetyIntro", ("block", block));

        public static string SafetyNoEnd(string block) =>
            Strings.Format("BlockDialogs.SafetyNoEnd", ("block", block));

        public static string SafetyQuit => Strings.Get("BlockDialogs.SafetyQuit");

        public static string SafetyRelaunch => Strings.Get("BlockDialogs.SafetyRelaunch");

        public static string SafetyUninstall(string block) =>
            Strings.Format("BlockDialogs.SafetyUninstall", ("block", block));

        public static string SafetyNeverBlocked => Strings.Get("BlockDialogs.SafetyNeverBlocked");

        public static string SafetyLength => Strings.Get("BlockDialogs.SafetyLength");

        public static string WillBeBlocked => Strings.Get("BlockDialogs.WillBeBlocked");

        public static string CheckYourList => Strings.Get("BlockDialogs.CheckYourList");

        /// <summary>
        /// names is one string, joined before the call; CategoryGames below can be one of the
        /// names, since it returns a string.
        /// </summary>
        public static string WholeCategories(string names) =>
            Strings.Format("BlockDialogs.WholeCategories", ("names", names));

        /// <summary>
        /// Separate from ListsPage.GamesCategory, so the dialog and the lists page can word the
        /// category differently.
        /// </summary>
        public static string CategoryGames => Strings.Get("BlockDialogs.CategoryGames");

        // One line for a list in the group summary.
        public static string ListLine(string apps, string websites) =>
            Strings.Format("BlockDialogs.ListLine", ("apps", apps), ("websites", websites));

        /// <summary>
        /// BlockDialogs.Websites and ListsPage.Websites both pass an int to Strings.Plural, but on
        /// their own keys.
        /// </summary>
        public static string Websites(int count) => Strings.Plural("BlockDialogs.Websites", count);

        public static string NothingYet => Strings.Get("BlockDialogs.NothingYet");

        /// <summary>
        /// NothingYet and NothingBlocked are separate plain entries; nothing here tests whether
        /// anything is listed.
        /// </summary>
        public static string NothingBlocked => Strings.Get("BlockDialogs.NothingBlocked");

        public static string Checked => Strings.Get("BlockDialogs.Checked");

        public static string TurnOn => Strings.Get("BlockDialogs.TurnOn");

        public static string TickFirst => Strings.Get("BlockDialogs.TickFirst");

        public static string GuardTitle => Strings.Get("BlockDialogs.GuardTitle");

        public static string GuardDetail => Strings.Get("BlockDialogs.GuardDetail");

        public static string GuardSetUp => Strings.Get("BlockDialogs.GuardSetUp");

    }
    /// <summary>
    /// Status lines take the remaining time and the captions and sound words as strings, so the
    /// countdown is formatted before any call here. Floating-window members mirror the full ones on
    /// separate keys.
    /// </summary>
    public static class BreatheWindow
    {
        public static string WindowTitle => Strings.Get("BreatheWindow.WindowTitle");

        // The picker, before a breath has begun.
        public static string PickerTitle => Strings.Get("BreatheWindow.PickerTitle");

        public static string PickerDetail => Strings.Get("BreatheWindow.PickerDetail");

        public static string StyleGroup => Strings.Get("BreatheWindow.StyleGroup");

        /// <summary>
        /// Calm, Reset and Ground here, BreathePage's members of the same names and Settings'
        /// StyleCalm, StyleReset and StyleGround are three separate key sets.
        /// </summary>
        public static string Calm => Strings.Get("BreatheWindow.Calm");

        public static string Reset => Strings.Get("BreatheWindow.Reset");

        public static string Ground => Strings.Get("BreatheWindow.Ground");

        // Describes how each style is breathed.
        public static string CalmDetail => Strings.Get("BreatheWindow.CalmDetail");

        public static string ResetDetail => Strings.Get("BreatheWindow.ResetDetail");

        public static string GroundDetail => Strings.Get("BreatheWindow.GroundDetail");

        // The settings line the picker shows: captions and sound.
        public static string SettingsLine(string captions, string sound) =>
            Strings.Format("BreatheWindow.SettingsLine", ("captions", captions), ("sound", sound));

        /// <summary>
        /// Change and ChangeLabel are separate keys, so the two texts can be worded apart.
        /// </summary>
        public static string Change => Strings.Get("BreatheWindow.Change");

        public static string ChangeLabel => Strings.Get("BreatheWindow.ChangeLabel");

        // The breathing screen.
        public static string TimeLeft(string countdown) =>
            Strings.Format("BreatheWindow.TimeLeft", ("countdown", countdown));

        /// <summary>
        /// Of the four status entries here, only PlayerStatus takes captions and sound;
        /// PausedStatus, FullScreenStatus and LargeStatus take just left.
        /// </summary>
        public static string PlayerStatus(string left, string captions, string sound) =>
            Strings.Format("BreatheWindow.PlayerStatus", ("left", left), ("captions", captions), ("sound", sound));

        public static string PausedStatus(string left) =>
            Strings.Format("BreatheWindow.PausedStatus", ("left", left));

        public static string FullScreenStatus(string left) =>
            Strings.Format("BreatheWindow.FullScreenStatus", ("left", left));

        public static string LargeStatus(string left) =>
            Strings.Format("BreatheWindow.LargeStatus", ("left", left));

        /// <summary>
        /// A property named Pause: inside BreatheWindow the simple name Pause refers to it, not to
        /// the Pause class, so code here that needs that class writes Copy.Pause.
        /// </summary>
        public static string Pause => Strings.Get("BreatheWindow.Pause");

        public static string Resume => Strings.Get("BreatheWindow.Resume");

        // The same two words as accessible names.
        public static string PauseLabel => Strings.Get("BreatheWindow.PauseLabel");

        public static string ResumeLabel => Strings.Get("BreatheWindow.ResumeLabel");

        public static string Captions => Strings.Get("BreatheWindow.Captions");

        public static string Shrink => Strings.Get("BreatheWindow.Shrink");

        public static string ShrinkLabel => Strings.Get("BreatheWindow.ShrinkLabel");

        /// <summary>
        /// Separate from Help.KeySpace, so the same key can be named differently in this window.
        /// </summary>
        public static string SpaceKey => Strings.Get("BreatheWindow.SpaceKey");

        // An action with its own keyboard shortcut, read as a pair.
        public static string WithKeys(string action, string keys) =>
            Strings.Format("BreatheWindow.WithKeys", ("action", action), ("keys", keys));

        /// <summary>
        /// Like Pause.PlayerLabel but with a style value and its own key; the int count goes to
        /// Strings.Plural while style and percent travel as named values.
        /// </summary>
        public static string PlayerLabel(int count, string style, string percent) =>
            Strings.Plural("BreatheWindow.PlayerLabel", count, ("style", style), ("percent", percent));

        // The result, shown once.
        public static string DoneTitle => Strings.Get("BreatheWindow.DoneTitle");

        public static string EndedEarlyTitle => Strings.Get("BreatheWindow.EndedEarlyTitle");

        public static string EndedEarlyDetail => Strings.Get("BreatheWindow.EndedEarlyDetail");

        /// <summary>
        /// For 2 the call is Plural("BreatheWindow.BreathsToday", 2); no other value is passed.
        /// </summary>
        public static string BreathsToday(int count) => Strings.Plural("BreatheWindow.BreathsToday", count);

        public static string Done => Strings.Get("BreatheWindow.Done");

        public static string AnotherMinute => Strings.Get("BreatheWindow.AnotherMinute");

        // The floating breathing window: one small line with a way back to the
        // full page.
        public static string FloatingLine(string cue, string left) =>
            Strings.Format("BreatheWindow.FloatingLine", ("cue", cue), ("left", left));

        /// <summary>
        /// style and minutes are finished strings, for example a style name and "3".
        /// </summary>
        public static string FloatingReady(string style, string minutes) =>
            Strings.Format("BreatheWindow.FloatingReady", ("style", style), ("minutes", minutes));

        public static string FloatingDone => Strings.Get("BreatheWindow.FloatingDone");

        /// <summary>
        /// Same cue and left values as FloatingLine under a separate key, so the visible line and
        /// this label can differ.
        /// </summary>
        public static string FloatingLabel(string cue, string left) =>
            Strings.Format("BreatheWindow.FloatingLabel", ("cue", cue), ("left", left));

        /// <summary>
        /// The idle form with no cue or countdown to fill.
        /// </summary>
        public static string FloatingIdleLabel => Strings.Get("BreatheWindow.FloatingIdleLabel");

        public static string Expand => Strings.Get("BreatheWindow.Expand");

        public static string End => Strings.Get("BreatheWindow.End");

        public static string Close => Strings.Get("BreatheWindow.Close");

    }
    /// <summary>
    /// From(name) takes a name as a value, while the From* properties are fixed texts. Voice, sound
    /// and captions entries parallel Settings' members of the same names on BreathePage keys.
    /// </summary>
    public static class BreathePage
    {
        public static string StyleGroup => Strings.Get("BreathePage.StyleGroup");

        public static string Calm => Strings.Get("BreathePage.Calm");

        public static string Reset => Strings.Get("BreathePage.Reset");

        public static string Ground => Strings.Get("BreathePage.Ground");

        public static string CalmDetail => Strings.Get("BreathePage.CalmDetail");

        public static string ResetDetail => Strings.Get("BreathePage.ResetDetail");

        public static string GroundDetail => Strings.Get("BreathePage.GroundDetail");

        // Shown once, under the tiles.
        public static string BeginHint => Strings.Get("BreathePage.BeginHint");

        public static string OpensInWindow => Strings.Get("BreathePage.OpensInWindow");

        public static string VoiceAndSound => Strings.Get("BreathePage.VoiceAndSound");

        public static string Voice => Strings.Get("BreathePage.Voice");

        /// <summary>
        /// VoiceOff, VoiceLower and VoiceHigher, like the Sound entries, read BreathePage keys,
        /// separate from Settings.VoiceOff and its neighbours.
        /// </summary>
        public static string VoiceOff => Strings.Get("BreathePage.VoiceOff");

        public static string VoiceLower => Strings.Get("BreathePage.VoiceLower");

        public static string VoiceHigher => Strings.Get("BreathePage.VoiceHigher");

        public static string Sound => Strings.Get("BreathePage.Sound");

        public static string SoundNone => Strings.Get("BreathePage.SoundNone");

        public static string SoundRain => Strings.Get("BreathePage.SoundRain");

        public static string SoundOcean => Strings.Get("BreathePage.SoundOcean");

        public static string SoundRoom => Strings.Get("BreathePage.SoundRoom");

        public static string Captions => Strings.Get("BreathePage.Captions");

        public static string CaptionsDetail => Strings.Get("BreathePage.CaptionsDetail");

        /// <summary>
        /// On and Off here are BreathePage keys, separate from Settings.On, FirstRun.On and
        /// FocusNow.On.
        /// </summary>
        public static string On => Strings.Get("BreathePage.On");

        public static string Off => Strings.Get("BreathePage.Off");

        public static string BreatheBreak => Strings.Get("BreathePage.BreatheBreak");

        public static string BreatheBreakDetail => Strings.Get("BreathePage.BreatheBreakDetail");

        public static string Recent => Strings.Get("BreathePage.Recent");

        public static string NoRecent => Strings.Get("BreathePage.NoRecent");

        /// <summary>
        /// Plain text; the recent line's when value can be this string or a formatted time, since
        /// RecentSpoken takes any string.
        /// </summary>
        public static string Yesterday => Strings.Get("BreathePage.Yesterday");

        // The chosen length and the style it belongs to.
        public static string Session(string minutes, string style) =>
            Strings.Format("BreathePage.Session", ("minutes", minutes), ("style", style));

        // Where a breath was opened from.
        public static string From(string name) => Strings.Format("BreathePage.From", ("name", name));

        /// <summary>
        /// FromBlocked through FromWidget are fixed source names, each a string that can be passed
        /// as RecentSpoken's from value.
        /// </summary>
        public static string FromBlocked => Strings.Get("BreathePage.FromBlocked");

        public static string FromBreatheNow => Strings.Get("BreathePage.FromBreatheNow");

        public static string FromFirstRun => Strings.Get("BreathePage.FromFirstRun");

        public static string FromArrive => Strings.Get("BreathePage.FromArrive");

        public static string FromEndEarly => Strings.Get("BreathePage.FromEndEarly");

        public static string FromEmergency => Strings.Get("BreathePage.FromEmergency");

        public static string FromWidget => Strings.Get("BreathePage.FromWidget");

        // One line of the recent breaths, spoken out loud.
        public static string RecentSpoken(string when, string what, string from) =>
            Strings.Format("BreathePage.RecentSpoken", ("when", when), ("what", what), ("from", from));

    }
    /// <summary>
    /// The time is passed as a string, and OnDayAt also takes the day name as text rather than
    /// computing it. Blocks.NextToday and Widgets.Tomorrow read other keys of similar shape.
    /// </summary>
    public static class When
    {
        // The bare time, and its day-prefixed forms.
        public static string At(string time) => Strings.Format("When.At", ("time", time));

        public static string TomorrowAt(string time) =>
            Strings.Format("When.TomorrowAt", ("time", time));

        /// <summary>
        /// day and time are both finished strings, for example "Friday" and "09:00".
        /// </summary>
        public static string OnDayAt(string day, string time) =>
            Strings.Format("When.OnDayAt", ("day", day), ("time", time));

    }
    /// <summary>
    /// One plain entry. Help.WindowsFocus is a different member on a different key, and inside Help
    /// the simple name WindowsFocus means that property, not this class.
    /// </summary>
    public static class WindowsFocus
    {
        public static string Name => Strings.Get("WindowsFocus.Name");

    }
    /// <summary>
    /// Every member reads an Outside key. Which reply fits a command's outcome is decided by the
    /// caller, since nothing here looks at any block.
    /// </summary>
    public static class Outside
    {
        // Refusals naming the block and how long until it may be turned off.
        public static string FirmRefusal(string block, string time) =>
            Strings.Format("Outside.FirmRefusal", ("block", block), ("time", time));

        /// <summary>
        /// Same block and time as FirmRefusal under its own key.
        /// </summary>
        public static string UltraHardRefusal(string block, string time) =>
            Strings.Format("Outside.UltraHardRefusal", ("block", block), ("time", time));

        /// <summary>
        /// FirmBlockOff and UltraHardBlockOff take only the block and read separate keys; the mode
        /// is chosen by the caller.
        /// </summary>
        public static string FirmBlockOff(string block) =>
            Strings.Format("Outside.FirmBlockOff", ("block", block));

        public static string UltraHardBlockOff(string block) =>
            Strings.Format("Outside.UltraHardBlockOff", ("block", block));

        // What block commands say back, by the block's name.
        public static string BlockOn(string block) =>
            Strings.Format("Outside.BlockOn", ("block", block));

        public static string BlockOff(string block) =>
            Strings.Format("Outside.BlockOff", ("block", block));

        /// <summary>
        /// BlockAlreadyOn and BlockAlreadyOff are separate from BlockOn and BlockOff, so the
        /// already-set case has its own wording.
        /// </summary>
        public static string BlockAlreadyOn(string block) =>
            Strings.Format("Outside.BlockAlreadyOn", ("block", block));

        public static string BlockAlreadyOff(string block) =>
            Strings.Format("Outside.BlockAlreadyOff", ("block", block));

        /// <summary>
        /// No value is passed, so the name a command asked for does not appear through a
        /// placeholder.
        /// </summary>
        public static string NoSuchBlock => Strings.Get("Outside.NoSuchBlock");

        /// <summary>
        /// time is the only value; the running focus's other details are not passed.
        /// </summary>
        public static string FocusAlreadyRunning(string time) =>
            Strings.Format("Outside.FocusAlreadyRunning", ("time", time));

        public static string NothingToFocusOn => Strings.Get("Outside.NothingToFocusOn");

        public static string Running(string block, string time) =>
            Strings.Format("Outside.Running", ("block", block), ("time", time));

        public static string NotRunning(string block) =>
            Strings.Format("Outside.NotRunning", ("block", block));

        /// <summary>
        /// SomethingRunning and NothingRunning are plain; they name no block.
        /// </summary>
        public static string SomethingRunning => Strings.Get("Outside.SomethingRunning");

        public static string NothingRunning => Strings.Get("Outside.NothingRunning");

        // Today's breaths, minutes breathed and times stayed off.
        public static string TodaysNumbers(string breaths, string minutes, string stayedOff) =>
            Strings.Format("Outside.TodaysNumbers", ("breaths", breaths), ("minutes", minutes), ("stayedOff", stayedOff));

    }
    /// <summary>
    /// Many names repeat ones in other groups, such as Begin, Done, AddList and Weekdays, but read
    /// FirstRun keys, so this flow can be worded apart from the main windows.
    /// </summary>
    public static class FirstRun
    {
        public static string WindowLabel => Strings.Get("FirstRun.WindowLabel");

        // The names of the phases.
        public static string PhaseBreathe => Strings.Get("FirstRun.PhaseBreathe");

        /// <summary>
        /// The phase names are plain entries that return strings, so any of them can be passed to
        /// PhaseLabel as name; PhaseLabel takes step and total as strings too.
        /// </summary>
        public static string PhaseThisPc => Strings.Get("FirstRun.PhaseThisPc");

        public static string PhaseFirstBlock => Strings.Get("FirstRun.PhaseFirstBlock");

        public static string PhaseAllSet => Strings.Get("FirstRun.PhaseAllSet");

        // Which part the window is on, read as "Step 2 of 4. This computer".
        public static string PhaseLabel(string step, string total, string name) =>
            Strings.Format("FirstRun.PhaseLabel", ("step", step), ("total", total), ("name", name));

        public static string Begin => Strings.Get("FirstRun.Begin");

        public static string Skip => Strings.Get("FirstRun.Skip");

        public static string Continue => Strings.Get("FirstRun.Continue");

        public static string NotNow => Strings.Get("FirstRun.NotNow");

        /// <summary>
        /// Same member name as Settings.OpenTaskbarSettings and Today.OpenTaskbarSettings, with
        /// three separate keys.
        /// </summary>
        public static string OpenTaskbarSettings => Strings.Get("FirstRun.OpenTaskbarSettings");

        public static string SaveBlock => Strings.Get("FirstRun.SaveBlock");

        public static string SetUpLater => Strings.Get("FirstRun.SetUpLater");

        public static string OpenDalraro => Strings.Get("FirstRun.OpenDalraro");

        public static string Done => Strings.Get("FirstRun.Done");

        // Window chrome.
        public static string MinimizeLabel => Strings.Get("FirstRun.MinimizeLabel");

        public static string CloseLabel => Strings.Get("FirstRun.CloseLabel");

        public static string CloseLater => Strings.Get("FirstRun.CloseLater");

        // The first breath.
        public static string BreathTitle => Strings.Get("FirstRun.BreathTitle");

        public static string BreathDetail => Strings.Get("FirstRun.BreathDetail");

        /// <summary>
        /// Same shape as BreatheWindow.SettingsLine, captions then sound, but a separate key.
        /// </summary>
        public static string BreathMeta(string captions, string sound) =>
            Strings.Format("FirstRun.BreathMeta", ("captions", captions), ("sound", sound));

        public static string BreathingHint => Strings.Get("FirstRun.BreathingHint");

        // Setup: what Dalraro needs before its first block can count.
        public static string SetupTitle => Strings.Get("FirstRun.SetupTitle");

        /// <summary>
        /// An alternative to SetupTitle under its own key; nothing here tracks whether a step was
        /// skipped.
        /// </summary>
        public static string SetupTitleSkipped => Strings.Get("FirstRun.SetupTitleSkipped");

        public static string SetupDetail => Strings.Get("FirstRun.SetupDetail");

        public static string NeedsLabel => Strings.Get("FirstRun.NeedsLabel");

        /// <summary>
        /// Each need has a name entry and a detail entry; NeedWebsitesDetail is the only detail
        /// that takes a value.
        /// </summary>
        public static string NeedStartup => Strings.Get("FirstRun.NeedStartup");

        public static string NeedStartupDetail => Strings.Get("FirstRun.NeedStartupDetail");

        public static string NeedOrb => Strings.Get("FirstRun.NeedOrb");

        public static string NeedOrbDetail => Strings.Get("FirstRun.NeedOrbDetail");

        public static string NeedWebsites => Strings.Get("FirstRun.NeedWebsites");

        /// <summary>
        /// browsers is one finished string, so joining several browser names, for example with
        /// Lists.Separator, happens before the call.
        /// </summary>
        public static string NeedWebsitesDetail(string browsers) =>
            Strings.Format("FirstRun.NeedWebsitesDetail", ("browsers", browsers));

        /// <summary>
        /// Separate from Settings.NoBrowsers, so first run and settings can say it differently.
        /// </summary>
        public static string NoBrowsers => Strings.Get("FirstRun.NoBrowsers");

        public static string NeedNotifications => Strings.Get("FirstRun.NeedNotifications");

        public static string NeedNotificationsDetail => Strings.Get("FirstRun.NeedNotificationsDetail");

        /// <summary>
        /// The state words Needed, Recommended, Ready, Optional, On and Off return strings that fit
        /// NeedSpoken's state; NeedSpoken does not read them itself.
        /// </summary>
        public static string Needed => Strings.Get("FirstRun.Needed");

        public static string Recommended => Strings.Get("FirstRun.Recommended");

        public static string Ready => Strings.Get("FirstRun.Ready");

        public static string Optional => Strings.Get("FirstRun.Optional");

        public static string On => Strings.Get("FirstRun.On");

        public static string Off => Strings.Get("FirstRun.Off");

        // What a screen reader says for each control on the setup phase: its
        // name, then its state.
        public static string NeedSpoken(string name, string state) =>
            Strings.Format("FirstRun.NeedSpoken", ("name", name), ("state", state));

        public static string SetupNote => Strings.Get("FirstRun.SetupNote");

        public static string OrbTitle => Strings.Get("FirstRun.OrbTitle");

        public static string OrbBody => Strings.Get("FirstRun.OrbBody");

        public static string OrbNote => Strings.Get("FirstRun.OrbNote");

        public static string OrbPicture => Strings.Get("FirstRun.OrbPicture");

        public static string Caret => Strings.Get("FirstRun.Caret");

        public static string NotifyTitle => Strings.Get("FirstRun.NotifyTitle");

        public static string NotifyBody => Strings.Get("FirstRun.NotifyBody");

        public static string NotifyNote => Strings.Get("FirstRun.NotifyNote");

        public static string NotifyPicture => Strings.Get("FirstRun.NotifyPicture");

        public static string SampleApp => Strings.Get("FirstRun.SampleApp");

        // The first block:
        public static string BlockTitle => Strings.Get("FirstRun.BlockTitle");

        public static string BlockDetail => Strings.Get("FirstRun.BlockDetail");

        /// <summary>
        /// A property named Name here; FirstRun.When below likewise shadows the When class, so
        /// inside FirstRun the simple name When means that property.
        /// </summary>
        public static string Name => Strings.Get("FirstRun.Name");

        public static string When => Strings.Get("FirstRun.When");

        public static string KeepQuiet => Strings.Get("FirstRun.KeepQuiet");

        public static string Mode => Strings.Get("FirstRun.Mode");

        public static string BlockName => Strings.Get("FirstRun.BlockName");

        public static string Weekdays => Strings.Get("FirstRun.Weekdays");

        /// <summary>
        /// Unlike Blocks.Schedule, which takes days and one time string, this takes start and end
        /// separately, for example "09:00" and "17:00", and fills them in one entry.
        /// </summary>
        public static string Schedule(string days, string start, string end) =>
            Strings.Format("FirstRun.Schedule", ("days", days), ("start", start), ("end", end));

        /// <summary>
        /// Passes the int count to Strings.Plural with apps as a named value. For three apps the
        /// caller passes 3 and the names as one string; nothing checks that the two agree.
        /// </summary>
        public static string Found(int count, string apps) =>
            Strings.Plural("FirstRun.Found", count, ("apps", apps));

        public static string WebsitesOnly(int count) => Strings.Plural("FirstRun.WebsitesOnly", count);

        /// <summary>
        /// more is a string, so the remaining count arrives as text, for example "4", and goes
        /// through Format with no int count.
        /// </summary>
        public static string AndMore(string names, string more) =>
            Strings.Format("FirstRun.AndMore", ("names", names), ("more", more));

        public static string AddList => Strings.Get("FirstRun.AddList");

        public static string RemoveList(string list) =>
            Strings.Format("FirstRun.RemoveList", ("list", list));

        public static string ListsLabel => Strings.Get("FirstRun.ListsLabel");

        /// <summary>
        /// GentleDetail and FirmDetail also exist under FocusNow with their own keys.
        /// </summary>
        public static string GentleDetail => Strings.Get("FirstRun.GentleDetail");

        public static string FirmDetail => Strings.Get("FirstRun.FirmDetail");

        public static string PickAList => Strings.Get("FirstRun.PickAList");

        // The end-of-flow window.
        public static string DoneTitle => Strings.Get("FirstRun.DoneTitle");

        public static string DoneBody => Strings.Get("FirstRun.DoneBody");

        /// <summary>
        /// A separate key from DoneBody; neither takes a shortcut value, and the choice between
        /// them is the caller's.
        /// </summary>
        public static string DoneBodyNoShortcut => Strings.Get("FirstRun.DoneBodyNoShortcut");

        public static string TaskbarPicture => Strings.Get("FirstRun.TaskbarPicture");

        /// <summary>
        /// keys is one finished string, spelled out before the call.
        /// </summary>
        public static string KeysSpoken(string keys) =>
            Strings.Format("FirstRun.KeysSpoken", ("keys", keys));

    }
    /// <summary>
    /// Question and answer entries are separate plain keys, so each pair is put together by whoever
    /// shows it; nothing here links a question to its answer. Key* members are action descriptions
    /// with no values.
    /// </summary>
    public static class Help
    {
        // The page headings.
        public static string DalraroHelp => Strings.Get("Help.DalraroHelp");

        public static string Differences => Strings.Get("Help.Differences");

        public static string KeyboardShortcuts => Strings.Get("Help.KeyboardShortcuts");

        public static string SendFeedback => Strings.Get("Help.SendFeedback");

        // Said on a link before it is followed.
        public static string OpensBrowser => Strings.Get("Help.OpensBrowser");

        public static string OpensEmail => Strings.Get("Help.OpensEmail");

        /// <summary>
        /// Plain text; it takes no values.
        /// </summary>
        public static string Intro => Strings.Get("Help.Intro");

        public static string ReachQuestion => Strings.Get("Help.ReachQuestion");

        public static string ReachAnswer => Strings.Get("Help.ReachAnswer");

        public static string ModesQuestion => Strings.Get("Help.ModesQuestion");

        public static string ModesAnswer => Strings.Get("Help.ModesAnswer");

        public static string BrowsersQuestion => Strings.Get("Help.BrowsersQuestion");

        public static string BrowsersAnswer => Strings.Get("Help.BrowsersAnswer");

        public static string WebsiteQuestion => Strings.Get("Help.WebsiteQuestion");

        public static string WebsiteAnswer => Strings.Get("Help.WebsiteAnswer");

        public static string UltraHardQuestion => Strings.Get("Help.UltraHardQuestion");

        public static string UltraHardAnswer => Strings.Get("Help.UltraHardAnswer");

        public static string StartQuestion => Strings.Get("Help.StartQuestion");

        public static string StartAnswer => Strings.Get("Help.StartAnswer");

        public static string OrbQuestion => Strings.Get("Help.OrbQuestion");

        public static string OrbAnswer => Strings.Get("Help.OrbAnswer");

        public static string SeeQuestion => Strings.Get("Help.SeeQuestion");

        public static string SeeAnswer => Strings.Get("Help.SeeAnswer");

        public static string DataQuestion => Strings.Get("Help.DataQuestion");

        public static string DataAnswer => Strings.Get("Help.DataAnswer");

        public static string MoreQuestions => Strings.Get("Help.MoreQuestions");

        public static string DifferencesIntro => Strings.Get("Help.DifferencesIntro");

        /// <summary>
        /// OrbHome and OrbHomeDetail, like the other differences below, are a title and a Detail
        /// entry under two keys.
        /// </summary>
        public static string OrbHome => Strings.Get("Help.OrbHome");

        public static string OrbHomeDetail => Strings.Get("Help.OrbHomeDetail");

        public static string NoMenuBar => Strings.Get("Help.NoMenuBar");

        public static string NoMenuBarDetail => Strings.Get("Help.NoMenuBarDetail");

        public static string CtrlForCommand => Strings.Get("Help.CtrlForCommand");

        public static string CtrlForCommandDetail => Strings.Get("Help.CtrlForCommandDetail");

        public static string StartupApps => Strings.Get("Help.StartupApps");

        public static string StartupAppsDetail => Strings.Get("Help.StartupAppsDetail");

        public static string UltraHardOnPc => Strings.Get("Help.UltraHardOnPc");

        public static string UltraHardOnPcDetail => Strings.Get("Help.UltraHardOnPcDetail");

        public static string Warning => Strings.Get("Help.Warning");

        public static string WarningDetail => Strings.Get("Help.WarningDetail");

        /// <summary>
        /// A property named WindowsFocus: inside Help the simple name WindowsFocus means it, so
        /// code here reaches the WindowsFocus class as Copy.WindowsFocus.
        /// </summary>
        public static string WindowsFocus => Strings.Get("Help.WindowsFocus");

        public static string WindowsFocusDetail => Strings.Get("Help.WindowsFocusDetail");

        public static string MoreOnWindows => Strings.Get("Help.MoreOnWindows");

        // How each key is read aloud.
        public static string KeysIntro => Strings.Get("Help.KeysIntro");

        /// <summary>
        /// action and keys are both strings; action can be one of the Key* entries below, since
        /// they return strings, but KeySpoken only places what it is given.
        /// </summary>
        public static string KeySpoken(string action, string keys) =>
            Strings.Format("Help.KeySpoken", ("action", action), ("keys", keys));

        public static string KeyNone => Strings.Get("Help.KeyNone");

        /// <summary>
        /// KeyEsc, KeyTab and KeySpace read Help keys, separate from the Keys group and from
        /// BreatheWindow.SpaceKey.
        /// </summary>
        public static string KeyEsc => Strings.Get("Help.KeyEsc");

        public static string KeyTab => Strings.Get("Help.KeyTab");

        public static string KeySpace => Strings.Get("Help.KeySpace");

        // Read for the Windows logo key.
        public static string KeyWin => Strings.Get("Help.KeyWin");

        // And which window each one works in.
        public static string Anywhere => Strings.Get("Help.Anywhere");

        /// <summary>
        /// Names of places where shortcuts work. Help.BreatheWindow below is a property, so inside
        /// Help the simple name BreatheWindow means it rather than the BreatheWindow class.
        /// </summary>
        public static string MainWindow => Strings.Get("Help.MainWindow");

        public static string TextAndWindows => Strings.Get("Help.TextAndWindows");

        public static string Veil => Strings.Get("Help.Veil");

        public static string BreatheWindow => Strings.Get("Help.BreatheWindow");

        public static string Flyout => Strings.Get("Help.Flyout");

        public static string Dialogs => Strings.Get("Help.Dialogs");

        public static string AlsoInVeil => Strings.Get("Help.AlsoInVeil");

        /// <summary>
        /// Each Key* member from here on is a plain action description with no values; any of them
        /// can be passed to KeySpoken as its action.
        /// </summary>
        public static string KeyBreatheNow => Strings.Get("Help.KeyBreatheNow");

        public static string KeyFocusNow => Strings.Get("Help.KeyFocusNow");

        public static string KeyOrbFlyout => Strings.Get("Help.KeyOrbFlyout");

        public static string KeyChangeThese => Strings.Get("Help.KeyChangeThese");

        public static string KeyPlaces => Strings.Get("Help.KeyPlaces");

        public static string KeyNew => Strings.Get("Help.KeyNew");

        public static string KeyEdit => Strings.Get("Help.KeyEdit");

        public static string KeyMore => Strings.Get("Help.KeyMore");

        /// <summary>
        /// An action description, separate from Keys.Delete, which names the key itself.
        /// </summary>
        public static string KeyDelete => Strings.Get("Help.KeyDelete");

        public static string KeyFind => Strings.Get("Help.KeyFind");

        public static string KeySettings => Strings.Get("Help.KeySettings");

        public static string KeyHelp => Strings.Get("Help.KeyHelp");

        public static string KeyMap => Strings.Get("Help.KeyMap");

        public static string KeyAreas => Strings.Get("Help.KeyAreas");

        public static string KeyTextSize => Strings.Get("Help.KeyTextSize");

        public static string KeyCloseWindow => Strings.Get("Help.KeyCloseWindow");

        public static string KeySnap => Strings.Get("Help.KeySnap");

        public static string KeyLength => Strings.Get("Help.KeyLength");

        public static string KeyMoveLengths => Strings.Get("Help.KeyMoveLengths");

        public static string KeyBegin => Strings.Get("Help.KeyBegin");

        public static string KeyStayOff => Strings.Get("Help.KeyStayOff");

        public static string KeyPauseBreath => Strings.Get("Help.KeyPauseBreath");

        public static string KeyLeave => Strings.Get("Help.KeyLeave");

        public static string KeyPauseResume => Strings.Get("Help.KeyPauseResume");

        public static string KeyEndBreath => Strings.Get("Help.KeyEndBreath");

        public static string KeyShrink => Strings.Get("Help.KeyShrink");

        public static string KeyFullScreen => Strings.Get("Help.KeyFullScreen");

        public static string KeyMoveRows => Strings.Get("Help.KeyMoveRows");

        public static string KeyActivate => Strings.Get("Help.KeyActivate");

        public static string KeyClose => Strings.Get("Help.KeyClose");

        // The default button and Cancel of the confirmation dialogs.
        public static string KeyDefault => Strings.Get("Help.KeyDefault");

        public static string KeyCancel => Strings.Get("Help.KeyCancel");

        public static string KeyNextField => Strings.Get("Help.KeyNextField");

        public static string KeyOtherCtrl => Strings.Get("Help.KeyOtherCtrl");

        public static string KeyCloseApp => Strings.Get("Help.KeyCloseApp");

        // The Feedback page:
        public static string FeedbackIntro => Strings.Get("Help.FeedbackIntro");

        public static string FeedbackRow => Strings.Get("Help.FeedbackRow");

        public static string FeedbackRowDetail => Strings.Get("Help.FeedbackRowDetail");

        public static string FeedbackButton => Strings.Get("Help.FeedbackButton");

        public static string FeedbackSubject => Strings.Get("Help.FeedbackSubject");

        /// <summary>
        /// Plain text with no version value, unlike Settings.Version, which takes version, build
        /// and architecture.
        /// </summary>
        public static string FeedbackVersion => Strings.Get("Help.FeedbackVersion");

        public static string FeedbackVersionDetail => Strings.Get("Help.FeedbackVersionDetail");

        public static string FeedbackPrivacy => Strings.Get("Help.FeedbackPrivacy");

        public static string FeedbackPrivacyDetail => Strings.Get("Help.FeedbackPrivacyDetail");

    }
    /// <summary>
    /// Members that vary with a number take an int and use Strings.Plural; DaysOf and Percent take
    /// their numbers as strings and use Strings.Format.
    /// </summary>
    public static class Insights
    {
        // Range names.
        public static string Week => Strings.Get("Insights.Week");

        public static string ThirtyDays => Strings.Get("Insights.ThirtyDays");

        public static string RangeGroup => Strings.Get("Insights.RangeGroup");

        /// <summary>
        /// Week and ThirtyDays, LastSevenDays and LastThirtyDays, and WeekSpoken and MonthSpoken
        /// are three separate pairs of keys, none derived from another.
        /// </summary>
        public static string LastSevenDays => Strings.Get("Insights.LastSevenDays");

        public static string LastThirtyDays => Strings.Get("Insights.LastThirtyDays");

        public static string FirstWeek => Strings.Get("Insights.FirstWeek");

        // How many days of the range held at least one counted breath.
        public static string Summary(int count, string range, string minutes) =>
            Strings.Plural("Insights.Summary", count, ("range", range), ("minutes", minutes));

        /// <summary>
        /// Takes the month as its own value next to first and last, for example "3", "9" and a
        /// month name; Dates below takes only first and last, and the caller chooses.
        /// </summary>
        public static string DatesInMonth(string first, string last, string month) =>
            Strings.Format("Insights.DatesInMonth", ("first", first), ("last", last), ("month", month));

        public static string Dates(string first, string last) =>
            Strings.Format("Insights.Dates", ("first", first), ("last", last));

        public static string SoFarNothing => Strings.Get("Insights.SoFarNothing");

        public static string SoFarBreaths(int count) => Strings.Plural("Insights.SoFarBreaths", count);

        /// <summary>
        /// count goes to Strings.Plural as an int while breaths arrives as text, for example a
        /// SoFarBreaths result, so two numbers reach one entry with only one passed as an int.
        /// </summary>
        public static string SoFarStayedOff(int count, string breaths) =>
            Strings.Plural("Insights.SoFarStayedOff", count, ("breaths", breaths));

        // A number of breaths.
        public static string Breaths(int count) => Strings.Plural("Insights.Breaths", count);

        /// <summary>
        /// The zero case has its own entry; Breaths(0) still calls Strings.Plural, so a caller
        /// wanting this text reads NoBreaths instead.
        /// </summary>
        public static string NoBreaths => Strings.Get("Insights.NoBreaths");

        public static string ScreenTime => Strings.Get("Insights.ScreenTime");

        /// <summary>
        /// amount is finished text, for example a Durations result.
        /// </summary>
        public static string AboutADay(string amount) =>
            Strings.Format("Insights.AboutADay", ("amount", amount));

        // The line that says what the bars mean.
        public static string Legend => Strings.Get("Insights.Legend");

        public static string LegendMonth => Strings.Get("Insights.LegendMonth");

        public static string Adding => Strings.Get("Insights.Adding");

        /// <summary>
        /// days is a string, so the number of days is formatted before the call.
        /// </summary>
        public static string FirstWeekSoFar(string days) =>
            Strings.Format("Insights.FirstWeekSoFar", ("days", days));

        // One day's bar: its reading, then how many breaths it rests on.
        public static string BarTip(string day, string time, string breaths) =>
            Strings.Format("Insights.BarTip", ("day", day), ("time", time), ("breaths", breaths));

        /// <summary>
        /// Same three values as BarTip under its own key, so the shown and spoken forms can differ.
        /// </summary>
        public static string BarSpoken(string day, string time, string breaths) =>
            Strings.Format("Insights.BarSpoken", ("day", day), ("time", time), ("breaths", breaths));

        // A day's weekday and its date together.
        public static string DayDate(string weekday, string date) =>
            Strings.Format("Insights.DayDate", ("weekday", weekday), ("date", date));

        public static string TodaySoFar => Strings.Get("Insights.TodaySoFar");

        public static string NotMeasured => Strings.Get("Insights.NotMeasured");

        // The chart's own name for what it shows.
        public static string ChartName(string range, string average) =>
            Strings.Format("Insights.ChartName", ("range", range), ("average", average));

        /// <summary>
        /// The form without an average; the caller reads it when there is no average value to pass.
        /// </summary>
        public static string ChartNameNoAverage(string range) =>
            Strings.Format("Insights.ChartNameNoAverage", ("range", range));

        public static string WeekSpoken => Strings.Get("Insights.WeekSpoken");

        public static string MonthSpoken => Strings.Get("Insights.MonthSpoken");

        /// <summary>
        /// count is an int for Strings.Plural, while stayed is separate text; both are supplied by
        /// the caller and nothing links them.
        /// </summary>
        public static string StayedOff(int count, string stayed) =>
            Strings.Plural("Insights.StayedOff", count, ("stayed", stayed));

        public static string NothingReached => Strings.Get("Insights.NothingReached");

        public static string StayedOffWeek => Strings.Get("Insights.StayedOffWeek");

        public static string StayedOffMonth => Strings.Get("Insights.StayedOffMonth");

        public static string DaysBreathed => Strings.Get("Insights.DaysBreathed");

        /// <summary>
        /// Both numbers are strings, for example "5" and "7", so Format receives them as text and
        /// no int reaches Strings here.
        /// </summary>
        public static string DaysOf(string count, string total) =>
            Strings.Format("Insights.DaysOf", ("count", count), ("total", total));

        public static string MostReachedFor => Strings.Get("Insights.MostReachedFor");

        // "8 times", said out loud.
        public static string Times(int count) => Strings.Plural("Insights.Times", count);

        public static string AfterABreath => Strings.Get("Insights.AfterABreath");

        /// <summary>
        /// value is passed as text, for example "40"; any rounding is done before the call.
        /// </summary>
        public static string Percent(string value) =>
            Strings.Format("Insights.Percent", ("value", value));

        public static string MoodsNote(int count) => Strings.Plural("Insights.MoodsNote", count);

        /// <summary>
        /// Separate from Lists.Pair; this one places a label and a value rather than two names.
        /// </summary>
        public static string Pair(string label, string value) =>
            Strings.Format("Insights.Pair", ("label", label), ("value", value));

        public static string Also => Strings.Get("Insights.Also");
        public static string EndedEarly => Strings.Get("Insights.EndedEarly");
        public static string EmergencyExits => Strings.Get("Insights.EmergencyExits");

        public static string Bypassed => Strings.Get("Insights.Bypassed");

        public static string AlsoNote => Strings.Get("Insights.AlsoNote");

    }
    /// <summary>
    /// Size lines take ints and use Strings.Plural, while More and Joined take strings. Search and
    /// site-suggestion texts take the domain typed or matched, as text.
    /// </summary>
    public static class ListsPage
    {
        // The Manage Lists page.
        public static string Find => Strings.Get("ListsPage.Find");

        public static string FindName => Strings.Get("ListsPage.FindName");

        public static string NewList => Strings.Get("ListsPage.NewList");

        /// <summary>
        /// Same shape as BreatheWindow.WithKeys but a separate key.
        /// </summary>
        public static string WithKeys(string action, string keys) =>
            Strings.Format("ListsPage.WithKeys", ("action", action), ("keys", keys));

        /// <summary>
        /// A property named ReadyMade: inside ListsPage the simple name ReadyMade means it, so the
        /// ReadyMade class is reached as Copy.ReadyMade.
        /// </summary>
        public static string ReadyMade => Strings.Get("ListsPage.ReadyMade");

        public static string Yours => Strings.Get("ListsPage.Yours");

        // What a list says about its own size.
        public static string AppsOnThisPc(int count) =>
            Strings.Plural("ListsPage.AppsOnThisPc", count);

        public static string Websites(int count) => Strings.Plural("ListsPage.Websites", count);

        /// <summary>
        /// first and second are finished strings, for example AppsOnThisPc and Websites results.
        /// </summary>
        public static string Joined(string first, string second) =>
            Strings.Format("ListsPage.Joined", ("first", first), ("second", second));

        /// <summary>
        /// count is a string, so the number of further items arrives as text, for example "2", with
        /// no int to Strings.
        /// </summary>
        public static string More(string count) => Strings.Format("ListsPage.More", ("count", count));

        public static string NothingYet => Strings.Get("ListsPage.NothingYet");

        public static string DropToAdd(string app) =>
            Strings.Format("ListsPage.DropToAdd", ("app", app));

        public static string DropToAddApp => Strings.Get("ListsPage.DropToAddApp");

        /// <summary>
        /// Its zero case has a separate entry, ReadyMadeNoneInstalled; passing 0 here still goes to
        /// Strings.Plural.
        /// </summary>
        public static string ReadyMadeIncludes(int count) =>
            Strings.Plural("ListsPage.ReadyMadeIncludes", count);

        public static string ReadyMadeNoneInstalled => Strings.Get("ListsPage.ReadyMadeNoneInstalled");

        public static string YoursSummary(string summary) =>
            Strings.Format("ListsPage.YoursSummary", ("summary", summary));

        public static string Edit => Strings.Get("ListsPage.Edit");

        public static string Apps => Strings.Get("ListsPage.Apps");

        /// <summary>
        /// A plain heading, separate from Websites(int), which is counted text.
        /// </summary>
        public static string WebsitesHeading => Strings.Get("ListsPage.WebsitesHeading");

        public static string NotInstalled => Strings.Get("ListsPage.NotInstalled");

        public static string AllOf(string domain) => Strings.Format("ListsPage.AllOf", ("domain", domain));

        /// <summary>
        /// GamesCategory and GamesCategoryNote are separate from BlockDialogs.CategoryGames.
        /// </summary>
        public static string GamesCategory => Strings.Get("ListsPage.GamesCategory");

        public static string GamesCategoryNote => Strings.Get("ListsPage.GamesCategoryNote");

        public static string NoApps => Strings.Get("ListsPage.NoApps");

        public static string NoWebsites => Strings.Get("ListsPage.NoWebsites");

        /// <summary>
        /// names is one string, unlike DeleteList.UsedBy, which also takes an int count.
        /// </summary>
        public static string UsedBy(string names) => Strings.Format("ListsPage.UsedBy", ("names", names));

        public static string NotUsed => Strings.Get("ListsPage.NotUsed");

        public static string PicksUpGames => Strings.Get("ListsPage.PicksUpGames");

        public static string BlockedOnInstall => Strings.Get("ListsPage.BlockedOnInstall");

        // Shown when the search has narrowed to nothing.
        public static string NoMatch(string query) => Strings.Format("ListsPage.NoMatch", ("query", query));

        /// <summary>
        /// GoodFit names a list and AddToOne does not; the caller chooses by whether it has a list
        /// to suggest.
        /// </summary>
        public static string GoodFit(string domain, string list) =>
            Strings.Format("ListsPage.GoodFit", ("domain", domain), ("list", list));

        public static string AddToOne(string domain) =>
            Strings.Format("ListsPage.AddToOne", ("domain", domain));

        public static string SearchHint => Strings.Get("ListsPage.SearchHint");

        public static string AddSiteToList(string domain, string list) =>
            Strings.Format("ListsPage.AddSiteToList", ("domain", domain), ("list", list));

        /// <summary>
        /// The form without a list, under its own key, alongside AddSiteToList.
        /// </summary>
        public static string AddSiteToAList(string domain) =>
            Strings.Format("ListsPage.AddSiteToAList", ("domain", domain));

        public static string Delete => Strings.Get("ListsPage.Delete");

        /// <summary>
        /// Unlike Delete, names the block and time that prevent the deletion.
        /// </summary>
        public static string DeleteFirm(string block, string time) =>
            Strings.Format("ListsPage.DeleteFirm", ("block", block), ("time", time));

        public static string Selected => Strings.Get("ListsPage.Selected");

    }
    /// <summary>
    /// ReadyMadeNote and OverCap take int counts, while InvalidWebsiteTry, Coverage,
    /// CoverageUncovered, Guarded and RemoveItem take strings.
    /// </summary>
    public static class ListEditor
    {
        public static string ReadyMadeNote(int count) => Strings.Plural("ListEditor.ReadyMadeNote", count);

        /// <summary>
        /// The zero case of ReadyMadeNote under its own key; ReadyMadeNote(0) would still call
        /// Strings.Plural.
        /// </summary>
        public static string ReadyMadeNoteNone => Strings.Get("ListEditor.ReadyMadeNoteNone");

        public static string YoursNote => Strings.Get("ListEditor.YoursNote");

        public static string Name => Strings.Get("ListEditor.Name");

        public static string NamePlaceholder => Strings.Get("ListEditor.NamePlaceholder");

        /// <summary>
        /// Separate from BlockEditor.ProblemName, so the two editors' name problems can be worded
        /// apart.
        /// </summary>
        public static string ProblemName => Strings.Get("ListEditor.ProblemName");

        public static string Look => Strings.Get("ListEditor.Look");

        public static string LookValue(string symbol, string colour) =>
            Strings.Format("ListEditor.LookValue", ("symbol", symbol), ("colour", colour));

        public static string Colour => Strings.Get("ListEditor.Colour");

        /// <summary>
        /// Colour and Symbol here are ListEditor keys, separate from BlockEditor's members of the
        /// same names.
        /// </summary>
        public static string Symbol => Strings.Get("ListEditor.Symbol");

        // Colour names, one per swatch.
        public static string ColourLavender => Strings.Get("ListEditor.ColourLavender");

        public static string ColourPeriwinkle => Strings.Get("ListEditor.ColourPeriwinkle");

        public static string ColourSky => Strings.Get("ListEditor.ColourSky");

        public static string ColourTeal => Strings.Get("ListEditor.ColourTeal");

        public static string ColourSage => Strings.Get("ListEditor.ColourSage");

        public static string ColourSand => Strings.Get("ListEditor.ColourSand");

        public static string ColourRose => Strings.Get("ListEditor.ColourRose");

        public static string ColourMauve => Strings.Get("ListEditor.ColourMauve");

        // And one per symbol.
        public static string SymbolSun => Strings.Get("ListEditor.SymbolSun");

        public static string SymbolSunrise => Strings.Get("ListEditor.SymbolSunrise");

        public static string SymbolMoon => Strings.Get("ListEditor.SymbolMoon");

        public static string SymbolMoonStars => Strings.Get("ListEditor.SymbolMoonStars");

        public static string SymbolBook => Strings.Get("ListEditor.SymbolBook");

        public static string SymbolLeaf => Strings.Get("ListEditor.SymbolLeaf");

        public static string SymbolCup => Strings.Get("ListEditor.SymbolCup");

        public static string SymbolWalk => Strings.Get("ListEditor.SymbolWalk");

        public static string SymbolHouse => Strings.Get("ListEditor.SymbolHouse");

        public static string SymbolBriefcase => Strings.Get("ListEditor.SymbolBriefcase");

        public static string SymbolBed => Strings.Get("ListEditor.SymbolBed");

        public static string SymbolHeart => Strings.Get("ListEditor.SymbolHeart");

        // Ready-made lists' symbols.
        public static string SymbolSocial => Strings.Get("ListEditor.SymbolSocial");

        /// <summary>
        /// The ready-made symbol names continue after SymbolSocial, each a plain entry.
        /// </summary>
        public static string SymbolChat => Strings.Get("ListEditor.SymbolChat");

        public static string SymbolVideo => Strings.Get("ListEditor.SymbolVideo");

        public static string SymbolNews => Strings.Get("ListEditor.SymbolNews");

        public static string SymbolGames => Strings.Get("ListEditor.SymbolGames");

        public static string SymbolShopping => Strings.Get("ListEditor.SymbolShopping");

        public static string SymbolMail => Strings.Get("ListEditor.SymbolMail");

        /// <summary>
        /// A plain Remove label; RemoveItem below names the item instead.
        /// </summary>
        public static string Remove => Strings.Get("ListEditor.Remove");

        // Each removable item's Remove button, named for the item.
        public static string RemoveItem(string item) => Strings.Format("ListEditor.RemoveItem", ("item", item));

        public static string DragApps => Strings.Get("ListEditor.DragApps");

        public static string ChooseApp => Strings.Get("ListEditor.ChooseApp");

        public static string ChooseAppTitle => Strings.Get("ListEditor.ChooseAppTitle");

        public static string FilterApps => Strings.Get("ListEditor.FilterApps");

        public static string NoAppsFound => Strings.Get("ListEditor.NoAppsFound");

        public static string AddWebsite => Strings.Get("ListEditor.AddWebsite");

        public static string AddWebsiteLabel => Strings.Get("ListEditor.AddWebsiteLabel");

        public static string Add => Strings.Get("ListEditor.Add");

        public static string InvalidWebsite => Strings.Get("ListEditor.InvalidWebsite");

        /// <summary>
        /// suggestion is computed elsewhere and passed as text; InvalidWebsite is the form without
        /// one.
        /// </summary>
        public static string InvalidWebsiteTry(string suggestion) =>
            Strings.Format("ListEditor.InvalidWebsiteTry", ("suggestion", suggestion));

        // A list's own cap on its sites.
        public static string OverCap(int count) => Strings.Plural("ListEditor.OverCap", count);

        // Which browsers the edited list's sites are caught in.
        public static string Coverage(string covered) =>
            Strings.Format("ListEditor.Coverage", ("covered", covered));

        /// <summary>
        /// Adds an uncovered value to Coverage's covered value under a separate key; CoverageNone
        /// takes neither.
        /// </summary>
        public static string CoverageUncovered(string covered, string uncovered) =>
            Strings.Format("ListEditor.CoverageUncovered", ("covered", covered), ("uncovered", uncovered));

        public static string CoverageNone => Strings.Get("ListEditor.CoverageNone");

        public static string Guarded(string block, string time) =>
            Strings.Format("ListEditor.Guarded", ("block", block), ("time", time));

        public static string ResetToDefault => Strings.Get("ListEditor.ResetToDefault");

        /// <summary>
        /// A property named Keys: inside ListEditor the simple name Keys means it, so the Keys
        /// class is reached as Copy.Keys.
        /// </summary>
        public static string Keys => Strings.Get("ListEditor.Keys");

        // Buttons at the foot of the window.
        public static string Cancel => Strings.Get("ListEditor.Cancel");

        public static string Save => Strings.Get("ListEditor.Save");

    }
    /// <summary>
    /// Title and Delete take the list name, UsedBy takes an int count and the names, and Unused
    /// takes no values.
    /// </summary>
    public static class DeleteList
    {
        // The heading names the list.
        public static string Title(string name) => Strings.Format("DeleteList.Title", ("name", name));

        /// <summary>
        /// count and names are independent. For two uses the caller passes 2 and a joined names
        /// string; nothing checks that the count matches the names.
        /// </summary>
        public static string UsedBy(int count, string names) =>
            Strings.Plural("DeleteList.UsedBy", count, ("names", names));

        public static string Unused => Strings.Get("DeleteList.Unused");

        /// <summary>
        /// A method here, taking the name, whereas ListsPage.Delete is a property.
        /// </summary>
        public static string Delete(string name) => Strings.Format("DeleteList.Delete", ("name", name));

    }
    /// <summary>
    /// Several members share names with Copy's nested classes, such as Today, Blocks, Lists,
    /// Insights, Help and Settings. Inside Main those simple names mean these properties.
    /// </summary>
    public static class Main
    {
        // Page names, for the pane heading and anywhere else a bare page name
        // appears.
        public static string Today => Strings.Get("Main.Today");

        public static string Blocks => Strings.Get("Main.Blocks");

        public static string Lists => Strings.Get("Main.Lists");

        public static string Breathe => Strings.Get("Main.Breathe");

        public static string Insights => Strings.Get("Main.Insights");

        public static string Help => Strings.Get("Main.Help");

        public static string Settings => Strings.Get("Main.Settings");

        // The navigation pane.
        public static string Navigation => Strings.Get("Main.Navigation");

        /// <summary>
        /// OpenNavigation, CollapseNavigation and ExpandNavigation are separate entries; nothing
        /// here reads the pane's state.
        /// </summary>
        public static string OpenNavigation => Strings.Get("Main.OpenNavigation");

        public static string CollapseNavigation => Strings.Get("Main.CollapseNavigation");

        public static string ExpandNavigation => Strings.Get("Main.ExpandNavigation");

        // What needs fixing, and where.
        public static string NeedsFixing(string place) => Strings.Format("Main.NeedsFixing", ("place", place));

        public static string FixStartup => Strings.Get("Main.FixStartup");

        public static string FixSwitchedOff => Strings.Get("Main.FixSwitchedOff");

        /// <summary>
        /// browser is the only value, passed as text.
        /// </summary>
        public static string FixBrowser(string browser) => Strings.Format("Main.FixBrowser", ("browser", browser));

        public static string FixBlocking => Strings.Get("Main.FixBlocking");

        public static string Fix => Strings.Get("Main.Fix");

    }
    /// <summary>
    /// Holds properties named Blocking, Notifications and FocusNow, so inside Settings those simple
    /// names resolve to the properties, not to the Copy classes of the same names.
    /// </summary>
    public static class Settings
    {
        // Group headings, in the order they appear on each page.
        public static string General => Strings.Get("Settings.General");

        public static string Blocking => Strings.Get("Settings.Blocking");

        public static string Browsers => Strings.Get("Settings.Browsers");

        public static string Breathing => Strings.Get("Settings.Breathing");

        public static string Notifications => Strings.Get("Settings.Notifications");

        public static string About => Strings.Get("Settings.About");

        /// <summary>
        /// On and Off here are separate from the On and Off of BreathePage, FirstRun and FocusNow.
        /// </summary>
        public static string On => Strings.Get("Settings.On");

        public static string Off => Strings.Get("Settings.Off");

        // Read beside any control that opens something Dalraro did not build.
        public static string OpensWindowsSettings => Strings.Get("Settings.OpensWindowsSettings");

        /// <summary>
        /// Separate from Help.OpensBrowser, so each page can word it differently.
        /// </summary>
        public static string OpensBrowser => Strings.Get("Settings.OpensBrowser");

        // Group heading, and what each of its rows does.
        public static string DalraroSection => Strings.Get("Settings.DalraroSection");

        public static string StartWithWindows => Strings.Get("Settings.StartWithWindows");

        public static string StartWithWindowsDetail => Strings.Get("Settings.StartWithWindowsDetail");

        public static string StartupTurnedOff => Strings.Get("Settings.StartupTurnedOff");

        public static string OrbRow => Strings.Get("Settings.OrbRow");

        public static string OrbDetail => Strings.Get("Settings.OrbDetail");

        public static string OrbHidden => Strings.Get("Settings.OrbHidden");

        public static string OrbShown => Strings.Get("Settings.OrbShown");

        public static string OpenTaskbarSettings => Strings.Get("Settings.OpenTaskbarSettings");

        public static string ShortcutsSection => Strings.Get("Settings.ShortcutsSection");

        /// <summary>
        /// BreatheNow and FocusNow here read Settings keys; Today and Tray have members of the same
        /// names on their own keys.
        /// </summary>
        public static string BreatheNow => Strings.Get("Settings.BreatheNow");

        public static string FocusNow => Strings.Get("Settings.FocusNow");

        // Shown when a shortcut is cleared.
        public static string NoShortcut => Strings.Get("Settings.NoShortcut");

        // The field while it is waiting for a key, and its accessible name.
        public static string TypeShortcut => Strings.Get("Settings.TypeShortcut");

        public static string TypeShortcutDetail => Strings.Get("Settings.TypeShortcutDetail");

        // The reasons a key is not accepted.
        public static string ShortcutTaken(string keys) => Strings.Format("Settings.ShortcutTaken", ("keys", keys));

        /// <summary>
        /// ShortcutTaken, ShortcutUnavailable, ShortcutNeedsModifier and ShortcutInUse are four
        /// refusal texts. Only ShortcutInUse also names an action, and ShortcutNeedsModifier names
        /// nothing.
        /// </summary>
        public static string ShortcutUnavailable(string keys) =>
            Strings.Format("Settings.ShortcutUnavailable", ("keys", keys));

        public static string ShortcutNeedsModifier => Strings.Get("Settings.ShortcutNeedsModifier");

        public static string ShortcutInUse(string keys, string action) =>
            Strings.Format("Settings.ShortcutInUse", ("keys", keys), ("action", action));

        /// <summary>
        /// name and keys are strings, for example a BreatheNow result and a spelled combination.
        /// </summary>
        public static string ShortcutSpoken(string name, string keys) =>
            Strings.Format("Settings.ShortcutSpoken", ("name", name), ("keys", keys));

        public static string ShortcutHelp => Strings.Get("Settings.ShortcutHelp");

        /// <summary>
        /// name identifies the shortcut being cleared; it is the only value.
        /// </summary>
        public static string ClearShortcut(string name) => Strings.Format("Settings.ClearShortcut", ("name", name));

        // Group, and its row: the desktop's own appearance settings.
        public static string AppearanceSection => Strings.Get("Settings.AppearanceSection");

        public static string AppearanceRow => Strings.Get("Settings.AppearanceRow");

        public static string OpenColourSettings => Strings.Get("Settings.OpenColourSettings");

        // The main window's own zoom.
        public static string TextSize => Strings.Get("Settings.TextSize");

        public static string TextSizeDetail => Strings.Get("Settings.TextSizeDetail");

        /// <summary>
        /// zoom is passed as text, so the number is formatted before the call.
        /// </summary>
        public static string TextSizeZoomed(string zoom) => Strings.Format("Settings.TextSizeZoomed", ("zoom", zoom));

        // Which language the interface is read in.
        public static string LanguageSection => Strings.Get("Settings.LanguageSection");

        public static string LanguageRow => Strings.Get("Settings.LanguageRow");

        public static string LanguageDetail => Strings.Get("Settings.LanguageDetail");

        // The entry for leaving the choice to the system.
        public static string LanguageSystem => Strings.Get("Settings.LanguageSystem");

        // Read instead of the switch while a block makes changing it impossible.
        public static string LockedFirm(string name, string time) =>
            Strings.Format("Settings.LockedFirm", ("name", name), ("time", time));

        /// <summary>
        /// Same name and time as LockedFirm under its own key; the caller picks by mode.
        /// </summary>
        public static string LockedUltraHard(string name, string time) =>
            Strings.Format("Settings.LockedUltraHard", ("name", name), ("time", time));

        public static string NewBlocksSection => Strings.Get("Settings.NewBlocksSection");

        public static string NewBlockMode => Strings.Get("Settings.NewBlockMode");

        public static string ForwardSection => Strings.Get("Settings.ForwardSection");

        public static string MinimiseOnStayOff => Strings.Get("Settings.MinimiseOnStayOff");

        public static string MinimiseOnStayOffDetail => Strings.Get("Settings.MinimiseOnStayOffDetail");

        public static string SmallWindows => Strings.Get("Settings.SmallWindows");

        public static string TheRoom => Strings.Get("Settings.TheRoom");

        public static string ThisPcSection => Strings.Get("Settings.ThisPcSection");

        public static string Websites => Strings.Get("Settings.Websites");

        /// <summary>
        /// count goes to Strings.Plural as an int, with covered as text.
        /// </summary>
        public static string BrowsersCovered(int count, string covered) =>
            Strings.Plural("Settings.BrowsersCovered", count, ("covered", covered));

        /// <summary>
        /// WebsitesCovered, WebsitesCoveredRests and WebsitesRests take strings. WebsitesUncovered
        /// is the one of these four that passes an int count.
        /// </summary>
        public static string WebsitesCovered(string browsers) =>
            Strings.Format("Settings.WebsitesCovered", ("browsers", browsers));

        public static string WebsitesCoveredRests(string browsers, string rests) =>
            Strings.Format("Settings.WebsitesCoveredRests", ("browsers", browsers), ("rests", rests));

        public static string WebsitesRests(string rests) => Strings.Format("Settings.WebsitesRests", ("rests", rests));

        public static string WebsitesUncovered(int count, string browsers) =>
            Strings.Plural("Settings.WebsitesUncovered", count, ("browsers", browsers));

        /// <summary>
        /// Joins two finished sentences under one key, for example a WebsitesCovered result and a
        /// WebsitesUncovered result; Today.TwoSentences is a separate key of the same shape.
        /// </summary>
        public static string Sentences(string first, string second) =>
            Strings.Format("Settings.Sentences", ("first", first), ("second", second));

        public static string NoBrowsers => Strings.Get("Settings.NoBrowsers");

        public static string UltraHardSection => Strings.Get("Settings.UltraHardSection");

        public static string UltraHardRow => Strings.Get("Settings.UltraHardRow");

        public static string UltraHardDetail => Strings.Get("Settings.UltraHardDetail");

        /// <summary>
        /// UltraHardDetailGuarded and UltraHardDetailGuardedAdmin are variants of UltraHardDetail
        /// under separate keys; nothing here checks the account.
        /// </summary>
        public static string UltraHardDetailGuarded => Strings.Get("Settings.UltraHardDetailGuarded");

        public static string UltraHardDetailGuardedAdmin => Strings.Get("Settings.UltraHardDetailGuardedAdmin");

        public static string WhatItDoes => Strings.Get("Settings.WhatItDoes");

        /// <summary>
        /// Guard row texts: off, on, on and locked, waiting and stopped, each its own key. Off, on,
        /// waiting and stopped also have Detail entries, and the caller maps the guard's state to
        /// one of them.
        /// </summary>
        public static string GuardRow => Strings.Get("Settings.GuardRow");

        public static string GuardOffDetail => Strings.Get("Settings.GuardOffDetail");

        public static string GuardOnDetail => Strings.Get("Settings.GuardOnDetail");

        public static string GuardOnLocked => Strings.Get("Settings.GuardOnLocked");

        public static string GuardWaiting => Strings.Get("Settings.GuardWaiting");

        public static string GuardWaitingDetail => Strings.Get("Settings.GuardWaitingDetail");

        public static string GuardStopped => Strings.Get("Settings.GuardStopped");

        public static string GuardStoppedDetail => Strings.Get("Settings.GuardStoppedDetail");

        public static string SetItUp => Strings.Get("Settings.SetItUp");

        public static string EmergencyExits => Strings.Get("Settings.EmergencyExits");

        /// <summary>
        /// Takes the count as an int. ExitsNone takes a date string rather than a count of zero, so
        /// the zero case reads a different key and names a date; Ending.ExitsLeft is yet another
        /// key.
        /// </summary>
        public static string ExitsLeft(int count) => Strings.Plural("Settings.ExitsLeft", count);

        public static string ExitsNone(string date) => Strings.Format("Settings.ExitsNone", ("date", date));

        public static string BrowsersIntro => Strings.Get("Settings.BrowsersIntro");

        public static string BrowsersSection => Strings.Get("Settings.BrowsersSection");

        public static string Covered => Strings.Get("Settings.Covered");

        public static string WindowRests => Strings.Get("Settings.WindowRests");

        public static string WindowRestsDetail => Strings.Get("Settings.WindowRestsDetail");

        public static string NotCoveredYet => Strings.Get("Settings.NotCoveredYet");

        /// <summary>
        /// browser is the only value; BlockUncovered below takes several browsers as one string.
        /// </summary>
        public static string UncoveredDetail(string browser) =>
            Strings.Format("Settings.UncoveredDetail", ("browser", browser));

        public static string BlockUncovered(string browsers) =>
            Strings.Format("Settings.BlockUncovered", ("browsers", browsers));

        public static string BlockUncoveredDetail => Strings.Get("Settings.BlockUncoveredDetail");

        /// <summary>
        /// name and time identify the block holding the lock, as in LockedFirm.
        /// </summary>
        public static string BlockUncoveredLocked(string name, string time) =>
            Strings.Format("Settings.BlockUncoveredLocked", ("name", name), ("time", time));

        // Browser names.
        public static string BrowserEdge => Strings.Get("Settings.BrowserEdge");

        /// <summary>
        /// Browser names are plain entries; members elsewhere that take a browser receive strings,
        /// which these properties can supply.
        /// </summary>
        public static string BrowserChrome => Strings.Get("Settings.BrowserChrome");

        // Group, style, length, voice and sound, captions, and the break.
        public static string BreathSection => Strings.Get("Settings.BreathSection");

        public static string Style => Strings.Get("Settings.Style");

        public static string StyleDetail => Strings.Get("Settings.StyleDetail");

        /// <summary>
        /// StyleCalm, StyleReset and StyleGround are separate from the Calm, Reset and Ground of
        /// BreatheWindow and BreathePage.
        /// </summary>
        public static string StyleCalm => Strings.Get("Settings.StyleCalm");

        public static string StyleReset => Strings.Get("Settings.StyleReset");

        public static string StyleGround => Strings.Get("Settings.StyleGround");

        /// <summary>
        /// Separate from FocusNow.Length, though both are plain labels.
        /// </summary>
        public static string Length => Strings.Get("Settings.Length");

        public static string VoiceSection => Strings.Get("Settings.VoiceSection");

        public static string Voice => Strings.Get("Settings.Voice");

        public static string VoiceOff => Strings.Get("Settings.VoiceOff");

        public static string VoiceLower => Strings.Get("Settings.VoiceLower");

        public static string VoiceHigher => Strings.Get("Settings.VoiceHigher");

        public static string Sound => Strings.Get("Settings.Sound");

        public static string SoundDetail => Strings.Get("Settings.SoundDetail");

        public static string SoundNone => Strings.Get("Settings.SoundNone");

        public static string SoundRain => Strings.Get("Settings.SoundRain");

        public static string SoundOcean => Strings.Get("Settings.SoundOcean");

        public static string SoundRoom => Strings.Get("Settings.SoundRoom");

        public static string Captions => Strings.Get("Settings.Captions");

        public static string CaptionsAlways => Strings.Get("Settings.CaptionsAlways");

        public static string CaptionsNoHeadphones => Strings.Get("Settings.CaptionsNoHeadphones");

        public static string CaptionsOff => Strings.Get("Settings.CaptionsOff");

        public static string CaptionsNoHeadphonesDetail => Strings.Get("Settings.CaptionsNoHeadphonesDetail");
        public static string CaptionsOffDetail => Strings.Get("Settings.CaptionsOffDetail");

        public static string BreakSection => Strings.Get("Settings.BreakSection");

        public static string BreakRow => Strings.Get("Settings.BreakRow");

        /// <summary>
        /// minutes is text, for example "60"; no int reaches Strings here.
        /// </summary>
        public static string BreakDetail(string minutes) =>
            Strings.Format("Settings.BreakDetail", ("minutes", minutes));

        public static string BreakNoNotifications => Strings.Get("Settings.BreakNoNotifications");

        public static string MotionSection => Strings.Get("Settings.MotionSection");

        public static string MotionRow => Strings.Get("Settings.MotionRow");

        public static string VisualEffects => Strings.Get("Settings.VisualEffects");

        public static string TellsYouSection => Strings.Get("Settings.TellsYouSection");

        public static string OneMinuteLeft => Strings.Get("Settings.OneMinuteLeft");

        public static string OneMinuteLeftDetail => Strings.Get("Settings.OneMinuteLeftDetail");

        public static string FocusDone => Strings.Get("Settings.FocusDone");

        public static string WeeklyRecap => Strings.Get("Settings.WeeklyRecap");

        /// <summary>
        /// time is finished text, so the recap's time of day is formatted before the call.
        /// </summary>
        public static string WeeklyRecapDetail(string time) =>
            Strings.Format("Settings.WeeklyRecapDetail", ("time", time));

        public static string BreatheBreak => Strings.Get("Settings.BreatheBreak");

        public static string SetInBreathing => Strings.Get("Settings.SetInBreathing");

        public static string StartedAgain => Strings.Get("Settings.StartedAgain");

        public static string StartedAgainDetail => Strings.Get("Settings.StartedAgainDetail");

        public static string Always => Strings.Get("Settings.Always");

        public static string NotificationsOff => Strings.Get("Settings.NotificationsOff");

        public static string DoNotDisturbSection => Strings.Get("Settings.DoNotDisturbSection");

        public static string LetWarningThrough => Strings.Get("Settings.LetWarningThrough");

        public static string LetWarningThroughDetail => Strings.Get("Settings.LetWarningThroughDetail");

        public static string OpenNotificationSettings => Strings.Get("Settings.OpenNotificationSettings");

        /// <summary>
        /// Plain text read like any label; nothing here opens it.
        /// </summary>
        public static string NotificationSettingsPath => Strings.Get("Settings.NotificationSettingsPath");

        public static string WindowsFocusSection => Strings.Get("Settings.WindowsFocusSection");

        public static string WindowsFocusRow => Strings.Get("Settings.WindowsFocusRow");

        public static string WindowsFocusNothing => Strings.Get("Settings.WindowsFocusNothing");

        public static string WindowsFocusKeepQuiet => Strings.Get("Settings.WindowsFocusKeepQuiet");

        public static string WindowsFocusOff => Strings.Get("Settings.WindowsFocusOff");

        /// <summary>
        /// lists is one string; WindowsFocusNoLists covers the case with nothing to list.
        /// </summary>
        public static string WindowsFocusOn(string lists) =>
            Strings.Format("Settings.WindowsFocusOn", ("lists", lists));

        public static string WindowsFocusLists => Strings.Get("Settings.WindowsFocusLists");

        // The row's placeholder, when there is nothing to choose a list from.
        public static string WindowsFocusNoLists => Strings.Get("Settings.WindowsFocusNoLists");

        // Group, and every fact a row reports rather than stores.
        public static string AboutSection(string version) => Strings.Format("Settings.AboutSection", ("version", version));

        /// <summary>
        /// Three separate strings: version, build and architecture. AboutSection also takes a
        /// version, on its own key.
        /// </summary>
        public static string Version(string version, string build, string architecture) =>
            Strings.Format(
                "Settings.Version",
                ("version", version),
                ("build", build),
                ("architecture", architecture));

        public static string UpdatesSection => Strings.Get("Settings.UpdatesSection");

        public static string CheckAutomatically => Strings.Get("Settings.CheckAutomatically");

        public static string CheckAutomaticallyDetail => Strings.Get("Settings.CheckAutomaticallyDetail");

        /// <summary>
        /// LastCheckedToday gives a time and LastChecked a date, on separate keys; the caller
        /// compares the day and picks.
        /// </summary>
        public static string LastCheckedToday(string time) =>
            Strings.Format("Settings.LastCheckedToday", ("time", time));

        public static string LastChecked(string date) => Strings.Format("Settings.LastChecked", ("date", date));

        public static string NotCheckedYet => Strings.Get("Settings.NotCheckedYet");

        public static string CheckNow => Strings.Get("Settings.CheckNow");

        /// <summary>
        /// CheckNow and Checking are separate entries; nothing here tracks whether a check is in
        /// progress.
        /// </summary>
        public static string Checking => Strings.Get("Settings.Checking");

        public static string UpdateReady(string version) =>
            Strings.Format("Settings.UpdateReady", ("version", version));

        public static string UpdateReadyDetail => Strings.Get("Settings.UpdateReadyDetail");

        /// <summary>
        /// name and time identify what holds the update back; UpdateReady takes only the version.
        /// </summary>
        public static string UpdateWaits(string name, string time) =>
            Strings.Format("Settings.UpdateWaits", ("name", name), ("time", time));

        public static string InstallUpdate => Strings.Get("Settings.InstallUpdate");

        public static string UpdatesOff => Strings.Get("Settings.UpdatesOff");

        public static string UpdatesOffDetail => Strings.Get("Settings.UpdatesOffDetail");

        public static string HelpSection => Strings.Get("Settings.HelpSection");

        public static string HelpAndSupport => Strings.Get("Settings.HelpAndSupport");

        public static string FaqLink => Strings.Get("Settings.FaqLink");

        public static string Privacy => Strings.Get("Settings.Privacy");

        public static string PrivacyDetail => Strings.Get("Settings.PrivacyDetail");

        public static string PrivacyValue => Strings.Get("Settings.PrivacyValue");

        public static string Acknowledgements => Strings.Get("Settings.Acknowledgements");

        public static string AcknowledgementsDetail => Strings.Get("Settings.AcknowledgementsDetail");

        public static string Read => Strings.Get("Settings.Read");

        public static string Reset => Strings.Get("Settings.Reset");

        public static string ResetDetail => Strings.Get("Settings.ResetDetail");

        public static string ResetButton => Strings.Get("Settings.ResetButton");

        // Shown in place of the button while a block holds the lock.
        public static string ResetLocked(string name, string time) =>
            Strings.Format("Settings.ResetLocked", ("name", name), ("time", time));

        public static string ResetTitle => Strings.Get("Settings.ResetTitle");

        public static string ResetBody => Strings.Get("Settings.ResetBody");

        public static string ResetConfirm => Strings.Get("Settings.ResetConfirm");

        public static string Cancel => Strings.Get("Settings.Cancel");

        /// <summary>
        /// DalraroForPhoneDetail and DalraroForPhoneLink are separate from Core.DalraroForPhone.
        /// </summary>
        public static string DalraroForPhoneDetail => Strings.Get("Settings.DalraroForPhoneDetail");

        public static string DalraroForPhoneLink => Strings.Get("Settings.DalraroForPhoneLink");

    }
    /// <summary>
    /// Three pairs, each a label and a Tip entry on separate keys; none takes values.
    /// </summary>
    public static class Shell
    {
        public static string JumpBreatheNow => Strings.Get("Shell.JumpBreatheNow");

        public static string JumpBreatheNowTip => Strings.Get("Shell.JumpBreatheNowTip");

        public static string JumpFocusNow => Strings.Get("Shell.JumpFocusNow");

        public static string JumpFocusNowTip => Strings.Get("Shell.JumpFocusNowTip");

        public static string JumpOpenDalraro => Strings.Get("Shell.JumpOpenDalraro");

        public static string JumpOpenDalraroTip => Strings.Get("Shell.JumpOpenDalraroTip");

    }
    /// <summary>
    /// The time-of-day and first-run greetings are six separate entries, and nothing here reads the
    /// clock, so the caller chooses among them. The turn-off dialog texts mirror BlockDialogs' on
    /// Today keys.
    /// </summary>
    public static class Today
    {
        // Greeting, chosen by time of day, and the first-run variants.
        public static string Morning => Strings.Get("Today.Morning");

        public static string Afternoon => Strings.Get("Today.Afternoon");

        public static string Evening => Strings.Get("Today.Evening");

        public static string FirstMorning => Strings.Get("Today.FirstMorning");

        public static string FirstAfternoon => Strings.Get("Today.FirstAfternoon");

        public static string FirstEvening => Strings.Get("Today.FirstEvening");

        /// <summary>
        /// Same shape as Insights.DayDate but a separate key.
        /// </summary>
        public static string Date(string weekday, string date) =>
            Strings.Format("Today.Date", ("weekday", weekday), ("date", date));

        public static string FocusNow => Strings.Get("Today.FocusNow");

        /// <summary>
        /// time is the only value; FocusNow above is the plain label with none.
        /// </summary>
        public static string FocusRunning(string time) =>
            Strings.Format("Today.FocusRunning", ("time", time));

        public static string NoticeOrbHidden => Strings.Get("Today.NoticeOrbHidden");

        public static string OpenTaskbarSettings => Strings.Get("Today.OpenTaskbarSettings");

        public static string KeepItHidden => Strings.Get("Today.KeepItHidden");

        public static string NoticeStartup => Strings.Get("Today.NoticeStartup");

        public static string NoticeSwitchedOff => Strings.Get("Today.NoticeSwitchedOff");

        public static string NoticeSwitchedOffClosed => Strings.Get("Today.NoticeSwitchedOffClosed");

        public static string NoticeHelperStopped => Strings.Get("Today.NoticeHelperStopped");

        public static string TurnBackOn => Strings.Get("Today.TurnBackOn");

        public static string NoticeBlocking => Strings.Get("Today.NoticeBlocking");

        public static string TryAgain => Strings.Get("Today.TryAgain");

        public static string NoticeUncovered(string browser, string block, string covered) =>
            Strings.Format("Today.NoticeUncovered", ("browser", browser), ("block", block), ("covered", covered));

        /// <summary>
        /// The AppsOnly variant drops covered, so its entry has no covered value to fill.
        /// </summary>
        public static string NoticeUncoveredAppsOnly(string browser, string block) =>
            Strings.Format("Today.NoticeUncoveredAppsOnly", ("browser", browser), ("block", block));

        public static string WhichBrowsers => Strings.Get("Today.WhichBrowsers");

        public static string NoticeGroup => Strings.Get("Today.NoticeGroup");

        public static string Now => Strings.Get("Today.Now");

        /// <summary>
        /// time is the clock time and left the remaining span, both strings, for example "17:00"
        /// and "45 min"; Durations.Minutes returns a string that fits left.
        /// </summary>
        public static string Until(string time, string left) =>
            Strings.Format("Today.Until", ("time", time), ("left", left));

        /// <summary>
        /// StayQuiet takes several lists as one string and StaysQuiet a single list; no count is
        /// passed, so the caller picks by how many lists there are. Tray has the same three on its
        /// own keys.
        /// </summary>
        public static string StayQuiet(string lists) =>
            Strings.Format("Today.StayQuiet", ("lists", lists));

        public static string StaysQuiet(string list) =>
            Strings.Format("Today.StaysQuiet", ("list", list));

        public static string AllButQuiet(string lists) =>
            Strings.Format("Today.AllButQuiet", ("lists", lists));

        /// <summary>
        /// block and time come from the caller; this entry only places them.
        /// </summary>
        public static string CarriesOn(string block, string time) =>
            Strings.Format("Today.CarriesOn", ("block", block), ("time", time));

        /// <summary>
        /// Same shape as Settings.Sentences on a separate key.
        /// </summary>
        public static string TwoSentences(string first, string second) =>
            Strings.Format("Today.TwoSentences", ("first", first), ("second", second));

        public static string UltraNote(string time) =>
            Strings.Format("Today.UltraNote", ("time", time));

        /// <summary>
        /// TurnOff, EndEarly, Emergency and EndFocus are separate plain labels; nothing here
        /// decides which is offered.
        /// </summary>
        public static string TurnOff => Strings.Get("Today.TurnOff");

        public static string EndEarly => Strings.Get("Today.EndEarly");

        public static string Emergency => Strings.Get("Today.Emergency");

        public static string EndFocus => Strings.Get("Today.EndFocus");

        public static string NothingRunning => Strings.Get("Today.NothingRunning");

        /// <summary>
        /// when is finished text, for example a When.TomorrowAt result.
        /// </summary>
        public static string Next(string block, string when) =>
            Strings.Format("Today.Next", ("block", block), ("when", when));

        public static string WindowsFocusLine(string lists) =>
            Strings.Format("Today.WindowsFocusLine", ("lists", lists));

        public static string NoBlocksYet => Strings.Get("Today.NoBlocksYet");

        public static string NoBlocksYetDetail => Strings.Get("Today.NoBlocksYetDetail");

        public static string NewBlock => Strings.Get("Today.NewBlock");

        public static string NoBlocksThisWeek => Strings.Get("Today.NoBlocksThisWeek");

        public static string NoBlocksThisWeekDetail => Strings.Get("Today.NoBlocksThisWeekDetail");

        /// <summary>
        /// app and time fill one entry; UnlockLeft takes only the countdown.
        /// </summary>
        public static string UnlockOpen(string app, string time) =>
            Strings.Format("Today.UnlockOpen", ("app", app), ("time", time));

        public static string UnlockLeft(string countdown) =>
            Strings.Format("Today.UnlockLeft", ("countdown", countdown));

        // A row's title and detail as one sentence.
        public static string TitleDetail(string title, string detail) =>
            Strings.Format("Today.TitleDetail", ("title", title), ("detail", detail));

        public static string UnlockSentence(string app, string left) =>
            Strings.Format("Today.UnlockSentence", ("app", app), ("left", left));

        /// <summary>
        /// count goes to Strings.Plural as an int; MinBreathed and StayedOff below are plain
        /// labels.
        /// </summary>
        public static string BreathsLabel(int count) => Strings.Plural("Today.BreathsLabel", count);

        public static string MinBreathed => Strings.Get("Today.MinBreathed");

        public static string StayedOff => Strings.Get("Today.StayedOff");

        /// <summary>
        /// Three finished strings, for example BreathsLabel results; NumbersNothingYet is the plain
        /// text for when there are none.
        /// </summary>
        public static string NumbersSentence(string breaths, string minutes, string stayedOff) =>
            Strings.Format("Today.NumbersSentence", ("breaths", breaths), ("minutes", minutes),
                ("stayedOff", stayedOff));

        public static string NumbersNothingYet => Strings.Get("Today.NumbersNothingYet");

        /// <summary>
        /// Each counted spoken phrase has a separate zero entry: SpokenBreaths with
        /// SpokenNoBreaths, SpokenMinutes with SpokenNoMinutes, SpokenStayedOff with
        /// SpokenNotStayedOff. Calling the int form with 0 still reaches Strings.Plural, so reading
        /// the zero entry is up to the caller.
        /// </summary>
        public static string SpokenBreaths(int count) => Strings.Plural("Today.SpokenBreaths", count);

        public static string SpokenNoBreaths => Strings.Get("Today.SpokenNoBreaths");

        public static string SpokenMinutes(int count) => Strings.Plural("Today.SpokenMinutes", count);

        public static string SpokenNoMinutes => Strings.Get("Today.SpokenNoMinutes");

        public static string SpokenStayedOff(int count) => Strings.Plural("Today.SpokenStayedOff", count);

        public static string SpokenNotStayedOff => Strings.Get("Today.SpokenNotStayedOff");

        public static string BreatheNow => Strings.Get("Today.BreatheNow");

        /// <summary>
        /// shortcut is one finished string, spelled out before the call.
        /// </summary>
        public static string FromAnywhere(string shortcut) =>
            Strings.Format("Today.FromAnywhere", ("shortcut", shortcut));

        public static string TodaysBlocks => Strings.Get("Today.TodaysBlocks");

        public static string Done => Strings.Get("Today.Done");

        public static string EndedEarlyTag => Strings.Get("Today.EndedEarlyTag");

        /// <summary>
        /// Separate from Blocks.UltraHardUntil, though both take only the time.
        /// </summary>
        public static string UltraHardUntil(string time) =>
            Strings.Format("Today.UltraHardUntil", ("time", time));

        public static string Span(string start, string end) =>
            Strings.Format("Today.Span", ("start", start), ("end", end));

        /// <summary>
        /// Same start and end as Span under its own key, so the spoken form can differ from the
        /// shown one.
        /// </summary>
        public static string SpanSpoken(string start, string end) =>
            Strings.Format("Today.SpanSpoken", ("start", start), ("end", end));

        public static string AllDay => Strings.Get("Today.AllDay");

        /// <summary>
        /// span and tag are finished strings, for example a SpanSpoken result and EndedEarlyTag.
        /// </summary>
        public static string RowSentence(string block, string span, string tag) =>
            Strings.Format("Today.RowSentence", ("block", block), ("span", span), ("tag", tag));

        public static string ScreenTimeToday => Strings.Get("Today.ScreenTimeToday");

        public static string Measured => Strings.Get("Today.Measured");

        public static string LearnMore => Strings.Get("Today.LearnMore");

        public static string MeasuredSince(string time) =>
            Strings.Format("Today.MeasuredSince", ("time", time));

        /// <summary>
        /// AboutUsual names the weekday, while LessThanUsual and MoreThanUsual take the difference
        /// as text. The comparison is made before the call, which decides the member.
        /// </summary>
        public static string AboutUsual(string weekday) =>
            Strings.Format("Today.AboutUsual", ("weekday", weekday));

        public static string LessThanUsual(string amount) =>
            Strings.Format("Today.LessThanUsual", ("amount", amount));

        public static string MoreThanUsual(string amount) =>
            Strings.Format("Today.MoreThanUsual", ("amount", amount));

        public static string WhereTimeWent => Strings.Get("Today.WhereTimeWent");

        /// <summary>
        /// app and time are finished strings; time can be a Durations result.
        /// </summary>
        public static string AppTime(string app, string time) =>
            Strings.Format("Today.AppTime", ("app", app), ("time", time));

        /// <summary>
        /// TurnOffTitle, TurnOffDetail and TurnOffConfirm mirror BlockDialogs' members of the same
        /// names and arguments but read Today keys.
        /// </summary>
        public static string TurnOffTitle(string block) =>
            Strings.Format("Today.TurnOffTitle", ("block", block));

        public static string TurnOffDetail => Strings.Get("Today.TurnOffDetail");

        public static string TurnOffConfirm(string block) =>
            Strings.Format("Today.TurnOffConfirm", ("block", block));

        public static string Cancel => Strings.Get("Today.Cancel");

    }
    /// <summary>
    /// ExitsLeft and Uses take ints, NoneLeftTitle takes a date, and most other members take the
    /// block name.
    /// </summary>
    public static class Ending
    {
        // Ending a block early.
        public static string EndingTitle(string block) =>
            Strings.Format("Ending.EndingTitle", ("block", block));

        public static string EndingDetail(string block) =>
            Strings.Format("Ending.EndingDetail", ("block", block));

        public static string Keep(string block) => Strings.Format("Ending.Keep", ("block", block));

        public static string StillWant(string block) =>
            Strings.Format("Ending.StillWant", ("block", block));

        /// <summary>
        /// when is finished text; EndsForGood is the form without it.
        /// </summary>
        public static string TurnsOff(string block, string when) =>
            Strings.Format("Ending.TurnsOff", ("block", block), ("when", when));

        public static string EndsForGood(string block) =>
            Strings.Format("Ending.EndsForGood", ("block", block));

        public static string End(string block) => Strings.Format("Ending.End", ("block", block));

        public static string KeepGoing => Strings.Get("Ending.KeepGoing");

        // The way out.
        public static string EmergencyTitle => Strings.Get("Ending.EmergencyTitle");

        public static string EmergencyDetail(string block) =>
            Strings.Format("Ending.EmergencyDetail", ("block", block));

        /// <summary>
        /// Separate from Settings.ExitsLeft; both pass an int to Strings.Plural.
        /// </summary>
        public static string ExitsLeft(int count) => Strings.Plural("Ending.ExitsLeft", count);

        public static string EmergencyQuestion(string block) =>
            Strings.Format("Ending.EmergencyQuestion", ("block", block));

        /// <summary>
        /// For 1 the call is Plural("Ending.Uses", 1) with no other value.
        /// </summary>
        public static string Uses(int count) => Strings.Plural("Ending.Uses", count);

        public static string EndIt => Strings.Get("Ending.EndIt");

        /// <summary>
        /// date is finished text naming when exits are available again.
        /// </summary>
        public static string NoneLeftTitle(string date) =>
            Strings.Format("Ending.NoneLeftTitle", ("date", date));

        public static string NoneLeftDetail => Strings.Get("Ending.NoneLeftDetail");

        /// <summary>
        /// NoneLeftStandard and NoneLeftAdministrator are account-type variants on separate keys;
        /// nothing here checks the account.
        /// </summary>
        public static string NoneLeftStandard => Strings.Get("Ending.NoneLeftStandard");

        public static string NoneLeftAdministrator => Strings.Get("Ending.NoneLeftAdministrator");

        public static string Ok => Strings.Get("Ending.Ok");

        public static string AlreadyEnded => Strings.Get("Ending.AlreadyEnded");

        public static string Close => Strings.Get("Ending.Close");

        public static string TimeLeft(string countdown) =>
            Strings.Format("Ending.TimeLeft", ("countdown", countdown));

        /// <summary>
        /// Same countdown as TimeLeft under its own key, so the captioned form can be worded apart.
        /// </summary>
        public static string TimeLeftCaptions(string countdown) =>
            Strings.Format("Ending.TimeLeftCaptions", ("countdown", countdown));

    }
    /// <summary>
    /// Minutes and MinutesSpoken give the same length two ways: Minutes("25") passes minutes = "25"
    /// through Format, while MinutesSpoken(25) passes 25 as an int to Strings.Plural.
    /// </summary>
    public static class FocusNow
    {
        public static string On => Strings.Get("FocusNow.On");

        public static string Off => Strings.Get("FocusNow.Off");
        public static string Title => Strings.Get("FocusNow.Title");

        public static string Length => Strings.Get("FocusNow.Length");

        public static string Minutes(string minutes) =>
            Strings.Format("FocusNow.Minutes", ("minutes", minutes));

        public static string MinutesSpoken(int count) => Strings.Plural("FocusNow.MinutesSpoken", count);

        /// <summary>
        /// time is finished text for the end of the focus period.
        /// </summary>
        public static string EndsAt(string time) =>
            Strings.Format("FocusNow.EndsAt", ("time", time));

        public static string KeepQuiet => Strings.Get("FocusNow.KeepQuiet");

        public static string AddList => Strings.Get("FocusNow.AddList");

        public static string RemoveList(string list) =>
            Strings.Format("FocusNow.RemoveList", ("list", list));

        /// <summary>
        /// HowFirm and the mode cards read FocusNow keys, separate from BlockEditor's HowFirm and
        /// cards.
        /// </summary>
        public static string HowFirm => Strings.Get("FocusNow.HowFirm");

        public static string GentleDetail => Strings.Get("FocusNow.GentleDetail");

        public static string FirmDetail => Strings.Get("FocusNow.FirmDetail");

        public static string UltraHardTitle => Strings.Get("FocusNow.UltraHardTitle");

        public static string UltraHardDetail => Strings.Get("FocusNow.UltraHardDetail");

        public static string Arrive => Strings.Get("FocusNow.Arrive");

        public static string Start => Strings.Get("FocusNow.Start");

        public static string PickAList => Strings.Get("FocusNow.PickAList");

        public static string ArriveTitle => Strings.Get("FocusNow.ArriveTitle");

        public static string ArriveDetail => Strings.Get("FocusNow.ArriveDetail");

        public static string StartNow => Strings.Get("FocusNow.StartNow");

    }
    /// <summary>
    /// The Tip* members and the Now sentences take block, mode, time, app and left as strings.
    /// Which one fits the current state is not decided here.
    /// </summary>
    public static class Tray
    {
        public static string TipRunning(string block, string time, string mode) =>
            Strings.Format("Tray.TipRunning", ("block", block), ("time", time), ("mode", mode));

        /// <summary>
        /// Three values: the app, the clock time it stays open until and the remaining span.
        /// </summary>
        public static string TipUnlock(string app, string time, string left) =>
            Strings.Format("Tray.TipUnlock", ("app", app), ("time", time), ("left", left));

        public static string TipFocus(string time, string left) =>
            Strings.Format("Tray.TipFocus", ("time", time), ("left", left));

        public static string TipFocusOpen => Strings.Get("Tray.TipFocusOpen");

        public static string TipNext(string block, string when) =>
            Strings.Format("Tray.TipNext", ("block", block), ("when", when));

        public static string TipNothing => Strings.Get("Tray.TipNothing");

        /// <summary>
        /// problem is a finished phrase; ProblemStartup, ProblemBlocking and ProblemBrowser return
        /// such phrases, though TipFix accepts any string.
        /// </summary>
        public static string TipFix(string problem) =>
            Strings.Format("Tray.TipFix", ("problem", problem));

        public static string ProblemStartup => Strings.Get("Tray.ProblemStartup");

        public static string ProblemBlocking => Strings.Get("Tray.ProblemBlocking");

        public static string ProblemBrowser(string browser) =>
            Strings.Format("Tray.ProblemBrowser", ("browser", browser));

        public static string Until(string time, string left) =>
            Strings.Format("Tray.Until", ("time", time), ("left", left));

        /// <summary>
        /// The form without the remaining span, under its own key.
        /// </summary>
        public static string UntilOnly(string time) =>
            Strings.Format("Tray.UntilOnly", ("time", time));

        public static string WhileWindowsFocus => Strings.Get("Tray.WhileWindowsFocus");

        public static string OpenUntil(string app, string time) =>
            Strings.Format("Tray.OpenUntil", ("app", app), ("time", time));

        public static string CountdownLeft(string countdown) =>
            Strings.Format("Tray.CountdownLeft", ("countdown", countdown));

        public static string Next(string block, string when) =>
            Strings.Format("Tray.Next", ("block", block), ("when", when));

        /// <summary>
        /// Same trio as Today.StayQuiet, StaysQuiet and AllButQuiet, on Tray keys.
        /// </summary>
        public static string StayQuiet(string lists) =>
            Strings.Format("Tray.StayQuiet", ("lists", lists));

        public static string StaysQuiet(string list) =>
            Strings.Format("Tray.StaysQuiet", ("list", list));

        public static string AllButQuiet(string lists) =>
            Strings.Format("Tray.AllButQuiet", ("lists", lists));

        public static string NoBlocksToday => Strings.Get("Tray.NoBlocksToday");

        public static string NothingThisWeek => Strings.Get("Tray.NothingThisWeek");

        public static string Breaths => Strings.Get("Tray.Breaths");

        public static string MinBreathed => Strings.Get("Tray.MinBreathed");

        public static string StayedOff => Strings.Get("Tray.StayedOff");

        /// <summary>
        /// Three finished strings; NumbersEmpty is the plain text for when there are none.
        /// </summary>
        public static string Numbers(string breaths, string minutes, string stayedOff) =>
            Strings.Format("Tray.Numbers", ("breaths", breaths), ("minutes", minutes), ("stayedOff", stayedOff));

        public static string NumbersEmpty => Strings.Get("Tray.NumbersEmpty");

        public static string BreatheNow => Strings.Get("Tray.BreatheNow");

        /// <summary>
        /// minutes is text, for example "3".
        /// </summary>
        public static string BreatheMinutes(string minutes) =>
            Strings.Format("Tray.BreatheMinutes", ("minutes", minutes));

        public static string FocusNow => Strings.Get("Tray.FocusNow");

        public static string EndFocusEarly => Strings.Get("Tray.EndFocusEarly");

        public static string OpenDalraro => Strings.Get("Tray.OpenDalraro");

        public static string Settings => Strings.Get("Tray.Settings");

        public static string Quit => Strings.Get("Tray.Quit");

        public static string UltraNote(string time) => Strings.Format("Tray.UltraNote", ("time", time));

        public static string TurnBackOn => Strings.Get("Tray.TurnBackOn");

        public static string FixStartup => Strings.Get("Tray.FixStartup");

        public static string FixSwitchedOff => Strings.Get("Tray.FixSwitchedOff");

        /// <summary>
        /// Four strings for a running block. NowUnlockSentence adds app and reads another key.
        /// </summary>
        public static string NowSentence(string block, string mode, string time, string left) =>
            Strings.Format("Tray.NowSentence", ("block", block), ("mode", mode), ("time", time), ("left", left));

        public static string NowUnlockSentence(string block, string mode, string time, string app, string left) =>
            Strings.Format("Tray.NowUnlockSentence", ("block", block), ("mode", mode), ("time", time), ("app", app),
                ("left", left));

        public static string UltraHardSpoken => Strings.Get("Tray.UltraHardSpoken");

    }
    /// <summary>
    /// Small* members take fewer values than UntilLeft, NextLine and WindowsFocusLine and read
    /// separate keys. Empty states each have plain entries.
    /// </summary>
    public static class Widgets
    {
        // The picker entry and its one line of description.
        public static string PickerName => Strings.Get("Widgets.PickerName");

        public static string PickerDescription => Strings.Get("Widgets.PickerDescription");

        public static string BreatheNow => Strings.Get("Widgets.BreatheNow");

        public static string OpenDalraro => Strings.Get("Widgets.OpenDalraro");

        public static string Breaths => Strings.Get("Widgets.Breaths");

        public static string MinBreathed => Strings.Get("Widgets.MinBreathed");

        public static string StayedOff => Strings.Get("Widgets.StayedOff");

        public static string SmallUntil(string block, string time) =>
            Strings.Format("Widgets.SmallUntil", ("block", block), ("time", time));

        /// <summary>
        /// time, left and mode are all strings, for example "17:00", "45 min" and a mode word.
        /// </summary>
        public static string UntilLeft(string time, string left, string mode) =>
            Strings.Format("Widgets.UntilLeft", ("time", time), ("left", left), ("mode", mode));

        public static string OpenUntil(string app, string time) =>
            Strings.Format("Widgets.OpenUntil", ("app", app), ("time", time));

        public static string SmallFocus(string minutes) =>
            Strings.Format("Widgets.SmallFocus", ("minutes", minutes));

        public static string SmallWindowsFocus(string name) =>
            Strings.Format("Widgets.SmallWindowsFocus", ("name", name));

        public static string WindowsFocusLine(string lists, string mode) =>
            Strings.Format("Widgets.WindowsFocusLine", ("lists", lists), ("mode", mode));

        /// <summary>
        /// The form without lists; mode is its only value.
        /// </summary>
        public static string WindowsFocusLineNoLists(string mode) =>
            Strings.Format("Widgets.WindowsFocusLineNoLists", ("mode", mode));

        public static string SmallNext(string block, string when) =>
            Strings.Format("Widgets.SmallNext", ("block", block), ("when", when));

        public static string NextLine(string start, string end, string mode) =>
            Strings.Format("Widgets.NextLine", ("start", start), ("end", end), ("mode", mode));

        public static string Tomorrow(string time) =>
            Strings.Format("Widgets.Tomorrow", ("time", time));

        /// <summary>
        /// Same shape as When.OnDayAt but a Widgets key, as Tomorrow is to When.TomorrowAt.
        /// </summary>
        public static string OnDay(string day, string time) =>
            Strings.Format("Widgets.OnDay", ("day", day), ("time", time));

        public static string NothingScheduled => Strings.Get("Widgets.NothingScheduled");

        public static string NothingScheduledDetail => Strings.Get("Widgets.NothingScheduledDetail");

        public static string StillWorks => Strings.Get("Widgets.StillWorks");

        public static string NoBlocks => Strings.Get("Widgets.NoBlocks");

        public static string NoBlocksSmall => Strings.Get("Widgets.NoBlocksSmall");

        public static string NoBlocksDetail => Strings.Get("Widgets.NoBlocksDetail");

        public static string Paused => Strings.Get("Widgets.Paused");

        /// <summary>
        /// Its zero case is PausedDetailNone; passing 0 here still reaches Strings.Plural.
        /// </summary>
        public static string PausedDetail(int count) => Strings.Plural("Widgets.PausedDetail", count);

        public static string PausedDetailNone => Strings.Get("Widgets.PausedDetailNone");

        /// <summary>
        /// A property named Today: inside Widgets the simple name Today means it, so the Today
        /// class is reached as Copy.Today.
        /// </summary>
        public static string Today => Strings.Get("Widgets.Today");

        /// <summary>
        /// block, start and end are finished strings, the times formatted before the call.
        /// </summary>
        public static string TodayRow(string block, string start, string end) =>
            Strings.Format("Widgets.TodayRow", ("block", block), ("start", start), ("end", end));

        public static string Now => Strings.Get("Widgets.Now");

        public static string NoBlocksToday => Strings.Get("Widgets.NoBlocksToday");

    }
}
