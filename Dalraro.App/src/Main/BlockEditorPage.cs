/*
 * Builds and runs the editor for one block: a scrolling column of name and look, days and times,
 * lists to block and how firm the block is, above an action bar with Cancel and Save. Each edit
 * writes into a BlockEditorDraft, and most edits then rebuild the whole column from that draft.
 * The focused control, its caret and the scroll position are carried across a rebuild by the keys
 * registered through Keep. Render makes a fresh draft for a new editor request or after the page
 * was left, except on the way back from making a list, when the lists made meanwhile join the
 * existing draft. Otherwise Render rebuilds only when a signature of appearance, width and draft
 * state has moved. A successful save and Cancel both show the router's Blocks page; Enter and
 * Escape reach them through a key handler that also sees keys already handled.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Dalraro.Design;
using Dalraro.AppCore;
using Dalraro.Domain;
using Dalraro.Localization;
using System.ComponentModel;
using System.Collections.Immutable;
using Page = Dalraro.AppCore.Page;
using Strings = Dalraro.Localization.Copy;

namespace Dalraro.App.Main;

/// <summary>
/// Make or change one block: a column of labelled groups under a breadcrumb, with the
/// action bar below it.
/// </summary>
internal sealed class BlockEditorPage : IMainPage
{
    private readonly AppModel _model;
    private readonly Router _router;
    /// <summary>
    /// The page's only view: each rebuild clears and refills its two rows, the scrolling column
    /// above and the action bar below.
    /// </summary>
    private readonly Grid _root = new();

    /// <summary>
    /// The draft every field reads from and writes to. It is replaced only in Render, so the
    /// handlers built by each rebuild keep writing to the same draft until a new one is made.
    /// </summary>
    private BlockEditorDraft? _draft;
    /// <summary>
    /// The router's editor request the current draft was made for; Render compares it with Equals
    /// to tell a new request from a repeat render.
    /// </summary>
    private Editor? _editor;
    /// <summary>
    /// Set when the router moves to another page, so the next Render starts over, or merges new
    /// lists, instead of trusting the column as it stands.
    /// </summary>
    private bool _left;
    /// <summary>
    /// Maps a key such as "name", "save", "day:" plus the day or "list:" plus an id to the control
    /// built for it in the latest rebuild. It is cleared at the start of each rebuild, and Rebuild
    /// uses it to find the focused control again.
    /// </summary>
    private readonly Dictionary<string, Control> _focusable = [];
    /// <summary>
    /// The Signature string the column was last built with; Render rebuilds when the current one
    /// differs.
    /// </summary>
    private string _signature = "";
    /// <summary>
    /// The name field's problem line, kept so the name box's TextChanged handler can show or hide
    /// it without a rebuild.
    /// </summary>
    private TextBlock? _nameProblem;
    /// <summary>
    /// True while the page itself sets the Ultra Hard switch, so UltraSwitched ignores the Toggled
    /// that follows.
    /// </summary>
    private bool _quiet;
    /// <summary>
    /// A one-time request for the name box to take focus: set for each new draft and cleared by
    /// FocusName when it acts.
    /// </summary>
    private bool _focusName;
    /// <summary>
    /// Ids of the lists that existed when "New list" was chosen from this editor. It is non-null
    /// only across that trip, and Render adds each list not in it to the draft on return.
    /// </summary>
    private HashSet<Guid>? _listsBefore;
    /// <summary>
    /// The column's scroll viewer from the latest rebuild, read by the next rebuild for its
    /// vertical offset.
    /// </summary>
    private ScrollViewer? _scroll;

    /// <summary>
    /// Wires the page once, with router changes, a key handler and size and load events on the
    /// root; the column itself is first built in Render.
    /// </summary>
    public BlockEditorPage(AppModel model, Router router)
    {
        _model = model;
        _router = router;
        _router.PropertyChanged += OnRouter;
        // The last argument makes OnKeyDown run even for keys a child control, such as a focused
        // TextBox, has already marked handled.
        _root.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnKeyDown), true);

        // A narrow column stacks its fields; crossing that width builds the column again.
        _root.SizeChanged += (_, e) =>
        {
            // Rebuilds only on a crossing. Example: going from 600 to 500 wide, 600 - 64 = 536 is
            // wide and 500 - 64 = 436 is narrow, so the column is rebuilt; going from 600 to 580
            // stays wide and nothing happens.
            if (_draft is not null && Narrow(e.NewSize.Width) != Narrow(e.PreviousSize.Width)) Rebuild(true);
        };

        // The name box must be in the tree before it takes focus.
        _root.Loaded += (_, _) => FocusName();
    }

    /// <summary>
    /// The same root grid is returned for the life of the page; only its children change.
    /// </summary>
    public FrameworkElement View => _root;

    /// <summary>What the fields currently say. Null until Render has run once.</summary>
    internal BlockEditorDraft? Draft => _draft;

    /// <summary>
    /// Only Page changes that move away from the block editor count; other router properties, and
    /// moves onto this page, are ignored.
    /// </summary>
    private void OnRouter(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(Router.Page) || _router.Page == Page.BlockEditor) return;
        // Marks the column stale; the next Render acts on it.
        _left = true;
        // Only a trip to Lists or the list editor keeps the remembered list ids. Going anywhere
        // else drops them, so coming back does not merge lists into the draft.
        if (_router.Page is not (Page.Lists or Page.ListEditor)) _listsBefore = null;
    }

    /// <summary>
    /// Narrow when the width less 64, the column's left and right padding, is under 480, or
    /// whenever large text is on. Example: 540 gives 476, narrow; 544 gives 480, wide. A width of 0
    /// or less, as before layout, never counts as narrow.
    /// </summary>
    private static bool Narrow(double width) =>
        width > 0 && (width - 64 < 480 || Appearance.IsLargeText);

    /// <summary>
    /// Shows the page: it builds the column for a new draft, a new editor request or a return from
    /// elsewhere, and otherwise rebuilds only when the signature has moved.
    /// </summary>
    public void Render()
    {
        // The full path runs when there is no draft yet, the page was left, or the router's editor
        // request no longer equals the one the draft was made for.
        if (_draft is null || _left || !Equals(_router.Editor, _editor))
        {
            // Coming back to this block after making lists from it, the new lists go into
            // the draft the person has been filling in.
            if (_listsBefore is not null && _draft is not null &&
                (_router.Editor is Editor.EditBlock existing && existing.BlockId == _draft.Block.Id ||
                 Equals(_router.Editor, _editor)))
            {
                // Merging needs a draft, remembered list ids, and the router editing the draft's
                // block id or making the very request the draft came from. Lists present before
                // the trip are skipped, so only lists made during it are added. Any other case
                // gets a fresh draft.
                foreach (var list in _model.Lists.Where(list => !_listsBefore.Contains(list.Id)))
                    _draft.AddList(list.Id);
            }
            else
            {
                // A new draft is made from the router's editor request, and the name box is asked
                // to take focus once the column is built.
                _draft = new BlockEditorDraft(_model, _router.Editor);
                _focusName = true;
            }

            // The draft now matches the router's request. The remembered list ids are spent either
            // way, and the page counts as present again.
            _editor = _router.Editor;
            _listsBefore = null;
            _left = false;
            // Focus and scroll are not carried over here, because the controls belong to a new or
            // reloaded draft; the scroll starts at the top.
            Rebuild(keepFocus: false);
            return;
        }

        // Something the column depends on changed since it was built, so the whole
        // column is redrawn.
        if (Signature() != _signature) Rebuild();
    }

    /// <summary>
    /// Appearance, size and the backing lists — not the entered text, which sits
    /// in the very box it would rebuild.
    /// </summary>
    private string Signature()
    {
        // Joins the values with '|'. A change in theme, contrast, text size, narrowness, the
        // draft's guard, read-only and Ultra Hard state, its app and website counts, its overlap,
        // the block count or any list's id or name changes the string and so forces a rebuild.
        // Example: renaming a list elsewhere changes its "id:name" pair.
        var d = _draft!;
        return string.Join('|',
            Appearance.IsDark, Appearance.IsContrast, Appearance.TextScale, Appearance.TextZoom,
            Narrow(_root.ActualWidth),
            d.IsGuarded, d.IsReadOnly, d.RunningUntil, d.CanTurnUltraHardOff, d.PendingTurnOff,
            d.GentleUnavailable, d.InstalledApps, d.Websites, d.Overlap?.ToString(),
            _model.Blocks.Length, string.Join(',', _model.Lists.Select(list => $"{list.Id}:{list.Name}")));
    }

    /// <summary>
    /// Builds the whole column again. What had the focus gets it back where it is still
    /// there: the day of the week just switched on is the one to keep.
    /// </summary>
    private void Rebuild(bool keepFocus = true)
    {
        // Does nothing before Render has made a draft.
        var d = _draft;
        if (d is null) return;

        // remember, caret and how record the focused control's key, its caret position and its
        // focus state before the tree is thrown away.
        string? remember = null;
        var caret = 0;
        var how = FocusState.Programmatic;
        // Only a control registered through Keep can be found again; focus on anything else is not
        // restored.
        if (keepFocus && _root.XamlRoot is { } root &&
            FocusManager.GetFocusedElement(root) is Control focused &&
            _focusable.FirstOrDefault(p => p.Value == focused) is { Key: { } fieldName })
        {
            remember = fieldName;
            // Keeps whether focus came by keyboard, pointer or code, so the focus rectangle looks
            // the same afterwards; Programmatic stays when the control reports Unfocused.
            if (focused.FocusState != FocusState.Unfocused) how = focused.FocusState;
            if (focused is TextBox box) caret = box.SelectionStart;
        }

        // Without keepFocus the scroll starts at the top.
        var offset = keepFocus ? _scroll?.VerticalOffset ?? 0 : 0;

        // Keep refills the map as the new controls are built below. The signature is taken now, so
        // it describes the state being drawn.
        _focusable.Clear();
        _signature = Signature();
        _root.Children.Clear();
        _root.RowDefinitions.Clear();
        // Row 0 takes the remaining height for the scrolling column; row 1 sizes to the action bar
        // and is at least 64 high.
        _root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        _root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto), MinHeight = 64 });
        // The page's accessible name is the block's name, or the new-block title.
        AutomationProperties.SetName(_root, Title(d));

        var column = new StackPanel { Spacing = 20, Padding = new Thickness(32, 24, 32, 32) };
        column.Children.Add(Breadcrumb(d));
        var rail = new Grid();
        // A single star column capped at 560 keeps the fields from stretching across a wide
        // window.
        rail.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), MaxWidth = 560 });
        rail.Children.Add(Column(d));
        column.Children.Add(rail);

        // The column is what scrolls; the action bar below it stays put.
        var scroll = new ScrollViewer
        {
            Content = column,
            HorizontalScrollMode = ScrollMode.Disabled,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            IsTabStop = false,
        };
        _root.Children.Add(scroll);
        _scroll = scroll;

        // Writing the offset before the viewer has been measured throws it away, so it
        // goes back once the viewer is loaded.
        if (offset > 0) scroll.Loaded += (_, _) => scroll.ChangeView(null, offset, null, true);

        // The action bar stays at the bottom, outside the scrolling column.
        var bar = Bar(d);
        Grid.SetRow(bar, 1);
        _root.Children.Add(bar);

        // The control is found again by its key in the fresh map. Focus is queued on the
        // dispatcher, so it lands after the new tree is in place. When no control is remembered, a
        // pending name focus runs now if the root is already loaded; otherwise the Loaded handler
        // runs it.
        if (remember is not null && _focusable.TryGetValue(remember, out var again))
        {
            _root.DispatcherQueue.TryEnqueue(() =>
            {
                again.Focus(how);
                // The caret is clamped because the text may be shorter now. Example: a caret at 10
                // in a box now holding 6 characters goes to 6.
                if (again is TextBox box) box.SelectionStart = Math.Min(caret, box.Text.Length);
            });
        }
        else if (_focusName && _root.IsLoaded) FocusName();
    }

    /// <summary>The name goes in first, so typing works straight away.</summary>
    private void FocusName()
    {
        // Runs at most once per new draft. It needs the pending flag, a built name box and a
        // draft, and it clears the flag before queuing the focus.
        if (!_focusName || !_focusable.TryGetValue("name", out var name) || _draft is null) return;
        _focusName = false;
        _root.DispatcherQueue.TryEnqueue(() =>
        {
            name.Focus(FocusState.Programmatic);
            // Only a new block has its name selected, so the first keystroke replaces the starting
            // text; an existing name is focused without selection.
            if (name is TextBox box && _draft?.IsNew == true) box.SelectAll();
        });
    }

    /// <summary>
    /// An existing block is titled by its Original's name, so Original must be set whenever IsNew
    /// is false.
    /// </summary>
    private static string Title(BlockEditorDraft d) => d.IsNew ? Strings.BlockEditor.NewBlock : d.Original!.Name;

    /// <summary>
    /// Registers a control under a key so Rebuild can find it again; a later control under the same
    /// key replaces the earlier one. It returns the control so the call can sit inline.
    /// </summary>
    private T Keep<T>(string key, T control) where T : Control
    {
        _focusable[key] = control;
        return control;
    }

    // ------- Page furniture -----------------------------------------------------------

    private Grid Breadcrumb(BlockEditorDraft d)
    {
        // Three columns: the Blocks link, a separator and the title, which takes the rest of the
        // width.
        var row = new Grid { ColumnSpacing = 10 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        var up = new PlainButton
        {
            Content = NoWrap(BlockControls.Text(Strings.Main.Blocks, "WinTitle", "DalraroTextSecondaryBrush")),
            Padding = new Thickness(2, 0, 2, 0),
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
        };
        AutomationProperties.SetName(up, Strings.Main.Blocks);
        // The link leaves the same way as Cancel, without saving the draft.
        up.Click += (_, _) => Cancel();
        row.Children.Add(Keep("back", up));

        var separator = BlockControls.Text("›", "BlocksCrumb", "DalraroTextSecondaryBrush");
        separator.VerticalAlignment = VerticalAlignment.Top;
        separator.Margin = new Thickness(0, 1, 0, 0);
        // The separator is hidden from assistive tools; the link and the heading carry the
        // meaning.
        AutomationProperties.SetAccessibilityView(separator, AccessibilityView.Raw);
        Grid.SetColumn(separator, 1);
        row.Children.Add(separator);

        var title = BlockControls.Text(Title(d), "WinTitle", "DalraroTextPrimaryBrush");
        // The title is the page's level 1 heading.
        AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level1);
        Grid.SetColumn(title, 2);
        row.Children.Add(title);
        return row;
    }

    /// <summary>
    /// Turns off wrapping and returns the same text block, so it can be used inside an initialiser.
    /// </summary>
    private static TextBlock NoWrap(TextBlock t)
    {
        t.TextWrapping = TextWrapping.NoWrap;
        return t;
    }

    // ------- The column ---------------------------------------------------------------

    private StackPanel Column(BlockEditorDraft d)
    {
        // Narrowness is read from the root's current width with the same test Signature records,
        // so a column built narrow is rebuilt once that changes.
        var narrow = Narrow(_root.ActualWidth);
        var column = new StackPanel { Spacing = 18 };

        if (d.IsReadOnly)
        {
            column.Children.Add(new NoticeBar { Message = Strings.BlockEditor.ReadOnly(d.Block.Name, d.RunningUntil) });
        }

        column.Children.Add(NameAndLook(d, narrow));
        column.Children.Add(When(d));
        column.Children.Add(WhatToBlock(d));
        column.Children.Add(HowFirm(d, narrow));

        // A refusal from the draft is shown as a problem under the groups; Weakens and ReadOnly
        // each have their own message.
        if (d.Refusal is EditRefusal.Weakens)
            column.Children.Add(BlockControls.Problem(Strings.BlockEditor.Weakens(d.Block.Name, d.RunningUntil)));
        if (d.Refusal is EditRefusal.ReadOnly)
            column.Children.Add(BlockControls.Problem(Strings.BlockEditor.ReadOnly(d.Block.Name, d.RunningUntil)));

        // A read-only block shows every group dimmed and switched off.
        if (d.IsReadOnly)
            foreach (var panel in column.Children.OfType<Panel>())
            {
                UIElement element = panel;
                DisableControls(element);
                element.Opacity = 0.5;
            }

        return column;
    }

    /// <summary>
    /// Panels cannot be switched off themselves, so this finds the controls inside
    /// panels and borders and switches each of them off.
    /// </summary>
    private static void DisableControls(UIElement element)
    {
        // A Control is switched off and not searched further; its IsEnabled already covers the
        // content inside it.
        if (element is Control control)
        {
            control.IsEnabled = false;
            return;
        }

        // Panels are searched child by child, and a Border through its single child; any other
        // element, such as a TextBlock, is left as it is.
        switch (element)
        {
            case Panel panel:
                foreach (UIElement child in panel.Children) DisableControls(child);
                break;
            case Border { Child: { } child }:
                DisableControls(child);
                break;
        }
    }

    /// <summary>
    /// Stacks a label, the control and, when one is given, its problem line, 6 apart.
    /// </summary>
    private static StackPanel Field(string label, UIElement control, TextBlock? problem = null)
    {
        var panel = new StackPanel { Spacing = 6 };
        panel.Children.Add(BlockControls.Label(label));
        panel.Children.Add(control);
        if (problem is not null) panel.Children.Add(problem);
        return panel;
    }

    /// <summary>Name and Look side by side, stacked when the column is narrow.</summary>
    private Grid NameAndLook(BlockEditorDraft d, bool narrow)
    {
        // Wide: two columns, the name taking the rest and the look a fixed 200. Narrow: one column
        // and two rows, with the look below the name.
        var row = new Grid { ColumnSpacing = 12, RowSpacing = 12 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        if (!narrow)
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200) });
        else
        {
            row.RowDefinitions.Add(new RowDefinition());
            row.RowDefinitions.Add(new RowDefinition());
        }

        var name = Keep("name", BlockControls.TextField(
            d.Name, Strings.BlockEditor.NamePlaceholder, Strings.BlockEditor.Name));
        // The box caps the name at 24 characters as it is typed.
        name.MaxLength = 24;
        _nameProblem = BlockControls.Problem(Strings.BlockEditor.ProblemName);
        // The problem line is built every time but is only visible once the draft shows problems
        // and an empty name is among them.
        _nameProblem.Visibility = d.ShowsProblems && d.Problems.Any(p => p is BlockProblem.EmptyName)
            ? Visibility.Visible : Visibility.Collapsed;
        name.TextChanged += (_, _) =>
        {
            // Each keystroke writes straight to the draft without a rebuild, so the box and its
            // caret survive; Signature leaves the name out for the same reason.
            d.Name = name.Text;
            // Clearing the box while showing problems should retract the alert at once,
            // not wait for whichever other edit triggers the next full rebuild.
            if (_nameProblem is { } problem)
                problem.Visibility = d.ShowsProblems && d.Problems.Any(p => p is BlockProblem.EmptyName)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
        };

        row.Children.Add(Field(Strings.BlockEditor.Name, name, _nameProblem));

        var look = Field(Strings.BlockEditor.Look, LookButton(d));
        if (narrow) Grid.SetRow(look, 1);
        else Grid.SetColumn(look, 1);
        row.Children.Add(look);

        return row;
    }

    /// <summary>
    /// The Look field: a drop-down button showing the chosen symbol and colour, with the
    /// picker in its flyout.
    /// </summary>
    private DropDownButton LookButton(BlockEditorDraft d)
    {
        // The button's content is the look's chip and its text, side by side.
        var chip = new IdentityChip { Size = 20, VerticalAlignment = VerticalAlignment.Center };
        var label = BlockControls.Text("", "WinBody", "DalraroTextPrimaryBrush");
        label.VerticalAlignment = VerticalAlignment.Center;
        var content = new Grid { ColumnSpacing = 8 };
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        content.Children.Add(chip);
        Grid.SetColumn(label, 1);
        content.Children.Add(label);

        var pick = new DropDownButton
        {
            Content = content,
            MinHeight = 32,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Padding = new Thickness(10, 4, 10, 4),
            CornerRadius = new CornerRadius(4),
            FocusVisualPrimaryBrush = BlockControls.B("DalraroTextPrimaryBrush"),
            FocusVisualSecondaryBrush = BlockControls.B("DalraroBgBrush"),
        };
        // The button's own chrome takes the page's brushes in each of its states.
        var chrome = pick.Resources;
        // The empty state name sets the resting keys, as in ButtonBackground; the others add their
        // suffix, as in ButtonBackgroundPointerOver. Disabled shares the resting fill, since only
        // PointerOver and Pressed have fills of their own.
        foreach (var state in new[] { "", "PointerOver", "Pressed", "Disabled" })
        {
            chrome["ButtonBackground" + state] = BlockControls.B(state switch
            {
                "PointerOver" => "DalraroHoverFillBrush",
                "Pressed" => "DalraroPressedFillBrush",
                _ => "DalraroWinButtonFillBrush",
            });
            chrome["ButtonBorderBrush" + state] = BlockControls.B("DalraroWinButtonLineBrush");
            chrome["ButtonForeground" + state] = BlockControls.B("DalraroTextSecondaryBrush");
        }

        // Repaints the chip, the label and the accessible name from the draft's look. The picker
        // calls it after each pick, so the button updates without a rebuild.
        void Refresh()
        {
            chip.Symbol = BlocksText.Icon(d.Look.Symbol);
            chip.Colour = BlocksText.Colour(d.Look.Color);
            chip.Apply();
            label.Text = BlocksText.LookValue(d.Look);
            AutomationProperties.SetName(pick, Strings.BlockEditor.Look + ", " + BlocksText.LookValue(d.Look));
        }

        Refresh();
        // The flyout is built again with each rebuild and writes picks into the draft itself.
        pick.Flyout = LookPicker(d, Refresh);

        return Keep("look", pick);
    }

    /// <summary>The symbol grid over the colour swatches, inside a flyout.</summary>
    private static Flyout LookPicker(BlockEditorDraft d, Action changed)
    {
        // Each cell adds a repaint action here, and any pick runs them all, so the cell chosen
        // before turns off and the new one turns on.
        var refresh = new List<Action>();
        var panel = new StackPanel { Spacing = 8, Padding = new Thickness(4) };

        panel.Children.Add(BlockControls.Caption(Strings.BlockEditor.Symbol));
        const double Cell = 36;
        var symbols = new Grid { ColumnSpacing = 4, RowSpacing = 4 };
        // Six auto-sized columns and two rows lay the symbols out as a grid of cells.
        for (var i = 0; i < 6; i++) symbols.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        symbols.RowDefinitions.Add(new RowDefinition());
        symbols.RowDefinitions.Add(new RowDefinition());
        var all = IdentitySymbols.BlockSymbols;
        for (var i = 0; i < all.Length; i++)
        {
            var symbol = all[i];
            var icon = new IdentityIcon { Symbol = BlocksText.Icon(symbol), Width = 16, Height = 16 };
            var toggle = PickerCell(icon, BlocksText.SymbolName(symbol), Cell);
            // In high contrast the chosen glyph uses the system highlight text colour and the
            // others the primary text brush. Otherwise every glyph is drawn in the currently
            // chosen colour, so picking a colour recolours the whole symbol grid.
            void Paint()
            {
                var on = d.Look.Symbol == symbol;
                icon.Foreground = Appearance.IsContrast
                    ? on ? OnHighlight() : BlockControls.B("DalraroTextPrimaryBrush")
                    : new SolidColorBrush(BlocksText.Colour(d.Look.Color).For(Appearance.IsDark).ToColor());
                Chosen(toggle, on);
            }
            refresh.Add(Paint);
            toggle.Click += (_, _) =>
            {
                // The look is replaced by a copy holding the new symbol; then every cell repaints
                // and the button is told.
                d.Look = d.Look with { Symbol = symbol };
                foreach (var paint in refresh) paint();
                changed();
            };
            // Symbol i goes to column i % 6 and row i / 6. Example: index 7 lands in column 1 of
            // row 1.
            Grid.SetColumn(toggle, i % 6);
            Grid.SetRow(toggle, i / 6);
            symbols.Children.Add(toggle);
        }
        panel.Children.Add(symbols);

        panel.Children.Add(BlockControls.Caption(Strings.BlockEditor.Colour));
        var colours = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
        const double Swatch = 20;
        // One swatch for each IdentityColor value, in the order Enum.GetValues returns them.
        foreach (var colour in Enum.GetValues<IdentityColor>())
        {
            // In high contrast a swatch drops its fill for a one-pixel outline in the primary text
            // brush; otherwise it is filled with the colour for the current light or dark theme.
            var paint = new Border
            {
                Width = Swatch,
                Height = Swatch,
                CornerRadius = new CornerRadius(Swatch / 2),
                Background = Appearance.IsContrast ? null : new SolidColorBrush(BlocksText.Colour(colour).For(Appearance.IsDark).ToColor()),
                BorderBrush = Appearance.IsContrast ? BlockControls.B("DalraroTextPrimaryBrush") : null,
                BorderThickness = new Thickness(Appearance.IsContrast ? 1 : 0),
            };
            var toggle = PickerCell(paint, BlocksText.ColourName(colour), Cell);
            // A swatch's repaint only updates its chosen state; its fill stays as built.
            refresh.Add(() => Chosen(toggle, d.Look.Color == colour));
            toggle.Click += (_, _) =>
            {
                // The colour pick also runs the symbol repaints, which recolours their glyphs
                // outside high contrast.
                d.Look = d.Look with { Color = colour };
                foreach (var paintCell in refresh) paintCell();
                changed();
            };
            colours.Children.Add(toggle);
        }
        panel.Children.Add(colours);

        // Paints each cell once, so the current symbol and colour show as chosen when the flyout
        // first opens.
        foreach (var paint in refresh) paint();

        // The flyout's presenter takes the page's surface and line brushes, an 8 corner radius and
        // 8 padding through this style.
        var flyoutStyle = new Style(typeof(FlyoutPresenter));
        flyoutStyle.Setters.Add(new Setter(Control.BackgroundProperty, BlockControls.B("DalraroSurface1Brush")));
        flyoutStyle.Setters.Add(new Setter(Control.BorderBrushProperty, BlockControls.B("DalraroLineBrush")));
        flyoutStyle.Setters.Add(new Setter(Control.CornerRadiusProperty, new CornerRadius(8)));
        flyoutStyle.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(8)));

        return new Flyout
        {
            Content = panel,
            Placement = FlyoutPlacementMode.BottomEdgeAlignedLeft,
            FlyoutPresenterStyle = flyoutStyle,
        };
    }

    /// <summary>A square toggle holding a glyph or a swatch.</summary>
    private static ToggleButton PickerCell(UIElement content, string name, double size)
    {
        // The cell starts unchecked; the picker's first round of repaints sets its real state.
        var toggle = BlockControls.Toggle(content, false, name);
        toggle.Width = size;
        toggle.Height = size;
        toggle.CornerRadius = new CornerRadius(4);
        return toggle;
    }

    /// <summary>The system's highlight text colour, for what is on in high contrast.</summary>
    private static SolidColorBrush OnHighlight() => new(Palette.System("HighlightText"));

    /// <summary>
    /// Checked cells get the day-on fill and the accent line; unchecked cells get a transparent
    /// fill and border.
    /// </summary>
    private static void Chosen(ToggleButton toggle, bool on)
    {
        toggle.IsChecked = on;
        toggle.Background = on ? BlockControls.B("DalraroBlocksDayOnBrush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
        toggle.BorderBrush = on ? BlockControls.B("DalraroAccentTextLineBrush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
    }

    // ------- When ---------------------------------------------------------------------

    private StackPanel When(BlockEditorDraft d)
    {
        // WrapRow holds the days, the two times and the all-day box, 8 apart in both directions.
        var row = new WrapRow { Spacing = 8, RowSpacing = 8 };

        var days = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
        AutomationProperties.SetName(days, Strings.BlockEditor.Days);
        foreach (var day in Formats.WeekDays())
        {
            // Each day's look and enabled state come from the draft at build time; a click writes
            // the day and rebuilds, so the cell is never repainted in place.
            var on = d.HasDay(day);
            var label = BlockControls.Text(Formats.DayInitial(day), "BlocksDetailStrong", on ? "DalraroAccentTextBrush" : "DalraroTextSecondaryBrush");
            if (on && Appearance.IsContrast) label.Foreground = OnHighlight();
            label.TextWrapping = TextWrapping.NoWrap;
            var cell = Keep($"day:{day}", BlockControls.Toggle(label, on, Formats.DayName(day)));
            cell.MinWidth = 34;
            cell.MinHeight = 32;
            cell.Padding = new Thickness(4, 0, 4, 0);
            cell.CornerRadius = new CornerRadius(4);
            cell.Background = on ? BlockControls.B("DalraroBlocksDayOnBrush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            cell.BorderBrush = BlockControls.B(on ? "DalraroAccentTextLineBrush" : "DalraroWinButtonLineBrush");
            // A day that is on but that the draft will not let be unset is shown disabled at half
            // opacity.
            if (on && !d.CanUnsetDay(day))
            {
                cell.IsEnabled = false;
                cell.Opacity = 0.5;
            }
            var which = day;
            // The new state is read from the toggle, which the click has already flipped.
            cell.Click += (_, _) => { d.SetDay(which, cell.IsChecked == true); Rebuild(); };
            days.Children.Add(cell);
        }
        row.Children.Add(days);

        // The time pickers exist only while the block is not all day; ticking All day removes them
        // on the rebuild.
        if (!d.AllDay)
        {
            row.Children.Add(TimeCombo("from", Strings.BlockEditor.From, d.Start, time => d.Start = time));
            var dash = BlockControls.Text(Strings.BlockEditor.To, "WinBody", "DalraroTextSecondaryBrush");
            dash.VerticalAlignment = VerticalAlignment.Center;
            row.Children.Add(dash);
            row.Children.Add(TimeCombo("until", Strings.BlockEditor.Until, d.End, time => d.End = time));
        }

        var allDay = Keep("allday", BlockControls.Check(Strings.BlockEditor.AllDay, d.AllDay));
        // All day can be unticked only when the draft allows leaving it; while not all day, the
        // box stays enabled.
        if (d.AllDay && !d.CanLeaveAllDay) allDay.IsEnabled = false;
        allDay.Click += (_, _) => { d.AllDay = allDay.IsChecked == true; Rebuild(); };
        row.Children.Add(allDay);

        var field = Field(Strings.BlockEditor.When, row);
        // The schedule problem appears only once the draft shows problems; the overlap caption
        // appears whenever the draft reports one.
        if (d.ShowsProblems)
        {
            if (d.Problems.Any(p => p is BlockProblem.Schedule))
                field.Children.Add(BlockControls.Problem(Strings.BlockEditor.ProblemDays));
        }
        if (d.Overlap is { } overlap)
            field.Children.Add(BlockControls.Caption(OverlapLine(overlap)));
        return field;
    }

    private ComboBox TimeCombo(string key, string name, TimeOfDay value, Action<TimeOfDay> set)
    {
        var combo = Keep(key, BlockControls.Combo(name));
        // Offers 96 quarter hours, minute 0 to minute 1425 in steps of i * 15. A value off that
        // grid, such as minute 550, is added and the list sorted, so it shows selected between
        // minutes 540 and 555.
        var times = Enumerable.Range(0, 96).Select(i => TimeOfDay.FromMinutes(i * 15)).ToList();
        if (!times.Contains(value))
        {
            times.Add(value);
            times.Sort();
        }
        foreach (var time in times) combo.Items.Add(BlocksText.Time(time));
        // IndexOf finds the value, because it was added above when missing.
        combo.SelectedIndex = times.IndexOf(value);
        combo.SelectionChanged += (_, _) =>
        {
            // A cleared selection of -1 writes nothing.
            if (combo.SelectedIndex < 0) return;
            set(times[combo.SelectedIndex]);
            // The rebuild shows the new overlap and problems at once, and this combo gets focus
            // back by its key.
            Rebuild();
        };
        return combo;
    }

    /// <summary>
    /// Builds the caption for the block this one overlaps: its name, the overlap's start and end,
    /// and the days in words when DaySetDescription has something to say. None leaves the days out,
    /// weekdays, every day and weekends have set phrases, and any other set goes to OnDays through
    /// BlocksText.Days.
    /// </summary>
    private static string OverlapLine((string Name, ScheduleOverlap Overlap, ImmutableHashSet<DayOfWeek> Days) overlap)
    {
        var start = BlocksText.Time(overlap.Overlap.Start);
        var end = BlocksText.Time(overlap.Overlap.End);
        string? days = DaySetDescription.Of(overlap.Days) switch
        {
            DaySetDescription.None => null,
            DaySetDescription.Weekdays => Strings.BlockEditor.OnWeekdays,
            DaySetDescription.EveryDay => Strings.BlockEditor.EveryDay,
            DaySetDescription.Weekends => Strings.BlockEditor.AtWeekends,
            _ => Strings.BlockEditor.OnDays(BlocksText.Days(overlap.Days)),
        };
        return days is null
            ? Strings.BlockEditor.Overlap(overlap.Name, start, end)
            : Strings.BlockEditor.OverlapDays(overlap.Name, start, end, days);
    }

    // ------- What to block ------------------------------------------------------------

    private StackPanel WhatToBlock(BlockEditorDraft d)
    {
        var row = new WrapRow { Spacing = 8, RowSpacing = 8 };
        // Chips follow the block's list order; an id with no matching list in the model is
        // skipped.
        foreach (var listId in d.Block.ListIds)
        {
            var found = _model.List(listId);
            if (found is not null) row.Children.Add(ListChip(d, found));
        }

        var add = Keep("addlist", WinButton.TextAction(Strings.BlockEditor.AddList, "BlocksDetailStrong"));
        add.MinHeight = 28;
        add.VerticalAlignment = VerticalAlignment.Center;
        // The menu is built fresh on each click, so it reflects the lists as they are at that
        // moment.
        add.Click += (_, _) => AddListMenu(d).ShowAt(add);
        row.Children.Add(add);

        var list = new StackPanel { Spacing = 8 };
        list.Children.Add(BlockControls.Label(Strings.BlockEditor.WhatToBlock));
        list.Children.Add(row);
        // The apps and websites summary appears only when at least one list is attached.
        if (d.Block.ListIds.Length > 0)
        {
            var summary = Strings.BlockEditor.Summary(
                Strings.BlockEditor.SummaryApps(d.InstalledApps), Strings.BlockEditor.SummaryWebsites(d.Websites));
            // A ready-made list can sit on a block the person has made their own; the line
            // says it is still that list rather than implying it was retyped.
            list.Children.Add(BlockControls.Caption(d.UsesReadyMade
                ? Strings.BlockEditor.SummaryReadyMade(summary) : summary));
        }

        if (d.IsGuarded && !d.IsReadOnly)
        {
            // A guarded block warns that changes may weaken it; once problems are shown
            // and there are weakenings, the warning is a problem.
            var warning = Strings.BlockEditor.Weakens(d.Block.Name, d.RunningUntil);
            // The caption becomes a problem only after problems are shown and the draft reports at
            // least one weakening.
            list.Children.Add(d.ShowsProblems && !d.Weakenings.IsEmpty
                ? BlockControls.Problem(warning)
                : BlockControls.Caption(warning));
        }

        if (d.ShowsProblems)
        {
            foreach (var problem in d.Problems)
            {
                // Only nothing-to-block, too-many-websites and limit problems are written here;
                // other kinds give null and are skipped. Empty name and schedule problems have
                // their own lines in the name and When fields.
                var line = problem switch
                {
                    BlockProblem.NothingToBlock => Strings.BlockEditor.ProblemNothing,
                    BlockProblem.TooManyWebsites tooMany => Strings.BlockEditor.ProblemWebsites(Formats.N(tooMany.Count)),
                    BlockProblem.LimitReached => Strings.BlockEditor.ProblemLimit,
                    _ => null,
                };
                if (line is not null) list.Children.Add(BlockControls.Problem(line));
            }
        }
        return list;
    }

    private Border ListChip(BlockEditorDraft d, AppList list)
    {
        var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6, VerticalAlignment = VerticalAlignment.Center };
        var name = BlockControls.Text(list.Name, "BlocksRowDetail", "DalraroTextPrimaryBrush");
        name.VerticalAlignment = VerticalAlignment.Center;
        name.TextWrapping = TextWrapping.NoWrap;
        content.Children.Add(name);

        // The draft decides whether this list can go. A removable chip ends in a small round
        // remove button with tighter right padding; a fixed one gets a tooltip and help text
        // saying the list stays.
        var removable = d.CanRemoveList(list.Id);
        const double chipHeight = 28;
        // A corner radius of half the 28 minimum height, 14, rounds the chip's ends fully.
        var chip = new Border
        {
            MinHeight = chipHeight,
            Padding = new Thickness(12, 0, removable ? 4 : 12, 0),
            CornerRadius = new CornerRadius(chipHeight / 2),
            Background = BlockControls.B("DalraroWinButtonFillBrush"),
            BorderBrush = BlockControls.B("DalraroBlocksListChipLineBrush"),
            BorderThickness = new Thickness(1),
            Child = content,
        };

        if (removable)
        {
            const double removeSize = 22;
            var remove = new PlainButton
            {
                Content = new FontIcon
                {
                    Glyph = "\uE711",
                    FontSize = 10,
                    Foreground = BlockControls.B("DalraroTextSecondaryBrush"),
                },
                Width = removeSize,
                Height = removeSize,
                CornerRadius = new CornerRadius(removeSize / 2),
                HorizontalContentAlignment = HorizontalAlignment.Center,
            };
            AutomationProperties.SetName(remove, Strings.BlockEditor.RemoveList(list.Name));
            remove.Click += (_, _) =>
            {
                // After removal the chip and its button are gone, so focus moves to the Add list
                // button. This runs after Rebuild so it finds the new button.
                d.RemoveList(list.Id);
                Rebuild();
                if (_focusable.TryGetValue("addlist", out var add)) add.Focus(FocusState.Keyboard);
            };
            // Keyed by the list id, so each remove button has its own entry.
            content.Children.Add(Keep("list:" + list.Id, remove));
        }
        else
        {
            ToolTipService.SetToolTip(chip, Strings.BlockEditor.ListStays(list.Name));
            AutomationProperties.SetHelpText(chip, Strings.BlockEditor.ListStays(list.Name));
        }

        return chip;
    }

    private MenuFlyout AddListMenu(BlockEditorDraft d)
    {
        var menu = new MenuFlyout { Placement = FlyoutPlacementMode.BottomEdgeAlignedLeft };
        // Offers each model list not already on the block; when none is left, a disabled line says
        // so.
        var addable = _model.Lists.Where(list => !d.Block.ListIds.Contains(list.Id)).ToList();
        foreach (var list in addable)
        {
            var item = new MenuFlyoutItem { Text = list.Name };
            item.Click += (_, _) => { d.AddList(list.Id); Rebuild(); };
            menu.Items.Add(item);
        }
        if (addable.Count is 0) menu.Items.Add(new MenuFlyoutItem { Text = Strings.BlockEditor.NoListsLeft, IsEnabled = false });
        menu.Items.Add(new MenuFlyoutSeparator());
        // New list is enabled only while the model holds fewer than 20 lists.
        var create = new MenuFlyoutItem { Text = Strings.BlockEditor.NewList, IsEnabled = _model.Lists.Length < 20 };
        create.Click += (_, _) =>
        {
            // The lists there are now are remembered, so a list made from here goes into
            // this draft on the way back.
            _listsBefore = [.. _model.Lists.Select(list => list.Id)];
            // The router moves to the new-list editor for this block's id. OnRouter keeps
            // _listsBefore only if the router's page becomes Lists or the list editor.
            _router.Edit(new Editor.NewList(d.Block.Id));
        };
        menu.Items.Add(create);
        return menu;
    }

    // ------- How firm -----------------------------------------------------------------

    private StackPanel HowFirm(BlockEditorDraft d, bool narrow)
    {
        // Same wide and narrow rule as name and look: two equal columns side by side, or one
        // column with Firm below Gentle.
        var grid = new Grid { ColumnSpacing = 12, RowSpacing = 12 };
        AutomationProperties.SetName(grid, Strings.BlockEditor.Mode);
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        if (narrow)
        {
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
        }
        else grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        var gentle = ModeCard(d, Mode.Gentle, Strings.Core.Gentle, Strings.BlockEditor.GentleCard);
        var firm = ModeCard(d, Mode.Firm, Strings.Core.Firm, Strings.BlockEditor.FirmCard);
        if (narrow) Grid.SetRow(firm, 1);
        else Grid.SetColumn(firm, 1);
        grid.Children.Add(gentle);
        grid.Children.Add(firm);

        var field = new StackPanel { Spacing = 8 };
        field.Children.Add(BlockControls.Label(Strings.BlockEditor.HowFirm));
        field.Children.Add(grid);
        // Under Firm the draft's reason Gentle is unavailable shows as a caption, except on a
        // read-only block.
        if (d.Mode is Mode.Firm && d.GentleUnavailable is { } detail && !d.IsReadOnly)
            field.Children.Add(BlockControls.Caption(detail));

        var ultraLine = UltraLine(d);
        if (ultraLine is not null)
            field.Children.Add(BlockControls.Caption(ultraLine));
        return field;
    }

    /// <summary>
    /// Picks at most one caption, first match winning: none when not Firm or read-only; too long,
    /// when not wanted and not fitting; a pending turn-off, when not wanted; a later turn-off; and,
    /// when wanted, that it cannot be switched off while active. Example: Firm, not fitting and not
    /// wanted gives UltraHardTooLong even with a turn-off pending.
    /// </summary>
    private static string? UltraLine(BlockEditorDraft d)
    {
        if (d.Mode is not Mode.Firm || d.IsReadOnly) return null;
        if (!d.UltraHardFits && !d.WantsUltraHard) return Strings.BlockEditor.UltraHardTooLong;
        if (d.PendingTurnOff is { } off && !d.WantsUltraHard) return Strings.BlockEditor.UltraHardOffPending(off);
        if (d.TurnsUltraHardOffLater) return Strings.BlockEditor.UltraHardTurnsOffLater;
        return d.WantsUltraHard && !d.CanTurnUltraHardOff ? Strings.BlockEditor.UltraHardNotWhileActive : null;
    }

    /// <summary>
    /// A raised card holding a radio and, under Firm when it is chosen, the Ultra Hard
    /// switch.
    /// </summary>
    private Grid ModeCard(BlockEditorDraft d, Mode mode, string title, string detail)
    {
        var chosen = d.Mode == mode;

        var content = new StackPanel { Spacing = 6 };
        content.Children.Add(BlockControls.Text(title, "BlocksRowName", "DalraroTextPrimaryBrush"));
        content.Children.Add(BlockControls.Text(detail, "BlocksRowDetail", "DalraroTextSecondaryBrush"));

        // Both radios share one group name, so checking one unchecks the other; each is kept under
        // "mode:" plus its mode.
        var radio = Keep("mode:" + mode, BlockControls.Radio(content, chosen, "dalraro-block-mode", title));
        AutomationProperties.SetHelpText(radio, detail);
        // A negative focus margin draws the focus rectangle 8 outside the radio, around more of
        // the card.
        radio.FocusVisualMargin = new Thickness(-8);
        // Gentle is locked only while it is not chosen, so a block that is already Gentle can stay
        // Gentle even when the draft reports it unavailable.
        if (mode is Mode.Gentle && !chosen && d.GentleUnavailable is { } unavailable)
        {
            radio.IsEnabled = false;
            radio.Opacity = 0.5;
            AutomationProperties.SetHelpText(radio, unavailable);
        }
        radio.Checked += (_, _) =>
        {
            // The guard skips the write and rebuild when the draft already has this mode.
            if (d.Mode == mode) return;
            d.Mode = mode;
            Rebuild();
        };

        var cardContent = new StackPanel { Spacing = 10 };
        cardContent.Children.Add(radio);
        // The Ultra Hard row exists only inside the chosen Firm card.
        if (mode == Mode.Firm && chosen) cardContent.Children.Add(UltraRow(d));

        // The chosen card gets the raised surface, active ring and selected top; the other card
        // gets the plain surface and edge brushes.
        var panel = BlockControls.Lit(cardContent, 24, new Thickness(16), chosen ? "DalraroSurface2Brush" : "DalraroSurface1Brush", chosen ? "DalraroLitActiveRingBrush" : "DalraroLitEdgeRingBrush", chosen ? "DalraroTileTopSelectedBrush" : "DalraroLitEdgeTopBrush");
        panel.VerticalAlignment = VerticalAlignment.Top;
        return panel;
    }

    /// <summary>
    /// Ultra Hard's switch under Firm, beside its title and detail. When it cannot be
    /// switched, the reason goes with the switch.
    /// </summary>
    private Grid UltraRow(BlockEditorDraft d)
    {
        var row = new Grid
        {
            ColumnSpacing = 10,
            Padding = new Thickness(0, 10, 0, 0),
            BorderBrush = BlockControls.B("DalraroLayerLineBrush"),
            BorderThickness = new Thickness(0, 1, 0, 0),
        };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var label = new StackPanel { Spacing = 2 };
        label.Children.Add(BlockControls.Text(Strings.BlockEditor.UltraHardTitle, "BlocksDetailStrong", "DalraroTextPrimaryBrush"));
        label.Children.Add(BlockControls.Caption(Strings.BlockEditor.UltraHardDetail));
        row.Children.Add(label);

        // The reason passed to the switch, if any: none when read-only; not while active, when
        // wanted but it cannot be turned off; too long, when not wanted and it does not fit;
        // otherwise none.
        var unavailable = d.IsReadOnly ? null
            : d.WantsUltraHard && !d.CanTurnUltraHardOff ? Strings.BlockEditor.UltraHardNotWhileActive
            : !d.WantsUltraHard && !d.UltraHardFits ? Strings.BlockEditor.UltraHardTooLong
            : null;
        var (toggle, toggleButton) = BlockControls.Switch(d.WantsUltraHard, Strings.BlockEditor.UltraHardTitle, unavailable);
        toggle.VerticalAlignment = VerticalAlignment.Top;
        // The help text is the reason when there is one, and the general detail otherwise.
        AutomationProperties.SetHelpText(toggleButton, unavailable ?? Strings.BlockEditor.UltraHardDetail);
        Keep("ultra", toggleButton);
        // Toggled goes through UltraSwitched, which may ask questions before the draft changes.
        toggleButton.Toggled += (_, _) => UltraSwitched(d, toggleButton);
        Grid.SetColumn(toggle, 1);
        row.Children.Add(toggle);
        return row;
    }

    private async void UltraSwitched(BlockEditorDraft d, ToggleSwitch toggle)
    {
        // Ignores changes the page makes itself, toggles that already match the draft, and a page
        // with no XamlRoot to show dialogs in.
        if (_quiet || toggle.IsOn == d.WantsUltraHard || _root.XamlRoot is not { } root) return;
        var wantsOn = toggle.IsOn;

        // The switch goes back until the draft agrees; the rebuild then shows the new state.
        Quietly(() => toggle.IsOn = !wantsOn);

        if (wantsOn)
        {
            // Switching on when Ultra Hard does not fit stops here, with the switch already put
            // back off.
            if (!d.UltraHardFits) return;
            // The safety check decides. TurnOn writes to the draft and rebuilds. SetUpGuard sets
            // the router's dialog to null and then to a guard setup. Any other answer leaves the
            // draft unchanged.
            var answer = await BlockDialogs.SafetyCheckAsync(root, _model, NameForDialogs(d), d.Block.ListIds);
            if (answer is SafetyAnswer.TurnOn) { d.WantsUltraHard = true; Rebuild(); }
            else if (answer is SafetyAnswer.SetUpGuard)
            {
                _router.Dialog = null;
                _router.Dialog = new Dialog.GuardSetup(GuardSetupSteps.For(_model.Guard));
            }
        }
        else
        {
            // Turning off asks for confirmation only when the saved block has Ultra Hard on with
            // no turn-off set; Ultra Hard set only in the draft, or one already turning off, goes
            // off without asking.
            if (d.Original is { UltraHard: true, UltraHardOff: null })
            {
                if (!await BlockDialogs.ConfirmUltraHardOffAsync(root, NameForDialogs(d))) return;
            }
            d.WantsUltraHard = false;
            Rebuild();
        }
    }

    /// <summary>
    /// A blank block name reads as the new-block title; any other name is trimmed.
    /// </summary>
    private static string NameForDialogs(BlockEditorDraft d) =>
        string.IsNullOrWhiteSpace(d.Block.Name) ? Strings.BlockEditor.NewBlock : d.Block.Name.Trim();

    /// <summary>
    /// Raises _quiet for the length of the change and lowers it even if the change throws, so a
    /// Toggled raised during the change is ignored.
    /// </summary>
    private void Quietly(Action change)
    {
        _quiet = true;
        try { change(); }
        finally { _quiet = false; }
    }

    // ------- The action bar -----------------------------------------------------------

    private Border Bar(BlockEditorDraft d)
    {
        // Three columns: the hint takes the rest, then Cancel and Save each size to their content.
        var grid = new Grid { ColumnSpacing = 8, RowSpacing = 8, VerticalAlignment = VerticalAlignment.Center };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // A read-only block gets its own hint and no Cancel, and its Save button reads Close and
        // closes through Save.
        var hint = BlockControls.Caption(d.IsReadOnly ? Strings.BlockEditor.HintReadOnly : Strings.BlockEditor.Hint);
        hint.VerticalAlignment = VerticalAlignment.Center;
        grid.Children.Add(hint);

        if (!d.IsReadOnly)
        {
            var cancel = WinButton.Standard(Strings.BlockEditor.Cancel);
            cancel.MinWidth = 120;
            cancel.HorizontalContentAlignment = HorizontalAlignment.Center;
            cancel.VerticalAlignment = VerticalAlignment.Center;
            // Centres Cancel's label when its content is an element.
            if (cancel.Content is FrameworkElement label)
                label.HorizontalAlignment = HorizontalAlignment.Center;
            cancel.Click += (_, _) => Cancel();
            Grid.SetColumn(cancel, 1);
            grid.Children.Add(Keep("cancel", cancel));
        }

        var save = new CapsuleButton
        {
            Label = d.IsReadOnly ? Strings.BlockEditor.Close : d.IsNew ? Strings.BlockEditor.SaveBlock : Strings.BlockEditor.Save,
            Size = CapsuleSize.Dialog,
            MinWidth = 140,
            Padding = new Thickness(18, 0, 18, 0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        BlocksPage.Grow(save);
        // This only announces Enter to assistive tools; Enter itself is handled by OnKeyDown.
        AutomationProperties.SetAcceleratorKey(save, Strings.Keys.Enter);
        save.Click += (_, _) => Save();
        Grid.SetColumn(save, 2);
        grid.Children.Add(Keep("save", save));

        var border = new Border
        {
            Padding = new Thickness(32, 0, 32, 0),
            MinHeight = 64,
            Background = BlockControls.B("DalraroBgSunkenBrush"),
            BorderBrush = BlockControls.B("DalraroLayerLineBrush"),
            BorderThickness = new Thickness(0, 1, 0, 0),
            Child = grid,
        };

        // 0: the hint and both controls share the row. 1: the hint takes its own row over
        // both. 2: each control takes a row of its own across the full width, the last
        // one first.
        var level = -1;
        // The controls are the grid's children other than the hint, in the order added: Cancel
        // then Save, or Save alone when read-only. Their first alignments are kept so they can be
        // restored after stacking.
        var buttons = grid.Children.OfType<FrameworkElement>().Where(c => c != hint).ToList();
        var alignments = buttons.Select(b => b.HorizontalAlignment).ToList();
        void Arrange()
        {
            // The room is the bar's width less its 32 padding each side. Before layout the width
            // is 0, so the room counts as unlimited and level 0 is chosen.
            var room = border.ActualWidth - 64;
            if (room <= 0) room = double.PositiveInfinity;
            // Each control counts 8 more for the column gap.
            var controls = buttons.Sum(b => Measure(b) + 8);

            // Example with room 500, hint 300, Cancel 120 and Save 140: controls = 128 + 148 =
            // 276, and 300 + 276 = 576 > 500, but 276 - 8 = 268 ≤ 500, so level 1. With room 250,
            // 268 > 250, so level 2.
            var need = Measure(hint) + controls <= room ? 0
                : controls - 8 <= room ? 1 : 2;
            // The grid is rearranged only when the level moves, so most size changes stop here.
            if (need == level) return;
            level = need;

            grid.RowDefinitions.Clear();
            // Level 0 needs one row, level 1 two (hint, then controls), and level 2 one for the
            // hint plus one per control. Example: two controls at level 2 give three rows.
            var rows = level == 0 ? 1 : level == 1 ? 2 : 1 + buttons.Count;
            for (var i = 0; i < rows; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Grid.SetColumnSpan(hint, level == 0 ? 1 : 3);
            for (var i = 0; i < buttons.Count; i++)
            {
                var button = buttons[i];
                var stacked = level == 2;
                // Stacked controls fill rows from the bottom, so the last one, Save, sits right
                // under the hint. Example with two: Cancel (i = 0) goes to row 1 + 2 - 1 - 0 = 2,
                // and Save (i = 1) to row 1.
                Grid.SetRow(button, level == 0 ? 0 : stacked ? 1 + buttons.Count - 1 - i : 1);
                // Side by side, the controls take the right-hand columns: with two, columns 1 and
                // 2; with Save alone, column 2.
                Grid.SetColumn(button, stacked ? 0 : 3 - buttons.Count + i);
                Grid.SetColumnSpan(button, stacked ? 3 : 1);
                button.HorizontalAlignment = stacked ? HorizontalAlignment.Stretch : alignments[i];
            }
            // Wrapped levels get 12 above and below so their rows clear the bar's edges.
            border.Padding = level == 0
                ? new Thickness(32, 0, 32, 0)
                : new Thickness(32, 12, 32, 12);
        }
        // Arrange runs on each size change and once now; this first run comes before the bar is
        // laid out, so it sees width 0 and picks level 0.
        border.SizeChanged += (_, _) => Arrange();
        Arrange();
        return border;
    }

    // ------- Keys and acting -----------------------------------------------------------

    private void OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // A question over the editor takes the key; without this, Return would save and
        // close behind a dialog that had not yet decided anything.
        if (_root.XamlRoot is { } root && BlockDialogs.IsOpen(root)) return;

        // A focused TextBox has already handled the key for itself; this runs afterwards, on the way up.
        var typing = e.OriginalSource is TextBox;
        // Handled keys from anything but a TextBox are left alone. Keys a TextBox marked handled
        // still count, so Enter in the name box saves and Escape cancels.
        if (e.Handled && !typing) return;
        switch (e.Key)
        {
            case Windows.System.VirtualKey.Enter:
                Save();
                e.Handled = true;
                break;
            case Windows.System.VirtualKey.Escape:
                Cancel();
                e.Handled = true;
                break;
        }
    }

    /// <summary>Saves the draft and goes back to the blocks; a read-only block just closes.</summary>
    internal void Save()
    {
        var d = _draft;
        // Does nothing before Render has made a draft.
        if (d is null) return;
        if (d.IsReadOnly)
        {
            Cancel();
            return;
        }
        // When the draft will not save, the rebuild draws whatever problems and refusal it now
        // reports, and the page stays open.
        if (!d.Save())
        {
            Rebuild();
            return;
        }
        // The saved block is selected on the Blocks page the editor returns to.
        _router.SelectedBlock = d.Block.Id;
        _router.Show(Page.Blocks);
    }

    private void Cancel()
    {
        // A new block has no Original, so no block is selected; an existing block is selected
        // again on the Blocks page.
        var original = _draft?.Original;
        if (original is not null) _router.SelectedBlock = original.Id;
        _router.Show(Page.Blocks);
    }

    // ------- For the state the dialogs run against -------------------------------------

    /// <summary>Asks the question the block, or its change, has consequences for.</summary>
    internal Task<SafetyAnswer> SafetyCheck()
    {
        // Without a draft or a XamlRoot it answers Cancelled without asking.
        if (_draft is not { } d || _root.XamlRoot is not { } root) return Task.FromResult(SafetyAnswer.Cancelled);
        return BlockDialogs.SafetyCheckAsync(root, _model, NameForDialogs(d), d.Block.ListIds);
    }

    /// <summary>Asks whether a block still held for longer may be switched off.</summary>
    internal Task<bool> UltraHardOff()
    {
        // Without a draft or a XamlRoot it answers false without asking.
        if (_draft is not { } d || _root.XamlRoot is not { } root) return Task.FromResult(false);
        return BlockDialogs.ConfirmUltraHardOffAsync(root, NameForDialogs(d));
    }

    /// <summary>
    /// Measures the element with unlimited room and returns the width it asks for; Arrange uses it
    /// to fit the hint and controls into the bar.
    /// </summary>
    internal static double Measure(FrameworkElement e)
    {
        e.Measure(new Windows.Foundation.Size(double.PositiveInfinity, double.PositiveInfinity));
        return e.DesiredSize.Width;
    }
}
