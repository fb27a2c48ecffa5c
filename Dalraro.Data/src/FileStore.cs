using System.Collections.Immutable;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using Dalraro.Domain;

namespace Dalraro.Data;

/// <summary>
/// The store the running app saves to: JSON files in one folder, each written to a temporary file
/// and moved over the old one, so a crash never leaves half a file.
/// </summary>
public sealed class FileStore(string folder) : IDalraroStore
{
    private readonly Lock _gate = new();

    /// <summary><c>%LOCALAPPDATA%\Dalraro\Data</c>.</summary>
    public static string DefaultFolder() =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dalraro", "Data");

    public string Folder { get; } = folder;

    public IReadOnlyList<Block> LoadBlocks() => [.. Blocks().OrderBy(b => b.CreatedAt)];

    public void Save(Block block) => Change(() => WriteBlocks([.. Blocks().Where(b => b.Id != block.Id), block]));

    public void DeleteBlock(Guid id) => Change(() => WriteBlocks([.. Blocks().Where(b => b.Id != id)]));

    public IReadOnlyList<AppList> LoadLists() => [.. Lists().OrderBy(l => l.CreatedAt)];

    public void Save(AppList list) => Change(() => WriteLists([.. Lists().Where(l => l.Id != list.Id), list]));

    public void DeleteList(Guid id) => Change(() => WriteLists([.. Lists().Where(l => l.Id != id)]));

    public IReadOnlyList<ActivityEvent> Events(DateTimeOffset since) =>
        [.. AllEvents().Where(e => e.Date >= since).OrderBy(e => e.Date)];

    public void Append(ActivityEvent activity) => Change(() => WriteEvents(AllEvents().Add(activity)));

    public void UpdateBreath(BreathRecord record) => Change(() =>
    {
        var events = AllEvents();
        var i = events.ToList().FindIndex(e => e is ActivityEvent.Breath b && b.Record.Id == record.Id);
        if (i >= 0) WriteEvents(events.SetItem(i, new ActivityEvent.Breath(record)));
    });

    public void PruneEvents(DateTimeOffset before) => Change(() => WriteEvents([.. AllEvents().Where(e => e.Date >= before)]));

    public T? Value<T>(StoredKey<T> key)
    {
        ArgumentNullException.ThrowIfNull(key);
        using (_gate.EnterScope()) return Read(ValuePath(key), key.Type);
    }

    public void Set<T>(StoredKey<T> key, T value)
    {
        ArgumentNullException.ThrowIfNull(key);
        using (_gate.EnterScope())
        {
            if (value is null) File.Delete(ValuePath(key));
            else Write(ValuePath(key), value, key.Type);
        }
    }

    public void EraseEverything()
    {
        using (_gate.EnterScope())
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, recursive: true);
        }
    }

    private void Change(Action change)
    {
        using (_gate.EnterScope()) change();
    }

    private ImmutableArray<Block> Blocks() => Read(Path.Combine(Folder, "blocks.json"), DomainJsonContext.Default.ImmutableArrayBlock).OrEmpty();
    private ImmutableArray<AppList> Lists() => Read(Path.Combine(Folder, "lists.json"), DomainJsonContext.Default.ImmutableArrayAppList).OrEmpty();
    private ImmutableArray<ActivityEvent> AllEvents() => Read(Path.Combine(Folder, "events.json"), DomainJsonContext.Default.ImmutableArrayActivityEvent).OrEmpty();

    private void WriteBlocks(ImmutableArray<Block> blocks) => Write(Path.Combine(Folder, "blocks.json"), blocks, DomainJsonContext.Default.ImmutableArrayBlock);
    private void WriteLists(ImmutableArray<AppList> lists) => Write(Path.Combine(Folder, "lists.json"), lists, DomainJsonContext.Default.ImmutableArrayAppList);
    private void WriteEvents(ImmutableArray<ActivityEvent> events) => Write(Path.Combine(Folder, "events.json"), events, DomainJsonContext.Default.ImmutableArrayActivityEvent);

    private string ValuePath<T>(StoredKey<T> key) => Path.Combine(Folder, "values", key.Name + ".json");

    /// <summary>The file's value, or default when it is missing.</summary>
    private static T? Read<T>(string path, JsonTypeInfo<T> type)
    {
        if (!File.Exists(path)) return default;
        using var stream = File.OpenRead(path);
        return JsonSerializer.Deserialize(stream, type);
    }

    private static void Write<T>(string path, T value, JsonTypeInfo<T> type)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        var temporary = path + ".tmp";
        File.WriteAllBytes(temporary, JsonSerializer.SerializeToUtf8Bytes(value, type));
        File.Move(temporary, path, overwrite: true);
    }
}
