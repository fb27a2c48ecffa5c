using Dalraro.Domain;

namespace Dalraro.Data;

/// <summary>
/// Where the app keeps its data. <see cref="MemoryStore"/> serves tests and Previews.
/// </summary>
public interface IDalraroStore
{
    IReadOnlyList<Block> LoadBlocks();
    void Save(Block block);
    void DeleteBlock(Guid id);

    IReadOnlyList<AppList> LoadLists();
    void Save(AppList list);
    void DeleteList(Guid id);

    /// <summary>The events from the given instant on.</summary>
    IReadOnlyList<ActivityEvent> Events(DateTimeOffset since);
    void Append(ActivityEvent activity);
    /// <summary>
    /// Replaces the stored breath event whose record shares this Id.
    /// </summary>
    void UpdateBreath(BreathRecord record);
    /// <summary>Drops the events before the given instant.</summary>
    void PruneEvents(DateTimeOffset before);

    /// <summary>
    /// Returns default when nothing is stored under the key.
    /// </summary>
    T? Value<T>(StoredKey<T> key);
    /// <summary>
    /// A null value clears the key.
    /// </summary>
    void Set<T>(StoredKey<T> key, T value);

    /// <summary>Erases everything: data, preferences, history.</summary>
    void EraseEverything();
}

/// <summary>
/// Where the emergency exit ledger is kept.
/// </summary>
public interface ISecureStore
{
    /// <summary>
    /// Kept apart from IDalraroStore, so EraseEverything does not reach it.
    /// </summary>
    EmergencyExitLedger EmergencyExitLedger { get; set; }
}
