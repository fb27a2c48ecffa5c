namespace Dalraro.AppCore;

using Windows.Foundation;
using Blocking;
using Domain;
using Dalraro.Breathing;
using Dalraro.Localization;
using Dalraro.Data;
using Shared;

/// <summary>
///     Routes the user to a window or a page.
///     
///     If a window is open, the Router brings it forward.
///     If not, the Router opens it, and the window then asks the Router what to show.
/// </summary>
public sealed class Router : ObservableModel {
    /// <summary>
    ///     Opens a window, or brings the open one forward. A window never has a place
    ///     of its own to be shown in.
    /// </summary>
    public void Show(Window window) {
        // The flyout is closed before the window opens, so the flyout never stays open over the
        // window being shown or opened.
        ArgumentNullException.ThrowIfNull(window);
        this.CloseFlyout?.Invoke();
        this.OpenWindow?.Invoke(window);
    }

    /// <summary>
    ///     Opens the app on a main window page, optionally over a sheet.
    /// </summary>
    public void Show(Page page, Dialog? dialog = null) {
        this.Page = page;
        // Only the editor pages show an editor, so moving to any other page drops the open one.
        if (page is not (Page.BlockEditor or Page.ListEditor)) {
            this.Editor = null;
        }

        // A null dialog leaves any sheet already set in place rather than clearing it.
        if (dialog != null) {
            this.Dialog = dialog;
        }
        
        // The page and sheet are set before the window opens, so a newly opened main window reads
        // them when it asks what to show.
        this.Show(new Window.Main());
    }

    public void Show(SettingsPane pane) {
        this.SettingsPane = pane;
        this.Show(Page.Settings);
    }

    public void Show(HelpTopic topic) {
        this.HelpTopic = topic;
        this.Show(Page.Help);
    }

    public void Edit(Editor editor) {
        ArgumentNullException.ThrowIfNull(editor);
        this.Editor = editor;
        // Block editors open on the block editor page; every other editor on the list editor page.
        this.Show(editor is Editor.NewBlock or Editor.EditBlock ? Page.BlockEditor : Page.ListEditor);
    }

    public void Open(DalraroLink link, SessionKey breatheNow) {
        ArgumentNullException.ThrowIfNull(link);
        switch (link) {
            case DalraroLink.Breathe breathe:
                // Parts of the link that are missing or unreadable fall back to the breatheNow
                // session.
                this.Show(new Window.Breathe(Session(breathe, breatheNow)));
                break;
            case DalraroLink.Focus:
                this.Show(Page.Today, new Dialog.FocusNow());
                break;
            case DalraroLink.Today:
                this.Show(Page.Today);
                break;
            case DalraroLink.Insights:
                this.Show(Page.Insights);
                break;
            case DalraroLink.Settings settings:
                // The pane name is matched ignoring case; an unknown name keeps the pane last
                // shown.
                this.Show(Enum.TryParse(settings.Pane, true, out SettingsPane pane) ? pane : this.SettingsPane);
                break;
            default:
                // A link of any other kind still brings the main window up, on whatever page it
                // last showed.
                this.Show(new Window.Main());
                break;
        }
    }

    /// <summary>A breathe link's style and minutes, read as <see cref="SessionKey" />.</summary>
    /// <param name="fallback">The style and length a part it leaves out keeps.</param>
    public static SessionKey Session(DalraroLink.Breathe link, SessionKey fallback) {
        ArgumentNullException.ThrowIfNull(link);
        BreathStyle style = Enum.TryParse(link.Style, true, out BreathStyle chosen) ? chosen : fallback.Style;
        // Only 1, 3 and 5 minutes map to a length; 2 or 10 minutes keep the fallback length.
        BreathLength length = link.Minutes switch {
            1 => BreathLength.One,
            3 => BreathLength.Three,
            5 => BreathLength.Five,
            _ => fallback.Length
        };
        return new SessionKey(style, length);
    }

    public Page Page {
        get;
        set => this.Set(ref field, value);
    }

    public SettingsPane SettingsPane {
        get;
        set => this.Set(ref field, value);
    }

    public Editor? Editor {
        get;
        set => this.Set(ref field, value);
    }

    public Dialog? Dialog {
        get;
        set => this.Set(ref field, value);
    }

    public Guid? SelectedBlock {
        get;
        set => this.Set(ref field, value);
    }

    public Guid? SelectedList {
        get;
        set => this.Set(ref field, value);
    }

    public HelpTopic HelpTopic {
        get;
        set => this.Set(ref field, value);
    }

    public string ListSearch {
        get;
        set => this.Set(ref field, value);
    } = "";

    public bool FocusListSearch {
        get;
        set => this.Set(ref field, value);
    }

    public Action<Window>? OpenWindow { get; set; }

    public Action? CloseFlyout { get; set; }

    public Action? ShrinkBreatheWindow { get; set; }

    public Action? ExpandBreatheWindow { get; set; }

    public Action? CloseBreatheWindow { get; set; }

    public Action<bool>? SetFirstRunClosable { get; set; }

    public Action<bool>? SetShortcutsSuspended { get; set; }
}

/// <summary>Where a first-run wizard step belongs in the shell's guidance pattern.</summary>
public static class FirstRunSteps {
    extension(FirstRunStep step) {
        /// <summary>The phase of the first run this step belongs to.</summary>
        public FirstRunPhase Phase => step == FirstRunStep.Breathe
            ? FirstRunPhase.Breathe
            : step == FirstRunStep.FirstBlock
                ? FirstRunPhase.FirstBlock
                : step == FirstRunStep.Done
                    ? FirstRunPhase.AllSet
                    : FirstRunPhase.ThisPc;
    }
}

/// <summary>Where the Guard's set-up dialog opens for each state the Guard is in.</summary>
public static class GuardSetupSteps
{
    public static GuardSetupStep For(GuardState state) => state switch
    {
        GuardState.WaitingForAdministrator => GuardSetupStep.Waiting,
        GuardState.Running => GuardSetupStep.Done,
        GuardState.StoppedByAdministrator => GuardSetupStep.Failed,
        _ => GuardSetupStep.Explain,
    };
}
