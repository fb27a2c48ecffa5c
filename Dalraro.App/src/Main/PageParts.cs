using System;
using System.Collections.Generic;
using Dalraro.Design;
using Dalraro.Localization;
using static Dalraro.Localization.Copy;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;

namespace Dalraro.App.Main;

/// <summary>
/// Small factories and layout types shared by the pages, so each page holds only its decisions — a
/// segmented control gets its template, focus rings, automation positions and arrow keys once, and a
/// title block or a section does not repeat.
/// </summary>
internal static class PageParts
{
    const string SegmentTemplate = "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" TargetType=\"RadioButton\">\r\n    <Grid x:Name=\"Root\" Background=\"{TemplateBinding Background}\" CornerRadius=\"{TemplateBinding CornerRadius}\">\r\n        <VisualStateManager.VisualStateGroups>\r\n            <VisualStateGroup x:Name=\"CommonStates\">\r\n                <VisualState x:Name=\"Normal\" />\r\n                <VisualState x:Name=\"PointerOver\"><VisualState.Setters><Setter Target=\"Wash.Opacity\" Value=\"1\" /></VisualState.Setters></VisualState>\r\n                <VisualState x:Name=\"Pressed\"><VisualState.Setters><Setter Target=\"Wash.Opacity\" Value=\"1\" /></VisualState.Setters></VisualState>\r\n                <VisualState x:Name=\"Disabled\" />\r\n            </VisualStateGroup>\r\n            <VisualStateGroup x:Name=\"CheckStates\">\r\n                <VisualState x:Name=\"Checked\" />\r\n                <VisualState x:Name=\"Unchecked\" />\r\n                <VisualState x:Name=\"Indeterminate\" />\r\n            </VisualStateGroup>\r\n        </VisualStateManager.VisualStateGroups>\r\n        <Border x:Name=\"Wash\" Background=\"{TemplateBinding BorderBrush}\" CornerRadius=\"{TemplateBinding CornerRadius}\" Opacity=\"0\" />\r\n        <ContentPresenter Content=\"{TemplateBinding Content}\" Padding=\"{TemplateBinding Padding}\" HorizontalAlignment=\"Center\" VerticalAlignment=\"Center\" />\r\n    </Grid>\r\n</ControlTemplate>";

    /// <summary>Brush off the active palette. Read-in-source naming, the same on every page.</summary>
    public static Microsoft.UI.Xaml.Media.Brush B(string key) => Palette.Brush(key);

    /// <summary>Body text at a role's size, in the palette's ink.</summary>
    public static TextBlock Label(string text, string role, string brush = "DalraroTextPrimaryBrush")
    {
        var label = new TextBlock { Text = text };
        // The role is set as an attached value so the text's family and size come from the role,
        // not from this factory.
        label.SetValue(Text.RoleProperty, role);
        label.Foreground = B(brush);
        return label;
    }

    /// <summary>A card, named by what it holds — "Theme", not "a 16 px card".</summary>
    public static LitCard Card(UIElement child, Thickness inner, double radius = 24) =>
        new() { Child = child, Inner = inner, Radius = radius };

    /// <summary>A hairline divider, one logical pixel.</summary>
    public static Border Hairline() => new() { Height = 1, Background = B("DalraroLineBrush") };

    /// <summary>
    /// A fingerprint of everything a page's look depends on — appearance and language — so renders can
    /// skip work when none of it has changed.
    /// </summary>
    public static string AppearanceKey =>
        string.Join('|', Appearance.IsDark, Appearance.IsContrast, Appearance.ReduceMotion,
            Appearance.ReduceTransparency, Appearance.TextScale, Appearance.TextZoom, Strings.Language);

    /// <summary>
    /// The system focus ring, drawn from the palette: a 2 px primary line and a 1 px secondary one.
    /// </summary>
    public static void FocusVisual(Microsoft.UI.Xaml.Controls.Control control)
    {
        control.UseSystemFocusVisuals = true;
        control.FocusVisualPrimaryBrush = B("DalraroTextPrimaryBrush");
        control.FocusVisualSecondaryBrush = B("DalraroBgBrush");
        control.FocusVisualPrimaryThickness = new Thickness(2);
        control.FocusVisualSecondaryThickness = new Thickness(1);
    }

