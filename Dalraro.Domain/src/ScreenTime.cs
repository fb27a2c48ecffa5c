using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>
/// The local machine's own screen time: measured time per app per calendar day. The front app
/// earns time while the meter is running, awake and unlocked, and only within
/// <see cref="IdleLimit"/> of the last input. A day's total is the sum of its apps.
/// </summary>
public sealed record ScreenTime
{
    /// <summary>
    /// Days more than this many days before a newly marked day are dropped from the record.
    /// </summary>
    public const int RetentionDays = 60;

    /// <summary>
    /// Two minutes without input and the front app is abandoned.
    /// </summary>
    public static readonly TimeSpan IdleLimit = TimeSpan.FromMinutes(2);

    /// <summary>An empty record, not running, but awake and unlocked: each change is an event.</summary>
    public ScreenTime() : this(
        ImmutableDictionary<DateOnly, ImmutableDictionary<AppId, TimeSpan>>.Empty,
        null,
        isRunning: false,
        isAwake: true,
        isUnlocked: true,
        frontmost: null,
        lastInput: null)
    {
    }

    [JsonConstructor]
    public ScreenTime(
        ImmutableDictionary<DateOnly, ImmutableDictionary<AppId, TimeSpan>>? days,
        DateTimeOffset? cursor,
        bool isRunning,
        bool isAwake,
        bool isUnlocked,
        AppId? frontmost,
        DateTimeOffset? lastInput)
    {
        // A null days map, as from JSON, becomes empty so Days is never null.
        Days = days ?? ImmutableDictionary<DateOnly, ImmutableDictionary<AppId, TimeSpan>>.Empty;
        Cursor = cursor;
        IsRunning = isRunning;
        IsAwake = isAwake;
        IsUnlocked = isUnlocked;
        Frontmost = frontmost;
        LastInput = lastInput;
    }

    public ImmutableDictionary<DateOnly, ImmutableDictionary<AppId, TimeSpan>> Days { get; }

    public DateTimeOffset? Cursor { get; }

    public bool IsRunning { get; }

    public bool IsAwake { get; }

    public bool IsUnlocked { get; }

    public AppId? Frontmost { get; }

    public DateTimeOffset? LastInput { get; }

    public ScreenTime Record(ScreenTimeEvent screenEvent, DalraroCalendar calendar)
    {
        System.ArgumentNullException.ThrowIfNull(screenEvent);
        System.ArgumentNullException.ThrowIfNull(calendar);
        var meter = new Meter(this, calendar);
        meter.Record(screenEvent);
        return meter.ToScreenTime();
    }

    /// <summary>
    /// Time passes on its own: the meter counts to <paramref name="now"/>.
    /// The cursor advances so the same stretch is never counted twice.
    /// </summary>
    public ScreenTime Advance(DateTimeOffset now, DalraroCalendar calendar)
    {
        System.ArgumentNullException.ThrowIfNull(calendar);
        // A time at or before the cursor returns this same instance, with nothing counted.
        if (Cursor is { } cursor && now <= cursor)
        {
            return this;
        }
        var meter = new Meter(this, calendar);
        meter.Count(now);
        return meter.ToScreenTime();
    }

    /// <summary>
    /// The record counted up to <paramref name="now"/>, the same as <see cref="Advance"/>.
    /// </summary>
    public ScreenTime Settled(DateTimeOffset now, DalraroCalendar calendar) =>
        Advance(now, calendar);

    /// <summary>
    /// Whether a day has been counted at all. Zero <i>time</i> reads differently: a recorded day
    /// can be genuinely empty.
    /// </summary>
    public bool IsMeasured(DateOnly day) => Days.ContainsKey(day);

    /// <summary>The day's measured time, summed from its apps. Zero for a day never measured.</summary>
    public TimeSpan Total(DateOnly day) =>
        Days.TryGetValue(day, out var apps) ? apps.Values.Aggregate(TimeSpan.Zero, (sum, time) => sum + time) : TimeSpan.Zero;

    /// <summary>The day holding <paramref name="instant"/>, under this device's calendar.</summary>
    public TimeSpan Total(DateTimeOffset instant, DalraroCalendar calendar)
    {
        System.ArgumentNullException.ThrowIfNull(calendar);
        return Total(calendar.Day(instant));
    }

