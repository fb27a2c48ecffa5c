namespace Dalraro.Blocking;

/// The lines a block shows. The resting line and detail are always there; once a sitting
/// has `Begun`, its own line and detail are used where given and fall back to the resting ones.
public sealed record BlockDecision(
    string RestingLine,
    string? RestingDetail = null,
    string? BegunLine = null,
    string? BegunDetail = null)
{
    public enum Resting { OtherWindows, Begun }

    /// <summary>
    /// Only Begun switches to the begun line; OtherWindows and any other value keep the resting
    /// line.
    /// </summary>
    public string Line(Resting situation) => situation == Resting.Begun ? BegunLine ?? RestingLine : RestingLine;
    public string? Detail(Resting situation) => situation == Resting.Begun ? BegunDetail ?? RestingDetail : RestingDetail;
}
