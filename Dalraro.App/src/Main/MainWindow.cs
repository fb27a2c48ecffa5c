/*
 * Builds the app's main window in code: a 32-pixel title bar row, a navigation column and a
 * content layer that hosts whichever page the Router names. Router.PropertyChanged drives Show,
 * which swaps in a page view cached per page, and HostDialogAsync, which shows modals the current
 * page does not own. Model, appearance and language events are queued onto the window's dispatcher
 * and end in Refresh, Restyle or a full page rebuild. Arrange picks one of three layout modes from
 * the width and rebuilds the title bar and nav, and BuildNav reruns after every navigation or
 * model change, so nav controls never outlive a build. Keyboard accelerators and an F6 handler on
 * the root give shortcuts and move focus between nav and content.
 */
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Windows.System;
using Windows.UI;
using Windows.Win32;
using Windows.Win32.Foundation;
using WinRT.Interop;
using Page = Dalraro.AppCore.Page;
using Window = Microsoft.UI.Xaml.Window;

namespace Dalraro.App.Main;

/// <summary>
/// 主窗口外壳——侧边栏导航、当前页面承载与模态叠加。
/// <para>
/// 壳的要求哪怕改版也不想动：<c>ExtendsContentIntoTitleBar</c> 同系统标题栏语言共存；
/// Mica 背景；非客户区命中测试。
/// </para>
/// </summary>
internal sealed class MainWindow
{
    /// <summary>
    /// Width of column 0 in "pane" mode and while the floating pane is open; also part of the 1240
    /// threshold in Arrange.
    /// </summary>
    private const double PaneWidth = 240;
    /// <summary>
    /// Width of column 0 in "rail" mode, where Labels is false and rows show icons only.
    /// </summary>
    private const double RailWidth = 48;

    /// <summary>
    /// Key codes for the Ctrl+Comma accelerator on the Settings row and the Ctrl+Slash, Ctrl+Equal
    /// and Ctrl+Minus shortcuts in AddWindowKeys.
    /// </summary>
    private const VirtualKey Comma = (VirtualKey)188;
    private const VirtualKey Slash = (VirtualKey)191;
    private const VirtualKey Equal = (VirtualKey)187;
    private const VirtualKey Minus = (VirtualKey)189;

    private readonly AppModel _model;
    private readonly Router _router;
    /// <summary>
    /// Factory Show uses to create a page's view the first time that page is shown; results are
    /// kept in _built.
    /// </summary>
    private readonly Func<Page, IMainPage> _pages;

    private readonly Window _window = new();
    private readonly Grid _root = new();
    /// <summary>
    /// Its height matches the first root row, so the whole row becomes the drag region handed to
    /// SetTitleBar.
    /// </summary>
    private readonly Grid _titleBar = new() { Height = 32 };
    private readonly StackPanel _nav = new() { Padding = new Thickness(4), Spacing = 4 };
    /// <summary>
    /// Wraps _host; Arrange sets its top-left rounding and its left and top border for each mode.
    /// </summary>
    private readonly Border _layer = new();
    private readonly ContentControl _host = new()
    {
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        VerticalContentAlignment = VerticalAlignment.Stretch,
        IsTabStop = false,
    };

    /// <summary>两列式结构不变，折叠到窄窗时让面板作为浮层打开。</summary>
    private string _mode = ""; // "pane" / "rail" / "minimal"

    /// <summary>
    /// Raised from the XAML window's Closed event, so owners can react without subscribing to the
    /// inner Window.
    /// </summary>
    public event EventHandler? Closed;