    /// <summary>
    /// What each app earned on one day.
    /// Sorted by time, largest first, ties by identity, so a render is reproducible.
    /// </summary>
    public ImmutableArray<AppTime> Apps(DateOnly day) =>
        SortedApps(Days.TryGetValue(day, out var apps) ? apps : ImmutableDictionary<AppId, TimeSpan>.Empty);

    /// <summary>
    /// The same totals summed over the seven days of the week holding <paramref name="instant"/>, in
    /// the same order. Weeks start on Monday.
    /// </summary>
    public ImmutableArray<AppTime> AppsInWeek(DateTimeOffset instant, DalraroCalendar calendar)
    {
        var totals = new Dictionary<AppId, TimeSpan>();
        foreach (var day in Week(instant, calendar))
        {
            if (!Days.TryGetValue(day, out var apps))
            {
                continue;
            }
            foreach (var (app, time) in apps)
            {
                // GetValueOrDefault starts a new app at zero.
                totals[app] = totals.GetValueOrDefault(app) + time;
            }
        }
        return SortedApps(totals);
    }

    /// <summary>
    /// The mean measured total per day over the week holding <paramref name="instant"/>, up to its
    /// day. Days never measured are left out of the divisor; null while no day of the week has been
    /// measured.
    /// </summary>
    public TimeSpan? DailyAverage(DateTimeOffset instant, DalraroCalendar calendar)
    {
        var today = calendar.Day(instant);
        // Days after the instant's day are left out, so later days of the week do not enter the
        // mean.
        return Average(Week(instant, calendar).Where(day => day <= today));
    }

    /// <summary>
    /// The mean measured total over the <paramref name="days"/> days before today. Separate from
    /// <see cref="DailyAverage"/> on purpose: that one <i>is</i> the current week.
    /// </summary>
    public TimeSpan? RecentAverage(DateTimeOffset instant, DalraroCalendar calendar, int days = 7)
    {
        System.ArgumentNullException.ThrowIfNull(calendar);
        var today = calendar.Day(instant);
        // Counting starts one day back, so today is left out; a days value below one is treated as
        // one.
        return Average(Enumerable.Range(1, System.Math.Max(1, days)).Select(back => today.AddDays(-back)));
    }

    /// <summary>Value equality over the days' contents, not the dictionaries' references.</summary>
    public bool Equals(ScreenTime? other)
    {
        // The generated record equality would compare dictionary references, so contents are
        // compared here instead.
        if (other is null
            || Cursor != other.Cursor
            || IsRunning != other.IsRunning
            || IsAwake != other.IsAwake
            || IsUnlocked != other.IsUnlocked
            || Frontmost != other.Frontmost
            || LastInput != other.LastInput
            || Days.Count != other.Days.Count)
        {
            return false;
        }
        foreach (var (day, apps) in Days)
        {
            if (!other.Days.TryGetValue(day, out var otherApps) || !Equality.Same(apps, otherApps))
            {
                return false;
            }
        }
        return true;
    }

    public override int GetHashCode()
    {
        var days = 0;
        foreach (var (day, apps) in Days)
        {
            // XOR makes the days' hash independent of dictionary order, matching the order-free
            // equality above.
            days ^= System.HashCode.Combine(day, Equality.Hash(apps));
        }
        return System.HashCode.Combine(days, Cursor, IsRunning, IsAwake, IsUnlocked, Frontmost, LastInput);
    }

    private static IEnumerable<DateOnly> Week(DateTimeOffset instant, DalraroCalendar calendar)
    {
        System.ArgumentNullException.ThrowIfNull(calendar);
        // The week is always Monday-first, whatever the calendar otherwise uses.
        var start = Insights.MondayFirst(calendar).WeekStart(calendar.Day(instant));
        return Enumerable.Range(0, 7).Select(start.AddDays);
    }

    private TimeSpan? Average(IEnumerable<DateOnly> candidates)
    {
        var measured = candidates.Where(IsMeasured).ToList();
        return measured.Count == 0
            ? null
            : measured.Aggregate(TimeSpan.Zero, (sum, day) => sum + Total(day)) / measured.Count;
    }

