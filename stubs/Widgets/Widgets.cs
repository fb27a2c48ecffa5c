// Stand-in for the Windows Widgets provider API (Microsoft.Windows.Widgets.Providers, part of the
// Windows App SDK), which no package serves here. It holds the members the Widgets board provider
// (SolvaRel) calls. Windows' own WidgetManager lists the cards pinned on the Widgets board and sends
// them their updates; with no board here, no card is pinned, and the updates sent are kept.
namespace Microsoft.Windows.Widgets
{
    public enum WidgetSize
    {
        Small,
        Large,
    }
}

namespace Microsoft.Windows.Widgets.Providers
{
    /// <summary>What Windows calls on a widget provider.</summary>
    public interface IWidgetProvider
    {
        void CreateWidget(WidgetContext widgetContext);
        void DeleteWidget(string widgetId, string customState);
        void OnActionInvoked(WidgetActionInvokedArgs actionInvokedArgs);
        void OnWidgetContextChanged(WidgetContextChangedArgs contextChangedArgs);
        void Activate(WidgetContext widgetContext);
        void Deactivate(string widgetId);
    }

    /// <summary>One pinned card: its id, the definition it was pinned from, its size and whether it shows.</summary>
    public sealed class WidgetContext(string id, string definitionId, Widgets.WidgetSize size, bool isActive)
    {
        public string Id { get; } = id;
        public string DefinitionId { get; } = definitionId;
        public Widgets.WidgetSize Size { get; } = size;
        public bool IsActive { get; } = isActive;
    }

    public sealed class WidgetInfo(WidgetContext widgetContext)
    {
        public WidgetContext WidgetContext { get; } = widgetContext;
    }

    public sealed class WidgetActionInvokedArgs(string verb)
    {
        public string Verb { get; } = verb;
    }

    public sealed class WidgetContextChangedArgs(WidgetContext widgetContext)
    {
        public WidgetContext WidgetContext { get; } = widgetContext;
    }

    /// <summary>A card's new template and data, for one widget.</summary>
    public sealed class WidgetUpdateRequestOptions(string widgetId)
    {
        public string? Template { get; set; }
        public string? Data { get; set; }
    }

    /// <summary>The Widgets board's side: the cards pinned, and the updates sent to them.</summary>
    public sealed class WidgetManager
    {
        private static readonly WidgetManager s_default = new();
        private readonly Lock _gate = new();
        private readonly List<WidgetInfo> _pinned = [];
        private readonly List<WidgetUpdateRequestOptions> _updates = [];

        public static WidgetManager GetDefault() => s_default;

        /// <summary>The cards pinned now.</summary>
        public WidgetInfo[] GetWidgetInfos()
        {
            using (_gate.EnterScope()) return [.. _pinned];
        }

        public void UpdateWidget(WidgetUpdateRequestOptions options)
        {
            ArgumentNullException.ThrowIfNull(options);
            using (_gate.EnterScope()) _updates.Add(options);
        }
    }
}