    /// <summary>
    /// A segmented choice: radio buttons on a replaced template, the chosen one shown on a filled pill.
    /// </summary>
    public static Spoken Segments(string name, IReadOnlyList<string> labels, int selected,
        Action<int> choose, KeyedFocus focus, string key)
    {
        // The template is parsed once and shared by every segment built afterwards.
        s_segment ??= (Microsoft.UI.Xaml.Controls.ControlTemplate)Microsoft.UI.Xaml.Markup.XamlReader.Load(SegmentTemplate);
        var group = new Spoken(Microsoft.UI.Xaml.Automation.Peers.AutomationControlType.Group, name);
        var row = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal };
        // A fresh group name per call keeps two segmented controls on one page from unchecking
        // each other.
        var group_id = Guid.NewGuid().ToString("N");
        for (int index = 0; index < labels.Count; index++)
        {
            int i = index;
            bool on = i == selected;
            // In contrast mode only the chosen option gets the toggle fill with accent-on ink.
            // Otherwise the chosen one sits on the second surface and the others are transparent.
            bool contrast = Appearance.IsContrast && on;
            var label = Label(labels[i], on ? "InsightsHeading" : "WinBody",
                contrast ? "DalraroAccentOnBrush" : "DalraroTextPrimaryBrush");
            label.TextWrapping = TextWrapping.NoWrap;
            var button = new RadioButton
            {
                Template = s_segment,
                GroupName = group_id,
                IsChecked = on,
                IsTabStop = on,
                MinHeight = 28, MinWidth = 0, Padding = new Thickness(16, 0, 16, 0), CornerRadius = new CornerRadius(4),
                Background = contrast ? B("DalraroToggleOnBrush")
                    : on ? B("DalraroSurface2Brush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent),
                BorderBrush = B("DalraroHoverFillBrush"),
                Content = label,
            };
            FocusVisual(button);
            AutomationProperties.SetName(button, labels[i]);
            // Positions are 1-based for automation: option 0 is read as 1 of labels.Count.
            AutomationProperties.SetPositionInSet(button, i + 1);
            AutomationProperties.SetSizeOfSet(button, labels.Count);
            focus.Track(button, $"{key}.{i}");
            // Only the chosen option is a tab stop. Arrows move both focus and the value, as the
            // platform does.
            button.Checked += (_, _) => { if (i != selected) choose(i); };
            button.KeyDown += (_, e) =>
            {
                // The vertical keys step the same way in either flow; only Left and Right swap
                // under right-to-left.
                int step = Step(e.Key, button.FlowDirection);
                if (step == 0) return;
                e.Handled = true;
                // Example: three options, option 2 and Right in left-to-right flow gives step 1.
                // Clamped to 2, so nothing moves.
                int to = Math.Clamp(i + step, 0, labels.Count - 1);
                // At either end the key is still handled, so an arrow past the first or last
                // option does nothing and focus stays inside the group.
                if (to == i) return;
                // The wanted key is set before choose, because choose may rebuild the row. The
                // following Restore then moves focus to the new button for the option.
                focus.Want($"{key}.{to}");
                choose(to);
            };
            row.Children.Add(button);
        }
        group.Children.Add(new Border
        {
            Padding = new Thickness(2), CornerRadius = new CornerRadius(6), BorderThickness = new Thickness(1),
            BorderBrush = B("DalraroWinButtonLineBrush"), Background = B("DalraroHoverFillBrush"), Child = row,
        });
        return group;
    }

    /// <summary>
    /// The step an arrow key takes: the horizontal pair follows the reading direction, the vertical
    /// pair does not.
    /// </summary>
    public static int Step(Windows.System.VirtualKey key, FlowDirection flow) => key switch
    {
        Windows.System.VirtualKey.Left => flow == FlowDirection.RightToLeft ? 1 : -1,
        Windows.System.VirtualKey.Right => flow == FlowDirection.RightToLeft ? -1 : 1,
        Windows.System.VirtualKey.Up => -1,
        Windows.System.VirtualKey.Down => 1,
        _ => 0,
    };

