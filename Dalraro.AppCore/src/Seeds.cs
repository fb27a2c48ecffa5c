namespace Dalraro.AppCore;

using System.Collections.Frozen;
using Blocking;
using Domain;
using Data;
using Dalraro.Breathing;
using Shared;

/// <summary>
///     Sample scenarios that set the app up in a known state, for showing
///     and checking its screens.
/// </summary>
public static class Seeds {
    /// <summary>
    ///     The storyboard's palette of moments: each seed is reachable by its
    ///     storyboard ID as much as by its name.
    /// </summary>
    public static FrozenDictionary<string, Seed> Boards { get; } = new Dictionary<string, Seed>(StringComparer.OrdinalIgnoreCase) {
        ["F00-Welcome"] = Seed.Fresh,
        ["M01-Today"] = Seed.Running,
        ["M03-Hidden"] = Seed.OrbHidden,
        ["M15-BlocksEmpty"] = Seed.Empty,
        ["M16-TodayFocus"] = Seed.TodayFocus,
        ["M17-TodayEmpty"] = Seed.NothingThisWeek,
        ["M18-TodayFirst"] = Seed.FirstDay,
        ["M19-TodayUncovered"] = Seed.Uncovered,
        ["M21-TodayNone"] = Seed.Empty,
        ["M22-TodayFirm"] = Seed.Firm,
        ["D04-UltraToday"] = Seed.UltraHard,
        ["T03-Unlock"] = Seed.Unlock,
        ["U02-Startup"] = Seed.SwitchedOff
    }.ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);

    /// <summary>The timezone the seeds share.</summary>
    public static DalraroCalendar Calendar { get; } = DalraroCalendar.ForTimeZone("Europe/Madrid", DayOfWeek.Monday);

    /// <summary>The moment most seeds pin: mid-morning.</summary>
    public static DateTimeOffset DefaultNow { get; } = Calendar.At(new DateOnly(2026, 10, 12), 10, 48);

    /// <summary>Parses a seed by name ("firm"), or by its storyboard ID ("M22-TodayFirm").</summary>
    public static bool TryParse(string? name, out Seed seed) {
        // The out value is Fresh whenever parsing fails, so callers always receive a defined seed.
        seed = Seed.Fresh;
        if (string.IsNullOrWhiteSpace(name)) {
            return false;
        }

        // The boards dictionary ignores case, so "m22-todayfirm" also matches.
        if (Boards.TryGetValue(name, out seed)) {
            return true;
        }

        // An ID's first part alone ("M22") finds its board.
        KeyValuePair<string, Seed> board = Boards.FirstOrDefault(board =>
            board.Key.StartsWith(name + "-", StringComparison.OrdinalIgnoreCase));
        if (board.Key != null) {
            seed = board.Value;
            return true;
        }

        // Dashes and underscores are stripped so "first-day" and "first_day" read as FirstDay.
        // IsDefined rejects numeric strings such as "42", which Enum.TryParse would otherwise
        // accept.
        return Enum.TryParse(name.Replace("-", "", StringComparison.Ordinal).Replace("_", "", StringComparison.Ordinal), true, out seed) && Enum.IsDefined(seed);
    }

    /// <summary>
    /// Unlock pins one minute past the default and TodayFocus twelve minutes past it, both on the
    /// same day.
    /// </summary>
    public static DateTimeOffset NowFor(Seed seed) => seed switch {
        Seed.Unlock => Calendar.At(new DateOnly(2026, 10, 12), 10, 49),
        Seed.TodayFocus => Calendar.At(new DateOnly(2026, 10, 12), 11, 0),
        _ => DefaultNow
    };

    public static AppEnvironment Environment(Seed seed, SeedOptions? options = null) {
        options ??= new SeedOptions();
        // An explicit Now replaces the seed's own moment, even for Unlock and TodayFocus.
        DateTimeOffset now = options.Now ?? NowFor(seed);
        SeedBuilder build = new(seed, now, Calendar);
        // The blocking fake is built first because the setup fake is handed it.
        FakeBlockingService blocking = new(health: build.Health());
        FakeSystemSetup setup = new(blocking);
        if (seed == Seed.OrbHidden) {
            setup.OrbVisibility = OrbVisibility.Hidden;
        }

        // The SwitchedOff seed turns startup off without options; the "during" and "closed"
        // options do the same for any seed.
        if (seed == Seed.SwitchedOff || options.SwitchedOff is "during" or "closed") {
            setup.TurnOffInStartupApps();
        }

        if (options.Guard != null) {
            setup.PretendGuard(options.Guard);
        }

        if (options.Account != null) {
            setup.PretendAccount(options.Account);
        }

        return new AppEnvironment {
            Clocks = new PinnedClocks(now, speed: 1, runs: options.ClockRuns),
            Calendar = Calendar,
            Store = build.Store(),
            Secure = new MemorySecureStore(),
            Blocking = blocking,
            Catalog = new FakeAppCatalog(),
            Notifier = new FakeNotifier(),
            Breathing = new SilentBreathingFactory(new SessionLibrary(options.SessionFolders, ".m4a", ".caf"), options.BreathSpeed),
            Scheduler = options.Scheduler ?? new ManualScheduler(),
            BreathSpeed = options.BreathSpeed,
            IsSeeded = true,
            Setup = setup,
            Updates = new FakeUpdates { IsAvailable = true, LastChecked = now.AddHours(-1.5) },
            KeepAlive = new MemoryKeepAliveStore()
        };
    }

    public static AppModel Model(Seed seed, SeedOptions? options = null) {
        options ??= new SeedOptions();
        // The options object is handed to Environment, which keeps it rather than making its own
        // default.
        AppModel model = new(Environment(seed, options));
        // The closed seed reads the last run the way the real reader would: the
        // seeded bypass reached its end, and Dalraro has been shut since.
        if (options.SwitchedOff == "closed") {
            // This runs before Start, so the model starts already knowing the last run ended by
            // the seeded bypass.
            model.NoticeHowLastRunEnded(KeepAliveState.SeededBypass(model.Env.Clocks.Now()), false);
        }

        model.Start();
        // Shortcut registrations are reported after Start. Any value other than "breathe" or
        // "focus" marks both shortcuts as registered.
        if (options.ShortcutTaken != null) {
            model.NoteShortcutRegistrations(new ShortcutRegistrations(
                Breathe: options.ShortcutTaken == "breathe" ? HotkeyRegistration.Taken : HotkeyRegistration.Registered,
                Focus: options.ShortcutTaken == "focus" ? HotkeyRegistration.Taken : HotkeyRegistration.Registered));
        }

        return model;
    }
}

