namespace Dalraro.Domain;

public static class RelaunchPolicy
{
    /// <summary>
    /// A block is relaunched exactly when quitting it would be refused, so relaunching and quitting
    /// cannot disagree.
    /// </summary>
    public static bool ShouldRelaunch(BlockPlan plan, Moment now) => QuitPolicy.Evaluate(plan, now).IsRefused;
}