    static ControlTemplate s_segment;

    /// <summary>
    /// A labelled switch, the palette painted over every state: a track in both, the knob taking the
    /// accent when on.
    /// </summary>
    public static StackPanel Switch(string name, bool on, Action<bool> changed, KeyedFocus focus, string key)
    {
        var state = Label(on ? Copy.BreathePage.On : Copy.BreathePage.Off, "WinBody");
        state.TextWrapping = TextWrapping.NoWrap;
        state.VerticalAlignment = VerticalAlignment.Center;
        // The toggle carries the name; otherwise the narrator would read the state twice.
        AutomationProperties.SetAccessibilityView(state, AccessibilityView.Raw);
        var toggle = new ToggleSwitch
        {
            IsOn = on, OnContent = "", OffContent = "", MinWidth = 0, VerticalAlignment = VerticalAlignment.Center,
            // Pulls back the room the control keeps beside its empty content.
            Margin = new Thickness(0, 0, -12, 0),
        };
        var skin = toggle.Resources;
        var accent = B("DalraroToggleOnBrush");
        var knob = B("DalraroAccentOnBrush");
        var rest = B("DalraroTextSecondaryBrush");
        foreach (var suffix in new[] { "", "PointerOver", "Pressed" })
        {
            skin["ToggleSwitchFillOn" + suffix] = accent;
            skin["ToggleSwitchStrokeOn" + suffix] = accent;
            skin["ToggleSwitchKnobFillOn" + suffix] = knob;
            // Only the resting off state has no track fill; hover and pressed take the hover fill.
            skin["ToggleSwitchFillOff" + suffix] = suffix.Length == 0
                ? new SolidColorBrush(Microsoft.UI.Colors.Transparent)
                : B("DalraroHoverFillBrush");
            skin["ToggleSwitchStrokeOff" + suffix] = rest;
            skin["ToggleSwitchKnobFillOff" + suffix] = rest;
        }
        // No margins around the empty content.
        skin["ToggleSwitchPreContentMargin"] = 0d;
        skin["ToggleSwitchPostContentMargin"] = 0d;
        FocusVisual(toggle);
        AutomationProperties.SetName(toggle, name);
        focus.Track(toggle, key);
        // The visible label follows the switch before the change is reported.
        toggle.Toggled += (_, _) => { state.Text = toggle.IsOn ? Copy.BreathePage.On : Copy.BreathePage.Off; changed(toggle.IsOn); };
        return new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 10,
            Children = { state, toggle } };
    }

    /// <summary>
    /// A named combo box, drawn from the same palette as the segmented choice in every state.
    /// </summary>
    public static ComboBox Combo(string name, IReadOnlyList<string> options, int selected,
        Action<int> changed, KeyedFocus focus, string key)
    {
        var role = Text.Find("WinBody");
        var box = new ComboBox
        {
            MinWidth = 120, MinHeight = 32, CornerRadius = new CornerRadius(4),
            FontFamily = Text.FamilyFor(role), FontSize = Appearance.Scaled(role.Size),
            VerticalAlignment = VerticalAlignment.Center,
        };
        var skin = box.Resources;
        foreach (var suffix in new[] { "", "PointerOver", "Pressed", "Focused", "FocusedPressed" })
        {
            // Both pressed suffixes take the pressed fill. Hover takes the hover fill, and the
            // rest and focused states take the button fill.
            skin["ComboBoxBackground" + suffix] = B(suffix.Contains("Pressed", StringComparison.Ordinal)
                ? "DalraroPressedFillBrush" : suffix == "PointerOver" ? "DalraroHoverFillBrush" : "DalraroWinButtonFillBrush");
            skin["ComboBoxBorderBrush" + suffix] = B("DalraroWinButtonLineBrush");
            skin["ComboBoxForeground" + suffix] = B("DalraroTextPrimaryBrush");
        }
        skin["ComboBoxDropDownGlyphForeground"] = B("DalraroTextSecondaryBrush");
        foreach (var option in options) box.Items.Add(option);
        box.SelectedIndex = selected;
        FocusVisual(box);
        AutomationProperties.SetName(box, name);
        focus.Track(box, key);
        box.SelectionChanged += (_, _) =>
        {
            // Selection was set before this handler was attached. Index -1 and re-choosing the
            // current option do not report a change.
            if (box.SelectedIndex >= 0 && box.SelectedIndex != selected) changed(box.SelectedIndex);
        };
        return box;
    }

    /// <summary>
    /// A part of a page that is rebuilt only when its key changes.
    /// </summary>
    public sealed class Section
    {
        /// <summary>The section's presenter — parent it to gain a position in the tree.</summary>
        public Border Host { get; } = new();

        private string _key;

        public bool Update(string key, Func<UIElement> build)
        {
            // Returns false and keeps the current child when the key is the same. It builds only
            // when the key differs from the last one.
            if (key == _key) return false;
            _key = key;
            // The previous child is replaced, so anything it held focus on is gone. KeyedFocus
            // brings focus back by key.
            Host.Child = build();
            return true;
        }
    }

    /// <summary>
    /// A page's frame: a title with an action beside it over a scrolling body.
    /// </summary>
    public sealed class PageFrame
    {
        /// <summary>The widest the content reads at, side margins aside.</summary>
        const double Reading = 1040;

        public Grid Root { get; } = new();
        public Grid Header { get; } = new() { ColumnSpacing = 12, HorizontalAlignment = HorizontalAlignment.Left };
        public TextBlock Title { get; } = new() { VerticalAlignment = VerticalAlignment.Center };
        public Border Action { get; } = new() { VerticalAlignment = VerticalAlignment.Center };
        public ScrollViewer Scroll { get; } = new()
        {
            HorizontalScrollMode = ScrollMode.Disabled, HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto, IsTabStop = false,
        };
        public Border Body { get; } = new()
        {
            Padding = new Thickness(32, 14, 32, 24), HorizontalAlignment = HorizontalAlignment.Left,
        };

        public PageFrame()
        {
            Root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var pair = new Border { Padding = new Thickness(32, 24, 32, 0), Child = Header };
            Root.Children.Add(pair);
            Grid.SetColumn(Action, 1);
            Header.Children.Add(Title);
            Header.Children.Add(Action);
            Scroll.Content = Body;
            Grid.SetRow(Scroll, 1);
            Root.Children.Add(Scroll);
            // Capped at the reading width plus the side margins; the header loses those margins.
            Root.SizeChanged += (_, e) =>
            {
                // Example: a 1400 px page caps at 1104. The header gets 1040, and the body's 32 px
                // padding on each side leaves 1040 for its content.
                var w = Math.Min(e.NewSize.Width, Reading + 64);
                // The header's border already adds 32 px padding on each side, so its own width is
                // the capped width less 64, never below zero.
                Header.Width = Math.Max(0, w - 64);
                Body.Width = w;
            };
        }

        /// <summary>The width the body actually has — the page's side margins come off both ends.</summary>
        public double InnerWidth => Math.Min(Root.ActualWidth, Reading + 64) - 64;

        public void SetTitle(string title)
        {
            Title.Text = title;
            Title.SetValue(Text.RoleProperty, "WinTitle");
            Title.Foreground = B("DalraroTextPrimaryBrush");
            // The title is the page's top heading.
            AutomationProperties.SetHeadingLevel(Title, AutomationHeadingLevel.Level1);
        }
    }

    /// <summary>
    /// Two children in a row — the first taking what the second leaves — or stacked when the first
    /// does not fit beside the second.
    /// </summary>
    public sealed class SplitPanel : Microsoft.UI.Xaml.Controls.Panel
    {
        bool _stacked;

        /// <summary>Horizontal room between the two in a row.</summary>
        public double Spacing { get; set; } = 10;

        /// <summary>Whether both sit centred on the row; otherwise they align to its bottom.</summary>
        public bool Center { get; set; } = true;

        /// <summary>
        /// Measures the second child unconstrained, then decides whether the first fits beside it.
        /// </summary>
        protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
        {
            if (Children.Count < 2)
            {
                foreach (var remaining in Children) remaining.Measure(availableSize);
                return Children.Count == 0 ? new Windows.Foundation.Size() : Children[0].DesiredSize;
            }
            var first = Children[0];
            var second = Children[1];
            // The second child is measured without limits, so its natural width is kept in full
            // and the first child gets whatever is left.
            second.Measure(new Windows.Foundation.Size(double.PositiveInfinity, double.PositiveInfinity));
            var room = availableSize.Width;
            // What the row leaves the first child beside the second.
            var side = double.IsInfinity(room) ? double.PositiveInfinity : Math.Max(0, room - Spacing - second.DesiredSize.Width);
            // The first child is measured at its natural width to decide the split, then measured
            // again at the width it actually gets.
            first.Measure(new Windows.Foundation.Size(double.PositiveInfinity, availableSize.Height));
            // The decision is kept for ArrangeOverride, which relies on the measure having run
            // first.
            _stacked = first.DesiredSize.Width > side;
            if (!_stacked)
            {
                first.Measure(new Windows.Foundation.Size(side, availableSize.Height));
                return new Windows.Foundation.Size(
                    double.IsInfinity(room) ? first.DesiredSize.Width + Spacing + second.DesiredSize.Width : room,
                    Math.Max(first.DesiredSize.Height, second.DesiredSize.Height));
            }
            first.Measure(new Windows.Foundation.Size(room, double.PositiveInfinity));
            second.Measure(new Windows.Foundation.Size(room, double.PositiveInfinity));
            return new Windows.Foundation.Size(
                double.IsInfinity(room) ? Math.Max(first.DesiredSize.Width, second.DesiredSize.Width) : room,
                first.DesiredSize.Height + 2 + second.DesiredSize.Height);
        }

        /// <summary>
        /// Arranges the split the measure decided: stacked, or the second child at the end on what it
        /// measured and the first taking the remainder.
        /// </summary>
        protected override Windows.Foundation.Size ArrangeOverride(Windows.Foundation.Size finalSize)
        {
            if (Children.Count < 2)
            {
                foreach (var remaining in Children) remaining.Arrange(new Windows.Foundation.Rect(0, 0, finalSize.Width, finalSize.Height));
                return finalSize;
            }
            var first = Children[0];
            var second = Children[1];
            if (_stacked)
            {
                first.Arrange(new Windows.Foundation.Rect(0, 0, finalSize.Width, first.DesiredSize.Height));
                second.Arrange(new Windows.Foundation.Rect(0, first.DesiredSize.Height + 2, finalSize.Width, second.DesiredSize.Height));
                return finalSize;
            }
            var height = finalSize.Height;
            // Centred, or pushed to the bottom of the row, each child using its own height.
            var child_top = Center ? (height - first.DesiredSize.Height) / 2 : height - first.DesiredSize.Height;
            var control_top = Center ? (height - second.DesiredSize.Height) / 2 : height - second.DesiredSize.Height;
            var reserved = second.DesiredSize.Width;
            // The first child gets the width left after the spacing and the second child's
            // measured width. It never goes below zero.
            first.Arrange(new Windows.Foundation.Rect(0, child_top, Math.Max(0, finalSize.Width - Spacing - reserved), first.DesiredSize.Height));
            second.Arrange(new Windows.Foundation.Rect(finalSize.Width - reserved, control_top, reserved, second.DesiredSize.Height));
            return finalSize;
        }
    }

    /// <summary>A grid that tells automation what kind of control it is, under a given name.</summary>
    public sealed class Spoken : Grid
    {
        public Spoken(AutomationControlType kind, string name)
        {
            Kind = kind;
            AutomationProperties.SetName(this, name);
        }

        public AutomationControlType Kind { get; }

        protected override AutomationPeer OnCreateAutomationPeer() => new Peer(this);

        private sealed class Peer(Spoken c) : FrameworkElementAutomationPeer(c)
        {
            protected override AutomationControlType GetAutomationControlTypeCore() => c.Kind;
            protected override string GetClassNameCore() => c.Kind.ToString();
            /// <summary>
            /// The grid is a control element so narrator announces it as its given kind, such as a
            /// group, with its name.
            /// </summary>
            protected override bool IsControlElementCore() => true;
            protected override bool IsContentElementCore() => true;
        }
    }

    public sealed class KeyedFocus
    {
        readonly Dictionary<string, Microsoft.UI.Xaml.Controls.Control> _byKey = new();
        readonly Dictionary<Microsoft.UI.Xaml.Controls.Control, string> _keys = new();
        string _wanted;

        /// <summary>
        /// Remembers a control under a key, replacing whatever held that key before.
        /// </summary>
        public T Track<T>(T control, string key) where T : Microsoft.UI.Xaml.Controls.Control
        {
            // Both maps are kept as inverses. The control that held this key before loses its
            // reverse entry, so Take on a control from an earlier build finds no key.
            if (_byKey.Remove(key, out var stale)) _keys.Remove(stale);
            _byKey[key] = control;
            _keys[control] = key;
            return control;
        }

        public void Want(string key) => _wanted = key;

        /// <summary>
        /// Call before a rebuild and pass the result to Restore after it. Keys outlive the
        /// controls, so focus can move to the new control under the same key.
        /// </summary>
        public (string, FocusState)? Take(XamlRoot root)
        {
            // Returns null when there is no root, nothing is focused, or the focused element is
            // not a tracked control. Restore then has only a requested key to go by.
            if (root == null || FocusManager.GetFocusedElement(root) is not Microsoft.UI.Xaml.Controls.Control control) return null;
            return _keys.TryGetValue(control, out var key) ? (key, control.FocusState) : null;
        }

        public void Restore((string, FocusState)? was)
        {
            // A requested key beats the remembered one: an arrow on a segmented control keeps focus
            // on the option it chose.
            var key = _wanted ?? was?.Item1;
            // With nothing remembered, the focus is treated as coming from the keyboard, so the
            // focus ring shows.
            var state = was?.Item2 ?? FocusState.Keyboard;
            _wanted = null;
            if (key == null || !_byKey.TryGetValue(key, out var control)) return;
            // Queued at low priority, so focus lands once the page has been laid out again.
            control.DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
                control.Focus(state == FocusState.Unfocused ? FocusState.Programmatic : state));
        }
    }

    /// <summary>A row that wraps its children like words: measured, then laid out in order.</summary>
    public sealed class WrapRow : Microsoft.UI.Xaml.Controls.Panel
    {
        public double Spacing { get; set; } = 8;
        public double RowSpacing { get; set; } = 8;

        protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
        {
            double x = 0, y = 0, rowHeight = 0, width = 0;
            foreach (var child in Children)
            {
                // Children are measured without limits, so a child wider than the row keeps its
                // full width and overflows it.
                child.Measure(new Windows.Foundation.Size(double.PositiveInfinity, double.PositiveInfinity));
                var size = child.DesiredSize;
                // The x > 0 test keeps a child wider than the row from opening an empty row; it
                // starts a row of its own instead.
                if (x > 0 && x + size.Width > availableSize.Width) { y += rowHeight + RowSpacing; x = 0; rowHeight = 0; }
                x += size.Width + Spacing;
                // Spacing is added after every child, so the last one's trailing spacing is taken
                // back off the width.
                width = Math.Max(width, x - Spacing);
                rowHeight = Math.Max(rowHeight, size.Height);
            }
            return new Windows.Foundation.Size(width, y + rowHeight);
        }

        protected override Windows.Foundation.Size ArrangeOverride(Windows.Foundation.Size finalSize)
        {
            double x = 0, y = 0, rowHeight = 0;
            foreach (var child in Children)
            {
                var size = child.DesiredSize;
                // This has to wrap on the same rule as MeasureOverride, or the rows drawn will not
                // match the height measured.
                if (x > 0 && x + size.Width > finalSize.Width) { y += rowHeight + RowSpacing; x = 0; rowHeight = 0; }
                child.Arrange(new Windows.Foundation.Rect(x, y, size.Width, size.Height));
                x += size.Width + Spacing;
                rowHeight = Math.Max(rowHeight, size.Height);
            }
            return finalSize;
        }
    }
}
