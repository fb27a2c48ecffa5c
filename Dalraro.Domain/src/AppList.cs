using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>The colour and symbol that identify a block or a list.</summary>
public record struct Look(IdentityColor Color, IdentitySymbol Symbol);

/// <summary>A named list of apps, app categories and websites that blocks and focus sessions cover.</summary>
public sealed record AppList
{
    public AppList() { }

    [SetsRequiredMembers]
    public AppList(
        string name,
        Look look,
        DateTimeOffset createdAt,
        ImmutableArray<AppRef> apps = default,
        ImmutableHashSet<AppCategory>? categories = null,
        ImmutableArray<string> websites = default,
        ReadyMadeListId? readyMade = null,
        Guid? id = null)
    {
        Id = id ?? Guid.NewGuid();
        Name = name;
        Look = look;
        CreatedAt = createdAt;
        Apps = apps;
        Categories = categories ?? [];
        Websites = websites;
        ReadyMade = readyMade;
    }

    public required Guid Id { get; init; }
    public required string Name { get; init; }
    public required Look Look { get; init; }
    public ImmutableArray<AppRef> Apps { get; init => field = value.OrEmpty(); } = [];
    public ImmutableHashSet<AppCategory> Categories { get; init => field = value ?? []; } = [];
    public ImmutableArray<string> Websites { get; init => field = value.OrEmpty(); } = [];

    /// <summary>The ready-made list this one was made from, if any.</summary>
    public ReadyMadeListId? ReadyMade { get; init; }
    public required DateTimeOffset CreatedAt { get; init; }

    [JsonIgnore]
    public bool IsReadyMade => ReadyMade is not null;

    /// <summary>The apps and categories of the list, as a selection.</summary>
    [JsonIgnore]
    public AppSelection Selection => new([.. Apps.Select(app => app.Id)], Categories);

    /// <summary>A list holding a ready-made list's contents, under the name given.</summary>
    public static AppList FromReadyMade(ReadyMadeListId readyMade, string name, DateTimeOffset createdAt)
    {
        var source = ReadyMadeCatalog.List(readyMade);
        return new(name, source.Look, createdAt, source.Apps, source.Categories, source.Websites, readyMade);
    }

    /// <summary>A ready-made list with its own websites put back beside the ones it holds.</summary>
    public AppList WithDefaultWebsites() => ReadyMade is { } id
        ? this with { Websites = [.. Websites.Union(ReadyMadeCatalog.List(id).Websites, StringComparer.OrdinalIgnoreCase)] }
        : this;

    /// <summary>A ready-made list with its own apps put back beside the ones it holds.</summary>
    public AppList WithDefaultApps() => ReadyMade is { } id
        ? ReadyMadeCatalog.List(id).Apps.Aggregate(this, (list, app) => list.WithApp(app))
        : this;

    public bool Contains(AppId app) => Apps.Any(entry => entry.Id == app);

    /// <summary>The list with <paramref name="app"/> added, unless it holds it already.</summary>
    public AppList WithApp(AppRef app) => Contains(app.Id) ? this : this with { Apps = Apps.Add(app) };

    /// <summary>The list without any entry for <paramref name="app"/>.</summary>
    public AppList WithoutApp(AppId app) => this with { Apps = [.. Apps.Where(entry => entry.Id != app)] };

    /// <summary>Whether <paramref name="after"/> lacks an app, category or website that this list holds.</summary>
    public bool LosesItems(AppList after) => Lacks(after, this);

    /// <summary>Whether <paramref name="after"/> holds an app, category or website that this list lacks.</summary>
    public bool GainsItems(AppList after) => Lacks(this, after);

    /// <summary>Whether <paramref name="list"/> lacks something <paramref name="other"/> holds.</summary>
    private static bool Lacks(AppList list, AppList other) =>
        !other.Selection.Apps.IsSubsetOf(list.Selection.Apps)
        || !other.Categories.IsSubsetOf(list.Categories)
        || !other.Websites.ToHashSet().IsSubsetOf(list.Websites);

    public bool Equals(AppList? other)
        => other is not null
           && Id == other.Id
           && Name == other.Name
           && Look == other.Look
           && Equality.Same(Apps, other.Apps)
           && Equality.Same(Categories, other.Categories)
           && Equality.Same(Websites, other.Websites)
           && ReadyMade == other.ReadyMade
           && CreatedAt == other.CreatedAt;

    public override int GetHashCode()
        => HashCode.Combine(Id, Name, Look, Equality.Hash(Apps), Equality.Hash(Categories),
            Equality.Hash(Websites), ReadyMade, CreatedAt);
}

/// <summary>A set of apps, by id and by category.</summary>
public sealed record AppSelection
{
    public static AppSelection Empty { get; } = new([]);

    public AppSelection(ImmutableHashSet<AppId> apps, ImmutableHashSet<AppCategory>? categories = null)
    {
        Apps = apps;
        Categories = categories ?? [];
    }

    public ImmutableHashSet<AppId> Apps { get; init; }
    public ImmutableHashSet<AppCategory> Categories { get; init; }

    public bool IsEmpty => Apps.IsEmpty && Categories.IsEmpty;

    /// <summary>Whether <paramref name="app"/> is selected by id, or by a category that covers its own.</summary>
    public bool Covers(AppId app, AppCategory? category)
        => Apps.Contains(app) || (category is { } own && Categories.Any(listed => listed.Covers(own)));

    public AppSelection Union(AppSelection other)
        => new(Apps.Union(other.Apps), Categories.Union(other.Categories));

    /// <summary>Whether this selection holds everything <paramref name="other"/> holds.</summary>
    public bool Contains(AppSelection other)
        => other.Apps.IsSubsetOf(Apps) && other.Categories.IsSubsetOf(Categories);

    public bool Equals(AppSelection? other)
        => other is not null && Equality.Same(Apps, other.Apps) && Equality.Same(Categories, other.Categories);

    public override int GetHashCode() => HashCode.Combine(Equality.Hash(Apps), Equality.Hash(Categories));
}
