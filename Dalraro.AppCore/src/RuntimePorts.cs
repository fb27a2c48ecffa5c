/*
 * Runs delayed and repeating callbacks and returns a ScheduledWork handle whose Cancel stops
 * further runs. ManualScheduler keeps a simulated clock and runs due entries only inside Advance,
 * in due-time order. DispatcherQueueScheduler creates a DispatcherQueue timer for each request,
 * and that timer's ticks run the action. In both schedulers a cancelled handle's action is
 * skipped.
 */
using Microsoft.UI.Dispatching;

namespace Dalraro.AppCore;

/// <summary>
/// One scheduled occurrence. The handle owns its own lifetime: once it is cancelled,
/// the underlying timer is gone and no further callback can fire.
/// </summary>
public sealed class ScheduledWork
{
    /// <summary>
    /// Cleared after its first invocation, so the hook runs at most once even though IsCancelled
    /// already blocks repeat calls.
    /// </summary>
    private Action? _onCancel;

    public ScheduledWork(TimeSpan interval, bool repeats, Action? onCancel = null)
    {
        Interval = interval;
        Repeats = repeats;
        _onCancel = onCancel;
    }

    public TimeSpan Interval { get; }
    public bool Repeats { get; }
    public bool IsCancelled { get; private set; }

    public void Cancel()
    {
        if (IsCancelled)
        {
            return;
        }
        IsCancelled = true;
        _onCancel?.Invoke();
        _onCancel = null;
    }
}

/// <summary>
/// Time that only moves when a test says so. Repeating work fires once per interval
/// passed: advancing two intervals at once yields two evaluations, in order.
/// Cancelled work never runs, even if it was already due in the same advance.
/// </summary>
public sealed class ManualScheduler : IScheduler
{
    private readonly List<Entry> _entries = new();
    /// <summary>
    /// Increasing sequence number that breaks ties between entries due at the same time, so they
    /// run in the order they were added.
    /// </summary>
    private int _count;

    public TimeSpan Elapsed { get; private set; }

    public int PendingCount => _entries.Count(entry => !entry.Work.IsCancelled);

    public ScheduledWork After(TimeSpan delay, Action action)
    {
        var work = new ScheduledWork(delay, repeats: false);
        // A zero or negative delay gives a due time at or before Elapsed, so the action runs on
        // the next Advance, even Advance(TimeSpan.Zero).
        _entries.Add(new Entry(Elapsed + delay, ++_count, work, action));
        return work;
    }

    public ScheduledWork Every(TimeSpan interval, Action action)
    {
        if (interval <= TimeSpan.Zero)
        {
            throw new ArgumentOutOfRangeException(nameof(interval), "A repeating interval must be positive.");
        }

        var work = new ScheduledWork(interval, repeats: true);
        _entries.Add(new Entry(Elapsed + interval, ++_count, work, action));
        return work;
    }

    public void Advance(TimeSpan by)
    {
        var end = Elapsed + by;
        while (true)
        {
            var next = _entries
                .Where(entry => !entry.Work.IsCancelled && entry.Due <= end)
                .MinBy(entry => (entry.Due, entry.Order));
            if (next is null)
            {
                break;
            }

            _entries.Remove(next);
            // Keeps the clock from moving backward when an entry was already overdue.
            if (next.Due > Elapsed)
            {
                Elapsed = next.Due;
            }

            if (next.Work.Repeats)
            {
                // Re-added before the action runs, so the action can cancel it. Every(10 ms)
                // followed by Advance(25 ms) fires at 10 and 20, leaves the next run due at 30,
                // and sets Elapsed to 25.
                _entries.Add(next with { Due = next.Due + next.Work.Interval, Order = ++_count });
            }

            next.Action();
        }

        _entries.RemoveAll(entry => entry.Work.IsCancelled);
        Elapsed = end;
    }

    private sealed record Entry(TimeSpan Due, int Order, ScheduledWork Work, Action Action);
}

/// <summary>
/// Runs time on the UI thread.
/// </summary>
public sealed class DispatcherQueueScheduler : IScheduler
{
    private DispatcherQueue _queue;
    private readonly HashSet<DispatcherQueueTimer> _live;

    public DispatcherQueueScheduler(DispatcherQueue queue)
    {
        _queue = queue;
        _live = new HashSet<DispatcherQueueTimer>();
    }

    public ScheduledWork After(TimeSpan delay, Action action) => Start(delay, false, action);

    public ScheduledWork Every(TimeSpan interval, Action action) => Start(interval, true, action);

    private ScheduledWork Start(TimeSpan interval, bool repeats, Action action)
    {
        ArgumentNullException.ThrowIfNull(action);

        var timer = _queue.CreateTimer();
        // Zero or negative requests become one millisecond on the timer, while the handle still
        // reports the requested interval.
        timer.Interval = interval > TimeSpan.Zero ? interval : TimeSpan.FromMilliseconds(1);
        timer.IsRepeating = repeats;
        _live.Add(timer);

        ScheduledWork? work = null;
        work = new ScheduledWork(interval, repeats, onCancel: () =>
        {
            timer.Stop();
            _live.Remove(timer);
        });

        timer.Tick += (_, _) =>
        {
            // Skips a tick handled after Cancel, so cancelled work never runs its action.
            if (work.IsCancelled)
            {
                return;
            }
            if (!repeats)
            {
                _live.Remove(timer);
            }
            action();
        };
        timer.Start();
        return work;
    }
}
