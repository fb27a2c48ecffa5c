using System;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Dalraro.App.Tray;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.System;
using Windows.UI.Text;

namespace Dalraro.App.Main;

// The full-window editor for one list: name and look for a list of one's own, the apps (chosen
// from the installed ones or dropped as files) and the websites, with Cancel and Save in a bar
// along the bottom.
internal sealed class ListEditorPage : IMainPage
{
    private readonly Grid _root = new() { Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent) };
    private readonly ScrollViewer _scroll = new() { HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled, IsTabStop = false };
    private readonly StackPanel _page = new() { Spacing = 16, Padding = new Thickness(32, 24, 32, 24) };
    private readonly StackPanel _apps = new();
    private readonly StackPanel _sites = new();
    private readonly Grid _bar = new() { ColumnSpacing = 8, RowSpacing = 8, VerticalAlignment = VerticalAlignment.Center };
    private readonly Border _barBorder;
    /// <summary>
    /// -1 matches no level, so the first ArrangeBar after a rebuild always places the children.
    /// </summary>
    private int _barLevel = -1;

    private readonly AppModel _model;
    private readonly Router _router;

    private ListDraft _draft;
    private Editor _editor;
    private object _look;
    private object _guard;

    private TextBox _name;
    private TextBlock _nameProblem;
    private PlainButton _lookButton;
    private TextBox _website;
    private PlainButton _add;
    private Border _notice;
    private TextBlock _overflow;
    private LitCard _sitesCard;                  // the Websites rows card, collapsed when the list holds none
    private Grid _zone;                          // the visible recipient for drag-and-drop
    private Rectangle _zoneEdge;
    private TextBlock _zoneWords;
    private Hyperlink _choose;
    private PlainButton _reset;
    private TextBlock _hint;
    private PlainButton _cancel;
    private PlainButton _save;

    // The apps a drag in progress resolves to, read once and shared by every later DragOver and
    // by the drop.
    private Task<InstalledApp[]> _dragApps;
    private InstalledApp[] _dragKnown;

    public ListEditorPage(AppModel model, Router router)
    {
        _model = model;
        _router = router;

        _root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        _root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        _scroll.Content = _page;
        _root.Children.Add(_scroll);

        _barBorder = new Border
        {
            MinHeight = 64,
            Padding = new Thickness(32, 12, 32, 12),
            BorderThickness = new Thickness(0, 1, 0, 0),
            Child = _bar,
        };
        Grid.SetRow(_barBorder, 1);
        _root.Children.Add(_barBorder);
        _root.KeyDown += OnKey;

        // One subscription at a time: Render can rebuild the page while it is on the window.
        _root.Loaded += (_, _) => { _router.PropertyChanged -= OnRouter; _router.PropertyChanged += OnRouter; };
        _root.Unloaded += (_, _) => _router.PropertyChanged -= OnRouter;
        _barBorder.SizeChanged += (_, _) => ArrangeBar();
    }

    // A website to start the next editor with; Render takes it for the EditList whose id it
    // names and clears it either way.
    internal static (Guid List, string Website)? PendingWebsite { get; set; }

    public FrameworkElement View => _root;
    internal ListDraft Draft => _draft;

    private IAppCatalog Catalog => _model.Env.Catalog;

    private void OnRouter(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Router.Editor))
        {
            Render();
        }
    }

    public void Render()
    {
        switch (_router.Editor)
        {
            case Editor.NewList: case Editor.EditList: break;
            default: return;
        }
        var look = (Appearance.IsDark, Appearance.IsContrast, Appearance.TextScale, Appearance.TextZoom, global::Dalraro.Localization.Strings.Language);
        // The draft is tied to the Editor instance, not to the list. A new Editor object starts a
        // fresh draft even for the same list, while re-renders with the same instance keep the
        // edits.
        if (_draft is null || !ReferenceEquals(_editor, _router.Editor))
        {
            _editor = _router.Editor;
            string typed = null;
            // A pending website is used only by an EditList whose id matches it.
            if (PendingWebsite is ({ } list, { } site) && _editor is Editor.EditList edit && edit.ListId == list)
            {
                typed = site;
            }
            // The pending website is cleared whether or not it was used, so it never reaches a
            // later editor.
            PendingWebsite = null;
            _draft = new ListDraft(_model, _editor, typed);
            // Clearing the stored look forces the Build below for the new draft.
            _look = null;
        }
        var about = _draft.Guard;
        // The tuples compare by value, so the page is rebuilt only when theme, contrast, text
        // size, zoom or language changes, or when the draft's guard changes. Other renders keep
        // the live controls and their focus.
        if (!Equals(look, _look) || !Equals(about, _guard))
        {
            _look = look;
            _guard = about;
            Build();
        }
    }

    // Every card surface, rule and chrome colour reads its one predecessor resource.
    private void Build()
    {
        var draft = _draft;
        _barBorder.Background = ListParts.B("DalraroBgSunkenBrush");
        _barBorder.BorderBrush = ListParts.B("DalraroLineBrush");
        _page.Children.Clear();
        _page.Children.Add(Breadcrumb(draft));
        var note = ListParts.Words(ListsText.EditorNote(Catalog, draft.List), "Footnote", "DalraroTextSecondaryBrush");
        // The negative margin takes back half the page spacing, so the note sits close to the
        // breadcrumb.
        note.Margin = new Thickness(0, -8, 0, 0);
        _page.Children.Add(note);
        if (draft.Guard is { } guard)
        {
            _page.Children.Add(new NoticeBar { Message = Copy.ListEditor.Guarded(guard.Item1, guard.Item2), MaxWidth = 560, HorizontalAlignment = HorizontalAlignment.Left });
        }

        // The body keeps a 560-point measure whatever the window's width.
        var columns = new Grid();
        columns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), MaxWidth = 560 });
        // The zero-star column takes the remaining width, so the body column stops at 560 points
        // instead of stretching.
        columns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Star) });
        var left = new StackPanel { Spacing = 16 };
        if (!draft.List.IsReadyMade)
        {
            left.Children.Add(Identity(draft));
        }
        left.Children.Add(AppsSection());
        left.Children.Add(WebsitesSection(draft));
        columns.Children.Add(left);
        _page.Children.Add(columns);

        BuildBar(draft);
        RefreshApps();
        RefreshWebsites();
    }

    // The breadcrumb: Lists as a link back, a chevron, then the list itself as the one heading.
    private TextBlock Breadcrumb(ListDraft draft)
    {
        var trail = ListParts.Words("", "ListsTitle", "DalraroTextPrimaryBrush");
        var link = new Hyperlink { UnderlineStyle = UnderlineStyle.None };
        link.Foreground = ListParts.B("DalraroTextSecondaryBrush");
        link.Click += (_, _) => Cancel();
        link.Inlines.Add(new Run { Text = Copy.Main.Lists });
        trail.Inlines.Add(link);
        var separator = EnSpace + "›" + EnSpace;
        var role = Text.Find("ListsCrumb");
        trail.Inlines.Add(new Run { Text = separator, FontSize = Appearance.Scaled(role.Size), FontWeight = new FontWeight((ushort)role.Weight), Foreground = ListParts.B("DalraroTextSecondaryBrush") });
        trail.Inlines.Add(new Run { Text = draft.IsNew ? Copy.ListsPage.NewList : draft.Original.Name });
        AutomationProperties.SetHeadingLevel(trail, AutomationHeadingLevel.Level1);
        return trail;
    }

    // Name and Look, side by side; at the larger text sizes Look falls beneath the name.
    private Grid Identity(ListDraft draft)
    {
        var large = Appearance.IsLargeText;
        var row = new Grid { ColumnSpacing = 12, RowSpacing = 16 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // Large text gives one column and two rows. Otherwise Look takes a fixed 200-point column
        // beside the name.
        if (large)
        {
            row.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            row.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }
        else
        {
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200) });
        }

        var name = new StackPanel { Spacing = 6 };
        name.Children.Add(ListParts.Words(Copy.ListEditor.Name, "WinBody", "DalraroTextPrimaryBrush"));
        _name = ListParts.Field(Copy.ListEditor.NamePlaceholder, Copy.ListEditor.Name);
        _name.TextWrapping = TextWrapping.Wrap;
        _name.Text = draft.Name;
        _name.TextChanged += (_, _) =>
        {
            draft.Name = _name.Text;
            // The name problem appears only once the draft shows problems, so typing in a fresh
            // list shows no error.
            _nameProblem.Visibility = draft.ShowsProblems && draft.NameProblem ? Visibility.Visible : Visibility.Collapsed;
        };
        name.Children.Add(_name);
        _nameProblem = ListParts.Words(Copy.ListEditor.ProblemName, "WinCaption", "DalraroNoticeTextBrush");
        _nameProblem.Visibility = draft.ShowsProblems && draft.NameProblem ? Visibility.Visible : Visibility.Collapsed;
        AutomationProperties.SetLiveSetting(_nameProblem, AutomationLiveSetting.Polite);
        name.Children.Add(_nameProblem);
        row.Children.Add(name);

        var look = new StackPanel { Spacing = 6 };
        look.Children.Add(ListParts.Words(Copy.ListEditor.Look, "WinBody", "DalraroTextPrimaryBrush"));
        _lookButton = new PlainButton
        {
            MinHeight = 32,
            Padding = new Thickness(10, 4, 10, 4),
            CornerRadius = new CornerRadius(4),
            Background = ListParts.B("DalraroWinButtonFillBrush"),
            BorderBrush = ListParts.B("DalraroWinButtonLineBrush"),
            BorderThickness = new Thickness(1),
        };
        _lookButton.Click += (_, _) => PickLook(_lookButton);
        look.Children.Add(_lookButton);
        if (large)
        {
            _lookButton.HorizontalAlignment = HorizontalAlignment.Left;
            Grid.SetRow(look, 1);
        }
        else
        {
            Grid.SetColumn(look, 1);
        }
        row.Children.Add(look);
        RefreshLook();
        return row;
    }

    private void RefreshLook()
    {
        if (_lookButton is null || _draft is null)
        {
            return;
        }
        var look = _draft.List.Look;
        // The field's swatch is painted from the same mapping the tray chips use.
        var content = new Grid { ColumnSpacing = 8 };
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var chip = new IdentityChip
        {
            Size = 20,
            Symbol = TrayController.Symbol(look.Symbol),
            Colour = TrayController.Colour(look.Color),
            VerticalAlignment = VerticalAlignment.Center,
        };
        chip.Apply();
        content.Children.Add(chip);
        var caption = Copy.ListEditor.LookValue(ListsText.SymbolName(look.Symbol), ListsText.ColourName(look.Color));
        var words = ListParts.Words(caption, "WinBody", "DalraroTextPrimaryBrush");
        words.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(words, 1);
        content.Children.Add(words);
        var chevron = ListParts.Glyph("M4.5 6.5 8 10l3.5-3.5", 16, 12, 1.3, ListParts.B("DalraroTextSecondaryBrush"));
        chevron.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(chevron, 2);
        content.Children.Add(chevron);
        _lookButton.Content = content;
        AutomationProperties.SetName(_lookButton, Copy.ListEditor.Look + ", " + caption);
    }

    // Popup register: opaque surface2, 1-point line, radius r (8), 12 padding, no shadow.
    // Every colour, then the list symbols; a choice redraws the picker.
    private void PickLook(FrameworkElement anchor)
    {
        var flyout = new Flyout
        {
            Placement = FlyoutPlacementMode.BottomEdgeAlignedLeft,
            FlyoutPresenterStyle = PopupStyle(),
        };
        StackPanel panel = null;
        void Rebuild()
        {
            panel.Children.Clear();
            var current = _draft.List.Look;
            panel.Children.Add(ListParts.Words(Copy.ListEditor.Colour, "ListsLabel", "DalraroTextSecondaryBrush"));
            var colours = new FlowPanel { Spacing = 6, RowSpacing = 6, HorizontalAlignment = HorizontalAlignment.Left };
            foreach (var colour in System.Enum.GetValues<IdentityColor>())
            {
                var refillable = colour == current.Color;
                var swatch = new Border
                {
                    Width = 24,
                    Height = 24,
                    CornerRadius = new CornerRadius(12),
                    Background = new SolidColorBrush(Appearance.IsContrast
                        ? Palette.System("WindowText")
                        : TrayController.Colour(colour).For(Appearance.IsDark).ToColor()),
                };
                var choice = Choice(swatch, refillable, ListsText.ColourName(colour), round: true);
                // The new look starts from the one shown when the picker was last drawn. Rebuild
                // then redraws the ring and the symbol tint for the new choice.
                choice.Click += (_, _) => { var draft = _draft; var look = current; look.Color = colour; draft.SetLook(look); RefreshLook(); Rebuild(); };
                colours.Children.Add(choice);
            }
            panel.Children.Add(colours);
            panel.Children.Add(ListParts.Words(Copy.ListEditor.Symbol, "ListsLabel", "DalraroTextSecondaryBrush"));
            var symbols = new FlowPanel { Spacing = 4, RowSpacing = 4, HorizontalAlignment = HorizontalAlignment.Left };
            // In high contrast the symbols use the text colour instead of the list colour.
            var mark = Appearance.IsContrast
                ? ListParts.B("DalraroTextPrimaryBrush")
                : new SolidColorBrush(TrayController.Colour(current.Color).For(Appearance.IsDark).ToColor());
            foreach (var symbol in IdentitySymbols.ListSymbols)
            {
                var icon = new IdentityIcon { Symbol = TrayController.Symbol(symbol), Width = 16, Height = 16, Foreground = mark };
                var choice = Choice(icon, symbol == current.Symbol, ListsText.SymbolName(symbol), round: false);
                choice.Click += (_, _) => { var draft = _draft; var look = current; look.Symbol = symbol; draft.SetLook(look); RefreshLook(); Rebuild(); };
                symbols.Children.Add(choice);
            }
            panel.Children.Add(symbols);
        }
        panel = new StackPanel { Spacing = 8, Width = 276 };
        Rebuild();
        flyout.Content = panel;
        flyout.ShowAt(anchor);
    }

    // A picker entry: a ring around the chosen colour disc, a filled plate behind the chosen
    // symbol, and a radio button to assistive technology.
    private static PlainButton Choice(FrameworkElement face, bool chosen, string name, bool round)
    {
        const double Diameter = 32;
        face.HorizontalAlignment = HorizontalAlignment.Center;
        face.VerticalAlignment = VerticalAlignment.Center;
        var plate = new PlainButton
        {
            Content = face,
            Width = Diameter,
            Height = Diameter,
            HorizontalAlignment = HorizontalAlignment.Left,
            HorizontalContentAlignment = HorizontalAlignment.Center,
            CornerRadius = new CornerRadius(round ? Diameter / 2 : 4),
            Background = chosen && !round ? ListParts.B("DalraroNavSelectedBrush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent),
            BorderBrush = chosen ? ListParts.B(round ? "DalraroTextPrimaryBrush" : "DalraroTileEdgeSelectedBrush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent),
            BorderThickness = new Thickness(round ? 2 : 1),
        };
        AutomationProperties.SetName(plate, name);
        AutomationProperties.SetAutomationControlType(plate, AutomationControlType.RadioButton);
        AutomationProperties.SetItemStatus(plate, chosen ? Copy.ListsPage.Selected : "");
        return plate;
    }

    // One flyout surface for every popup: opaque surface2, 1-point line, radius r, 12 padding.
    private static Style PopupStyle()
    {
        var style = new Style(typeof(FlyoutPresenter));
        style.Setters.Add(new Setter(Control.BackgroundProperty, ListParts.B("DalraroSurface2Brush")));
        style.Setters.Add(new Setter(Control.BorderBrushProperty, ListParts.B("DalraroLineBrush")));
        style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(1)));
        style.Setters.Add(new Setter(Control.CornerRadiusProperty, new CornerRadius(8)));
        style.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(12)));
        return style;
    }

    // The Apps heading, its rows card and the drop zone beneath. Files dropped anywhere on the
    // section that resolve to installed apps are added; while such a drag is over it the zone
    // lights up.
    private StackPanel AppsSection()
    {
        var section = new StackPanel { Spacing = 6, Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent), AllowDrop = true };
        var heading = ListParts.Words(Copy.ListsPage.Apps, "ListsStrong", "DalraroTextPrimaryBrush");
        AutomationProperties.SetHeadingLevel(heading, AutomationHeadingLevel.Level2);
        section.Children.Add(heading);
        var card = ListParts.Card(_apps, 12, new Thickness(8, 4, 8, 4), Copy.ListsPage.Apps);
        AutomationProperties.SetAutomationControlType(card, AutomationControlType.List);
        section.Children.Add(card);
        section.Children.Add(DropZone());
        section.DragEnter += OnDragOver;
        section.DragOver += OnDragOver;
        section.DragLeave += (_, e) =>
        {
            // The bubbled DragLeave of a child the cursor just crossed carries the cursor inside
            // this container; only leaving the container itself ends the drag.
            var position = e.GetPosition(section);
            // Points on or beyond the section's edges count as outside. A child's DragLeave inside
            // the bounds leaves the drag and the lit zone as they are.
            if (position.X > 0 && position.Y > 0 && position.X < section.ActualWidth && position.Y < section.ActualHeight)
            {
                return;
            }
            EndDrag();
        };
        section.Drop += OnDrop;
        return section;
    }

    // The Apps rows, rebuilt on every change so a removal leaves nothing half-hovered. The
    // trailing row is the category row when the list holds categories.
    private void RefreshApps()
    {
        var draft = _draft;
        _apps.Children.Clear();
        var rows = ListsText.AppRows(Catalog, draft.List);
        // With the category row showing, the last app row keeps its divider beneath it.
        var separated = !draft.List.Categories.IsEmpty;
        for (var i = 0; i < rows.Length; i++)
        {
            var app = rows[i];
            var index = i;
            // The row index is captured so focus can return near the removed row once the rows are
            // rebuilt.
            System.Action remove = draft.CanRemove ? () => { draft.Remove(app); RefreshApps(); FocusRemoveNear(index); } : null;
            // Only the last row drops its divider, and only when no category row follows it.
            _apps.Children.Add(ListParts.AppRow(Catalog, app, i == rows.Length - 1 && !separated, remove));
        }
        if (separated)
        {
            _apps.Children.Add(ListParts.CategoryRow(true));
        }
        // The empty line shows only when the list has neither apps nor categories.
        if (rows.IsEmpty && !separated)
        {
            var empty = ListParts.Words(Copy.ListsPage.NoApps, "WinBody", "DalraroTextSecondaryBrush");
            empty.Padding = new Thickness(6, 10, 6, 10);
            _apps.Children.Add(empty);
        }
    }

    // After a removal, focus the remove button nearest the removed row, or the choose link
    // when none is left.
    private void FocusRemoveNear(int index)
    {
        // Each row is a Grid whose first button is its remove button. Rows without one, such as
        // the category row, are skipped.
        var remaining = _apps.Children
            .OfType<Grid>()
            .Select(row => row.Children.OfType<PlainButton>().FirstOrDefault())
            .OfType<PlainButton>()
            .ToList();
        if (remaining.Count > 0)
        {
            // Removing the last row moves focus to the new last remove button.
            remaining[System.Math.Min(index, remaining.Count - 1)].Focus(FocusState.Keyboard);
        }
        else
        {
            _choose?.Focus(FocusState.Keyboard);
        }
    }

    // The drop zone: a rounded edge and one line of words over it.
    private Grid DropZone()
    {
        _zone = new Grid { MinHeight = 44, CornerRadius = new CornerRadius(12) };
        _zoneEdge = new Rectangle { RadiusX = 12, RadiusY = 12, StrokeThickness = 1.5, IsHitTestVisible = false };
        _zone.Children.Add(_zoneEdge);
        _zoneWords = ListParts.Words("", "Footnote", "DalraroTextSecondaryBrush");
        _zoneWords.TextAlignment = TextAlignment.Center;
        _zoneWords.VerticalAlignment = VerticalAlignment.Center;
        _zoneWords.Margin = new Thickness(12, 8, 12, 8);
        _zoneWords.IsTabStop = false;
        _zone.Children.Add(_zoneWords);
        ShowZone(false);
        return _zone;
    }

    // The two states of the zone: the accent fill and one solid rectangle while an app is
    // dragged over it, otherwise the dashed rest state cueing both gestures with
    // the keyboard action as words.
    private void ShowZone(bool target)
    {
        if (_zone is null || _zoneEdge is null || _zoneWords is null)
        {
            return;
        }
        _zoneWords.Inlines.Clear();
        if (target)
        {
            _zone.Background = ListParts.B("DalraroNavSelectedBrush");
            _zoneEdge.Stroke = ListParts.B("DalraroTileEdgeSelectedBrush");
            // An empty dash array draws a solid edge.
            _zoneEdge.StrokeDashArray = new DoubleCollection();
            _zoneWords.Inlines.Add(new Run { Text = _dragKnown is { Length: >= 1 } known ? Copy.ListsPage.DropToAdd(known[0].Name) : Copy.ListsPage.DropToAddApp, FontWeight = Microsoft.UI.Text.FontWeights.Bold, Foreground = ListParts.B("DalraroAccentTextBrush") });
        }
        else
        {
            _zone.Background = null;
            _zoneEdge.Stroke = ListParts.B("DalraroListsDropZoneLineBrush");
            _zoneEdge.StrokeDashArray = [3, 2];
            _zoneWords.Inlines.Add(new Run { Text = Copy.ListEditor.DragApps + Formats.SentenceGap });
            // A new link is made each time the zone returns to rest, so _choose always points at
            // the one on screen.
            _choose = new Hyperlink { UnderlineStyle = UnderlineStyle.None };
            _choose.Foreground = ListParts.B("DalraroAccentTextBrush");
            _choose.FontWeight = Microsoft.UI.Text.FontWeights.Bold;
            _choose.Inlines.Add(new Run { Text = Copy.ListEditor.ChooseApp });
            _choose.Click += (_, _) => ChooseApp(_zone);
            _zoneWords.Inlines.Add(_choose);
        }
    }

    // The picker the dashed zone's action opens, with one flyout register.
    private void ChooseApp(FrameworkElement anchor)
    {
        var flyout = new Flyout { Placement = FlyoutPlacementMode.BottomEdgeAlignedLeft, FlyoutPresenterStyle = PopupStyle() };
        var panel = new StackPanel { Spacing = 8, Width = 276 };
        panel.Children.Add(ListParts.Words(Copy.ListEditor.ChooseAppTitle, "ListsStrong", "DalraroTextPrimaryBrush"));
        var filter = ListParts.Field(Copy.ListEditor.FilterApps, Copy.ListEditor.FilterApps);
        panel.Children.Add(filter);
        var results = new StackPanel { Spacing = 2 };
        AutomationProperties.SetName(results, Copy.ListEditor.ChooseAppTitle);
        AutomationProperties.SetAutomationControlType(results, AutomationControlType.List);
        var cover = new ScrollViewer { Content = results, MaxHeight = 264, IsTabStop = false };
        panel.Children.Add(cover);
        void Candidates()
        {
            results.Children.Clear();
            var needle = filter.Text.Trim();
            var compare = global::Dalraro.Localization.Strings.Culture.CompareInfo;
            var matched = Catalog.InstalledApps()
                .Where(app => !_draft.List.Contains(app.Id))
                .Where(app => needle.Length == 0 || compare.IndexOf(app.Name, needle, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0)
                .ToList();
            foreach (var app in matched)
            {
                var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
                row.Children.Add(new AppIconView(Catalog, app.Id, 20, 5, true) { VerticalAlignment = VerticalAlignment.Center });
                var words = ListParts.Words(app.Name, "WinBody", "DalraroTextPrimaryBrush");
                words.VerticalAlignment = VerticalAlignment.Center;
                row.Children.Add(words);
                var choice = new PlainButton { Content = row, MinHeight = 36, Padding = new Thickness(8, 4, 8, 4) };
                AutomationProperties.SetName(choice, app.Name);
                AutomationProperties.SetAutomationControlType(choice, AutomationControlType.ListItem);
                var chosen = app;
                // A choice adds the app, closes the picker and refreshes the rows and the note.
                choice.Click += (_, _) => { _draft.Add(chosen.Ref); flyout.Hide(); RefreshApps(); RefreshNote(); };
                results.Children.Add(choice);
            }
            if (matched.Count == 0)
            {
                var empty = ListParts.Words(Copy.ListEditor.NoAppsFound, "WinBody", "DalraroTextSecondaryBrush");
                empty.Padding = new Thickness(8);
                results.Children.Add(empty);
            }
        }
        filter.TextChanged += (_, _) => Candidates();
        filter.KeyDown += (_, e) =>
        {
            // Down moves focus from the filter to the first result. When there are no results the
            // key is left alone.
            if (e.Key == VirtualKey.Down)
            {
                var first = results.Children.OfType<PlainButton>().FirstOrDefault();
                if (first is not null)
                {
                    first.Focus(FocusState.Keyboard);
                    e.Handled = true;
                }
            }
        };
        Candidates();
        flyout.Content = panel;
        // The filter takes focus only once the flyout has opened.
        flyout.Opened += (_, _) => filter.Focus(FocusState.Programmatic);
        flyout.ShowAt(anchor);
    }

    // Keep the note under the breadcrumb current with the list's apps.
    private void RefreshNote()
    {
        // This depends on Build adding the note as the second child, right after the breadcrumb.
        if (_page.Children.Count > 1 && _page.Children[1] is TextBlock note && _draft is not null)
        {
            note.Text = ListsText.EditorNote(Catalog, _draft.List);
        }
    }

    // The one finally of the async chain: a `DragOperationDeferral` must complete even when the
    // package cannot be read, or the source's drag waits on it forever.
    private async void OnDragOver(object sender, DragEventArgs e)
    {
        e.Handled = true;
        // Drags that carry no files are refused at once, without a deferral or a read.
        if (!e.DataView.Contains(StandardDataFormats.StorageItems))
        {
            e.AcceptedOperation = DataPackageOperation.None;
            return;
        }
        // The deferral is taken before the first await, so the drag source waits for the result to
        // be decided.
        var deferral = e.GetDeferral();
        try
        {
            // The package is read once per drag. Every later DragOver awaits this same task, and
            // so does the drop, until EndDrag clears it.
            _dragApps ??= Resolve(e.DataView);
            var apps = await _dragApps;
            // _dragKnown is null until the first resolution of this drag, so the zone is lit once
            // rather than on every DragOver.
            var first = _dragKnown is null;
            _dragKnown = apps;
            // Copy is offered only when at least one dropped file resolved to an installed app.
            // Otherwise the cursor shows the drop as refused.
            e.AcceptedOperation = apps.Length > 0 ? DataPackageOperation.Copy : DataPackageOperation.None;
            if (first && apps.Length > 0)
            {
                ShowZone(true);
            }
        }
        catch (Exception)
        {
            // A package that cannot be resolved refuses the drop, and the next DragOver reads it again.
            _dragApps = null;
            e.AcceptedOperation = DataPackageOperation.None;
        }
        finally
        {
            deferral.Complete();
        }
    }

    // Storage paths only: an item without a path is skipped, and an empty set refuses the drop.
    private async Task<InstalledApp[]> Resolve(DataPackageView data)
    {
        var paths = await data.GetStorageItemsAsync();
        var candidates = paths
            .Select(item => item.Path)
            .Where(path => !string.IsNullOrEmpty(path))
            .Select(path => Catalog.AppAt(path!))
            .OfType<InstalledApp>()
            .DistinctBy(app => app.Id)
            .ToArray();
        return candidates;
    }

    // A drop adds each resolved app to the draft; the deferral completes and the drag ends
    // whatever happens.
    private async void OnDrop(object sender, DragEventArgs e)
    {
        e.Handled = true;
        var deferral = e.GetDeferral();
        try
        {
            // A drop with no DragOver before it finds no task, so nothing is added.
            var apps = _dragApps is null ? System.Array.Empty<InstalledApp>() : await _dragApps;
            foreach (var app in apps)
            {
                _draft?.Add(app.Ref);
            }
            if (apps.Length > 0)
            {
                e.AcceptedOperation = DataPackageOperation.Copy;
                RefreshApps();
                RefreshNote();
            }
        }
        catch (Exception)
        {
            // A package that cannot be resolved adds nothing.
            e.AcceptedOperation = DataPackageOperation.None;
        }
        finally
        {
            deferral.Complete();
            // EndDrag runs after the deferral completes, so the next drag starts with no cached
            // task and an unlit zone.
            EndDrag();
        }
    }

    // Forget the drag, and put the zone back to rest if it was lit.
    private void EndDrag()
    {
        // The lit state is read before the fields are cleared, because ShowZone takes its words
        // from _dragKnown.
        var shown = _dragKnown?.Length > 0;
        _dragApps = null;
        _dragKnown = null;
        if (shown)
        {
            ShowZone(false);
        }
    }

    // The Website field with its Add button, the refusal notice, the over-cap line and the rows
    // card. Return in a non-blank field also adds.
    private StackPanel WebsitesSection(ListDraft draft)
    {
        var body = new StackPanel { Spacing = 6 };
        var heading = ListParts.Words(Copy.ListsPage.WebsitesHeading, "ListsStrong", "DalraroTextPrimaryBrush");
        AutomationProperties.SetHeadingLevel(heading, AutomationHeadingLevel.Level2);
        body.Children.Add(heading);
        var bar = new Grid { ColumnSpacing = 8 };
        bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        _website = ListParts.Field(Copy.ListEditor.AddWebsite, Copy.ListEditor.AddWebsiteLabel);
        _website.TextWrapping = TextWrapping.Wrap;
        _website.Text = draft.WebsiteText;
        _website.TextChanged += (_, _) =>
        {
            // Text set back from the draft after a refusal is not a new edit, so the refusal
            // stays until the next one.
            if (_website.Text == draft.WebsiteText && draft.Invalid)
            {
                return;
            }
            draft.Typed(_website.Text);
            RefreshNotice();
        };
        _website.KeyDown += (_, e) =>
        {
            // A blank field does not handle Return. The key then reaches the page handler, which
            // saves.
            if (e.Key == VirtualKey.Enter && _website.Text.Trim().Length > 0)
            {
                AddWebsites();
                e.Handled = true;
            }
        };
        bar.Children.Add(_website);
        _add = ListParts.Standard(Copy.ListEditor.Add, minWidth: 0, padding: 16);
        _add.VerticalAlignment = VerticalAlignment.Top;
        _add.Click += (_, _) => AddWebsites();
        Grid.SetColumn(_add, 1);
        bar.Children.Add(_add);
        body.Children.Add(bar);
        _notice = new Border
        {
            Padding = new Thickness(12, 10, 12, 10),
            CornerRadius = new CornerRadius(8),
            Background = ListParts.B("DalraroNoticeFillBrush"),
            BorderBrush = ListParts.B("DalraroNoticeLineBrush"),
            BorderThickness = new Thickness(1),
        };
        AutomationProperties.SetLiveSetting(_notice, AutomationLiveSetting.Assertive);
        body.Children.Add(_notice);
        _overflow = ListParts.Words("", "WinCaption", "DalraroNoticeTextBrush");
        AutomationProperties.SetLiveSetting(_overflow, AutomationLiveSetting.Polite);
        body.Children.Add(_overflow);
        _sitesCard = ListParts.Card(_sites, 12, new Thickness(8, 2, 8, 2), Copy.ListsPage.WebsitesHeading);
        AutomationProperties.SetAutomationControlType(_sitesCard, AutomationControlType.List);
        body.Children.Add(_sitesCard);
        body.Children.Add(ListParts.Words(ListsText.Coverage(_model), "WinCaption", "DalraroTextSecondaryBrush"));
        return body;
    }

    private void AddWebsites()
    {
        if (_draft is null || _website is null)
        {
            return;
        }
        _draft.WebsiteText = _website.Text;
        _draft.AddWebsites();
        // The field shows whatever text the draft kept after adding, such as refused text.
        _website.Text = _draft.WebsiteText;
        // The caret goes to the end of the text left in the field.
        _website.SelectionStart = _website.Text.Length;
        RefreshWebsites();
    }

    // The website rows, rebuilt; the rows card hides while the list holds none.
    private void RefreshWebsites()
    {
        var draft = _draft;
        _sites.Children.Clear();
        var sites = draft.List.Websites;
        for (var i = 0; i < sites.Length; i++)
        {
            var site = sites[i];
            System.Action remove = draft.CanRemove ? () => { draft.RemoveWebsite(site); RefreshWebsites(); _website?.Focus(FocusState.Keyboard); } : null;
            _sites.Children.Add(ListParts.WebsiteRow(site, i == sites.Length - 1, remove));
        }
        if (_sitesCard is not null)
        {
            _sitesCard.Visibility = sites.IsEmpty ? Visibility.Collapsed : Visibility.Visible;
        }
        RefreshNotice();
    }

    private void RefreshNotice()
    {
        var draft = _draft;
        if (_notice is not null)
        {
            _notice.Visibility = draft.Invalid ? Visibility.Visible : Visibility.Collapsed;
            // The notice is brought into view whenever it shows a refusal.
            if (draft.Invalid)
            {
                // A refusal is scrolled into view, since it can be below the visible part of the
                // page.
                _notice.StartBringIntoView();
                var block = ListParts.Words("", "Footnote", "DalraroNoticeTextBrush");
                if (draft.Suggestion is { } fix)
                {
                    // The suggested form is set in bold within the sentence.
                    var text = Copy.ListEditor.InvalidWebsiteTry(fix);
                    var at = text.IndexOf(fix, System.StringComparison.Ordinal);
                    // Text before the suggestion is added only when there is any.
                    if (at > 0)
                    {
                        block.Inlines.Add(new Run { Text = text[..at] });
                    }
                    block.Inlines.Add(new Run { Text = fix, FontWeight = Microsoft.UI.Text.FontWeights.Bold });
                    if (at >= 0 && at + fix.Length < text.Length)
                    {
                        block.Inlines.Add(new Run { Text = text[(at + fix.Length)..] });
                    }
                }
                else
                {
                    block.Text = Copy.ListEditor.InvalidWebsite;
                }
                _notice.Child = block;
            }
        }
        if (_overflow is not null)
        {
            _overflow.Text = draft.Overflow > 0 ? Copy.ListEditor.OverCap(draft.Overflow) : "";
            _overflow.Visibility = draft.Overflow > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
        if (_add is not null)
        {
            // Add is usable only for non-blank text that has not been refused.
            ListParts.SetUsable(_add, draft.WebsiteText.Trim().Length > 0 && !draft.Invalid);
        }
    }

    // The bottom bar: the reset verb for a ready-made list, the keys hint, Cancel and Save;
    // ArrangeBar lays them out for the width.
    private void BuildBar(ListDraft draft)
    {
        _bar.Children.Clear();
        _bar.ColumnDefinitions.Clear();
        _bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        _bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        _bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        _bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        _reset = null;
        if (draft.List.IsReadyMade)
        {
            _reset = WinButton.TextAction(Copy.ListEditor.ResetToDefault, "WinBodyStrong");
            _reset.Padding = new Thickness(12, 0, 12, 0);
            _reset.VerticalAlignment = VerticalAlignment.Center;
            // Reset is usable only when removals are allowed.
            ListParts.SetUsable(_reset, draft.CanRemove);
            _reset.Click += (_, _) => { draft.ResetToDefault(); RefreshApps(); RefreshWebsites(); RefreshNote(); };
            _bar.Children.Add(_reset);
        }
        _hint = ListParts.Words(Copy.ListEditor.Keys, "WinCaption", "DalraroTextSecondaryBrush");
        _hint.TextAlignment = TextAlignment.Right;
        _hint.VerticalAlignment = VerticalAlignment.Center;
        _hint.Margin = new Thickness(0, 0, 8, 0);
        AutomationProperties.SetAccessibilityView(_hint, AccessibilityView.Raw);
        _bar.Children.Add(_hint);
        _cancel = ListParts.Standard(Copy.ListEditor.Cancel);
        _cancel.VerticalAlignment = VerticalAlignment.Center;
        AutomationProperties.SetAcceleratorKey(_cancel, Copy.Pause.EscKey);
        _cancel.Click += (_, _) => Cancel();
        _bar.Children.Add(_cancel);
        _save = ListParts.Capsule(Copy.ListEditor.Save);
        _save.VerticalAlignment = VerticalAlignment.Center;
        AutomationProperties.SetAcceleratorKey(_save, Copy.Keys.Enter);
        _save.Click += (_, _) => Save();
        _bar.Children.Add(_save);
        // The bar's children were just recreated, so the cached level is dropped to force their
        // placement.
        _barLevel = -1;
        ArrangeBar();
    }

    private void ArrangeBar()
    {
        if (_hint is null || _cancel is null || _save is null)
        {
            return;
        }
        // Measure what the branch needs, not what the previous arrangement left, so the widths
        // below agree with the resize whose branch they choose.
        static double Width(FrameworkElement g)
        {
            // Measuring with an unbounded size gives each element's natural width, not the width
            // it was squeezed to last time.
            g.Measure(new Windows.Foundation.Size(double.PositiveInfinity, double.PositiveInfinity));
            return g.DesiredSize.Width;
        }
        // 64 is the border's padding, 32 on each side.
        var available = _barBorder.ActualWidth - 64;
        // Before the first layout the width is zero. An infinite width then picks the one-row
        // arrangement until SizeChanged measures again.
        if (available <= 0)
        {
            available = double.PositiveInfinity;
        }
        var actions = Width(_cancel) + Width(_save) + 8;
        var verb = _reset is null ? 0 : Width(_reset) + 8;
        var note = Width(_hint);
        // Three steps: all on one row; the hint above the verb and the actions; then hint,
        // verb and actions each on a row of their own.
        var level = verb + note + actions + 8 <= available ? 0 : verb + actions <= available ? 1 : 2;
        // An unchanged level leaves the grid alone. Otherwise every SizeChanged would clear and
        // re-add rows.
        if (level == _barLevel)
        {
            return;
        }
        _barLevel = level;
        _bar.RowDefinitions.Clear();
        for (var row = 0; row <= level; row++)
        {
            _bar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }
        // The hint sits left of the actions, or alone on the first row once they no longer fit.
        Place(_hint, 0, level == 0 ? 1 : 0, level == 0 ? 1 : 4);
        // The verb shares the actions' row, on its own row beneath the hint at the narrowest.
        if (_reset is not null)
        {
            // At level 1 the verb moves to row 1 beside the actions. At level 2 it spans the row
            // above them.
            Place(_reset, level != 0 ? 1 : 0, 0, level == 2 ? 4 : 1);
        }
        // Cancel and Save always sit on the last row, which is the row numbered by the level.
        Place(_cancel, level, 2);
        Place(_save, level, 3);
    }

    private void OnKey(object sender, KeyRoutedEventArgs e)
    {
        switch (e.Key)
        {
            case VirtualKey.Enter:
                // A focused link keeps Return for itself; elsewhere Return saves.
                if (FocusManager.GetFocusedElement(_root.XamlRoot) is Hyperlink)
                {
                    break;
                }
                Save();
                e.Handled = true;
                break;
            case VirtualKey.Escape:
                Cancel();
                e.Handled = true;
                break;
        }
    }

    private void Save()
    {
        var draft = _draft;
        if (draft is null)
        {
            return;
        }
        if (_website is not null)
        {
            // Text typed but not yet added goes to the draft, so Save judges it too.
            draft.WebsiteText = _website.Text;
        }
        if (!draft.Save())
        {
            if (_website is not null)
            {
                // After a failed save, the field shows the draft's text again.
                _website.Text = draft.WebsiteText;
            }
            RefreshWebsites();
            if (_nameProblem is not null)
            {
                // After a save attempt, the name problem shows whenever there is one, whether or
                // not problems were showing before.
                _nameProblem.Visibility = draft.NameProblem ? Visibility.Visible : Visibility.Collapsed;
            }
            // Focus goes to the first problem, the name before the website.
            if (draft.NameProblem)
            {
                _name?.Focus(FocusState.Keyboard);
            }
            else if (draft.Invalid)
            {
                _website?.Focus(FocusState.Keyboard);
            }
            return;
        }
        Leave(draft.List.Id);
    }

    private void Cancel()
    {
        Leave(_draft?.Original?.Id);
    }

    // Go back to the block the edit came from, otherwise to Lists with the list selected.
    private void Leave(Guid? list)
    {
        var block = _draft?.ForBlock;
        // Clearing the draft and editor makes the next editor start fresh, even one for the same
        // list.
        _draft = null;
        _editor = null;
        // The block editor keeps the block's draft, a new block's included, while the list is
        // made, so the block is returned to even when it is not saved in the model yet.
        if (block is { } id)
        {
            _router.Edit(new Editor.EditBlock(id));
            return;
        }
        if (list is { } picked)
        {
            _router.SelectedList = picked;
        }
        _router.Show(Dalraro.AppCore.Page.Lists);
    }

    // A test seam: puts text into the website field and adds it, as typing and Return would.
    internal void PreviewInvalid(string typed)
    {
        // Before Build has made the field, there is nothing to fill.
        if (_website is null)
        {
            return;
        }
        _website.Text = typed;
        AddWebsites();
        _website.Focus(FocusState.Programmatic);
    }

    // A test seam for the surface's row hover: the same fill the pointer sets on a real card
    // row, applied by the row's own handler.
    internal void PreviewHover(int index)
    {
        if (_apps.Children.ElementAtOrDefault(index) is Grid row)
        {
            ListParts.PreviewHover(row);
        }
    }

    /// <summary>
    /// U+2002, an en space, spaces the breadcrumb chevron.
    /// </summary>
    private static readonly string EnSpace = char.ConvertFromUtf32(0x2002);

    internal static void Place(FrameworkElement e, int row, int column, int span = 1)
    {
        Grid.SetRow(e, row);
        Grid.SetColumn(e, column);
        Grid.SetColumnSpan(e, span);
    }
}
