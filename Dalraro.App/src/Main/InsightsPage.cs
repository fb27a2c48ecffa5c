/*
 * Builds the insights screen in code from WinUI elements: a range switch in the frame's action
 * slot, and a body with a screen-time card holding a drawn bar chart, followed by summary cards.
 * Render takes an InsightsContent snapshot from the model for the chosen range and passes builders
 * to two keyed sections. A section rebuilds only when its key changes; the keys cover appearance,
 * range, column mode and content, and KeyedFocus returns focus after a rebuild. Setting Range, or
 * a resize that flips between one and two columns, calls Render again. Building the chart fills
 * _bars and _tipLayer, which ShowTip later reads by bar index. App icons load asynchronously into
 * placeholder tiles through a cache that lives across renders.
 */
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Copy = Dalraro.Localization.Copy;

using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;

using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Markup;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Storage.Streams;

namespace Dalraro.App.Main;

/// <summary>
/// How your screen time and your breaths have been going, for the week or
/// the last thirty days. The bars are drawn rather than charted, and each
/// bar says itself in words — a tooltip under a pointer,
/// <see cref="AutomationProperties.NameProperty"/> under anything else — so
/// the picture never has to be trusted on its own.
/// </summary>
internal sealed class InsightsPage : IMainPage
{
    /// <summary>
    /// Source of each content snapshot, and of the catalog that app icons are fetched from.
    /// </summary>
    private readonly AppModel _model;
    /// <summary>
    /// Outer frame of the page: its Root is the view, and its Action and Body slots hold the header
    /// and body sections.
    /// </summary>
    private readonly PageParts.PageFrame _frame = new();
    private readonly PageParts.Section _header = new();
    private readonly PageParts.Section _body = new();
    /// <summary>
    /// Records which tracked control held focus, by key, so a rebuild can hand focus back. The
    /// range switch and every chart bar register with it.
    /// </summary>
    private readonly PageParts.KeyedFocus _focus = new();
    /// <summary>
    /// Bars of the current chart in column order, each with its tip text, so an index passed to
    /// ShowTip is the bar's column. The list is emptied and refilled on each body build.
    /// </summary>
    private readonly List<(ChartBar Bar, string Tip)> _bars = [];
    /// <summary>
    /// Icon bytes per app, kept across renders so a rebuild does not fetch them again. An app
    /// without an icon is stored as null, so it is asked for only once.
    /// </summary>
    private readonly Dictionary<AppId, byte[]> _icons = [];
    /// <summary>
    /// Canvas laid over the current chart. It is null while the body shows no chart, and ShowTip
    /// then does nothing.
    /// </summary>
    private Canvas? _tipLayer;
    private InsightsRange _range;
    /// <summary>
    /// Column mode the current body was built with. It is compared with TwoColumns on resize and
    /// written into the body's key.
    /// </summary>
    private bool _twoColumns = true;

    public InsightsPage(AppModel model)
    {
        _model = model;
        _frame.Action.Child = _header.Host;
        _frame.Body.Child = _body.Host;
        // Only a resize that crosses the two-column threshold re-renders; any other width change
        // is left to layout.
        _frame.Root.SizeChanged += (_, _) =>
        {
            if (TwoColumns != _twoColumns) Render();
        };
    }

    public FrameworkElement View => _frame.Root;

    public InsightsRange Range
    {
        get => _range;
        set
        {
            // Setting the range already shown does not re-render.
            if (_range == value) return;
            _range = value;
            Render();
        }
    }

    /// Two columns earns its place only when the column is wide enough that
    /// neither card is squeezed; narrower, the cards stack.
    private bool TwoColumns => !Appearance.IsLargeText && (_frame.Root.ActualWidth <= 0 || _frame.InnerWidth >= 600);

    /// One bar of the chart: a tab stop that Narrator reads as an item of
    /// the chart's list, by the bar's spoken sentence.
    private sealed class ChartBar : ContentControl
    {
        /// <summary>
        /// Position is one-based and count is the number of bars, so the third of seven bars is
        /// built with 3 and 7.
        /// </summary>
        public ChartBar(string spoken, int position, int count)
        {
            IsTabStop = true;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;
            PageParts.FocusVisual(this);
            // Draws the ring just outside the column.
            FocusVisualMargin = new(-3);
            AutomationProperties.SetName(this, spoken);
            // Makes the set what Narrator says it is: "two of seven".
            AutomationProperties.SetPositionInSet(this, position);
            AutomationProperties.SetSizeOfSet(this, count);
        }

        /// <summary>
        /// A custom peer, so the bar reports itself as a list item with its own class name and no
        /// children.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer() => new Peer(this);

        // Said as an item of the chart's list, named by the bar's spoken
        // sentence.
        private sealed class Peer(ChartBar owner) : FrameworkElementAutomationPeer(owner)
        {
            protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.ListItem;
            protected override string GetClassNameCore() => "ChartBar";

