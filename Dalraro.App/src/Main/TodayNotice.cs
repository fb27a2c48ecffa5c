using Dalraro.AppCore;

namespace Dalraro.App.Main;

// One matter the page lifts above everything else: what is shown and what it does.
internal sealed record TodayNotice
{
    /// <summary>
    /// OpensSettings and Secondary are optional arguments, so most notices pass only Fix, Message
    /// and Action.
    /// </summary>
    public TodayNotice(Fix Fix, string Message, string Action = null, bool OpensSettings = false, string Secondary = null)
    {
        this.Fix = Fix; this.Message = Message; this.Action = Action; this.OpensSettings = OpensSettings; this.Secondary = Secondary;
    }

    public Fix Fix { get; init; }
    public string Message { get; init; }
    public string Action { get; init; }
    /// <summary>
    /// False unless the caller asks for it.
    /// </summary>
    public bool OpensSettings { get; init; }
    public string Secondary { get; init; }
}
