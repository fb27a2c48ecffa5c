using Microsoft.UI.Xaml;

namespace Dalraro.Blocking;

/// <summary>What is blocked, and what is shown for it.</summary>
public interface IBlockingPolicy
{
    BlockDecision? Decision(AppIdentity app);

    BlockDecision? DecisionForWebsite(string host, KnownBrowser browser);

    /// <summary>
    /// A flag on the policy, separate from the per-host decisions.
    /// </summary>
    bool BlocksWebsites { get; }

    /// <summary>
    /// Told once a new visit begins, before anything is shown.
    /// </summary>
    void DidReach(Reach reach);

    UIElement VeilContent(Reach reach);

    UIElement RestingContent(AppIdentity app, BlockDecision decision, BlockDecision.Resting situation);
}
