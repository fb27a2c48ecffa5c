using Dalraro.Shared;
using SolvaRel.Cards;

namespace SolvaRel.Board;

// Keeps the pinned cards in memory and redraws them when a card changes (pin, resize,
// activation) or the snapshot timeline crosses an edge. Between edges the timer is idle.

internal interface ICardSink
{
    /// <summary>
    /// The template is chosen per card size, while data is one JSON payload shared by the whole
    /// batch.
    /// </summary>
    void Update(string widgetId, string template, string data);
}

internal interface ICardSource
{
    /// <summary>
    /// Null means no snapshot could be read; the board then uses an empty one stamped with the
    /// current time.
    /// </summary>
    WidgetSnapshot? Read();
    /// <summary>
    /// Checked on every read, so a stale running flag in the snapshot is overridden.
    /// </summary>
    bool DalraroIsRunning { get; }
}

internal interface ILinkOpener
{
    void Open(DalraroLink link);
}

internal sealed class WidgetBoard : IDisposable
{
    private readonly Lock _gate = new();
    /// <summary>
    /// Keyed by widget id with ordinal comparison, so ids that differ only in case are separate
    /// cards.
    /// </summary>
    private readonly Dictionary<string, Pinned> _pinned = new(StringComparer.Ordinal);
    private readonly ICardSink _sink;
    private readonly ICardSource _source;
    private readonly ILinkOpener _opener;
    private readonly TimeProvider _time;
    private readonly Action _refreshLanguage;
    private readonly ITimer _timer;
    /// <summary>
    /// Starts unset because the board is built before any pin; it is set only when the count drops
    /// to zero.
    /// </summary>
    private readonly ManualResetEventSlim _empty = new(false);
    /// <summary>
    /// The card from the most recent draw; Invoke resolves verbs against it, so links follow what
    /// was last shown.
    /// </summary>
    private WidgetCard? _lastCard;
    private bool _disposed;