            /// The spoken sentence stands for the whole bar, so its drawn
            /// parts are not exposed.
            protected override IList<AutomationPeer> GetChildrenCore() => [];
        }
    }

    /// <summary>
    /// Can be called at any time. When neither key has changed, both sections keep their elements
    /// and focus is left alone.
    /// </summary>
    public void Render()
    {
        // Header and Body are sections keyed by what they show, so a render
        // whose content is unchanged rebuilds nothing.
        //
        // KeyedFocus brings focus back by key to whichever tracked control
        // held it before the rebuild.
        var held = _focus.Take(_frame.Root.XamlRoot);

        _frame.SetTitle(Copy.Main.Insights);

        var key = PageParts.AppearanceKey;
        // Read once here so the body's key and its build agree on the column mode, and so the
        // resize handler has a value to compare against.
        _twoColumns = TwoColumns;
        // Snapshot for the current range. Its Key stands for everything the body draws from it.
        var content = InsightsContent.From(_model, _range);
        // The single | evaluates both updates; with || a header rebuild would skip the body's
        // update. Focus is restored when either Update reports true. For example, switching range
        // changes the header key, so the header is rebuilt and focus goes back to the switch by
        // its "range" key.
        if (_header.Update($"{key}|{_range}", Header) | _body.Update($"{key}|{_twoColumns}|{content.Key}", () => Body(content)))
            _focus.Restore(held);
    }

    /// <summary>
    /// Index 1 is selected for any range other than Week. The pick is queued on the dispatcher, so
    /// the callback returns before setting Range re-renders and replaces the header that raised it.
    /// </summary>
    private UIElement Header() => PageParts.Segments(
        Copy.Insights.RangeGroup,
        [Copy.Insights.Week, Copy.Insights.ThirtyDays],
        _range != InsightsRange.Week ? 1 : 0,
        index => _frame.Root.DispatcherQueue.TryEnqueue(() => Range = index == 0 ? InsightsRange.Week : InsightsRange.ThirtyDays),
        _focus,
        "range");

    private UIElement Body(InsightsContent c)
    {
        // Drops the previous chart's bars and layer. Chart refills both, and it runs only in the
        // data phase.
        _bars.Clear();
        _tipLayer = null;

        var stack = new StackPanel { Spacing = 14 };

        var lead = new StackPanel { Spacing = 2 };
        var heading = PageParts.Label(c.Heading, "WinTitleSerif", "DalraroTextPrimaryBrush");
        // The range heading is level two, and the card titles below it are level three.
        AutomationProperties.SetHeadingLevel(heading, AutomationHeadingLevel.Level2);
        lead.Children.Add(heading);
        lead.Children.Add(PageParts.Label(c.SummaryLine, "Footnote", "DalraroTextSecondaryBrush"));
        stack.Children.Add(lead);

        stack.Children.Add(ScreenTime(c));

        // The cards wait until there is data to show.
        if (c.Stage == InsightsContent.Phase.Data) stack.Children.Add(Cards(c));

        return stack;
    }

    /// <summary>
    /// A level-three heading, so heading navigation steps from the page summary into each card in
    /// turn.
    /// </summary>
    private static TextBlock CardHeading(string text)
    {
        var tb = PageParts.Label(text, "InsightsHeading", "DalraroTextPrimaryBrush");
        AutomationProperties.SetHeadingLevel(tb, AutomationHeadingLevel.Level3);
        return tb;
    }

    /// <summary>
    /// Tabular numerals give every digit the same width, so figures in stacked rows line up.
    /// </summary>
    private static TextBlock Numbers(TextBlock tb)
    {
        Typography.SetNumeralAlignment(tb, FontNumeralAlignment.Tabular);
        return tb;
    }

    /// <summary>
    /// The body always includes this card. The stage chooses between a filled skeleton with a
    /// first-week note, the real chart, and an empty skeleton with an adding caption.
    /// </summary>
    private LitCard ScreenTime(InsightsContent c)
    {
        var stack = new StackPanel { Spacing = 8 };

        var head = new PageParts.SplitPanel { Center = false };
        head.Children.Add(CardHeading(Copy.Insights.ScreenTime));
        // The average caption is shown only when there is data and an average is known.
        if (c.Stage == InsightsContent.Phase.Data
            && c.Average is { } average)
        {
            var avg = PageParts.Label(
                Copy.Insights.AboutADay(Formats.ScreenTime(average)),
                "WinCaption", "DalraroTextSecondaryBrush");
            // One point of bottom inset lines the caption up with the title.
            avg.Margin = new(0, 0, 0, 1);
            head.Children.Add(avg);
        }
        stack.Children.Add(head);

        switch (c.Stage)
        {
            case InsightsContent.Phase.FirstWeek:
                stack.Children.Add(Skeleton(c, filled: true));
                stack.Children.Add(PageParts.Label(Copy.Insights.FirstWeekSoFar(c.FirstDays), "Footnote", "DalraroTextSecondaryBrush"));
                break;
            case InsightsContent.Phase.Data:
                stack.Children.Add(Chart(c));
                // Day letters appear only under the week chart; the month chart has no row of
                // letters.
                if (c.IsWeek) stack.Children.Add(Letters(c));
                // What the dots mean.
                stack.Children.Add(Legend(c.IsWeek ? Copy.Insights.Legend : Copy.Insights.LegendMonth));
                break;
            default:
                stack.Children.Add(Skeleton(c, filled: false));
                var adding = PageParts.Label(Copy.Insights.Adding, "WinCaption", "DalraroTextSecondaryBrush");
                // The spoken name drops any trailing ellipsis or full stops from the caption, so
                // Narrator does not read them out.
                AutomationProperties.SetName(adding, Copy.Insights.Adding.TrimEnd('…', '.'));
                stack.Children.Add(adding);
                break;
        }

        return PageParts.Card(stack, new(18, 14, 18, 12), 24);
    }