    private static ImmutableArray<AppTime> SortedApps(IEnumerable<KeyValuePair<AppId, TimeSpan>> totals) =>
        [.. totals
            .Where(entry => entry.Value > TimeSpan.Zero)
            .OrderByDescending(entry => entry.Value)
            .ThenBy(entry => entry.Key)
            .Select(entry => new AppTime(entry.Key, entry.Value))];

    /// <summary>
    /// The per-event work over the record: one mutable builder for the meter's life, made immutable
    /// again only at the record's boundary.
    /// </summary>
    private sealed class Meter(ScreenTime time, DalraroCalendar calendar)
    {
        private readonly DalraroCalendar _calendar = calendar;
        /// <summary>
        /// A builder lets one event's many changes happen without copying the immutable map each
        /// time.
        /// </summary>
        private readonly ImmutableDictionary<DateOnly, ImmutableDictionary<AppId, TimeSpan>>.Builder _days =
            time.Days.ToBuilder();
        private DateTimeOffset? _cursor = time.Cursor;
        private bool _isRunning = time.IsRunning;
        private bool _isAwake = time.IsAwake;
        private bool _isUnlocked = time.IsUnlocked;
        private AppId? _frontmost = time.Frontmost;
        private DateTimeOffset? _lastInput = time.LastInput;

        public ScreenTime ToScreenTime() => new(
            _days.ToImmutable(), _cursor, _isRunning, _isAwake, _isUnlocked, _frontmost, _lastInput);

        public void Record(ScreenTimeEvent screenEvent)
        {
            var at = screenEvent.At;
            // A clock moved backwards counts from here, not from what it already claimed.
            if (_cursor is { } cursor && at < cursor)
            {
                _cursor = at;
                // A stored input later than the rewound cursor is pulled back too, or it could
                // charge time past the new cursor.
                if (_lastInput is { } input && input > at)
                {
                    _lastInput = at;
                }
            }
            switch (screenEvent)
            {
                case ScreenTimeEvent.Started:
                    // A start resets what the meter knew and opens the day it falls on.
                    _cursor = at;
                    _isRunning = true;
                    _isAwake = true;
                    _isUnlocked = true;
                    _frontmost = null;
                    _lastInput = null;
                    Mark(_calendar.Day(at));
                    break;
                case ScreenTimeEvent.Woke or ScreenTimeEvent.Unlocked:
                    // Days between the cursor and a wake or unlock are marked before the flags
                    // change, but no time is charged for the stretch while asleep or locked.
                    MarkDays(at);
                    if (screenEvent is ScreenTimeEvent.Woke)
                    {
                        _isAwake = true;
                    }
                    else
                    {
                        _isUnlocked = true;
                    }
                    // The cursor jumps to the wake or unlock, so the sleeping or locked stretch is
                    // never counted later.
                    _cursor = at;
                    break;
                case ScreenTimeEvent.Activity activity:
                    // An input reported later than the event itself is clamped to the event time,
                    // so no charge reaches past the stretch being counted.
                    var lastInput = activity.LastInput < at ? activity.LastInput : at;
                    Count(at, extraInput: lastInput);
                    // With no stored input the event's own value is taken, and then the later of
                    // it and the clamped value is kept.
                    var previous = _lastInput ?? activity.LastInput;
                    // The stored last input only moves forward, so an older report cannot shorten
                    // a charge already earned.
                    _lastInput = previous > lastInput ? previous : lastInput;
                    break;
                case ScreenTimeEvent.Stopped:
                    Count(at);
                    _isRunning = false;
                    break;
                case ScreenTimeEvent.Frontmost { App: var app }:
                    Count(at);
                    _frontmost = app;
                    break;
                case ScreenTimeEvent.Slept:
                    Count(at);
                    _isAwake = false;
                    break;
                case ScreenTimeEvent.Locked:
                    Count(at);
                    _isUnlocked = false;
                    break;
            }
        }

