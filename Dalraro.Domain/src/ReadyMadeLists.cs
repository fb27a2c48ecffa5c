using System.Collections.Immutable;
using System.Runtime.InteropServices;

namespace Dalraro.Domain;

/// <summary>A ready-made List's contents: apps, categories and websites, compared by their contents.</summary>
public sealed record ReadyMadeList(
    ReadyMadeListId Id,
    Look Look,
    ImmutableArray<AppRef> Apps,
    ImmutableHashSet<AppCategory> Categories,
    ImmutableArray<string> Websites)
{
    /// <summary>
    /// Overridden because a record's generated equality compares the collections by reference, and
    /// two lists with the same contents would then differ.
    /// </summary>
    public bool Equals(ReadyMadeList? other) =>
        other is not null
        && Id == other.Id
        && Look == other.Look
        && Equality.Same(Apps, other.Apps)
        && Equality.Same(Categories, other.Categories)
        && Equality.Same(Websites, other.Websites);

    /// <summary>
    /// The hash follows the same content rules as Equals, so equal lists hash alike in sets and
    /// dictionaries.
    /// </summary>
    public override int GetHashCode() =>
        HashCode.Combine(Id, Look, Equality.Hash(Apps), Equality.Hash(Categories), Equality.Hash(Websites));
}

public static class ReadyMadeCatalog
{
    /// <summary>
    /// Any id outside the five listed throws, including values cast from integers.
    /// </summary>
    public static ReadyMadeList List(ReadyMadeListId id) => id switch
    {
        ReadyMadeListId.Social => Social,
        ReadyMadeListId.Chat => Chat,
        ReadyMadeListId.Video => Video,
        ReadyMadeListId.News => News,
        ReadyMadeListId.Games => Games,
        _ => throw new ArgumentOutOfRangeException(nameof(id), id, "Not a ready-made List."),
    };

    /// <summary>
    /// These fields must stay above All, because static initializers run in text order; moved below
    /// it, All would hold nulls.
    /// </summary>
    private static readonly ReadyMadeList Social = new(
        ReadyMadeListId.Social,
        new Look(IdentityColor.Periwinkle, IdentitySymbol.Social),
        WindowsApps.Social,
        ImmutableHashSet.Create<AppCategory>(),
        ImmutableCollectionsMarshal.AsImmutableArray(new[]
        {
            "instagram.com", "tiktok.com", "x.com", "facebook.com", "reddit.com", "snapchat.com",
            "threads.net", "pinterest.com", "bsky.app",
        }));

    private static readonly ReadyMadeList Chat = new(
        ReadyMadeListId.Chat,
        new Look(IdentityColor.Teal, IdentitySymbol.Chat),
        WindowsApps.Chat,
        ImmutableHashSet.Create<AppCategory>(),
        ImmutableCollectionsMarshal.AsImmutableArray(new[] { "discord.com", "web.whatsapp.com", "web.telegram.org" }));

    private static readonly ReadyMadeList Video = new(
        ReadyMadeListId.Video,
        new Look(IdentityColor.Mauve, IdentitySymbol.Video),
        WindowsApps.Video,
        ImmutableHashSet.Create<AppCategory>(),
        ImmutableCollectionsMarshal.AsImmutableArray(new[] { "youtube.com", "twitch.tv", "netflix.com", "primevideo.com", "disneyplus.com" }));

    private static readonly ReadyMadeList News = new(
        ReadyMadeListId.News,
        new Look(IdentityColor.Sky, IdentitySymbol.News),
        WindowsApps.News,
        ImmutableHashSet.Create<AppCategory>(),
        ImmutableCollectionsMarshal.AsImmutableArray(new[] { "nytimes.com", "cnn.com", "bbc.com", "theguardian.com", "foxnews.com", "news.google.com" }));

    private static readonly ReadyMadeList Games = new(
        ReadyMadeListId.Games,
        new Look(IdentityColor.Sage, IdentitySymbol.Games),
        WindowsApps.Games,
        ImmutableHashSet.Create(AppCategory.Games),
        ImmutableCollectionsMarshal.AsImmutableArray(new[] { "poki.com", "crazygames.com", "miniclip.com", "coolmathgames.com", "addictinggames.com" }));

    /// <summary>
    /// The order here is the order in which the lists are offered.
    /// </summary>
    public static ImmutableArray<ReadyMadeList> All { get; } = ImmutableCollectionsMarshal.AsImmutableArray(new[] { Social, Chat, Video, News, Games });

    /// <summary>
    /// Windows apps per ready-made List: packaged app identities and the executable names of
    /// desktop apps.
    /// </summary>
    private static class WindowsApps
    {
        public static readonly ImmutableArray<AppRef> Social = ImmutableCollectionsMarshal.AsImmutableArray(new[]
        {
            new AppRef("Facebook.InstagramBeta", "Instagram"),
            new AppRef("BytedancePte.Ltd.TikTok", "TikTok"),
            new AppRef("9E2F88E3.Twitter", "X"),
            new AppRef("Facebook.Facebook", "Facebook"),
        });

        public static readonly ImmutableArray<AppRef> Chat = ImmutableCollectionsMarshal.AsImmutableArray(new[]
        {
            new AppRef("slack.exe", "Slack"), new AppRef("91750D7E.Slack", "Slack"),
            new AppRef("discord.exe", "Discord"),
            new AppRef("5319275A.WhatsAppDesktop", "WhatsApp"), new AppRef("whatsapp.exe", "WhatsApp"),
            new AppRef("telegram.exe", "Telegram"), new AppRef("TelegramMessengerLLP.TelegramDesktop", "Telegram"),
            new AppRef("signal.exe", "Signal"),
            new AppRef("MSTeams", "Microsoft Teams"), new AppRef("ms-teams.exe", "Microsoft Teams"),
            new AppRef("FACEBOOK.317180B0BB486", "Messenger"),
        });

        public static readonly ImmutableArray<AppRef> Video = ImmutableCollectionsMarshal.AsImmutableArray(new[]
        {
            new AppRef("AmazonVideo.PrimeVideo", "Prime Video"),
            new AppRef("4DF9E0F8.Netflix", "Netflix"),
            new AppRef("Disney.37853FC22B2CE", "Disney+"),
            new AppRef("AppleInc.AppleTVWin", "Apple TV"),
        });

        public static readonly ImmutableArray<AppRef> News = ImmutableCollectionsMarshal.AsImmutableArray(new[]
        {
            new AppRef("Microsoft.BingNews", "Microsoft Start"),
        });

        public static readonly ImmutableArray<AppRef> Games = ImmutableCollectionsMarshal.AsImmutableArray(new[]
        {
            new AppRef("steam.exe", "Steam"), new AppRef("epicgameslauncher.exe", "Epic Games"),
            new AppRef("battle.net.exe", "Battle.net"), new AppRef("galaxyclient.exe", "GOG Galaxy"),
            new AppRef("Microsoft.GamingApp", "Xbox"), new AppRef("Microsoft.MicrosoftSolitaireCollection", "Solitaire"),
        });
    }
}