/// <summary>How a seed runs: the pinned moment and the sitting underneath it.</summary>
public sealed record SeedOptions {
    /// <summary>A guard the seeded setup pretends to have.</summary>
    public string? Guard { get; init; }

    /// <summary>An account the seeded setup pretends to have.</summary>
    public string? Account { get; init; }

    /// <summary>
    ///     <c>during</c> or <c>closed</c> turns the app off in the startup apps.
    ///     <c>closed</c> also reports the last run as ended by the seeded
    ///     <see cref="KeepAliveState.SeededBypass" />.
    /// </summary>
    public string? SwitchedOff { get; init; }

    /// <summary>
    ///     The shortcut whose registration is reported as taken:
    ///     <c>breathe</c> or <c>focus</c>.
    /// </summary>
    public string? ShortcutTaken { get; init; }

    /// <summary>The moment the environment pins. Null takes the seed's own.</summary>
    public DateTimeOffset? Now { get; init; }

    /// <summary>How fast a seeded sitting breathes, for automated recordings.</summary>
    public double BreathSpeed { get; init; } = 1;

    /// <summary>Whether the sitting's clock runs, or holds its moment still.</summary>
    public bool ClockRuns { get; init; } = true;

    /// <summary>The scheduler the sitting runs on, kept in hand to fire by hand.</summary>
    public IScheduler? Scheduler { get; init; }

    /// <summary>
    ///     Where the seeded sittings' music is read from. Empty leaves only the built-ins.
    /// </summary>
    public IReadOnlyList<string> SessionFolders { get; init; } = [];
}