        public void Count(DateTimeOffset end, DateTimeOffset? extraInput = default)
        {
            // With no cursor there is nothing to count from, so the first instant only sets it.
            if (_cursor is not { } cursor)
            {
                _cursor = end;
                return;
            }
            // The cursor never moves backwards here; Record pulls it back itself before counting
            // when the clock has gone backwards.
            _cursor = cursor > end ? cursor : end;
            // Days and time are touched only while running and only for a stretch that moves
            // forward; the cursor has still been updated above.
            if (end <= cursor || _isRunning is not true)
            {
                return;
            }
            // Days are marked even when nothing can be charged, so a running day reads as measured
            // with zero time rather than never measured.
            MarkDays(cursor, end);
            if (_frontmost is not { } app || _isAwake is not true || _isUnlocked is not true)
            {
                return;
            }
            // Each known input charges from itself, or from the cursor if later, up to the idle
            // limit past it; overlapping charges are merged so no stretch counts twice.
            var charged = new List<TimeRange>();
            // Both the stored last input and the one carried by this event are charged, since the
            // event's input may fall inside the stretch being counted while the stored one has
            // already run out.
            foreach (var input in new[] { _lastInput, extraInput })
            {
                if (input is not { } instant)
                {
                    continue;
                }
                var start = cursor > instant ? cursor : instant;
                // An input charges at most IdleLimit past itself: input at 10:00, cursor 10:01,
                // end 10:05 charges 10:01 to 10:02, so the app earns one minute, not four.
                var abandoned = instant + IdleLimit;
                var finish = end < abandoned ? end : abandoned;
                if (finish > start)
                {
                    charged.Add(new TimeRange(start, finish));
                }
            }
            // Merging keeps the two charges from counting one stretch twice: charges 10:00 to
            // 10:02 and 10:01 to 10:03 add three minutes, not four.
            foreach (var span in Merged(charged))
            {
                Add(span, app);
            }
        }

        private static List<TimeRange> Merged(List<TimeRange> spans)
        {
            var merged = new List<TimeRange>(spans.Count);
            foreach (var span in spans.OrderBy(span => span.Start))
            {
                if (merged.Count > 0 && span.Start <= merged[^1].End)
                {
                    var last = merged[^1];
                    merged[^1] = new TimeRange(last.Start, last.End > span.End ? last.End : span.End);
                    continue;
                }
                merged.Add(span);
            }
            return merged;
        }

        private void Add(TimeRange span, AppId app)
        {
            var start = span.Start;
            while (start < span.End)
            {
                var day = _calendar.Day(start);
                var nextDay = _calendar.StartOfDay(day.AddDays(1));
                // Stops the loop if the calendar gives a next day that is not after the start,
                // which would otherwise never advance.
                if (nextDay <= start)
                {
                    break;
                }
                // A span across midnight is split: 23:59 to 00:02 adds one minute to the first day
                // and two to the next.
                var finish = span.End < nextDay ? span.End : nextDay;
                Mark(day);
                // Mark above ensures the day exists, so this lookup cannot miss.
                var apps = _days[day];
                _days[day] = apps.SetItem(app, apps.GetValueOrDefault(app) + (finish - start));
                start = finish;
            }
        }

        private void MarkDays(DateTimeOffset end)
        {
            if (_cursor is { } cursor && _isRunning)
            {
                MarkDays(cursor, end);
            }
        }

        private void MarkDays(DateTimeOffset start, DateTimeOffset end)
        {
            var day = _calendar.Day(start);
            // The later of the two instants is used, so a reversed pair still marks the start's
            // day.
            var last = _calendar.Day(start > end ? start : end);
            Mark(day);
            while (day < last)
            {
                day = day.AddDays(1);
                Mark(day);
            }
        }

        /// <summary>
        /// Marks a day for counting, starting it empty and dropping days beyond the retained window.
        /// </summary>
        /// <remarks>
        /// The sweep runs only when a day is new: otherwise the set of days has not changed.
        /// </remarks>
        private void Mark(DateOnly day)
        {
            if (_days.ContainsKey(day))
            {
                return;
            }
            _days[day] = ImmutableDictionary<AppId, TimeSpan>.Empty;
            // Retention is measured back from the newly marked day: marking a day drops every day
            // more than 60 days before it, while that day's 60th day back stays.
            var cutoff = day.AddDays(-ScreenTime.RetentionDays);
            // Keys are copied into a list before removal because the builder cannot be changed
            // while it is being enumerated.
            foreach (var old in _days.Keys.Where(old => old < cutoff).ToList())
            {
                _days.Remove(old);
            }
        }
    }
}