    private StackPanel Chart(InsightsContent c)
    {
        const double Height = 132;
        // The week stacks up to six dots above a bar; the month, one.
        const int Cap = 6;
        bool week = c.IsWeek;
        // Dot diameter: 7 in the week, 5 in the month.
        double dot = week ? 7 : 5;

        // For example, 9 breaths give 6 dots in the week and 1 in the month; 0 breaths give none
        // in either.
        int Dots(int breaths) => week ? Math.Min(breaths, Cap) : Math.Min(breaths, 1);
        // Height of a dot stack: the dots, the 3-point gaps between them and the row's 4-point
        // bottom margin. Six week dots take 6×7 + 5×3 + 4 = 61.
        double DotsHeight(int at) => at == 0 ? 0 : at * dot + (at - 1) * 3 + 4;

        // Worked scale for the 132-point chart. If the tallest bar is 2 hours, the three-hour
        // floor still applies, giving 132 / (3 × 1.22) ≈ 36.1 points an hour. If that bar also has
        // six week dots, (132 − 61) / 2 = 35.5 is smaller and becomes the scale for every bar. Max
        // expects c.Bars to hold at least one bar.
        double radius = week ? 4 : 3;
        // Headroom above the tallest bar, on a scale of at least three hours.
        double scale = Height / (Math.Max(
            3,
            c.Bars.Max(bar => bar.Time?.TotalHours ?? 0)) * 1.22);
        // The dots take height away from the bars, so the scale shrinks until
        // each bar and its dots fit.
        foreach (var bar in c.Bars)
            if (bar.Time is { } time && time.TotalHours > 0)
                scale = Math.Min(scale, (Height - DotsHeight(Dots(bar.Breaths))) / time.TotalHours);

        // The chart's spoken name says which range it is and, where known,
        // the average.
        string word = week ? Copy.Insights.WeekSpoken : Copy.Insights.MonthSpoken;
        // The chart reports as a list, the parent of the ChartBar list items. Its name carries the
        // average only when one is known.
        var chart = new PageParts.Spoken(
            AutomationControlType.List,
            c.Average is { } average ? Copy.Insights.ChartName(word, InsightsContent.SpokenTime(average)) : Copy.Insights.ChartNameNoAverage(word))
        {
            Height = Height,
            ColumnSpacing = week ? 22 : 4,
            // One tab stop for the whole chart; the arrow keys move between
            // the bars.
            TabFocusNavigation = KeyboardNavigationMode.Once,
            XYFocusKeyboardNavigation = XYFocusKeyboardNavigationMode.Enabled
        };
        for (int i = 0; i < c.Bars.Count; i++)
        {
            var bar = c.Bars[i];
            // Equal star columns give every bar the same width, whatever the number of bars.
            chart.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });

            // The bar grows from the bottom, so the band sits on the axis no
            // matter how many dots were added above it.
            var column = new StackPanel { VerticalAlignment = VerticalAlignment.Bottom };

            // Dots sit above the band in the same column, which is why the scale left room for
            // them. A bar with no time gets a 6-point outline open at the bottom, and a bar with
            // time is never shorter than 6.
            int shown = Dots(bar.Breaths);
            if (shown > 0)
            {
                var row = new StackPanel
                {
                    Spacing = 3,
                    Margin = new(0, 0, 0, 4),
                    HorizontalAlignment = HorizontalAlignment.Center
                };
                for (int d = 0; d < shown; d++) row.Children.Add(new Ellipse { Width = dot, Height = dot, Fill = PageParts.B("DalraroInsightsDotBrush") });
                column.Children.Add(row);
            }

            // A fixed floor rather than scaling with the time: an empty day
            // has no time to scale by, and the axis must be legible on both.
            column.Children.Add(bar.Time is { } time
                ? new Border
                {
                    MaxWidth = 32,
                    Height = Math.Max(6, time.TotalHours * scale),
                    CornerRadius = new(radius, radius, 0, 0),
                    Background = PageParts.B(bar.IsToday ? "DalraroInsightsBarTodayBrush" : "DalraroInsightsBarBrush")
                }
                : new Border
                {
                    MaxWidth = 32,
                    Height = 6,
                    CornerRadius = new(radius, radius, 0, 0),
                    BorderThickness = new(1, 1, 1, 0),
                    BorderBrush = PageParts.B("DalraroInsightsOutlineBrush")
                });

