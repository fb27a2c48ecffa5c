using Dalraro.Blocking.Platform;

namespace Dalraro.Blocking.Browsers;

/// <summary>
/// One visit to a site in a browser window that the poller is following, what it
/// knows about the page, and what it has found out about it so far.
/// </summary>
public sealed class WebsiteVisit
{
    internal WebsiteVisit(Reach reach, nint window, KnownBrowser browser, string host,
        string? address, PixelRect? content, long now)
    {
        Reach = reach;
        Window = window;
        Browser = browser;
        Host = host;
        Address = address;
        Content = content;
        // Since and Began start equal; Move later moves Since only.
        Since = now;
        Began = now;
    }

    public nint Window { get; }
    public KnownBrowser Browser { get; }
    public string Host { get; }
    public string? Address { get; }

    public Reach Reach { get; internal set; }

    /// <summary>When this visit began, which no later step moves.</summary>
    public long Began { get; }

    public VisitStage Stage { get; internal set; }

    /// <summary>When the current stage was reached.</summary>
    internal long Since { get; set; }

    /// <summary>How many tries at the current step.</summary>
    internal int Attempts { get; set; }

    /// <summary>The backs still owed to take this back to where it was.</summary>
    internal int BacksLeft { get; set; }

    /// <summary>The space the site was shown in.</summary>
    public PixelRect? Content { get; internal set; }

    /// <summary>How much history it was found to have.</summary>
    public int? HistoryLength { get; internal set; }

    /// <summary>Whether the visit has been navigated.</summary>
    public bool Navigated { get; internal set; }

    /// <summary>Whether the visit has been presented.</summary>
    public bool Presented { get; internal set; }

    /// <summary>
    /// Every change of stage goes through here so that Since always marks when the current stage
    /// was reached.
    /// </summary>
    internal void Move(VisitStage stage, long now)
    {
        Stage = stage;
        Since = now;
    }
}
