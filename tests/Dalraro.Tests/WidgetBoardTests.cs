using System.Text.RegularExpressions;
using System.Text.Json;
using Dalraro.Shared;
using SolvaRel.Board;
using SolvaRel.Cards;

namespace Dalraro.Tests;

internal sealed class PinnedTime(DateTimeOffset now) : TimeProvider
{
    public override DateTimeOffset GetUtcNow() => now;
    /// <summary>
    /// The UTC zone keeps formatted times independent of the machine's zone.
    /// </summary>
    public override TimeZoneInfo LocalTimeZone => TimeZoneInfo.Utc;
}

/// <summary>
/// One object serves as source, sink and opener, and it always reports Dalraro as running.
/// </summary>
internal sealed class CardsDrawn : ICardSink, ICardSource, ILinkOpener
{
    public List<(string Id, string Template, string Data)> Updates { get; } = [];
    public List<DalraroLink> Opened { get; } = [];
    public WidgetSnapshot? Snapshot { get; set; }
    public bool DalraroIsRunning => true;
    public WidgetSnapshot? Read() => Snapshot;
    public void Update(string widgetId, string template, string data) => Updates.Add((widgetId, template, data));
    public void Open(DalraroLink link) => Opened.Add(link);
}

public class WidgetBoardTests
{
    private static readonly DateTimeOffset Now = DomainTests.Monday10;

    [Fact]
    public void APinnedCardIsDrawnFromTheSnapshotAndItsButtonsOpenDalraro()
    {
        var running = new WidgetRunning("Deep Work", Now.AddHours(-1), Now.AddHours(2), WidgetLevel.Firm);
        var drawn = new CardsDrawn
        {
            Snapshot = new WidgetSnapshot
            {
                WrittenAt = Now, BlockCount = 1, Horizon = Now.AddDays(1),
                Phases = [new WidgetPhase(Now, new WidgetState.Block(running))],
            },
        };
        using var board = new WidgetBoard(drawn, drawn, drawn, new PinnedTime(Now));
        // An active pin draws at once, giving one update for the card.
        board.Pin("card-1", CardSize.Medium, isActive: true);

        var (id, template, data) = Assert.Single(drawn.Updates);
        Assert.Equal("card-1", id);
        Assert.Equal(CardTemplates.For(CardSize.Medium), template);
        var json = JsonDocument.Parse(data).RootElement;
        Assert.Equal("Deep Work", json.GetProperty("name").GetString());
        Assert.False(string.IsNullOrEmpty(json.GetProperty("line").GetString()));

        board.Invoke(CardTemplates.BreatheVerb);
        board.Invoke(CardTemplates.OpenVerb);
        // An unknown verb opens nothing, so only two links are opened.
        board.Invoke("unknown");
        Assert.Equal(2, drawn.Opened.Count);
        Assert.Equal(new DalraroLink.Breathe(), drawn.Opened[0]);

        // Empty stays unset while a card is pinned; WaitOne(0) checks without blocking.
        Assert.False(board.Empty.WaitOne(0));
        board.Unpin("card-1");
        Assert.True(board.Empty.WaitOne(0));
    }

    /// <summary>The fields a template binds outside any repeated <c>$data</c> element (whose
    /// bindings name the fields of its items), and the <c>$data</c> sources themselves.</summary>
    private static IEnumerable<string> TopLevelBindings(JsonElement element)
    {
        foreach (var property in element.ValueKind == JsonValueKind.Object ? element.EnumerateObject() : [])
        {
            // A $data source is yielded bare, so "${items}" gives "items". The other properties of
            // that element bind item fields and are skipped. String values yield each ${name} or
            // ${!name}.
            if (property.Name == "$data")
                yield return property.Value.GetString()!.Trim('$', '{', '}');
            else if (element.TryGetProperty("$data", out _))
                continue;
            else if (property.Value.ValueKind == JsonValueKind.String)
                foreach (Match match in Regex.Matches(property.Value.GetString()!, @"\$\{!?(\w+)\}"))
                    yield return match.Groups[1].Value;
            else
                foreach (var field in TopLevelBindings(property.Value)) yield return field;
        }
        foreach (var item in element.ValueKind == JsonValueKind.Array ? element.EnumerateArray() : [])
            foreach (var field in TopLevelBindings(item)) yield return field;
    }

    [Fact]
    public void EveryTemplateIsJsonAndBindsOnlyWhatDataWrites()
    {
        // Built from an empty snapshot, so every bound field must be written even when there is
        // nothing to show.
        var data = JsonDocument.Parse(CardTemplates.Data(WidgetCard.From(
            new WidgetSnapshot { WrittenAt = Now }, Now, TimeZoneInfo.Utc))).RootElement;
        foreach (var size in Enum.GetValues<CardSize>())
        {
            var template = JsonDocument.Parse(CardTemplates.For(size)).RootElement;
            Assert.Equal("AdaptiveCard", template.GetProperty("type").GetString());
            var bound = TopLevelBindings(template).ToList();
            Assert.NotEmpty(bound);
            Assert.All(bound, field => Assert.True(data.TryGetProperty(field, out _), $"{size}: {field}"));
        }
    }
}