    public WidgetBoard(ICardSink sink, ICardSource source, ILinkOpener opener,
        TimeProvider? time = null, Action? refreshLanguage = null)
    {
        _sink = sink;
        _source = source;
        _opener = opener;
        _time = time ?? TimeProvider.System;
        _refreshLanguage = refreshLanguage ?? (() => { });
        // Created disarmed; only Schedule arms it, and it fires once per arming.
        _timer = _time.CreateTimer(_ => Tick(), null,
            Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
    }

    /// When the board next redraws: an edge of the snapshot timeline or a reload
    /// date; null while nothing is scheduled.
    public DateTimeOffset? NextRedraw { get; private set; }

    /// Released when the last pin comes off.
    public WaitHandle Empty => _empty.WaitHandle;

    public int Count
    {
        get { lock (_gate) return _pinned.Count; }
    }

    /// A new pin draws its card immediately.
    public void Pin(string id, CardSize size, bool isActive)
    {
        lock (_gate)
        {
            // Pinning an existing id replaces its size and active flag rather than adding a second
            // entry.
            _pinned[id] = new Pinned(size, isActive);
            _empty.Reset();
            Draw(new[] { id });
        }
    }

    /// The last pin off the board releases ``Empty``.
    public void Unpin(string id)
    {
        lock (_gate)
        {
            // Removing an unknown id still reschedules, which can stop the timer once no active
            // cards remain.
            _pinned.Remove(id);
            if (_pinned.Count == 0)
                _empty.Set();
            Schedule();
        }
    }

    public void Resize(string id, CardSize size)
    {
        lock (_gate)
        {
            if (_pinned.TryGetValue(id, out var card))
            {
                _pinned[id] = card with { Size = size };
                Draw(new[] { id });
            }
        }
    }

    /// A card comes on screen: it is marked active and drawn at once.
    public void Activate(string id, CardSize size)
    {
        lock (_gate)
        {
            // Unlike Resize, this adds the card when the id is not yet pinned.
            _pinned[id] = new Pinned(size, true);   // on screen immediately: pull and draw
            _empty.Reset();
            Draw(new[] { id });
        }
    }

    public void Deactivate(string id)
    {
        lock (_gate)
        {
            if (_pinned.TryGetValue(id, out var card))
                _pinned[id] = card with { IsActive = false };
            // Recompute, so the timer does not keep running for paused cards.
            Schedule();
        }
    }

    /// Redraws every active card.
    public void Reload()
    {
        lock (_gate)
        {
            var active = _pinned.Where(card => card.Value.IsActive)
                .Select(card => card.Key).ToList();
            Draw(active);
        }
    }

    public void Invoke(string verb)
    {
        DalraroLink? link;
        lock (_gate)
            link = CardTemplates.LinkFor(verb, _lastCard);
        if (link is not null)
            _opener.Open(link);
    }

    public void Dispose()
    {
        lock (_gate)
        {
            // No more ticks and — checked under the same gate Tick holds — no ticks in
            // flight either.
            _disposed = true;
            // Disposing under the gate means a Tick that acquires it afterwards sees _disposed and
            // returns.
            _timer.Dispose();
        }

        // Disposed outside the gate; any waiter on Empty must be done before the board is
        // disposed.
        _empty.Dispose();
    }

    // --- internals: the caller holds ``_gate`` ---

    private void Tick()
    {
        lock (_gate)
        {
            if (_disposed)
                return;
            NextRedraw = null;
            Draw(_pinned.Where(card => card.Value.IsActive).Select(card => card.Key).ToList());
        }
    }

    private void Draw(IReadOnlyList<string> ids)
    {
        if (_disposed)
            return;
        // An empty batch skips the snapshot and the sink but still reschedules.
        if (ids.Count > 0)
        {
            // One snapshot pass for every card in the batch.
            _refreshLanguage();
            var now = _time.GetLocalNow();
            var zone = _time.LocalTimeZone;
            // One card is built per batch, so every id in the batch shows identical data.
            var card = WidgetCard.From(Snapshot(now), now, zone, true);
            _lastCard = card;
            var data = CardTemplates.Data(card);
            foreach (var id in ids)
                if (_pinned.TryGetValue(id, out var pinned))
                    _sink.Update(id, CardTemplates.For(pinned.Size), data);
        }
        Schedule();
    }

    private void Schedule()
    {
        if (_disposed)
            return;
        if (!_pinned.Values.Any(card => card.IsActive))
        {
            NextRedraw = null;
            _timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            return;
        }
        var now = _time.GetLocalNow();
        var snapshot = Snapshot(now);
        var dates = WidgetTimeline.TimelineDates(snapshot, now, _time.LocalTimeZone);
        // The next edge; failing that the reload date. The wait stays between one
        // second and six hours.
        var next = dates.FirstOrDefault(date => date > now);
        // FirstOrDefault yields default when no date lies after now, which sends the code to the
        // reload date.
        if (next == default)
            next = WidgetTimeline.ReloadDate(snapshot, dates, now);
        var wait = next - now;
        // The clamp also covers a next date already in the past: a negative wait becomes one
        // second, so the timer cannot spin. Example: an edge 30 minutes out waits 30 minutes; one
        // 10 hours out waits 6 hours.
        wait = wait < TimeSpan.FromSeconds(1) ? TimeSpan.FromSeconds(1)
            : wait > TimeSpan.FromHours(6) ? TimeSpan.FromHours(6) : wait;
        NextRedraw = now + wait;
        _timer.Change(wait, Timeout.InfiniteTimeSpan);
    }

    private WidgetSnapshot Snapshot(DateTimeOffset now)
    {
        var snapshot = _source.Read() ?? new WidgetSnapshot
        {
            WrittenAt = now,
            Horizon = now,
        };
        // A snapshot that says running is only trusted while the app is running.
        return snapshot.IsRunning && !_source.DalraroIsRunning
            ? snapshot with { IsRunning = false }
            : snapshot;
    }

    private sealed record Pinned(CardSize Size, bool IsActive);
}
