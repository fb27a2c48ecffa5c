using System;
using System.Collections.Generic;
using Dalraro.Design;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.System;
using UiControl = Microsoft.UI.Xaml.Controls.Control;

namespace Dalraro.App.Main;

/// <summary>
/// The scaffold of a settings page: title, the page's own tab strip, and the scrolling page
/// body. Show replaces the title, tabs and body in place.
/// </summary>
sealed class PaneFrame
{
    readonly Grid _root = new();
    readonly TextBlock _title = new();
    readonly PaneTabStrip _tabs = new();
    readonly Border _strip = new() { BorderThickness = new Thickness(0, 0, 0, 1) };
    readonly ScrollViewer _scroll = new()
    {
        HorizontalScrollMode = ScrollMode.Disabled,
        HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
        VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        IsTabStop = false,
    };

    // Controls registered by automation id; cleared and repopulated on every Show. They serve as
    // focus targets when focus is restored after the page is rebuilt.
    public Dictionary<string, UiControl> Controls { get; } = [];

    public PaneFrame()
    {
        // Rows: fixed header, then scrolling page body.
        _root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        _root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

        var header = new StackPanel
        {
            Spacing = 14,
            Margin = new Thickness(28, 24, 28, 0),
            MaxWidth = 1040,
            HorizontalAlignment = HorizontalAlignment.Left,
        };
        _title.SetValue(Dalraro.Design.Text.RoleProperty, "SettingsTitle");
        AutomationProperties.SetHeadingLevel(_title, AutomationHeadingLevel.Level1);
        header.Children.Add(_title);
        _strip.Child = _tabs;
        header.Children.Add(_strip);
        _root.Children.Add(header);

        Grid.SetRow(_scroll, 1);
        _root.Children.Add(_scroll);
        // 56 is the 28 left and right margins of the header; the width stays between zero and
        // 1040.
        _root.SizeChanged += (_, e) =>
            header.Width = Math.Min(1040, Math.Max(0, e.NewSize.Width - 56));
        _tabs.KeyDown += OnTabKey;
    }

    public FrameworkElement Root => _root;

    /// <summary>
    /// A frame is reused as the page changes. If focus was inside the frame, remember the focused
    /// control by its automation id, and once the new page is in place, move focus to the control
    /// with the same id.
    /// </summary>
    public void Show(string title, IReadOnlyList<string> tabs, int selected,
        Action<int> select, IEnumerable<UIElement> content)
    {
        string? focus = _pendingFocus;
        var focusState = FocusState.Keyboard;
        _pendingFocus = null;

        // Only look for a focused control when no arrow key recorded a target; a recorded tab id
        // wins over whatever holds focus now.
        if (focus == null && _root.XamlRoot is { } root &&
            FocusManager.GetFocusedElement(root) is DependencyObject focused && Within(focused, _root))
        {
            // Focus inside the frame with no automation id on the way up still falls back to
            // programmatic, so a restored focus does not show a keyboard cue the user never saw.
            focusState = FocusState.Programmatic;
            // Walk up from the focused element to the frame root and take the nearest control that
            // has an automation id, so focus on an inner part of a control resolves to the
            // registered control.
            for (DependencyObject? item = focused;
                 item != null && item != _root;
                 item = VisualTreeHelper.GetParent(item))
            {
                if (item is not UiControl control ||
                    AutomationProperties.GetAutomationId(control) is not { Length: > 0 } id)
                    continue;
                focus = id;
                // Keep the keyboard state only when the user reached the control by keyboard, so
                // the focus visual matches what was shown before.
                focusState = control.FocusState == FocusState.Keyboard
                    ? FocusState.Keyboard
                    : FocusState.Programmatic;
                break;
            }
        }

        _title.Text = title;
        _title.Foreground = Palette.Brush("DalraroTextPrimaryBrush");
        _strip.BorderBrush = Palette.Brush("DalraroLineBrush");
        AutomationProperties.SetName(_tabs, title);
        // Cleared before the tabs and body are built, since those register their controls again;
        // ids from the old page must not resolve to detached controls.
        Controls.Clear();
        _tabs.Set(tabs, selected, select, this);

        var page = new StackPanel
        {
            Spacing = 14,
            Padding = new Thickness(28, 18, 28, 24),
            MaxWidth = 1096,
            HorizontalAlignment = HorizontalAlignment.Left,
        };
        foreach (var item in content) page.Children.Add(item);
        _scroll.Content = page;

        // If the new page has no control with the remembered id, focus is left where the rebuild
        // put it.
        if (focus != null && Controls.TryGetValue(focus, out var target))
        {
            var restoreState = focusState;
            // Deferred to the dispatcher so the new body is in the tree before Focus is called on
            // it.
            _root.DispatcherQueue.TryEnqueue(
                () => target.Focus(restoreState));
        }
    }

    // A tab switch rebuilds the strip and the body, which drops the focused control. An arrow key
    // in the strip therefore records the id of the tab it moves to (say "tab.2"), and the next
    // Show resolves that id against the new tree.
    string? _pendingFocus;

    public T Register<T>(string id, T control) where T : UiControl
    {
        AutomationProperties.SetAutomationId(control, id);
        Controls[id] = control;
        return control;
    }

    static bool Within(DependencyObject element, DependencyObject container)
    {
        for (DependencyObject? node = element; node != null; node = VisualTreeHelper.GetParent(node))
            if (node == container) return true;
        return false;
    }

    void OnTabKey(object sender, KeyRoutedEventArgs e)
    {
        int step = e.Key switch
        {
            VirtualKey.Left => -1,
            VirtualKey.Right => 1,
            _ => 0,
        };
        if (step == 0) return;
        // In right-to-left layout the Left key points at the next tab, so the step is reversed.
        if (_tabs.FlowDirection == FlowDirection.RightToLeft) step = -step;
        // The id is written before Move because Move calls the select callback, which can run Show
        // at once and read _pendingFocus there.
        _pendingFocus = $"tab.{_tabs.SelectedIndex + step}";
        e.Handled = _tabs.Move(step);
        // At either end of the strip nothing is shown, so the recorded id is dropped to stop it
        // steering a later, unrelated Show.
        if (!e.Handled) _pendingFocus = null;
    }
}