/// <summary>
/// An app's identity. Compared without regard to case, so two spellings of one app are one app.
/// </summary>
[JsonConverter(typeof(AppIdJsonConverter))]
public readonly struct AppId(string value) : System.IEquatable<AppId>, System.IComparable<AppId>
{
    private readonly string _value = value ?? throw new System.ArgumentNullException(nameof(value));
    /// <summary>
    /// The lowercased key drives equality, hashing and order, while Value keeps the spelling given.
    /// </summary>
    private readonly string _key = value.ToLowerInvariant();

    /// <summary>
    /// A default struct has null fields, so both read as empty rather than null.
    /// </summary>
    public string Value => _value ?? "";
    private string Key => _key ?? "";

    public bool Equals(AppId other) => string.Equals(Key, other.Key, System.StringComparison.Ordinal);
    public override bool Equals(object? obj) => obj is AppId value && Equals(value);
    public override int GetHashCode() => System.StringComparer.Ordinal.GetHashCode(Key);
    public int CompareTo(AppId other) => string.CompareOrdinal(Key, other.Key);
    public override string ToString() => Value;

    public static bool operator ==(AppId left, AppId right) => left.Equals(right);
    public static bool operator !=(AppId left, AppId right) => !left.Equals(right);
    public static bool operator <(AppId left, AppId right) => left.CompareTo(right) < 0;
    public static bool operator >(AppId left, AppId right) => left.CompareTo(right) > 0;
    public static bool operator <=(AppId left, AppId right) => left.CompareTo(right) <= 0;
    public static bool operator >=(AppId left, AppId right) => left.CompareTo(right) >= 0;
}

/// <summary>
/// An app category, compared without regard to case. <see cref="Covers"/> is an exact match, or,
/// for the games category, any category whose identifier starts with it.
/// </summary>
[JsonConverter(typeof(AppCategoryJsonConverter))]
public readonly struct AppCategory(string identifier) : System.IEquatable<AppCategory>, System.IComparable<AppCategory>
{
    private const string GamesKey = "games";
    private readonly string _identifier = identifier ?? throw new System.ArgumentNullException(nameof(identifier));
    private readonly string _key = identifier.ToLowerInvariant();

    public string Identifier => _identifier ?? "";
    private string Key => _key ?? "";

    /// <summary>The games category.</summary>
    public static AppCategory Games { get; } = new("games");

    /// <summary>Whether usage attributed to <paramref name="appCategory"/> counts against this quota.</summary>
    public bool Covers(AppCategory appCategory)
    {
        if (Equals(appCategory))
        {
            return true;
        }
        // Only the games category covers prefixed categories; any other covers only an exact
        // match.
        return Key == GamesKey && appCategory.Key.StartsWith(GamesKey, System.StringComparison.Ordinal);
    }

    public bool Equals(AppCategory other) => string.Equals(Key, other.Key, System.StringComparison.Ordinal);
    public override bool Equals(object? obj) => obj is AppCategory value && Equals(value);
    public override int GetHashCode() => System.StringComparer.Ordinal.GetHashCode(Key);
    public int CompareTo(AppCategory other) => string.CompareOrdinal(Key, other.Key);
    public override string ToString() => Identifier;

    public static bool operator ==(AppCategory left, AppCategory right) => left.Equals(right);
    public static bool operator !=(AppCategory left, AppCategory right) => !left.Equals(right);
    public static bool operator <(AppCategory left, AppCategory right) => left.CompareTo(right) < 0;
    public static bool operator >(AppCategory left, AppCategory right) => left.CompareTo(right) > 0;
    public static bool operator <=(AppCategory left, AppCategory right) => left.CompareTo(right) <= 0;
    public static bool operator >=(AppCategory left, AppCategory right) => left.CompareTo(right) >= 0;
}

/// <summary>An app's identity together with its displayed name.</summary>
public sealed record AppRef
{
    [JsonConstructor]
    public AppRef(AppId id, string name) { Id = id; Name = name; }
    public AppRef(string id, string name) : this(new AppId(id), name) { }

    public AppId Id { get; init; }
    public string Name { get; init; }
}
