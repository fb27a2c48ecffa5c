using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Dalraro.Design;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalraro.App.Main;

/// <summary>A native menu surface — the Flyout, but with the chrome and the
/// Launcher's scene fill: the shell's one surface language, retuned. The menu
/// is built from Design.PlainButton inside a Flyout that draws no chrome of its
/// own. Focus lands on it when it opens: Tab and Shift-Tab leave through it,
/// and — the Launcher's own grammar — Up and Down move between its choices,
/// wrapping around at either end.</summary>
sealed class BlockMenuView : UserControl
{
    readonly Border _root;
    readonly StackPanel _items = new();
    readonly List<PlainButton> _buttons = new();

    public BlockMenuView(IReadOnlyList<BlockMenuItem> items, string name, bool drawsFill = true)
    {
        _root = new Border
        {
            Child = _items, Width = 280, Padding = new Thickness(4), CornerRadius = new CornerRadius(8),
            BorderThickness = new Thickness(1),
            BorderBrush = B("DalraroMenuEdgeBrush"),
            Background = !drawsFill ? null
                : !Appearance.ReduceTransparency || Appearance.IsContrast ? B("DalraroMenuFillBrush")
                : new SolidColorBrush(DalraroTokens.Colors.MenuFill.For(Appearance.IsDark).WithAlpha(1).ToColor()),
        };
        Content = _root;
        // The control itself is not a stop. Focus goes straight to its buttons.
        IsTabStop = false;
        KeyDown += OnKeyDown;
        AutomationProperties.SetName(this, name);
        foreach (var item in items)
        {
            if (item.IsSeparator)
            {
                // A rule between equal things, the way the native menu drew one.
                _items.Children.Add(new Border { Height = 1, Margin = new Thickness(-4, 4, -4, 4), Background = B("DalraroMenuEdgeBrush") });
                continue;
            }
            _items.Children.Add(Item(item));
        }
    }

    static Brush B(string key) => Palette.Brush(key);

    static TextBlock Text(string text, string role, string brush)
    {
        var block = new TextBlock { Text = text };
        block.SetValue(Dalraro.Design.Text.RoleProperty, role);
        block.Foreground = B(brush);
        return block;
    }

    public event EventHandler<BlockCommand>? Invoked;

    PlainButton Item(BlockMenuItem item)
    {
        var available = item.UnavailableReason is null;
        var body = new StackPanel { Spacing = 2 };
        // Label and key on one line; the key flush right, as the Launcher sets its
        // meanings. A Grid, not HStack — the label wraps, the key does not.
        var line = new Grid { ColumnSpacing = 24 };
        line.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        line.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var label = Text(item.Label, "MenuItem", available ? "DalraroMenuTextBrush" : "DalraroMenuTextOffBrush");
        label.VerticalAlignment = VerticalAlignment.Center;
        line.Children.Add(label);
        // An empty key string counts as no key, so no shortcut column is drawn.
        if (item.Key is { Length: > 0 } key)
        {
            var shortcut = Text(key, "MenuDetail", "DalraroMenuTextSecondaryBrush");
            shortcut.VerticalAlignment = VerticalAlignment.Center;
            shortcut.TextWrapping = TextWrapping.NoWrap;
            Grid.SetColumn(shortcut, 1);
            line.Children.Add(shortcut);
        }
        body.Children.Add(line);
        if (item.UnavailableReason is { } reason)
            body.Children.Add(Text(reason, "MenuDetail", "DalraroMenuTextSecondaryBrush"));

        var button = new PlainButton
        {
            Content = body, MinHeight = 36, Padding = new Thickness(12, 8, 12, 8),
            HoverFill = available ? B("DalraroMenuHoverBrush") : null,
            PressedFill = available ? B("DalraroMenuHoverBrush") : null,
        };
        AutomationProperties.SetName(button, item.Label);
        // The empty-key rule applies here too, so the automation accelerator matches what is
        // drawn.
        if (item.Key is { Length: > 0 } acceleratorKey)
            AutomationProperties.SetAcceleratorKey(button, acceleratorKey);

        // Only available items get a Click handler. An unavailable one can take focus but never
        // raises Invoked.
        if (available)
        {
            // The command is copied into a local so each handler keeps its own item's command.
            var command = item.Command;
            button.Click += (_, _) => Invoked?.Invoke(this, command);
        }
        else
        {
            // The reason is both help text and item status, so assistive tech announces why the
            // item is dimmed.
            AutomationProperties.SetHelpText(button, item.UnavailableReason);
            AutomationProperties.SetItemStatus(button, item.UnavailableReason);
        }
        // Unavailable buttons are listed too, so the arrow keys still stop on them and their
        // reason can be read.
        _buttons.Add(button);
        return button;
    }