    /// <summary>
    /// Builds the layout once and wires the router, model, appearance and language events. It then
    /// calls Restyle before the first Show, so the mode, nav and title bar exist before a page is
    /// hosted.
    /// </summary>
    public MainWindow(AppModel model, Router router, Func<Page, IMainPage> pages)
    {
        _model = model;
        _router = router;
        _pages = pages;

        _window.Title = Copy.Core.Dalraro;
        _window.ExtendsContentIntoTitleBar = true;
        _window.AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;

        // Row 0 is the 32-pixel title bar and row 1 holds nav and content; column 0 starts at
        // PaneWidth and Arrange resizes it.
        _root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
        _root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        _root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(PaneWidth) });
        _root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        Grid.SetColumnSpan(_titleBar, 2);
        _root.Children.Add(_titleBar);
        Grid.SetRow(_nav, 1);
        _root.Children.Add(_nav);

        // 内容区——最外圆角与底边；顶角开始下陷到标题栏。
        _layer.Child = _host;
        Grid.SetRow(_layer, 1);
        Grid.SetColumn(_layer, 1);
        _root.Children.Add(_layer);

        _window.Content = _root;
        // Makes _titleBar the window's custom title bar; clicks on it drag the window unless they
        // fall in a rect registered by Passthrough.
        _window.SetTitleBar(_titleBar);

        // Every root resize re-evaluates the layout mode; Arrange returns early while the mode
        // stays the same.
        _root.SizeChanged += (_, e) => Arrange(e.NewSize.Width);
        _root.KeyDown += OnKeyDown;
        TextTeardown.ClearSelectionOnClose(_window);
        _window.Closed += (_, _) => Closed?.Invoke(this, EventArgs.Empty);

        AutomationProperties.SetName(_nav, Copy.Main.Navigation);
        AutomationProperties.SetLandmarkType(_nav, AutomationLandmarkType.Navigation);

        _router.PropertyChanged += (_, e) =>
        {
            // A page change swaps the hosted view; a dialog change is started without awaiting, so
            // the handler returns at once.
            if (e.PropertyName == nameof(Router.Page)) Show(_router.Page);
            if (e.PropertyName == nameof(Router.Dialog)) _ = HostDialogAsync();
        };

        AddWindowKeys();
        // Work is queued on the window's dispatcher, so the UI is touched on its own thread
        // whichever thread raised the event.
        _model.Changed += (_, _) => _window.DispatcherQueue.TryEnqueue(Refresh);
        Appearance.Changed += (_, _) => _window.DispatcherQueue.TryEnqueue(Restyle);
        Dalraro.Localization.Strings.LanguageChanged += (_, _) =>
            _window.DispatcherQueue.TryEnqueue(() =>
            {
                // 语言取一次就定死了；切换后所有页面都重建
                _built.Clear();
                // Restyle resets the mode and rebuilds the title bar and nav with the new language
                // text; Show then recreates the current page.
                Restyle();
                Show(_router.Page);
            });
        // Restyle runs first so _mode is set and the nav exists; Show then hosts the router's
        // current page.
        Restyle();
        Show(_router.Page);
    }

    public Window Window => _window;

    /// <summary>首次显示时按 DPI 定下长宽与最小宽高。</summary>
    public void Activate()
    {
        // The size is set only while the window is not yet visible, so a later Activate keeps
        // whatever size the user chose.
        if (!_window.AppWindow.IsVisible)
        {
            // Converts 96-DPI design sizes to physical pixels: at 144 DPI the scale is 1.5, giving
            // 1650×1110 with a minimum of 750×600.
            var scale = PInvoke.GetDpiForWindow(new HWND(WindowNative.GetWindowHandle(_window))) / 96.0;
            _window.AppWindow.Resize(new Windows.Graphics.SizeInt32(
                (int)Math.Round(1100 * scale), (int)Math.Round(740 * scale)));
            if (_window.AppWindow.Presenter is OverlappedPresenter p)
            {
                p.PreferredMinimumWidth = (int)Math.Round(500 * scale);
                p.PreferredMinimumHeight = (int)Math.Round(400 * scale);
            }
        }
        _window.Activate();
    }

    public void Close() => _window.Close();

    // ------------------------------------------------------------------ 样式

    private void Restyle()
    {
        _root.RequestedTheme = Appearance.IsDark ? ElementTheme.Dark : ElementTheme.Light;

        // 高对比度与透明度特效一样退回无底
        var plain = Appearance.ReduceTransparency || Appearance.IsContrast;
        // Reuses any existing backdrop rather than making a new Mica each restyle; plain mode
        // drops it and paints the root with an opaque brush instead.
        _window.SystemBackdrop = plain ? null : _window.SystemBackdrop ?? new MicaBackdrop();
        _root.Background = plain ? Palette.Brush("DalraroMicaBrush") : new SolidColorBrush(Colors.Transparent);
        _layer.Background = Palette.Brush("DalraroBgBrush");
        _layer.BorderBrush = Palette.Brush("DalraroLayerLineBrush");

        var title = _window.AppWindow.TitleBar;
        // In high contrast the caption buttons use the system window-text color; otherwise they
        // use the token color for the current theme.
        var ink = Appearance.IsContrast
            ? Appearance.Contrast.WindowText
            : DalraroTokens.Colors.TextPrimary.For(Appearance.IsDark).ToColor();
        title.ButtonForegroundColor = ink;
        title.ButtonHoverForegroundColor = ink;
        title.ButtonPressedForegroundColor = ink;
        title.ButtonInactiveForegroundColor = DalraroTokens.Colors.TextSecondary.For(Appearance.IsDark).ToColor();
        title.ButtonBackgroundColor = Colors.Transparent;
        title.ButtonInactiveBackgroundColor = Colors.Transparent;
        title.ButtonHoverBackgroundColor = DalraroTokens.Colors.HoverFill.For(Appearance.IsDark).ToColor();
        title.ButtonPressedBackgroundColor = DalraroTokens.Colors.PressedFill.For(Appearance.IsDark).ToColor();

        // Clearing _mode defeats Arrange's early return, so the title bar and nav are rebuilt with
        // the new brushes.
        _mode = "";
        // Before the first layout ActualWidth is 0, so a fallback of 240 + 860 = 1100 is used;
        // that is below 1240 and gives "rail".
        Arrange(_root.ActualWidth > 0 ? _root.ActualWidth : PaneWidth + 860);
        Refresh();
    }

    private void Arrange(double width)
    {
        // Worked: a width of 1300 gives "pane" (≥ 1240), 900 gives "rail" (≥ 640) and 600 gives
        // "minimal".
        var mode = width >= 1000 + PaneWidth ? "pane" : width >= 640 ? "rail" : "minimal";
        if (mode == _mode) return;
        _mode = mode;
        // Any mode change closes the floating pane, which only exists in "minimal".
        _paneOpen = false;

        _root.ColumnDefinitions[0].Width = new GridLength(mode switch { "pane" => PaneWidth, "rail" => RailWidth, _ => 0 });
        // Only the top-left corner is rounded, and only the left and top borders are drawn; in
        // "minimal" no nav sits beside the content, so the left rounding and border are dropped.
        _layer.CornerRadius = new CornerRadius(mode == "minimal" ? 0 : 8, 0, 0, 0);
        _layer.BorderThickness = new Thickness(mode == "minimal" ? 0 : 1, 1, 0, 0);
        _nav.Visibility = mode == "minimal" ? Visibility.Collapsed : Visibility.Visible;

        // The title bar differs by mode (menu button and icon margin only in "minimal"), so it is
        // rebuilt together with the nav.
        BuildTitleBar();
        BuildNav();
    }

    private void BuildTitleBar()
    {
        _titleBar.Children.Clear();

        // 标题栏是用户靠近系统三按钮的区域。放在这里的内容会抢走点击、
        // 揉乱排序，也曾叫人误以为点每日一言能换一条。窗口标题就是标题栏
        // 的主人，别处不得挪用。
        var strip = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Stretch };

        // 最小化栏的打开按钮——用户区，要让出来占命中。
        if (_mode == "minimal")
        {
            var menu = NavButton("menu", Copy.Main.OpenNavigation, width: 40, height: 32);
            menu.Click += (_, _) => TogglePane();
            strip.Children.Add(menu);
            // The passthrough rect needs the button's on-screen position and size, which are known
            // only after it has loaded.
            menu.Loaded += (_, _) => Passthrough(menu);
        }

        // App 标识取呼吸球——图标文件不含 Orb 的金属球体渐变与多段状态脉动
        var icon = new Grid
        {
            Width = 16,
            Height = 16,
            CornerRadius = new CornerRadius(4),
            Background = new SolidColorBrush(DalraroTokens.Colors.Surface1.Dusk.ToColor()),
            Margin = new Thickness(_mode == "minimal" ? 4 : 16, 0, 12, 0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        icon.Children.Add(new Orb { Width = 16, Height = 16 });
        // The icon is decorative; the Raw view keeps it out of the control and content automation
        // views.
        AutomationProperties.SetAccessibilityView(icon, AccessibilityView.Raw);
        strip.Children.Add(icon);

        var title = new TextBlock { Text = Copy.Core.Dalraro, VerticalAlignment = VerticalAlignment.Center };
        title.SetValue(Text.RoleProperty, "MenuDetail");
        title.Foreground = Palette.Brush("DalraroTextPrimaryBrush");
        strip.Children.Add(title);

        _titleBar.Children.Add(strip);
    }

    /// <summary>标题栏盖在可拖拽区上，落在其中的点击都被当作拖动——
    /// 只有登记为穿透区域的命中才交给控件本身。
    /// </summary>
    private void Passthrough(FrameworkElement element)
    {
        // Moves from DIPs to physical pixels: at scale 1.5 a 40×32 button at the window origin
        // becomes a 60×48 rect.
        var scale = element.XamlRoot.RasterizationScale;
        var origin = element.TransformToVisual(null).TransformPoint(new Windows.Foundation.Point(0, 0));
        // Registers this one element's rectangle as the Passthrough region for the window.
        InputNonClientPointerSource.GetForWindowId(_window.AppWindow.Id).SetRegionRects(NonClientRegionKind.Passthrough, [
            new Windows.Graphics.RectInt32(
                (int)(origin.X * scale), (int)(origin.Y * scale),
                (int)(element.ActualWidth * scale), (int)(element.ActualHeight * scale)),
        ]);
    }

    private bool _paneOpen;

    /// <summary>窗口过窄时面板作为浮层开合；其它模式无此状态。</summary>
    private void TogglePane()
    {
        // The open state also feeds Labels, so the rebuilt nav shows text while the pane is open.
        _paneOpen = !_paneOpen;
        _nav.Visibility = _paneOpen ? Visibility.Visible : Visibility.Collapsed;
        _root.ColumnDefinitions[0].Width = new GridLength(_paneOpen ? PaneWidth : 0);
        BuildNav();
    }

    /// <summary>
    /// Icon-only button for the menu toggles; the name goes to automation because there is no
    /// visible text.
    /// </summary>
    private static PlainButton NavButton(string icon, string name, double width, double height)
    {
        var button = new PlainButton
        {
            Width = width,
            Height = height,
            HorizontalAlignment = HorizontalAlignment.Left,
            Content = new IdentityIcon
            {
                Symbol = icon,
                Width = 16,
                Height = 16,
                StrokeWidth = 1.2,
                Foreground = Palette.Brush("DalraroTextPrimaryBrush"),
                HorizontalAlignment = HorizontalAlignment.Center,
            },
        };
        AutomationProperties.SetName(button, name);
        return button;
    }

    /// <summary>
    /// Text labels show only when the full pane is visible: in "pane" mode, or in "minimal" with
    /// the pane opened.
    /// </summary>
    private bool Labels => _mode == "pane" || _paneOpen;

    /// <summary>
    /// Holds the current nav SizeChanged handler so BuildNav can detach the previous one, whose
    /// spacer is no longer in the nav.
    /// </summary>
    private SizeChangedEventHandler? _fitSpacer;

    /// <summary>
    /// Clears and rebuilds every row from the router's page and the model: the toggle, the Places
    /// items, a spacer, an optional fix card, then the phone link, Help and Settings at the bottom.
    /// </summary>
    private void BuildNav()
    {
        _nav.Children.Clear();

        // 面板开合按钮
        var toggle = NavButton("menu", _mode == "pane" ? Copy.Main.CollapseNavigation : Copy.Main.ExpandNavigation, width: 40, height: 36);
        toggle.Click += (_, _) =>
        {
            // Outside "minimal" the toggle flips between "pane" and "rail" directly, without
            // Arrange. The next resize whose computed mode differs overrides this choice:
            // expanding at width 900 returns to "rail" on the next SizeChanged.
            if (_mode == "minimal") { TogglePane(); return; }
            _mode = _mode == "pane" ? "rail" : "pane";
            _root.ColumnDefinitions[0].Width = new GridLength(_mode == "pane" ? PaneWidth : RailWidth);
            BuildNav();
        };
        _nav.Children.Add(toggle);

        // Editor pages highlight the nav item of the list they belong to.
        var current = _router.Page switch
        {
            Page.BlockEditor => Page.Blocks,
            Page.ListEditor => Page.Lists,
            _ => _router.Page,
        };
        // Rail rows have no text, so the Today badge signals pending fixes there; with labels
        // showing, the fix card carries the message instead.
        var needsAttention = _model.Fixes.Length > 0;

        // Labels are read through a Func on every build, so a language change shows the new text.
        foreach (var (page, icon, label, accel) in Places)
            _nav.Children.Add(NavItem(page, icon, label(), accel,
                selected: current == page,
                badge: page == Page.Today && needsAttention && !Labels));

        _nav.Children.Add(new Grid { Height = 0 });

        // 弹性间隔撑开上下
        var spacer = new Grid();
        _nav.Children.Add(spacer);

        // 待处理行：紧贴底部各行上方，让人要改就改
        if (needsAttention && Labels)
            if (FixLine() is { } note)
                _nav.Children.Add(FixCard(note));

        _nav.Children.Add(NavLink("nav.phone", Copy.Core.DalraroForPhone, DalraroSite.Phone));
        _nav.Children.Add(NavItem(Page.Help, "nav.help", Copy.Main.Help, null, selected: current == Page.Help, badge: false, plainIcon: true));
        _nav.Children.Add(NavItem(Page.Settings, "nav.settings", Copy.Main.Settings, null, selected: current == Page.Settings, badge: false, plainIcon: true));

        // 把所有固定行之外的空间分给 spacer
        void Resize(double height) => spacer.Height = Math.Max(0, height
            - (_nav.Children.Where(c => c != spacer).Sum(c => c.DesiredSize.Height)
               + _nav.Spacing * (_nav.Children.Count - 1) + _nav.Padding.Top + _nav.Padding.Bottom));

        // Resize gives the spacer whatever nav height remains after the other children's desired
        // heights, the 4-pixel gaps between children and the 4-pixel top and bottom padding, never
        // below 0. The old handler is detached first so only one spacer is sized.
        if (_fitSpacer is not null) _nav.SizeChanged -= _fitSpacer;
        _fitSpacer = (_, e) => Resize(e.NewSize.Height);
        _nav.SizeChanged += _fitSpacer;
        // Without a resize the nav raises no SizeChanged, so the new spacer is also sized once
        // it has been laid out.
        spacer.Loaded += (_, _) => Resize(_nav.ActualHeight);
    }

    /// <summary>
    /// Only the first match is shown, in the order switched off, startup off, blocking failed,
    /// uncovered browser. A non-empty Fixes with none of these returns null, and no card is added.
    /// </summary>
    private string? FixLine()
    {
        var why = _model.Fixes;
        if (why.Contains(Fix.SwitchedOff)) return Copy.Main.FixSwitchedOff;
        if (why.Contains(Fix.StartupOff)) return Copy.Main.FixStartup;
        if (why.Contains(Fix.BlockingFailed)) return Copy.Main.FixBlocking;
        // FirstOrDefault on an empty set gives the default element. The call relies on Fix.BrowserUncovered
        // only appearing when at least one uncovered browser exists.
        if (why.Contains(Fix.BrowserUncovered)) return Copy.Main.FixBrowser(_model.UncoveredBrowsers.FirstOrDefault().DisplayName);
        return null;
    }

    private Border FixCard(string line)
    {
        var stack = new StackPanel { Spacing = 4 };
        var title = new TextBlock { Text = line };
        title.SetValue(Text.RoleProperty, "WinCaption");
        title.Foreground = Palette.Brush("DalraroNoticeTextBrush");
        stack.Children.Add(title);

        var button = WinButton.TextAction(Copy.Main.Fix, "WinCaption");
        button.MinHeight = 0;
        // The card's action navigates to Today.
        button.Click += (_, _) => _router.Show(Page.Today);
        stack.Children.Add(button);

        return new Border
        {
            Margin = new Thickness(4, 0, 4, 6),
            Padding = new Thickness(10, 8, 10, 8),
            CornerRadius = new CornerRadius(8),
            Background = Palette.Brush("DalraroNoticeFillBrush"),
            BorderBrush = Palette.Brush("DalraroNoticeLineBrush"),
            BorderThickness = new Thickness(1),
            Child = stack,
        };
    }

    // 外链另起一套写法——后面带个外链小图标，让人在开浏览器之前就知道
    private PlainButton NavLink(string icon, string label, Uri address)
    {
        // Built as an unselected row with the trailing external icon; the help text tells
        // assistive technology that the row opens a browser.
        var button = NavRow(icon, label, selected: false, badge: false, plainIcon: true, external: true);
        AutomationProperties.SetHelpText(button, Copy.Settings.OpensBrowser);
        button.Click += (_, _) =>
        {
            _model.OpenLink(address);
            // In "minimal" a click also closes the floating pane.
            if (_mode == "minimal") TogglePane();
        };
        return button;
    }

    private PlainButton NavItem(Page page, string icon, string label, VirtualKey? key, bool selected, bool badge, bool plainIcon = false)
    {
        var button = NavRow(icon, label, selected, badge, plainIcon, external: false);

        // Places items get Ctrl+digit, Settings also gets Ctrl+Comma, and Help gets F1 with no
        // modifier. These accelerators live on row buttons that are recreated on each BuildNav.
        if (key is { } k) button.KeyboardAccelerators.Add(new KeyboardAccelerator { Key = k, Modifiers = VirtualKeyModifiers.Control });
        if (page == Page.Settings) button.KeyboardAccelerators.Add(new KeyboardAccelerator { Key = Comma, Modifiers = VirtualKeyModifiers.Control });
        if (page == Page.Help) button.KeyboardAccelerators.Add(new KeyboardAccelerator { Key = VirtualKey.F1 });

        button.Click += (_, _) =>
        {
            _router.Show(page);
            if (_mode == "minimal") TogglePane();
        };
        return button;
    }

    private PlainButton NavRow(string icon, string label, bool selected, bool badge, bool plainIcon, bool external)
    {
        // Columns hold the 12-pixel selection bar, the 16-pixel glyph, a 16-pixel gap, the label
        // filling the rest, and an auto column for the external icon.
        var grid = new Grid { Height = 36 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // 选中竖条
        var bar = new Border
        {
            Width = 3,
            Height = 16,
            CornerRadius = new CornerRadius(2),
            HorizontalAlignment = HorizontalAlignment.Left,
            Background = selected ? Palette.Brush("DalraroToggleOnBrush") : null,
        };
        grid.Children.Add(bar);

        var glyph = new Grid { Width = 16, Height = 16, VerticalAlignment = VerticalAlignment.Center };
        glyph.Children.Add(new IdentityIcon
        {
            Symbol = icon,
            StrokeWidth = icon == "nav.insights" ? 1.6 : 1.3,
            Foreground = Palette.Brush(plainIcon ? "DalraroTextPrimaryBrush" : "DalraroAccentTextBrush"),
        });
        // The dot sits at the glyph's top-right, pushed outward by the negative margin; its
        // Mica-colored ring separates it from the icon.
        if (badge)
            glyph.Children.Add(new Border
            {
                Width = 7, Height = 7, CornerRadius = new CornerRadius(3.5),
                HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0, -2, -3, 0),
                Background = Palette.Brush("DalraroNoticeIconBrush"),
                BorderBrush = Palette.Brush("DalraroMicaBrush"),
                BorderThickness = new Thickness(1.5),
            });
        Grid.SetColumn(glyph, 1);
        grid.Children.Add(glyph);

        // In rail mode the row is icon-only, so the label text reaches users only through
        // automation.
        if (Labels)
        {
            var text = new TextBlock { Text = label, VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.NoWrap };
            text.SetValue(Text.RoleProperty, "WinBody");
            text.Foreground = Palette.Brush("DalraroTextPrimaryBrush");
            Grid.SetColumn(text, 3);
            grid.Children.Add(text);

            if (external)
            {
                var arrow = new IdentityIcon
                {
                    Symbol = "external",
                    Width = 12,
                    Height = 12,
                    Margin = new Thickness(8, 0, 10, 0),
                    VerticalAlignment = VerticalAlignment.Center,
                    Foreground = Palette.Brush("DalraroTextSecondaryBrush"),
                };
                Grid.SetColumn(arrow, 4);
                grid.Children.Add(arrow);
            }
        }

        var button = new PlainButton
        {
            Content = grid,
            Height = 36,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Background = selected ? Palette.Brush("DalraroNavSelectedBrush") : new SolidColorBrush(Colors.Transparent),
        };
        // With a badge the automation name uses the needs-fixing wording, because otherwise the
        // dot is only visual; ItemStatus marks the selected row.
        AutomationProperties.SetName(button, badge ? Copy.Main.NeedsFixing(label) : label);
        AutomationProperties.SetAutomationId(button, icon);
        if (selected) AutomationProperties.SetItemStatus(button, label);
        return button;
    }

    // ------------------------------------------------------------------ 内容

    // 每页一次——返回的都是第一回的控件,Show 每回进来摘旧挂新。
    private readonly Dictionary<Page, IMainPage> _built = [];

    /// <summary>
    /// Reuses the cached view for a page or creates and caches one, hosts it, renders it, then
    /// rebuilds the nav so the selection follows.
    /// </summary>
    private void Show(Page page)
    {
        if (!_built.TryGetValue(page, out var view))
        {
            view = _pages(page);
            _built[page] = view;
        }
        _page = view;
        _host.Content = view.View;
        view.Render();
        BuildNav();
    }

    /// <summary>
    /// The hosted page; Refresh renders it again whenever the model changes.
    /// </summary>
    private IMainPage? _page;

    /// <summary>
    /// Runs on model changes and at the end of Restyle.
    /// </summary>
    private void Refresh()
    {
        _page?.Render();
        BuildNav();
    }

    // ------------------------------------------------------------------ 模态

    /// <summary>
    /// 页面不在场时由主窗代为弹出模态：今天页的对话框，以及不在方案页或编辑器时的
    /// 删除与安全确认。
    /// </summary>
    private async Task HostDialogAsync()
    {
        // Needs both a pending dialog and a loaded XamlRoot; otherwise nothing is shown.
        if (_router.Dialog is { } dialog && _root.XamlRoot is { } xaml)
        {
            // Today dialogs are hosted here only away from Today, and delete and safety checks
            // only away from Blocks and its editor. GuardSetup is hosted on any page, and other
            // dialogs are left alone.
            if (TodayDialogs.Handles(dialog) && _router.Page != Page.Today)
                await TodayDialogs.ShowAsync(dialog, _model, _router, xaml);
            else if (dialog is (Dialog.DeleteBlock or Dialog.SafetyCheck)
                     && _router.Page is not Page.Blocks and not Page.BlockEditor)
                await BlockDialogs.HandleAsync(dialog, xaml, _model, _router);
            else if (dialog is Dialog.GuardSetup)
                await BlockDialogs.HandleAsync(dialog, xaml, _model, _router);
        }
    }

    // ------------------------------------------------------------------ 快捷键

    private static readonly (Page Page, string Icon, Func<string> Label, VirtualKey? Key)[] Places =
    [
        (Page.Today, "nav.today", () => Copy.Main.Today, VirtualKey.Number1),
        (Page.Blocks, "nav.blocks", () => Copy.Main.Blocks, VirtualKey.Number2),
        (Page.Lists, "nav.lists", () => Copy.Main.Lists, VirtualKey.Number3),
        (Page.Breathe, "nav.breathe", () => Copy.Main.Breathe, VirtualKey.Number4),
        (Page.Insights, "nav.insights", () => Copy.Main.Insights, VirtualKey.Number5),
    ];

    /// <summary>
    /// Shortcuts attach to the root, so they fire wherever focus is inside the window; marking them
    /// handled stops further processing of the key.
    /// </summary>
    private void AddWindowKeys()
    {
        void On(VirtualKey key, VirtualKeyModifiers modifiers, Action run)
        {
            var accelerator = new KeyboardAccelerator { Key = key, Modifiers = modifiers };
            accelerator.Invoked += (_, e) => { run(); e.Handled = true; };
            _root.KeyboardAccelerators.Add(accelerator);
        }

        On(VirtualKey.N, VirtualKeyModifiers.Control, () => _router.Edit(new Editor.NewBlock()));
        On(VirtualKey.N, VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift, () => _router.Edit(new Editor.NewList()));
        // Ctrl+F navigates to Lists and then sets FocusListSearch on the router.
        On(VirtualKey.F, VirtualKeyModifiers.Control, () =>
        {
            _router.Show(Page.Lists);
            _router.FocusListSearch = true;
        });
        On(Slash, VirtualKeyModifiers.Control, () => _router.Show(HelpTopic.KeyboardShortcuts));
        // Ctrl+Equal, Ctrl+Minus and Ctrl+0 change the text size through the model.
        On(Equal, VirtualKeyModifiers.Control, _model.BiggerText);
        On(Minus, VirtualKeyModifiers.Control, _model.SmallerText);
        On(VirtualKey.Number0, VirtualKeyModifiers.Control, _model.ActualSizeText);

        // 快捷键提示不显示
        _root.KeyboardAcceleratorPlacementMode = Microsoft.UI.Xaml.Input.KeyboardAcceleratorPlacementMode.Hidden;
    }

    /// <summary>
    /// F6 在内容与侧边栏两域间互跳；侧边栏收起时总是跳回内容。
    /// </summary>
    private void OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key != VirtualKey.F6) return;

        // Focus moves into the content host when the nav is hidden or already holds focus;
        // otherwise it moves into the nav.
        var toHost = _nav.Visibility != Visibility.Visible
                     || IsWithin(FocusManager.GetFocusedElement(_window.Content.XamlRoot) as Microsoft.UI.Xaml.DependencyObject, _nav);
        var target = toHost ? (Microsoft.UI.Xaml.DependencyObject)_host : _nav;
        // With SearchRoot set, the next focusable element is searched only inside the target.
        FocusManager.TryMoveFocus(FocusNavigationDirection.Next,
            new FindNextElementOptions { SearchRoot = target });
        e.Handled = true;
    }

    private static bool IsWithin(Microsoft.UI.Xaml.DependencyObject? element, Microsoft.UI.Xaml.DependencyObject container)
    {
        // Walks visual parents from the focused element upward; returns true once the container is
        // reached, and false for null or when no ancestor matches.
        while (element is not null)
        {
            if (element == container) return true;
            element = VisualTreeHelper.GetParent(element);
        }
        return false;
    }
}
