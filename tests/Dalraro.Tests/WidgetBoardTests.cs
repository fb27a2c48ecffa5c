using System.Text.Json;
using Dalraro.Shared;
using SolvaRel.Board;
using SolvaRel.Cards;

namespace Dalraro.Tests;

internal sealed class PinnedTime(DateTimeOffset now) : TimeProvider
{
    public override DateTimeOffset GetUtcNow() => now;
    public override TimeZoneInfo LocalTimeZone => TimeZoneInfo.Utc;
}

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
        board.Pin("card-1", CardSize.Medium, isActive: true);

        var (id, template, data) = Assert.Single(drawn.Updates);
        Assert.Equal("card-1", id);
        Assert.Equal(CardTemplates.For(CardSize.Medium), template);
        var json = JsonDocument.Parse(data).RootElement;
        Assert.Equal("Deep Work", json.GetProperty("name").GetString());
        Assert.False(string.IsNullOrEmpty(json.GetProperty("line").GetString()));

        board.Invoke(CardTemplates.BreatheVerb);
        board.Invoke(CardTemplates.OpenVerb);
        board.Invoke("unknown");
        Assert.Equal(2, drawn.Opened.Count);
        Assert.Equal(new DalraroLink.Breathe(), drawn.Opened[0]);

        Assert.False(board.Empty.WaitOne(0));
        board.Unpin("card-1");
        Assert.True(board.Empty.WaitOne(0));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void EveryTemplateIsJsonAndBindsWhatDataWrites(int which)
    {
        var size = (CardSize)which;
        var template = CardTemplates.For(size);
        Assert.Equal("AdaptiveCard", JsonDocument.Parse(template).RootElement.GetProperty("type").GetString());
        var data = JsonDocument.Parse(CardTemplates.Data(WidgetCard.From(
            new WidgetSnapshot { WrittenAt = Now }, Now, TimeZoneInfo.Utc))).RootElement;
        string[] fields = size switch
        {
            CardSize.Small => ["smallLine"],
            CardSize.Medium => ["name", "line", "numbers", "breatheNow", "openDalraro"],
            _ => ["name", "line", "numbers", "todayTitle", "today", "hasToday", "noBlocksToday", "breatheNow", "openDalraro"],
        };
        foreach (var field in fields)
        {
            Assert.True(data.TryGetProperty(field, out _), field);
            Assert.Contains("${" + (field == "hasToday" ? "!hasToday" : field) + "}", template);
        }
        Assert.Contains("\"verb\": \"open\"", template);
    }
}
