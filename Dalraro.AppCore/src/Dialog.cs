/*
 * Models each dialog request as a nested record holding the ids it needs, and record equality
 * makes two requests with equal ids compare equal.
 */
namespace Dalraro.AppCore;


public abstract record Dialog
{
    public sealed record FocusNow(Guid? From = null) : Dialog();
    public sealed record SafetyCheck(Guid? BlockId) : Dialog();

    public sealed record EndEarly(Guid? BlockId, Guid? FocusId) : Dialog();

    public sealed record EmergencyExit(Guid? BlockId, Guid? FocusId) : Dialog();

    public sealed record GuardSetup(GuardSetupStep Step) : Dialog();

    public sealed record DeleteBlock(Guid BlockId) : Dialog();
    
    public sealed record TurnOff(Guid BlockId) : Dialog();
    
    public sealed record ResetAllData() : Dialog();

    
    public sealed record DeleteList(Guid ListId) : Dialog();
    
    
    /// <summary>
    /// With a private constructor only types nested here can derive, so these variants form a
    /// closed set.
    /// </summary>
    private Dialog() { }
}