            // The transparent fill is what makes the whole column
            // hit-testable; without one, only the visible marks respond.
            var spoken = bar.Spoken;
            // The one-based position is what Narrator reports as the item's place in the list.
            var barButton = new ChartBar(spoken, i + 1, c.Bars.Count)
            {
                Content = new Grid { Background = new SolidColorBrush(Colors.Transparent), Children = { column } }
            };
            // Hovering a pointer shows the same tip text through the tooltip service.
            ToolTipService.SetToolTip(barButton, new ToolTip { Content = bar.Tip, Placement = PlacementMode.Top });
            // Kept for ShowTip, which shows the same words over the bar.
            _bars.Add((barButton, bar.Tip));
            // The key holds both range and column, so after a rebuild of the same range focus
            // returns to the same bar. A bar in the other range has a different key.
            _focus.Track(barButton, $"bar.{c.Range}.{i}");
            Grid.SetColumn(barButton, i);
            chart.Children.Add(barButton);
        }

        // The layer ShowTip places its tooltips on, laid over the chart.
        _tipLayer = new Canvas { IsHitTestVisible = false };
        // Raw keeps the overlaid tips out of the control and content views, since each bar already
        // carries its own spoken name.
        AutomationProperties.SetAccessibilityView(_tipLayer, AccessibilityView.Raw);

        // The chart and the tip layer share one grid cell, so the canvas covers the bars exactly.
        // The hairline beneath them serves as the axis.
        return new StackPanel
        {
            Children =
            {
                new Grid { Children = { chart, _tipLayer } },
                PageParts.Hairline()
            }
        };
    }

    /// <summary>
    /// The column spacing of 22 matches the week chart's, and both grids use equal star columns, so
    /// each letter sits under its bar. The letters are raw because each bar's spoken sentence
    /// already speaks for its column.
    /// </summary>
    private static Grid Letters(InsightsContent c)
    {
        var grid = new Grid { ColumnSpacing = 22 };
        AutomationProperties.SetAccessibilityView(grid, AccessibilityView.Raw);
        for (int i = 0; i < c.Bars.Count; i++)
        {
            var bar = c.Bars[i];
            grid.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
            var letter = PageParts.Label(bar.Letter,
                bar.IsToday ? "InsightsAxisToday" : "WinCaption",
                bar.IsToday ? "DalraroTextPrimaryBrush" : "DalraroTextSecondaryBrush");
            letter.HorizontalAlignment = HorizontalAlignment.Center;
            AutomationProperties.SetAccessibilityView(letter, AccessibilityView.Raw);
            Grid.SetColumn(letter, i);
            grid.Children.Add(letter);
        }
        return grid;
    }

    /// Shows a bar's tip on the tip layer, centred just over the bar.
    internal void ShowTip(int index)
    {
        // Does nothing while no chart is shown, or for an index outside the current bars.
        if (_tipLayer is not { } layer || index < 0 || index >= _bars.Count) return;
        var (bar, text) = _bars[index];

        // Each call adds a new tooltip to the layer.
        var tip = new ToolTip { Content = text };
        layer.Children.Add(tip);

        // Placement that wants the tooltip's own size cannot know it until
        // the first pass, so it is placed at the first pass after that.
        void Place(object? _, object __)
        {
            // Until both the bar and the tip have a size, the pass is skipped and the handler
            // stays attached.
            if (bar.ActualWidth <= 0 || tip.ActualWidth <= 0) return;
            // The handler detaches before placing the tip, so the position is set only once.
            _frame.Root.LayoutUpdated -= Place;

            // Top centre of the bar in the layer's coordinates. For example, a bar 40 wide with
            // its left edge at 100 gives x = 120. A tip 80 wide then gets Left 80, and its top
            // sits 4 below the bar's top edge.
            var point = bar.TransformToVisual(layer).TransformPoint(new(bar.ActualWidth / 2, 0));
            Canvas.SetLeft(tip, point.X - tip.ActualWidth / 2);
            Canvas.SetTop(tip, point.Y + 4);
        }

        // Hooked to the root's LayoutUpdated, which fires after each layout pass of the tree.
        _frame.Root.LayoutUpdated += Place;
    }

    /// <summary>
    /// Line height of a text role at the current text scale: the role's line height times scaled
    /// size over base size. For example, size 12 with line height 16 at a scaled size of 15 gives
    /// 16 × 15 / 12 = 20.
    /// </summary>
    private static double LineHeight(string role)
    {
        var type = Text.Find(role);
        return type.LineHeight * Appearance.Scaled(type.Size) / type.Size;
    }

    private static UIElement Legend(string text)
    {
        var grid = new Grid { ColumnSpacing = 6 };
        grid.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        // The top margin centres the 8-point swatch on the caption's first line. With a 20-point
        // line it is (20 − 8) / 2 = 6, and it never goes below zero.
        var swatch = new Ellipse { Width = 8, Height = 8, Fill = PageParts.B("DalraroInsightsDotBrush"), VerticalAlignment = VerticalAlignment.Top, Margin = new(0, Math.Max(0, (LineHeight("WinCaption") - 8) / 2), 0, 0) };
        AutomationProperties.SetAccessibilityView(swatch, AccessibilityView.Raw);
        grid.Children.Add(swatch);
        var label = PageParts.Label(text, "WinCaption", "DalraroTextSecondaryBrush");
        Grid.SetColumn(label, 1);
        grid.Children.Add(label);
        return grid;
    }

    // Placeholder bars for before there is a record; filled, the first
    // days' time shows in them.
    private static StackPanel Skeleton(InsightsContent c, bool filled)
    {
        // Fixed heights for the empty placeholder bars, as fractions of 80% of the chart height.
        double[] ratios = [0.5, 0.70, 0.45, 0.80, 0.6, 0.35, 0.55];
        const double Height = 132, Radius = 8;
        // Scale in hours, with 15% headroom and a three-hour floor. Max expects FirstWeek to have
        // at least one entry.
        double scale = Math.Max(3, c.FirstWeek.Max(t => t?.TotalHours ?? 0)) * 1.15;

        var chart = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 22, Height = Height };
        AutomationProperties.SetAccessibilityView(chart, AccessibilityView.Raw);
        // There are always seven bars. When filled, the loop reads FirstWeek[0] through [6], so it
        // expects seven entries.
        for (int i = 0; i < 7; i++)
        {
            var bar = filled ? c.FirstWeek[i] : null;
            // For example, 2 hours with no longer day gives a scale of 3 × 1.15 = 3.45 and a
            // height of max(12, 132 × 0.8 × 2 / 3.45) ≈ 61.2. In a filled skeleton, a day with no
            // time is an outline at its placeholder height. Unfilled bars are plain hover fill
            // with no outline.
            chart.Children.Add(new Border
            {
                Width = 32,
                Height = bar is { } time ? Math.Max(12, Height * 0.8 * time.TotalHours / scale) : Height * 0.8 * ratios[i],
                VerticalAlignment = VerticalAlignment.Bottom,
                CornerRadius = new(Radius, Radius, 0, 0),
                Background = bar is not null ? PageParts.B("DalraroInsightsBarBrush") : filled ? null : PageParts.B("DalraroHoverFillBrush"),
                BorderBrush = filled ? PageParts.B("DalraroInsightsOutlineBrush") : null,
                BorderThickness = new(filled ? 1 : 0, filled ? 1 : 0, filled ? 1 : 0, 0)
            });
        }

        return new StackPanel { Children = { chart, PageParts.Hairline() } };
    }

    private FrameworkElement Cards(InsightsContent c)
    {
        // Two rows of left and right cards. The second row's cards appear only when something was
        // reached or a mood was recorded.
        var cards = new List<(FrameworkElement? Left, FrameworkElement? Right)>
        {
            (StayedOff(c), DaysBreathed(c)),
            (c.Reached.Count > 0 ? MostReachedFor(c) : null,
             c.Summary.MoodCount > 0 ? Moods(c) : null)
        };
        // Also returns null when every count is zero, and its note is added only when the card is.
        var also = Also(c);

        // Stacked layout: cards in reading order, left before right, row by row.
        if (!_twoColumns)
        {
            var stack = new StackPanel { Spacing = 12 };
            foreach (var (left, right) in cards)
            {
                if (left is not null) stack.Children.Add(left);
                if (right is not null) stack.Children.Add(right);
            }
            if (also is not null)
            {
                stack.Children.Add(also);
                stack.Children.Add(AlsoNote());
            }
            return stack;
        }

        var grid = new Grid { ColumnSpacing = 12, RowSpacing = 12 };
        grid.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });

        int row = 0;
        // Rows with neither card are dropped, so the grid has no empty rows.
        foreach (var (left, right) in cards.Where(c => c.Left is not null || c.Right is not null))
        {
            grid.RowDefinitions.Add(new() { Height = GridLength.Auto });
            if (left is not null) Place(left, 0, 1);
            // A lone right card moves into column 0 instead of leaving a gap on the left.
            if (right is not null) Place(right, left is null ? 0 : 1, 1);
            row++;
        }

        if (also is not null)
        {
            grid.RowDefinitions.Add(new() { Height = GridLength.Auto });
            // The also card and its note each take a full-width row spanning both columns.
            Place(also, 0, 2);
            row++;
            grid.RowDefinitions.Add(new() { Height = GridLength.Auto });
            Place(AlsoNote(), 0, 2);
        }

        return grid;

        // Reads row at the moment it is called, so each element lands in the row counted so far.
        void Place(FrameworkElement element, int column, int span = 1)
        {
            // Top, so a shorter card keeps its own height rather than
            // stretching to the row's.
            element.VerticalAlignment = VerticalAlignment.Top;
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            Grid.SetColumnSpan(element, span);
            grid.Children.Add(element);
        }
    }

    /// <summary>
    /// The clamp keeps the figure from exceeding the reached count: with 5 reached and a stayed-off
    /// count of 7, it shows 5. When nothing was reached, a single line replaces the figure.
    /// </summary>
    private static LitCard StayedOff(InsightsContent c)
    {
        var stack = new StackPanel { Spacing = 4 };
        int reached = c.Summary.ReachedFor;
        stack.Children.Add(PageParts.Label(
            reached == 0 ? Copy.Insights.NothingReached : Copy.Insights.StayedOff(reached, Formats.N(Math.Min(c.Summary.StayedOff, reached))),
            "InsightsFigure", "DalraroTextPrimaryBrush"));
        stack.Children.Add(PageParts.Label(
            c.IsWeek ? Copy.Insights.StayedOffWeek : Copy.Insights.StayedOffMonth,
            "Footnote", "DalraroTextSecondaryBrush"));
        return PageParts.Card(stack, new(18, 14, 18, 14), 24);
    }

    private static LitCard DaysBreathed(InsightsContent c)
    {
        var stack = new StackPanel { Spacing = 10 };

        var head = new PageParts.SplitPanel { Center = false };
        head.Children.Add(CardHeading(Copy.Insights.DaysBreathed));
        head.Children.Add(PageParts.Label(
            Copy.Insights.DaysOf(Formats.N(c.Summary.BreathingDays), Formats.N(c.Summary.TotalDays)),
            "WinCaption", "DalraroTextSecondaryBrush"));
        stack.Children.Add(head);

        bool week = c.IsWeek;
        double orb = week ? 28 : 16;
        double gap = week ? 10 : 6;
        var row = new WrapRow { Spacing = gap, RowSpacing = gap };
        // The orbs are raw; the caption in the heading already states the day counts.
        AutomationProperties.SetAccessibilityView(row, AccessibilityView.Raw);
        // One orb per day in the summary, filled where the day had a breath and outlined
        // otherwise. The wrap row moves orbs onto further lines when they do not fit.
        foreach (var day in c.Summary.Days)
        {
            row.Children.Add(day.Breaths > 0
                ? new Ellipse { Width = orb, Height = orb, Fill = DayOrb() }
                : new Ellipse
                {
                    Width = orb, Height = orb,
                    Stroke = PageParts.B("DalraroInsightsOutlineBrush"), StrokeThickness = 1.5
                });
        }
        stack.Children.Add(row);

        return PageParts.Card(stack, new(18, 14, 18, 14), 24);
    }

    /// The orb from the breathing screen, at rest, drawn as a radial
    /// gradient from its core to a softened rim; a plain highlight in high
    /// contrast.
    private static Brush DayOrb()
    {
        // In high contrast, a solid system highlight replaces the gradient.
        if (Appearance.IsContrast) return new SolidColorBrush(Appearance.Contrast.Highlight);
        bool dark = Appearance.IsDark;
        var r = Math.Sqrt(0.5525);
        // Relative mapping keeps the gradient's shape the same at both orb sizes. The centre and
        // origin sit slightly above the middle.
        var gradient = new RadialGradientBrush
        {
            Center = new(0.5, 0.45),
            GradientOrigin = new(0.5, 0.45),
            RadiusX = r, RadiusY = r,
            MappingMode = BrushMappingMode.RelativeToBoundingBox
        };
        gradient.GradientStops.Add(new() { Offset = 0, Color = DalraroTokens.Colors.OrbCore.For(dark).ToColor() });
        gradient.GradientStops.Add(new() { Offset = 0.55, Color = DalraroTokens.Colors.OrbGlow.For(dark).ToColor() });
        // The rim is partly transparent, which softens the orb's edge.
        gradient.GradientStops.Add(new() { Offset = 1, Color = DalraroTokens.Colors.OrbRim.For(dark).WithAlpha(0.62).ToColor() });
        return gradient;
    }

    private LitCard MostReachedFor(InsightsContent c)
    {
        var stack = new StackPanel();
        var title = CardHeading(Copy.Insights.MostReachedFor);
        title.Margin = new(0, 0, 0, 2);
        stack.Children.Add(title);
        for (int i = 0; i < c.Reached.Count; i++)
        {
            var reach = c.Reached[i];
            // The app label is named with the app and its count together, and the count is raw, so
            // Narrator reads each row once.
            var times = Copy.Insights.Times(reach.Count);
            var row = new Grid { ColumnSpacing = 10, MinHeight = 37 };
            row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
            var icon = Icon(reach.App);
            icon.VerticalAlignment = VerticalAlignment.Center;
            row.Children.Add(icon);
            var line = new PageParts.SplitPanel { VerticalAlignment = VerticalAlignment.Center };
            var app = PageParts.Label(reach.Name, "WinBody", "DalraroTextPrimaryBrush");
            AutomationProperties.SetName(app, Copy.Insights.Pair(reach.Name, times));
            line.Children.Add(app);
            var count = Numbers(PageParts.Label(times, "WinBody", "DalraroTextSecondaryBrush"));
            AutomationProperties.SetAccessibilityView(count, AccessibilityView.Raw);
            line.Children.Add(count);
            Grid.SetColumn(line, 1);
            row.Children.Add(line);
            stack.Children.Add(row);
            // Hairlines go between rows, never after the last one.
            if (i < c.Reached.Count - 1) stack.Children.Add(PageParts.Hairline());
        }
        return PageParts.Card(stack, new(18, 12, 18, 6), 24);
    }

    /// The app's icon, or the generic glyph where there is no app to ask
    /// for one. 22pt, inside the wanted 20–24.
    private FrameworkElement Icon(AppId? app)
    {
        const double Size = 22;

        if (app is { } id)
        {
            // A plate to settle on: the fetch is async, the line under it is not.
            var shown = new Border
            {
                Width = Size, Height = Size,
                CornerRadius = new(6),
                Background = PageParts.B("DalraroLineStrongBrush")
            };
            AutomationProperties.SetAccessibilityView(shown, AccessibilityView.Raw);
            // The task is not awaited: the plate is returned at once, and ShowIconAsync puts the
            // image in it when the bytes arrive.
            _ = ShowIconAsync(shown, id);
            return shown;
        }

        var circle = new Microsoft.UI.Xaml.Shapes.Path
        {
            Data = (Microsoft.UI.Xaml.Media.Geometry)XamlBindingHelper.ConvertValue(typeof(Microsoft.UI.Xaml.Media.Geometry), "M12 4a8 8 0 1 0 .01 0Z M4 12h16 M12 4c2.5 2.5 2.5 13.5 0 16 M12 4c-2.5 2.5-2.5 13.5 0 16"),
            Stroke = PageParts.B("DalraroTextSecondaryBrush"),
            StrokeThickness = 1.6,
            Width = 24, Height = 24
        };
        // The glyph is drawn on a 24-point box and scaled down to 22 by the viewbox.
        var fallback = new Viewbox { Width = Size, Height = Size, Child = circle };
        AutomationProperties.SetAccessibilityView(fallback, AccessibilityView.Raw);
        return fallback;
    }

    private async Task ShowIconAsync(Border tile, AppId id)
    {
        // File, access and COM errors leave the plate as it is, and the page shows nothing about
        // them.
        try
        {
            // A cached entry is used even when it is null.
            if (!_icons.TryGetValue(id, out var fromDisk))
                fromDisk = _icons[id] = await _model.Env.Catalog.IconAsync(id, 64);
            if (fromDisk is null) return;

            using var stream = new InMemoryRandomAccessStream();
            await stream.WriteAsync(fromDisk.AsBuffer());
            // Writing leaves the stream position at the end; rewinding lets the bitmap read from
            // the start.
            stream.Seek(0);
            var bitmap = new BitmapImage();
            await bitmap.SetSourceAsync(stream);

            // The plate's background is cleared so it does not show around the image.
            tile.Background = null;
            tile.Child = new Image { Source = bitmap, Stretch = Stretch.Uniform };
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or System.Runtime.InteropServices.COMException)
        {
        }
    }

    private static LitCard Moods(InsightsContent c)
    {
        var stack = new StackPanel { Spacing = 8 };
        stack.Children.Add(CardHeading(Copy.Insights.AfterABreath));

        // Three bars, one per mood, each filled to its share.
        var grid = new Grid { ColumnSpacing = 10, RowSpacing = 8 };
        grid.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new() { Width = GridLength.Auto });

        var moods = new[]
        {
            (Mood.Calmer, Copy.Pause.Calmer),
            (Mood.Same, Copy.Pause.Same),
            (Mood.Restless, Copy.Pause.Restless)
        };
        for (int i = 0; i < moods.Length; i++)
        {
            grid.RowDefinitions.Add(new() { Height = GridLength.Auto });

            // A mood with no entry counts as a share of 0.
            var share = c.Summary.Moods.GetValueOrDefault(moods[i].Item1);
            // Shares are fractions, rounded half away from zero, so 0.125 shows as 13%. Each mood
            // is rounded on its own, so three equal thirds read 33% each and the figures need not
            // add up to 100.
            var percent = Copy.Insights.Percent(Formats.N((int)Math.Round(share * 100, MidpointRounding.AwayFromZero)));
            var word = PageParts.Label(moods[i].Item2, "Footnote", "DalraroTextPrimaryBrush");
            word.MinWidth = 70;
            word.VerticalAlignment = VerticalAlignment.Center;
            // The label's name carries the percentage, and the number beside it is raw, so each
            // row is spoken once.
            AutomationProperties.SetName(word, Copy.Insights.Pair(moods[i].Item2, percent));
            Grid.SetRow(word, i);
            grid.Children.Add(word);

            var track = new Grid
            {
                Height = 6,
                CornerRadius = new(3),
                Background = PageParts.B("DalraroInsightsTrackBrush"),
                VerticalAlignment = VerticalAlignment.Center
            };
            var fill = new Border
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                CornerRadius = track.CornerRadius,
                Background = PageParts.B("DalraroInsightsDotBrush")
            };
            track.Children.Add(fill);
            // The fill's width can only be set once the track has a width, so it is recomputed on
            // every size change. The clamp keeps a share outside 0 to 1 inside the track.
            track.SizeChanged += (_, e) => fill.Width = e.NewSize.Width * Math.Clamp(share, 0, 1);
            AutomationProperties.SetAccessibilityView(track, AccessibilityView.Raw);
            Grid.SetRow(track, i);
            Grid.SetColumn(track, 1);
            grid.Children.Add(track);

            var number = Numbers(PageParts.Label(percent, "Footnote", "DalraroTextSecondaryBrush"));
            number.MinWidth = 40;
            number.TextAlignment = TextAlignment.Right;
            number.VerticalAlignment = VerticalAlignment.Center;
            AutomationProperties.SetAccessibilityView(number, AccessibilityView.Raw);
            Grid.SetRow(number, i);
            Grid.SetColumn(number, 2);
            grid.Children.Add(number);
        }
        stack.Children.Add(grid);

        // The count the percentages rest on, said rather than left to be
        // worked out.
        stack.Children.Add(PageParts.Label(Copy.Insights.MoodsNote(c.Summary.MoodCount), "WinCaption", "DalraroTextSecondaryBrush"));
        return PageParts.Card(stack, new(18, 12, 18, 12), 24);
    }

    /// <summary>
    /// Keeps only the counts above zero, in a fixed order. It returns null when none remain, which
    /// also leaves out the note in Cards.
    /// </summary>
    private static LitCard? Also(InsightsContent c)
    {
        var lines = new (string Word, int Count)[]
        {
            (Copy.Insights.EndedEarly, c.Summary.EndedEarly),
            (Copy.Insights.EmergencyExits, c.Summary.EmergencyExits),
            (Copy.Insights.Bypassed, c.Summary.UltraHardBypassed)
        }.Where(l => l.Count > 0).ToList();
        if (lines.Count == 0) return null;

        var stack = new StackPanel();
        var title = CardHeading(Copy.Insights.Also);
        title.Margin = new(0, 0, 0, 2);
        stack.Children.Add(title);
        for (int i = 0; i < lines.Count; i++)
        {
            var (word, count) = lines[i];
            var row = new PageParts.SplitPanel { MinHeight = 37 };
            var subtitle = PageParts.Label(word, "WinBody", "DalraroTextPrimaryBrush");
            // As in the most-reached list, the row's name carries its figure.
            subtitle.VerticalAlignment = VerticalAlignment.Center;
            AutomationProperties.SetName(subtitle, Copy.Insights.Pair(word, Formats.N(count)));
            row.Children.Add(subtitle);
            var number = Numbers(PageParts.Label(Formats.N(count), "WinBody", "DalraroTextSecondaryBrush"));
            // The figure is raw because the row label's name already includes it.
            AutomationProperties.SetAccessibilityView(number, AccessibilityView.Raw);
            row.Children.Add(number);
            stack.Children.Add(row);
            if (i < lines.Count - 1) stack.Children.Add(PageParts.Hairline());
        }
        return PageParts.Card(stack, new(18, 12, 18, 6), 24);
    }

    private static TextBlock AlsoNote()
    {
        var note = PageParts.Label(Copy.Insights.AlsoNote, "InsightsNote", "DalraroTextSecondaryBrush");
        // Centred both as text and as an element, under the full-width also card.
        note.TextAlignment = TextAlignment.Center;
        note.HorizontalAlignment = HorizontalAlignment.Center;
        note.Margin = new(0, 2, 0, 0);
        return note;
    }

    /// Waits for a layout pass that leaves something to scroll, then settles
    /// at the end and stops listening.
    internal void ScrollToEnd()
    {
        // Checks each layout pass until the scroller has height to scroll, then detaches and jumps
        // to the end without animation.
        _frame.Scroll.LayoutUpdated += Settle;

        void Settle(object? _, object __)
        {
            // While the content still fits, the pass returns early and the handler stays attached
            // for a later pass.
            if (_frame.Scroll.ScrollableHeight <= 0) return;
            _frame.Scroll.LayoutUpdated -= Settle;
            _frame.Scroll.ChangeView(null, _frame.Scroll.ScrollableHeight, null, disableAnimation: true);
        }
    }
}
