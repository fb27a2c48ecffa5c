using Dalraro.AppCore;

namespace Dalraro.App.Main;

/// <summary>
/// The one place a <see cref="Page"/> becomes a control, so the screen
/// set is one list. A page without a control of its own shows a quiet
/// placeholder card built here instead.
/// </summary>
internal static class Pages
{
    /// <summary>
    /// Each case casts to IMainPage so the switch has one type; a page with no arm yields null, and
    /// the ?? turns that into a placeholder titled with the enum name.
    /// </summary>
    public static IMainPage Make(Page page, AppModel model, Router router) => (page switch
    {
        Page.Today => (IMainPage)new TodayPage(model, router),
        Page.Blocks => new BlocksPage(model, router),
        Page.BlockEditor => new BlockEditorPage(model, router),
        Page.Lists => new ListsPage(model, router),
        Page.ListEditor => new ListEditorPage(model, router),
        Page.Breathe => new BreathePage(model, router),
        Page.Insights => new InsightsPage(model),
        Page.Settings => new SettingsPage(model, router),
        Page.Help => new HelpPage(model, router),

        _ => null,
    }) ?? new PlaceholderPage(page.ToString());
}
