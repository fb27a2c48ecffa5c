/*
 * Keeps blocks, lists, activity events and typed values in collections held only in memory, and
 * every read or write runs under one lock so concurrent callers never see a half-done change. Each
 * load returns a fresh sorted list rather than the stored collection itself. A separate class
 * holds the emergency exit ledger, which MemoryStore's erase never touches.
 */
using Dalraro.Domain;

namespace Dalraro.Data;

/// <summary>
/// A purely in-memory store, for tests and Previews.
/// </summary>
public sealed class MemoryStore : IDalraroStore
{
    /// <summary>
    /// This single lock guards all five collections, and every member of the class enters it.
    /// </summary>
    private readonly Lock _gate = new();
    private readonly Dictionary<Guid, Block> _blocks = [];
    private readonly Dictionary<Guid, AppList> _lists = [];
    private readonly List<ActivityEvent> _events = [];
    private readonly Dictionary<string, object?> _values = [];

    public IReadOnlyList<Block> LoadBlocks()
    {
        using (_gate.EnterScope())
        {
            return _blocks.Values.OrderBy(b => b.CreatedAt).ToList();
        }
    }

    public void Save(Block block)
    {
        using (_gate.EnterScope()) _blocks[block.Id] = block;
    }

    public void DeleteBlock(Guid id)
    {
        using (_gate.EnterScope()) _blocks.Remove(id);
    }

    public IReadOnlyList<AppList> LoadLists()
    {
        using (_gate.EnterScope())
        {
            return _lists.Values.OrderBy(l => l.CreatedAt).ToList();
        }
    }

    public void Save(AppList list)
    {
        using (_gate.EnterScope()) _lists[list.Id] = list;
    }

    public void DeleteList(Guid id)
    {
        using (_gate.EnterScope()) _lists.Remove(id);
    }

    public IReadOnlyList<ActivityEvent> Events(DateTimeOffset since)
    {
        using (_gate.EnterScope())
        {
            // Events dated exactly at since are included, and the result is ordered by date
            // whatever the order they were appended in.
            return _events.Where(e => e.Date >= since).OrderBy(e => e.Date).ToList();
        }
    }

    public void Append(ActivityEvent activity)
    {
        using (_gate.EnterScope()) _events.Add(activity);
    }

    public void UpdateBreath(BreathRecord record)
    {
        using (_gate.EnterScope())
        {
            // Only the first breath event with a matching record id is replaced; if none matches,
            // nothing is added.
            int i = _events.FindIndex(e => e is ActivityEvent.Breath b && b.Record.Id == record.Id);
            if (i >= 0) _events[i] = new ActivityEvent.Breath(record);
        }
    }

    /// <summary>Drops the events before the given instant.</summary>
    public void PruneEvents(DateTimeOffset before)
    {
        using (_gate.EnterScope())
        {
            _events.RemoveAll(e => e.Date < before);
        }
    }

    public T? Value<T>(StoredKey<T> key)
    {
        using (_gate.EnterScope())
        {
            // Values are found by name alone, so a missing name and a value stored under another
            // type both yield default, for example 0 for an int key.
            return _values.TryGetValue(key.Name, out object? v) && v is T t ? t : default;
        }
    }

    public void Set<T>(StoredKey<T> key, T value)
    {
        using (_gate.EnterScope())
        {
            // Setting null removes the entry, so a later Value call returns default.
            if (value is null) _values.Remove(key.Name);
            else _values[key.Name] = value;
        }
    }

    public void EraseEverything()
    {
        using (_gate.EnterScope())
        {
            _blocks.Clear();
            _lists.Clear();
            _events.Clear();
            _values.Clear();
        }
    }
}

/// <summary>
/// A secure store that keeps everything in memory.
/// </summary>
public sealed class MemorySecureStore : ISecureStore
{
    /// <summary>
    /// Starts as a new ledger and is not cleared by MemoryStore.EraseEverything.
    /// </summary>
    public Domain.EmergencyExitLedger EmergencyExitLedger { get; set; } = new();
}
