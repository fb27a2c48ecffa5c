/*
 * Shows the app lists page: a header with a title, a search field and a new-list button, the
 * matching lists grouped as ready-made and the user's own, and, on a wide page, a detail pane for
 * the shown list. Render is the one refresh path. It compares tuples of what the header, body and
 * detail depend on with the last ones built, rebuilds only the parts whose inputs changed, then
 * repaints row states. Selection, search text, focus requests and the delete dialog live on the
 * router, and the page follows its property changes while loaded. Files dragged onto a row are
 * resolved to installed apps and added to that list, and the detail pane is hidden while the drag
 * lasts.
 */
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using System.Windows.Input;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Threading.Tasks;
using Dalraro.App.Tray;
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
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;

namespace Dalraro.App.Main;

/// <summary>
/// A page object, not a control: View exposes the root grid, and the fields hold the elements that
/// Render reuses or rebuilds.
/// </summary>
internal sealed class ListsPage : IMainPage
{
  /// <summary>
  /// The most app icons drawn in a row's strip; any further apps are counted in a text after it.
  /// </summary>
  private const int RowIcons = 5;
  private readonly AppModel _model;
  private readonly global::Dalraro.AppCore.Router _router;
  private readonly TextBox _search;
  private readonly Grid _header = new()
  {
    Padding = new(32, 24, 32, 0),
    ColumnSpacing = 12,
    RowSpacing = 12
  };
  private readonly Grid _searchBox = new() { VerticalAlignment = VerticalAlignment.Center };
  private TextBlock? _title;
  private PlainButton? _newList;
  // The header only needs to be rebuilt for what it shows, and for nothing else: not for what
  // is typed, not for a resize that changes width only, and not for whichever list is selected.
  private object? _look;
  /// <summary>
  /// The last body and detail keys Render built from. Setting either to null forces that part to
  /// rebuild on the next Render.
  /// </summary>
  private object? _listShape;
  private object? _detailShape;
  private readonly ScrollViewer _scroll;
  private readonly Grid _body = new() { Padding = new(32, 0, 32, 24), ColumnSpacing = 24 };
  private readonly StackPanel _column = new() { Spacing = 8 };
  private readonly StackPanel _detail = new() { Spacing = 12, Padding = new(0, 6, 0, 0) };
  /// <summary>
  /// The transparent brush makes the empty parts of the page hit-testable, so drag events arrive
  /// over all of it and not only over its children.
  /// </summary>
  private readonly Grid _root = new() { Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent), AllowDrop = true };
  /// <summary>
  /// Rows in display order, ready-made lists first. Keyboard moves and drop hit-testing both walk
  /// this order.
  /// </summary>
  private readonly List<Row> _rows = [];
  /// <summary>
  /// Whether the search box currently sits on its own header row; ArrangeHeader relaxes only when
  /// this changes.
  /// </summary>
  private bool _stacked;
  /// <summary>
  /// Set while a delete confirmation is showing, so a second request from Loaded or from the router
  /// opens no second dialog.
  /// </summary>
  private bool _dialogOpen;
  // The apps a drag carries, resolved once it has entered.
  private Task<InstalledApp[]>? _dragApps;
  // What is known about DataView once it has been resolved, without awaiting.
  private InstalledApp[]? _dragKnown;
  private bool _dragging;
  /// <summary>
  /// The id of the row under the pointer during a drag, or null when the pointer is not over any
  /// row.
  /// </summary>
  private Guid? _dropTarget;
  /// <summary>
  /// Starts at 220 until BuildHeader measures the placeholder text.
  /// </summary>
  private double _searchWidth = 220;

  public ListsPage(AppModel model, global::Dalraro.AppCore.Router router)
  {
    _model = model;
    _router = router;
    // Horizontal scrolling is off, so the body is given the page's width and its star column can
    // fill it.
    _scroll = new() { Margin = new(0, 18, 0, 0), HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled, IsTabStop = false };
    _root.RowDefinitions.Add(new() { Height = GridLength.Auto });
    _root.RowDefinitions.Add(new() { Height = new(1, GridUnitType.Star) });
    _header.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
    _header.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
    _header.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
    _root.Children.Add(_header);

    _search = ListParts.Field(Copy.ListsPage.Find, Copy.ListsPage.FindName, 32);
    // The field starts from the router's search text, so a query survives the page being rebuilt;
    // every keystroke is written back to the router.
    _search.Text = router.ListSearch;
    _search.TextChanged += (_, _) => _router.ListSearch = _search.Text;
    _search.KeyDown += OnSearchKey;
    // This only announces Ctrl+F to assistive technology; the accelerator added to the root below
    // does the work.
    AutomationProperties.SetAcceleratorKey(_search, Formats.Shortcut(true, false, false, "F"));
    _searchBox.Children.Add(_search);

    _scroll.Content = _body;
    Grid.SetRow(_scroll, 1);
    _root.Children.Add(_scroll);

    AutomationProperties.SetName(_column, Copy.Main.Lists);
    var find = new KeyboardAccelerator { Key = Windows.System.VirtualKey.F, Modifiers = Windows.System.VirtualKeyModifiers.Control };
    find.Invoked += (_, e) => { FocusSearch(); e.Handled = true; };
    _root.KeyboardAccelerators.Add(find);
    // Hidden placement keeps the page from showing a tooltip for the Ctrl+F shortcut.
    _root.KeyboardAcceleratorPlacementMode = KeyboardAcceleratorPlacementMode.Hidden;
    // Every resize goes through Render. The cache keys decide whether anything is actually
    // rebuilt, and ArrangeHeader re-checks whether the header must stack.
    _root.SizeChanged += (_, _) => Render();
    // Unhooked again: the page goes away and comes back between tabs, and a handler that stays
    // attached queues a second focus after the first.
    _root.Loaded += (_, _) =>
    {
      _router.PropertyChanged -= OnRouter;
      _router.PropertyChanged += OnRouter;
      // Requests made while the page was away are honoured when it comes back: a pending search
      // focus, or a delete confirmation still set on the router.
      if (_router.FocusListSearch) FocusSearch();
      if (_router.Dialog is Dialog.DeleteList deleting) ShowDelete(deleting.ListId);
    };
    _root.Unloaded += (_, _) => _router.PropertyChanged -= OnRouter;
    _root.DragEnter += OnDragOver;
    _root.DragOver += OnDragOver;
    _root.DragLeave += OnDragLeave;
    _root.Drop += OnDrop;

  }

  public FrameworkElement View => _root;
  private IAppCatalog Catalog => _model.Env.Catalog;

  /// <summary>
  /// The lists that match the router's search, in the order given by ListsText.Ordered. An empty
  /// search is handled inside ListSearch.Matches.
  /// </summary>
  private ImmutableArray<AppList> Found => ListsText.Ordered(_model.Lists).Where(list => ListSearch.Matches(list, _router.ListSearch)).ToImmutableArray();
  /// <summary>
  /// A width of zero or less means layout has not run yet, and the page counts as wide until then.
  /// After that, 760 pixels or more is wide.
  /// </summary>
  private bool Wide => _root.ActualWidth <= 0 || _root.ActualWidth >= 760;
  /// <summary>
  /// The detail pane is hidden during a drag, so the body becomes a single column of drop targets.
  /// </summary>
  private bool ShowsDetail => Wide && !_dragging;
  /// <summary>
  /// Falls back to the first match when the router's selection was filtered out or never set. The
  /// router itself is left unchanged, so clearing the search brings the old selection back.
  /// </summary>
  private AppList? Shown(ImmutableArray<AppList> found) =>
    found.FirstOrDefault(list => list.Id == _router.SelectedList) ?? found.FirstOrDefault();

  /// <summary>
  /// Half the width left after 64 of padding and 24 of spacing, clamped between 330 and 330 scaled
  /// like 14-point text. For example, at width 1000 half the remainder is 456; unscaled the column
  /// is 330, and if Scaled(14) gave 21 it would be min(495, 456) = 456.
  /// </summary>
  private double ColumnWidth =>
    Math.Max(330, Math.Min(330 * Appearance.Scaled(14) / 14, Math.Max(0, (_root.ActualWidth - 64 - 24) / 2)));

  public void Render()
  {
    var look = (Appearance.IsDark, Appearance.IsContrast, Appearance.TextScale, Appearance.TextZoom, Strings.Language);
    // A change of theme, contrast, text size or language invalidates everything built from
    // resources. Both later keys are cleared so that body and detail rebuild as well.
    if (!Equals(look, _look))
    {
      _look = look;
      _listShape = _detailShape = null;
      BuildHeader();
    }
    ArrangeHeader();
    var found = Found;
    var shown = Shown(found);
    // Only a search with visible characters counts as no match. A whitespace-only query that finds
    // nothing trims to empty and keeps the ordinary empty body.
    var noMatch = found.IsEmpty && _router.ListSearch.Trim().Length > 0;

    // The body depends on the lists, the query, whether the detail pane shows, the column width
    // and the no-match state, each compared by Equals. Selection is left out, so moving between
    // rows never rebuilds them.
    var listShape = (_model.Lists, _router.ListSearch, ShowsDetail, ColumnWidth, noMatch);
    if (!Equals(listShape, _listShape))
    {
      _listShape = listShape;
      // A rebuilt body has re-added _detail, so the detail is rebuilt as well and does not keep
      // content from the earlier shape.
      _detailShape = null;
      BuildBody(found, noMatch);
    }

    var detailShape = (shown, ShowsDetail, _model.Blocks);
    // Detail is only built for a shown list while the pane is visible. Otherwise the existing
    // detail content stays as it is.
    if (shown is not null && ShowsDetail && !Equals(detailShape, _detailShape))
    {
      _detailShape = detailShape;
      BuildDetail(shown);
    }
    // Runs on every Render, because highlight, drop hint and tab stop depend on selection and drag
    // state that the cache keys ignore.
    ApplyRowStates(shown);
  }

  private void BuildHeader()
  {
    // The title and button are created anew, but the same search TextBox is restyled and re-added,
    // so its text and caret survive a change of theme or language.
    _header.Children.Clear();
    _title = ListParts.Words(Copy.Main.Lists, "ListsTitle", "DalraroTextPrimaryBrush");
    _title.VerticalAlignment = VerticalAlignment.Center;
    AutomationProperties.SetHeadingLevel(_title, AutomationHeadingLevel.Level1);
    _header.Children.Add(_title);

    ListParts.Restyle(_search);
    {
      _searchBox.Children.Clear();
      _searchBox.Children.Add(_search);
      var glyph = ListParts.Glyph("M7 2.4a4.6 4.6 0 1 0 .01 0Z M10.4 10.4 14 14", 16, 14, 1.4, ListParts.B("DalraroTextSecondaryBrush"));
      glyph.HorizontalAlignment = HorizontalAlignment.Left; glyph.VerticalAlignment = VerticalAlignment.Center;
      glyph.Margin = new(10, 0, 0, 0);
      _searchBox.Children.Add(glyph);
      // The field always keeps at least this much, so that what is typed is not squeezed
      // between title and button.
      _searchWidth = SearchWidth();
      _header.Children.Add(_searchBox);
    }

    _newList = ListParts.Capsule(Copy.ListsPage.NewList, 0);
    _newList.VerticalAlignment = VerticalAlignment.Center;
    var newKeys = Formats.Shortcut(true, false, true, "N");
    ToolTipService.SetToolTip(_newList, Copy.ListsPage.WithKeys(Copy.ListsPage.NewList, newKeys));
    AutomationProperties.SetAcceleratorKey(_newList, newKeys);
    var newAccelerator = new KeyboardAccelerator { Key = Windows.System.VirtualKey.N, Modifiers = Windows.System.VirtualKeyModifiers.Control | Windows.System.VirtualKeyModifiers.Shift };
    newAccelerator.Invoked += (_, e) => { NewList(); e.Handled = true; };
    _newList.KeyboardAccelerators.Add(newAccelerator);
    _newList.KeyboardAcceleratorPlacementMode = KeyboardAcceleratorPlacementMode.Hidden;
    _newList.Click += (_, _) => NewList();
    _header.Children.Add(_newList);
    // Forced because the new title and button have no placement yet, even when the stacked state
    // has not changed.
    ArrangeHeader(force: true);
  }

  private static double SearchWidth()
  {
    var placeholder = ListParts.Words(Copy.ListsPage.Find, "WinBody", "DalraroTextPrimaryBrush");
    placeholder.TextWrapping = TextWrapping.NoWrap;
    placeholder.Measure(new(double.PositiveInfinity, double.PositiveInfinity));
    // The placeholder's width plus 72 for the glyph and the field's padding, but never less than
    // 220. A 90-pixel placeholder gives 162, so 220 is used; a 180-pixel one gives 252.
    return Math.Max(220, Math.Ceiling(placeholder.DesiredSize.Width) + 32 + 40);
  }

  // Beside the title while there is room; the title keeps the row while it is not.
  private void ArrangeHeader(bool force = false)
  {
    if (_title is null || _newList is null) return;
    // The header's 32-pixel padding on each side is subtracted from the page width.
    var available = _root.ActualWidth - 64;
    _title.Measure(new(double.PositiveInfinity, double.PositiveInfinity));
    _newList.Measure(new(double.PositiveInfinity, double.PositiveInfinity));
    // The 24 covers the two 12-pixel column gaps. For example, a 120 title, a 220 field and a 110
    // button need 474, which stacks at width 500 (436 available) but not at 700 (636 available).
    var needed = _title.DesiredSize.Width + _searchWidth + _newList.DesiredSize.Width + 24;
    // Before layout the width is zero, and the header never stacks then.
    var stacked = _root.ActualWidth > 0 && needed > available;
    if (stacked == _stacked && !force) return;
    _stacked = stacked;
    _header.RowDefinitions.Clear();
    _header.RowDefinitions.Add(new() { Height = GridLength.Auto });
    if (stacked) _header.RowDefinitions.Add(new() { Height = GridLength.Auto });
    Grid.SetRow(_searchBox, stacked ? 1 : 0);
    Grid.SetColumn(_searchBox, stacked ? 0 : 1);
    Grid.SetColumnSpan(_searchBox, stacked ? 3 : 1);
    _searchBox.HorizontalAlignment = stacked ? HorizontalAlignment.Stretch : HorizontalAlignment.Left;
    // NaN clears the fixed width, so a stacked field stretches across all three columns.
    _searchBox.Width = stacked ? double.NaN : _searchWidth;
    Grid.SetColumn(_newList, 2);
  }

  private void FocusSearch()
  {
    _search.Focus(FocusState.Keyboard);
    // Puts the caret after any existing query rather than selecting it.
    _search.SelectionStart = _search.Text.Length;
    // Spent once it has been asked for.
    _router.FocusListSearch = false;
  }

  private void OnSearchKey(object sender, KeyRoutedEventArgs e)
  {
    // Escape on an empty field is left unhandled, so it still reaches whatever handles it further
    // up.
    if (e.Key == Windows.System.VirtualKey.Escape && _search.Text.Length > 0)
    {
      _search.Text = "";
      e.Handled = true;
    }
    else if (e.Key == Windows.System.VirtualKey.Down && _rows.Count > 0)
    {
      // Down goes to the row that currently holds the tab stop, or the first row if none does,
      // matching where Tab would land.
      Focus(_rows.FirstOrDefault(r => r.Button.IsTabStop) ?? _rows[0]);
      e.Handled = true;
    }
  }

  private void OnRouter(object? _, PropertyChangedEventArgs e)
  {
    switch (e.PropertyName)
    {
      case nameof(global::Dalraro.AppCore.Router.SelectedList) or nameof(global::Dalraro.AppCore.Router.ListSearch):
        // The box is only rewritten when it differs from the router. A change that came from
        // typing in it therefore leaves its caret alone.
        if (e.PropertyName == nameof(global::Dalraro.AppCore.Router.ListSearch) && _search.Text != _router.ListSearch)
          _search.Text = _router.ListSearch;
        Render();
        break;
      case nameof(global::Dalraro.AppCore.Router.FocusListSearch):
        if (_router.FocusListSearch) FocusSearch();
        break;
      case nameof(global::Dalraro.AppCore.Router.Dialog):
        if (_router.Dialog is Dialog.DeleteList deleting) ShowDelete(deleting.ListId);
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// With no match the body is only the no-match panel, with no columns and no rows. Otherwise it
  /// is the list column, plus the detail column when the pane shows.
  /// </summary>
  private void BuildBody(ImmutableArray<AppList> found, bool noMatch)
  {
    _body.Children.Clear();
    _body.ColumnDefinitions.Clear();
    _rows.Clear();
    if (noMatch)
    {
      _body.Children.Add(NoMatch(_router.ListSearch.Trim()));
      return;
    }
    if (ShowsDetail)
    {
      _body.ColumnDefinitions.Add(new() { Width = new(ColumnWidth) });
      _body.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
    }
    _column.Children.Clear();
    _column.VerticalAlignment = VerticalAlignment.Top;
    var ready = found.Where(list => list.IsReadyMade).ToList();
    var yours = found.Where(list => !list.IsReadyMade).ToList();
    // Carried across both groups by reference, so positions run through all found lists. With 2
    // ready-made and 3 own lists, the rows are 1 and 2, then 3 to 5, of 5.
    var index = 0;
    if (ready.Count > 0)
    {
      _column.Children.Add(Group(Copy.ListsPage.ReadyMade, ready, ref index, found.Length));
    }
    if (yours.Count > 0)
    {
      _column.Children.Add(Group(Copy.ListsPage.Yours, yours, ref index, found.Length));
    }
    _body.Children.Add(_column);

    if (ShowsDetail)
    {
      Grid.SetColumn(_detail, 1);
      _detail.VerticalAlignment = VerticalAlignment.Top;
      _body.Children.Add(_detail);
    }
  }

  // A heading and a card around the rows.
  private StackPanel Group(string label, List<AppList> lists, ref int index, int count)
  {
    var stack = new StackPanel { Spacing = 8 };
    var heading = ListParts.Words(label, "ListsStrong", "DalraroTextSecondaryBrush");
    heading.Margin = new(4, 6, 0, 0);
    AutomationProperties.SetHeadingLevel(heading, AutomationHeadingLevel.Level2);
    stack.Children.Add(heading);

    // Each group's rows are exposed to automation as a named list.
    var region = new StackPanel { Spacing = 2 };
    foreach (var list in lists)
    {
      var row = MakeRow(list, index++, count);
      _rows.Add(row);
      region.Children.Add(row.View);
    }
    AutomationProperties.SetName(region, label);
    AutomationProperties.SetAutomationControlType(region, AutomationControlType.List);
    stack.Children.Add(ListParts.Card(region, 16, new(6), null));
    return stack;
  }

  private Row MakeRow(AppList list, int index, int count)
  {
    var view = new Grid { ColumnSpacing = 10 };
    view.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
    view.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
    view.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
    var icons = Icons(list);
    icons.VerticalAlignment = VerticalAlignment.Center;
    view.Children.Add(icons);
    var subtitle = ListsText.Meta(Catalog, list);
    var text = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
    text.Children.Add(ListParts.Words(list.Name, "ListsStrong", "DalraroTextPrimaryBrush"));
    text.Children.Add(ListParts.Words(subtitle, "WinCaption", "DalraroTextSecondaryBrush"));
    Grid.SetColumn(text, 1);
    view.Children.Add(text);
    var drop = ListParts.Words("", "ListsLabel", "DalraroAccentTextBrush");
    drop.VerticalAlignment = VerticalAlignment.Center;
    drop.TextAlignment = TextAlignment.End;
    drop.Visibility = Visibility.Collapsed;
    Grid.SetColumn(drop, 2);
    view.Children.Add(drop);
    var select = new PlainButton { Content = view, MinHeight = 48, Padding = new(9, 7, 9, 7), CornerRadius = new(8), BorderThickness = new(1), BorderBrush = new SolidColorBrush(Microsoft.UI.Colors.Transparent) };
    AutomationProperties.SetName(select, list.Name);
    AutomationProperties.SetHelpText(select, subtitle);
    AutomationProperties.SetAutomationControlType(select, AutomationControlType.ListItem);
    AutomationProperties.SetPositionInSet(select, index + 1);
    AutomationProperties.SetSizeOfSet(select, count);
    AutomationProperties.SetAcceleratorKey(select, Copy.Keys.Enter);
    var id = list.Id;
    // On a wide page a click only selects, and the detail pane shows the list. On a narrow page
    // there is no pane, so a click opens the editor.
    select.Click += (_, _) => { if (ShowsDetail) Select(id); else Edit(id); };
    select.DoubleTapped += (_, _) => Edit(id);
    // Right-click selects before the menu opens, so "Edit" always means the list you right-clicked.
    select.RightTapped += (_, _) => { if (ShowsDetail) Select(id); };
    // PreviewKeyDown sees Enter, Delete and the arrows before the button does, so Enter opens the
    // editor instead of clicking, which would only select on a wide page.
    select.PreviewKeyDown += (_, e) => OnRowKey(id, e);
    // Per row rather than one retargeted flyout.
    var menu = new MenuFlyout();
    menu.Opening += (_, _) => FillMenu(menu, id);
    select.ContextFlyout = menu;

    // The selection notes are drawn per row and repainted by ApplyRowStates.
    var pill = new Border { Width = 3, Height = 16, CornerRadius = new(2), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Background = ListParts.B("DalraroToggleOnBrush"), Visibility = Visibility.Collapsed, IsHitTestVisible = false };
    var top = new Border { Height = 1, Margin = new(4, 0, 4, 0), VerticalAlignment = VerticalAlignment.Top, Background = ListParts.B("DalraroTileTopSelectedBrush"), Visibility = Visibility.Collapsed, IsHitTestVisible = false };
    // The pill and the top edge lie over the button, but they take no hits, so clicks and drags
    // still reach it.
    var content = new Grid { Children = { select, pill, top } };
    return new(list, content, select, pill, top, drop);
  }

  private FrameworkElement Icons(AppList list)
  {
    var known = ListsText.Installed(Catalog, list);
    // A list without any installed apps shows its own symbol and colour instead of an icon strip.
    if (known.IsEmpty)
    {
      var chip = new IdentityChip { Size = 20, Symbol = TrayController.Symbol(list.Look.Symbol), Colour = TrayController.Colour(list.Look.Color) };
      chip.Apply();
      return chip;
    }
    var shown = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
    var stack = new StackPanel { Orientation = Orientation.Horizontal };
    const double padding = 1.5;
    const double overlap = 4;
    foreach (var (index, app) in known.Take(RowIcons).Select((app, index) => (index, app)))
    {
      var ring = new Border
      {
        Padding = new(padding), CornerRadius = new(5 + padding), Background = ListParts.B("DalraroSurface1Brush"),
        Margin = new(index == 0 ? -padding : -overlap - 2 * padding, -padding, index == Math.Min(known.Length, RowIcons) - 1 ? -padding : 0, -padding),
        Child = new AppIconView(Catalog, known[index].Id, 20, 5, true)
      };
      stack.Children.Add(ring);
    }
    shown.Children.Add(stack);
    // For example, 8 installed apps draw 5 icons and a count of 3 after them.
    if (known.Length > RowIcons)
    {
      var more = ListParts.Words(Copy.ListsPage.More(Formats.N(known.Length - RowIcons)), "WinCaption", "DalraroTextSecondaryBrush");
      more.VerticalAlignment = VerticalAlignment.Center;
      shown.Children.Add(more);
    }
    // The strip's own accessibility tree reaches nobody: the row's name comes from its text.
    AutomationProperties.SetAccessibilityView(shown, AccessibilityView.Raw);
    return shown;
  }

  private void ApplyRowStates(AppList? shown)
  {
    var selected = shown?.Id;
    // The drop hint names the first dragged app. It falls back to a general text before the apps
    // are known.
    var drop = _dragKnown is [var one, ..] ? Copy.ListsPage.DropToAdd(one.Name) : Copy.ListsPage.DropToAddApp;
    foreach (var row in _rows)
    {
      // The selection highlight only shows beside a visible detail pane. On a narrow page the
      // selection is only used for the tab stop.
      var chosen = ShowsDetail && row.List.Id == selected;
      var hovering = _dragging && row.List.Id == _dropTarget;
      row.Button.Background = chosen || hovering ? ListParts.B("DalraroNavSelectedBrush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
      // Outside high contrast a selected row is told apart by fill and pill alone; in high
      // contrast it also gets an edge.
      var edged = hovering || (chosen && Appearance.IsContrast);
      row.Button.BorderBrush = edged ? ListParts.B("DalraroTileEdgeSelectedBrush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
      row.Pill.Visibility = chosen ? Visibility.Visible : Visibility.Collapsed;
      row.Top.Visibility = hovering && !Appearance.IsContrast ? Visibility.Visible : Visibility.Collapsed;
      row.Drop.Text = drop;
      row.Drop.Visibility = hovering ? Visibility.Visible : Visibility.Collapsed;
      // A single tab stop: the shown list's row, or the first row when nothing is shown. The arrow
      // keys move within the list from there.
      row.Button.IsTabStop = row.List.Id == selected || (selected is null && row == _rows[0]);
      AutomationProperties.SetItemStatus(row.Button, chosen ? Copy.ListsPage.Selected : "");
    }
  }

  // Selecting an item does not change the current screen or open the editor for it.
  private void Select(Guid id) => _router.SelectedList = id;
  private void Edit(Guid id) => _router.Edit(new Editor.EditList(id));
  /// <summary>
  /// Both open the editor through the router, with no list id for a new list.
  /// </summary>
  private void NewList() => _router.Edit(new Editor.NewList());

  private static void Focus(Row row)
  {
    // Taken back the moment a row has the focus, so that the Tab a screen reader uses to find its
    // way through the page actually reaches each row instead of skipping past all of them to the
    // button beside them; the arrows are how the list is moved through once it is in it.
    row.Button.IsTabStop = true;
    row.Button.Focus(FocusState.Keyboard);
  }

  private void OnRowKey(Guid id, KeyRoutedEventArgs e)
  {
    // Ctrl is read from the thread's key state because the event carries only the key.
    var ctrl = Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.Control).HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down);
    var index = _rows.FindIndex(row => row.List.Id == id);

    switch (e.Key)
    {
      // Enter always opens the editor. E opens it only while Ctrl is held.
      case Windows.System.VirtualKey.Enter or Windows.System.VirtualKey.E when e.Key == Windows.System.VirtualKey.Enter || ctrl:
        Edit(id);
        e.Handled = true;
        break;
      case Windows.System.VirtualKey.Delete:
        AskDelete(id);
        e.Handled = true;
        break;
      // Only handled when the row is still in _rows. The moves clamp at the ends: with 4 rows,
      // Down on the last stays on index 3.
      case Windows.System.VirtualKey.Up or Windows.System.VirtualKey.Down or Windows.System.VirtualKey.Home or Windows.System.VirtualKey.End when index >= 0:
        var target = e.Key switch
        {
          Windows.System.VirtualKey.Up => Math.Max(0, index - 1),
          Windows.System.VirtualKey.Down => Math.Min(_rows.Count - 1, index + 1),
          Windows.System.VirtualKey.Home => 0,
          _ => _rows.Count - 1
        };
        var row = _rows[target];
        if (ShowsDetail) Select(row.List.Id);
        // The row is looked up again by id, because the Select above triggers a Render and the row
        // objects may have been rebuilt by then.
        Focus(_rows.FirstOrDefault(r => r.List.Id == row.List.Id) ?? row);
        e.Handled = true;
        break;
      default:
        break;
    }
  }

  private void FillMenu(MenuFlyout menu, Guid id)
  {
    menu.Items.Clear();
    // Read when the menu opens, not what it was when the page was built.
    if (_model.List(id) is not { } current) return;
    var edit = new MenuFlyoutItem { Text = Copy.ListsPage.Edit, KeyboardAcceleratorTextOverride = Copy.Keys.Enter };
    edit.Click += (_, _) => Edit(id);
    menu.Items.Add(edit);
    menu.Items.Add(new MenuFlyoutSeparator());
    // A non-null guard disables Delete and adds a disabled line saying why, built from the guard's
    // two values.
    var guard = ListsText.Guard(_model, current);
    var delete = new MenuFlyoutItem { Text = Copy.ListsPage.Delete, KeyboardAcceleratorTextOverride = Copy.Keys.Delete, IsEnabled = guard is null };
    delete.Click += (_, _) => { AskDelete(id); };
    menu.Items.Add(delete);
    if (guard is { } firms)
    {
      menu.Items.Add(new MenuFlyoutItem { Text = Copy.ListsPage.DeleteFirm(firms.Item1, firms.Item2), IsEnabled = false });
    }
  }

  // The guarded states never get this far: this only opens the confirmation.
  private void AskDelete(Guid id)
  {
    if (_model.List(id) is not { } list || ListsText.Guard(_model, list) is not null) return;
    // Deletion goes through the router. Its Dialog change reaches ShowDelete through OnRouter, or
    // through Loaded if the page is away.
    _router.Dialog = new Dialog.DeleteList(id);
  }

  private async void ShowDelete(Guid id)
  {
    // Without a XamlRoot the page is not in the tree. The request stays on the router, and Loaded
    // opens it when the page returns.
    if (_dialogOpen || _root.XamlRoot is null) return;
    _dialogOpen = true;
    try
    {
      if (await DeleteListDialog.ShowAsync(_root.XamlRoot, _model, id))
      {
        // A confirmed delete of the selected list clears the selection, so Shown falls back to the
        // first remaining match.
        if (_router.SelectedList == id) _router.SelectedList = null;
      }
    }
    finally
    {
      _dialogOpen = false;
      // What it was asking is settled, so a later navigation must not ask it again.
      if (_router.Dialog is Dialog.DeleteList) _router.Dialog = null;
      // Focus goes back to the row holding the tab stop, so keyboard users are not left outside
      // the list after the dialog closes.
      if (_rows.FirstOrDefault(r => r.Button.IsTabStop) is { } row) Focus(row);
    }
  }

  private void BuildDetail(AppList list)
  {
    _detail.Children.Clear();
    AutomationProperties.SetName(_detail, list.Name);
    var header = new Grid { ColumnSpacing = 12 };
    header.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
    header.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
    var titles = new StackPanel();
    var title = ListParts.Words(list.Name, "ListsDetailTitle", "DalraroTextPrimaryBrush");
    AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level2);
    titles.Children.Add(title);
    titles.Children.Add(ListParts.Words(ListsText.Subtitle(Catalog, list), "Footnote", "DalraroTextSecondaryBrush"));
    header.Children.Add(titles);
    var editor = ListParts.Standard(Copy.ListsPage.Edit, 0, 14);
    editor.VerticalAlignment = VerticalAlignment.Top;
    ToolTipService.SetToolTip(editor, Copy.ListsPage.WithKeys(Copy.ListsPage.Edit, Copy.Keys.Enter));
    var id = list.Id;
    editor.Click += (_, _) => Edit(id);
    Grid.SetColumn(editor, 1);
    header.Children.Add(editor);
    _detail.Children.Add(header);

    var apps = new StackPanel();
    apps.Children.Add(CardHeading(Copy.ListsPage.Apps));
    var rows = ListsText.AppRows(Catalog, list);
    for (var index = 0; index < rows.Length; index++)
    {
      // Only the last app row is told it is last, and only when no category row follows it.
      apps.Children.Add(ListParts.AppRow(Catalog, rows[index], index == rows.Length - 1 && list.Categories.IsEmpty));
    }
    if (!list.Categories.IsEmpty)
    {
      apps.Children.Add(ListParts.CategoryRow(true));
    }
    // The empty message appears only when there are neither apps nor categories.
    if (rows.IsEmpty && list.Categories.IsEmpty)
    {
      apps.Children.Add(Empty(Copy.ListsPage.NoApps));
    }
    _detail.Children.Add(ListParts.Card(apps, 16, new(12, 8, 12, 8), Copy.ListsPage.Apps));

    var sites = new StackPanel();
    sites.Children.Add(CardHeading(Copy.ListsPage.WebsitesHeading));
    for (var index = 0; index < list.Websites.Length; index++)
    {
      sites.Children.Add(ListParts.WebsiteRow(list.Websites[index], index == list.Websites.Length - 1));
    }
    if (list.Websites.IsEmpty)
    {
      sites.Children.Add(Empty(Copy.ListsPage.NoWebsites));
    }
    _detail.Children.Add(ListParts.Card(sites, 16, new(12, 8, 12, 8), Copy.ListsPage.WebsitesHeading));

    _detail.Children.Add(ListParts.Words(ListsText.Footer(_model, list), "WinCaption", "DalraroTextSecondaryBrush"));
  }

  private static TextBlock CardHeading(string text)
  {
    var heading = ListParts.Words(text, "ListsLabel", "DalraroTextSecondaryBrush");
    heading.Margin = new(0, 4, 0, 4);
    AutomationProperties.SetHeadingLevel(heading, AutomationHeadingLevel.Level3);
    return heading;
  }

  private static TextBlock Empty(string text)
  {
    var block = ListParts.Words(text, "WinBody", "DalraroTextSecondaryBrush");
    block.MinHeight = 36;
    block.Padding = new(0, 8, 0, 8);
    return block;
  }

  // The website itself is not here; the editor takes it over once it appears, through
  // PendingWebsite.
  private StackPanel NoMatch(string query)
  {
    var suggestion = ListSearch.For(query, _model.Lists);
    // A fit is only used when the suggestion names a list that still exists in the model.
    var fit = suggestion?.List is { } id ? _model.List(id) : null;
    var panel = new StackPanel { Spacing = 10, MaxWidth = 440, Margin = new(0, 80, 0, 0), HorizontalAlignment = HorizontalAlignment.Center };
    var title = ListParts.Words(Copy.ListsPage.NoMatch(query), "ListsDetailTitle", "DalraroTextPrimaryBrush");
    title.TextAlignment = TextAlignment.Center;
    AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level2);
    panel.Children.Add(title);
    var hint = ListParts.Words(
      suggestion is null ? Copy.ListsPage.SearchHint :
      fit is null ? Copy.ListsPage.AddToOne(suggestion.Domain) :
      Copy.ListsPage.GoodFit(suggestion.Domain, fit.Name),
      "WinBody", "DalraroTextSecondaryBrush");
    hint.TextAlignment = TextAlignment.Center;
    panel.Children.Add(hint);
    // The button appears only when there is somewhere to put the site: a fitting list, or at least
    // one list to choose from in a menu.
    if (suggestion is not null && (fit is not null || !_model.Lists.IsEmpty))
    {
      var button = ListParts.Standard(fit is not null ? Copy.ListsPage.AddSiteToList(suggestion.Domain, fit.Name) : Copy.ListsPage.AddSiteToAList(suggestion.Domain), 0, 14);
      button.HorizontalAlignment = HorizontalAlignment.Center;
      button.Margin = new(0, 6, 0, 0);
      if (fit is not null)
      {
        button.Click += (_, _) => EditWith(fit.Id, suggestion.Domain);
      }
      else
      {
        // Sorted like the page's own rows, not in store order.
        var menu = new MenuFlyout { Placement = FlyoutPlacementMode.Bottom };
        foreach (var list in ListsText.Ordered(_model.Lists))
        {
          var item = new MenuFlyoutItem { Text = list.Name };
          var listId = list.Id;
          item.Click += (_, _) => EditWith(listId, suggestion.Domain);
          menu.Items.Add(item);
        }
        button.Flyout = menu;
      }
      panel.Children.Add(button);
    }
    // A polite live region, so screen readers announce the no-match text when it replaces the
    // rows.
    AutomationProperties.SetLiveSetting(panel, AutomationLiveSetting.Polite);
    return panel;
  }

  private void EditWith(Guid id, string website)
  {
    // Set before Edit, so the value is already in place when the editor opens.
    ListEditorPage.PendingWebsite = (id, website);
    Edit(id);
  }

  private async void OnDragOver(object sender, DragEventArgs e)
  {
    // DragEnter and DragOver both come here. Anything without files is refused at once.
    e.Handled = true;
    if (!e.DataView.Contains(StandardDataFormats.StorageItems))
    {
      e.AcceptedOperation = DataPackageOperation.None;
      return;
    }
    // The deferral holds the event's answer open until the awaited app lookup below has finished.
    var deferral = e.GetDeferral();
    try
    {
      // One resolution task is shared by every move of the same drag. It is only cleared by
      // EndDrag or by a failure.
      _dragApps ??= Resolve(e.DataView);
      var apps = await _dragApps;
      if (apps.Length == 0)
      {
        e.AcceptedOperation = DataPackageOperation.None;
        return;
      }
      _dragKnown = apps;
      // The first accepted move switches the page into drag mode. That hides the detail pane and
      // rebuilds the body before any row is hit-tested.
      if (!_dragging) { _dragging = true; Render(); }
      // Found anew at every move rather than remembered once: the target is a row on the
      // page, and the page moves under a scroll.
      var target = RowAt(e);
      // The rows are repainted only when the pointer moves onto a different row, or off every row.
      if (target?.List.Id != _dropTarget) { _dropTarget = target?.List.Id; ApplyRowStates(Shown(Found)); }
      // The drop is only accepted over a row; elsewhere on the page it is refused.
      e.AcceptedOperation = target is not null ? DataPackageOperation.Copy : DataPackageOperation.None;
    }
    catch (Exception)
    {
      // A package that cannot be resolved refuses the drop, and the next move reads it again.
      _dragApps = null;
      e.AcceptedOperation = DataPackageOperation.None;
    }
    finally
    {
      deferral.Complete();
    }
  }

  /// <summary>
  /// Keeps the files that the catalog maps to installed apps, once per app. Two shortcuts to the
  /// same app add it once.
  /// </summary>
  private async Task<InstalledApp[]> Resolve(DataPackageView data) =>
    [.. (await data.GetStorageItemsAsync() ?? [])
      .Select(static item => item.Path).Where(static path => !string.IsNullOrEmpty(path))
      .Select(Catalog.AppAt).OfType<InstalledApp>().DistinctBy(static app => app.Id)];

  private Row? RowAt(DragEventArgs e)
  {
    foreach (var row in _rows)
    {
      // Rows that have not been laid out have zero width and are skipped.
      if (row.View.ActualWidth <= 0) continue;
      var position = e.GetPosition(row.View);
      // The bounds are half-open, so a point on the border between two rows belongs to the lower
      // one.
      if (position.X >= 0 && position.Y >= 0 && position.X < row.View.ActualWidth && position.Y < row.View.ActualHeight)
        return row;
    }
    return null;
  }

  private void OnDragLeave(object sender, DragEventArgs e)
  {
    var position = e.GetPosition(_root);
    // A leave while the pointer is still strictly inside the page is ignored. Only one at or past
    // the page's edge ends the drag.
    if (position.X > 0 && position.Y > 0 && position.X < _root.ActualWidth && position.Y < _root.ActualHeight) return;
    EndDrag();
  }

  private async void OnDrop(object sender, DragEventArgs e)
  {
    e.Handled = true;
    var deferral = e.GetDeferral();
    try
    {
      // With no resolved task the drop has no apps and adds nothing.
      var apps = _dragApps is null ? [] : await _dragApps;
      var target = RowAt(e);
      if (target is not null && apps.Length > 0)
      {
        // Each app is added to the target list, and that list becomes the selection so its detail
        // shows once the pane returns.
        foreach (var app in apps) _model.Add(app.Ref, target.List.Id);
        _router.SelectedList = target.List.Id;
        e.AcceptedOperation = DataPackageOperation.Copy;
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
      // Drag state is reset whether the drop added anything, was refused or failed.
      EndDrag();
    }
  }

  private void EndDrag()
  {
    _dragApps = null;
    _dragKnown = null;
    _dropTarget = null;
    // Render runs only when a drag was in progress, which brings the detail pane back.
    if (_dragging) { _dragging = false; Render(); }
  }

  internal void PreviewDrop(Guid target, InstalledApp app)
  {
    // Puts the page into the same state a real drag over that row would, without any drag event.
    // The state stays until EndDrag runs.
    _dragApps = Task.FromResult<InstalledApp[]>([app]);
    _dragKnown = [app];
    _dragging = true;
    _dropTarget = target;
    Render();
  }

  /// <summary>
  /// Grid holds the button with its overlays. Pill, Top and Drop are the parts that ApplyRowStates
  /// repaints.
  /// </summary>
  private sealed record Row(AppList List, Grid View, PlainButton Button, Border Pill, Border Top, TextBlock Drop);
}