    /// <summary>Present the menu at a point in the target's own space (the shell's
    /// right-click puts it where the model is) or, without one, under the target —
    /// the Launcher's action menu under its ⋯ button.</summary>
    public static Flyout Show(FrameworkElement target, Windows.Foundation.Point? point,
                              IReadOnlyList<BlockMenuItem> items, string name,
                              Action<BlockCommand> run)
    {
        var reduced = Appearance.ReduceTransparency || Appearance.IsContrast;
        var view = new BlockMenuView(items, name, drawsFill: true);
        // Dalraro owns the whole surface — frame, fill, padding — inside a Flyout
        // whose presenter draws nothing of its own.
        var chrome = new Style(typeof(FlyoutPresenter));
        chrome.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(0)));
        chrome.Setters.Add(new Setter(Control.BackgroundProperty, new SolidColorBrush(Microsoft.UI.Colors.Transparent)));
        chrome.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0)));
        chrome.Setters.Add(new Setter(Control.CornerRadiusProperty, new CornerRadius(8)));
        // The presenter's default width limits are cleared so the view's fixed 280 width decides
        // the panel size.
        chrome.Setters.Add(new Setter(FrameworkElement.MinWidthProperty, 0d));
        chrome.Setters.Add(new Setter(FrameworkElement.MaxWidthProperty, double.PositiveInfinity));
        // Scrolling is disabled, so the presenter adds no scroll bar of its own. The panel grows
        // with its items.
        chrome.Setters.Add(new Setter(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled));
        var flyout = new Flyout { Content = view, FlyoutPresenterStyle = chrome };
        flyout.Placement = FlyoutPlacementMode.BottomEdgeAlignedLeft;
        // The menu may extend past the window's bounds instead of being clipped or shifted inside
        // them.
        flyout.ShouldConstrainToRootBounds = false;
        // Native material on the panel, unless transparency is reduced or contrast is on.
        flyout.SystemBackdrop = reduced ? null : new DesktopAcrylicBackdrop();
        // Hide runs before the command, so the command never runs while the menu is still up.
        view.Invoked += (_, command) => { flyout.Hide(); run(command); };
        // Open the way a menu does: focus lands on it, so Tab reaches its commands
        // and an outside click closes it rather than clicking through. Opened is
        // when the popup is alive.
        flyout.Opened += (_, _) => view.FocusFirst();
        var options = new FlyoutShowOptions { ShowMode = FlyoutShowMode.Standard };
        // Without a point the flyout falls back to the placement above, under the target's left
        // edge.
        if (point is { } p) options.Position = p;
        flyout.ShowAt(target, options);
        return flyout;
    }

    public void FocusFirst() => _buttons.FirstOrDefault()?.Focus(FocusState.Programmatic);

    void OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Other keys, and any key in an empty menu, stay unhandled and bubble on.
        if (e.Key is not (Windows.System.VirtualKey.Up or Windows.System.VirtualKey.Down) || _buttons.Count == 0)
            return;
        // FindIndex gives -1 when no button holds focus, so Down then lands on the first button
        // and Up on the last. With four buttons, Down from index 3 wraps to 0 and Up from 0 wraps
        // to 3.
        var current = _buttons.FindIndex(b => b.FocusState != FocusState.Unfocused);
        var next = e.Key == Windows.System.VirtualKey.Down
            ? (current + 1) % _buttons.Count
            : current <= 0 ? _buttons.Count - 1 : current - 1;
        _buttons[next].Focus(FocusState.Programmatic);
        e.Handled = true;
    }
}
