/*
 * Names four coarse first-run phases and six finer first-run steps.
 */
namespace Dalraro.AppCore;

public enum FirstRunPhase
{
    Breathe, ThisPc, FirstBlock, AllSet,
}

public enum FirstRunStep
{
    Breathe, ThisPc, Orb, Notifications, FirstBlock, Done,
}
