using Dalraro.Design;
using Dalraro.Localization;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.System;
using CopyCore = Dalraro.Localization.Copy.Core;
using DalraroColors = Dalraro.Design.DalraroTokens.Colors;
using Grid = Microsoft.UI.Xaml.Controls.Grid;

namespace Dalraro.App.Tray;

/// <summary>
/// The tray's right-click menu, drawn as a card of rows.
/// </summary>
internal sealed class TrayMenuView : UserControl
{
    private readonly Border _root = new();
    private readonly StackPanel _items = new();
    private IReadOnlyList<MenuEntry> _entries = [];

    private readonly List<PlainButton> _buttons = [];

    /// <summary>
    /// Whether this surface paints its own fill.
    /// </summary>
    public bool DrawsFill { get; set; } = true;

    public TrayMenuView()
    {
        _root.Child = _items;
        _root.Width = 300;
        _root.Padding = new Thickness(4);
        _root.CornerRadius = new CornerRadius(8);
        _root.BorderThickness = new Thickness(1);

        Content = _root;
        IsTabStop = false;
        KeyDown += OnKeyDown;

        // Subscribing only while loaded keeps the static Appearance event from holding on to a
        // view that has been closed.
        Loaded += (_, _) => Appearance.Changed += OnAppearance;
        Unloaded += (_, _) => Appearance.Changed -= OnAppearance;
    }

    /// <summary>What was invoked. The caller also closes the surface that hosts this.</summary>
    public event EventHandler<TrayCommand>? Invoked;
    /// <summary>Escape — the caller closes without doing anything.</summary>
    public event EventHandler? CloseRequested;

    /// <summary>The rows, exactly as they are drawn.</summary>
    public IReadOnlyList<MenuEntry> Entries => _entries;

    /// <summary>
    /// Appearance changes may arrive off the UI thread, so the redraw is queued on this control's
    /// dispatcher. It reuses the last entries.
    /// </summary>
    private void OnAppearance(object? sender, EventArgs e) =>
        DispatcherQueue.TryEnqueue(() => Render(_entries));

    private static Brush B(string key) => Palette.Brush(key);

    private static TextBlock Text(string text, string role, string brush)
    {
        var block = new TextBlock { Text = text };
        block.SetValue(Dalraro.Design.Text.RoleProperty, role);
        block.Foreground = B(brush);
        return block;
    }

    public void Render(IReadOnlyList<MenuEntry> entries)
    {
        _entries = entries;

        // When transparency is reduced, and contrast is not on, the fill is made fully opaque.
        // High contrast keeps the themed brush.
        _root.Background = DrawsFill
            ? !Appearance.ReduceTransparency || Appearance.IsContrast
                ? B("DalraroMenuFillBrush")
                : new SolidColorBrush(DalraroColors.MenuFill.For(Appearance.IsDark).WithAlpha(1).ToColor())
            : null;
        _root.BorderBrush = B("DalraroMenuEdgeBrush");

        // A redraw throws away the old buttons along with their focus, so callers are expected to
        // focus again afterwards.
        _items.Children.Clear();
        _buttons.Clear();
        AutomationProperties.SetName(this, CopyCore.Dalraro);

        foreach (var entry in entries)
        {
            if (entry.IsSeparator)
            {
                // The negative side margins cancel the card's 4 px padding, so the separator runs
                // edge to edge.
                _items.Children.Add(new Border
                {
                    Height = 1,
                    Margin = new Thickness(-4, 4, -4, 4),
                    Background = B("DalraroMenuEdgeBrush"),
                });
                continue;
            }
            _items.Children.Add(Item(entry));
        }
    }

    private PlainButton Item(MenuEntry entry)
    {
        var available = entry.UnavailableReason is null;
        var content = new StackPanel { Spacing = 2 };

        var row = new Grid { ColumnSpacing = 24 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var label = Text(entry.Label, entry.IsDefault ? "MenuItemStrong" : "MenuItem", available ? "DalraroMenuTextBrush" : "DalraroMenuTextOffBrush");
        label.VerticalAlignment = VerticalAlignment.Center;
        row.Children.Add(label);

        // A null or empty key adds no second column and sets no accelerator.
        if (entry.Key is { Length: > 0 } key)
        {
            var accelerator = Text(key, "MenuDetail", "DalraroMenuTextSecondaryBrush");
            accelerator.VerticalAlignment = VerticalAlignment.Center;
            accelerator.TextWrapping = TextWrapping.NoWrap;
            Grid.SetColumn(accelerator, 1);
            row.Children.Add(accelerator);
        }

        content.Children.Add(row);

        // The reason the entry is off, under it — a sentence rather than a disabled label,
        // which says nothing about what to do about it.
        if (entry.UnavailableReason is { } reason)
            content.Children.Add(Text(reason, "MenuDetail", "DalraroMenuTextSecondaryBrush"));

        var button = new PlainButton
        {
            Content = content,
            MinHeight = 36,
            Padding = new Thickness(12, 8, 12, 8),
            HoverFill = B("DalraroMenuHoverBrush"),
            PressedFill = B("DalraroMenuHoverBrush"),
        };
        AutomationProperties.SetName(button, entry.Label);
        if (entry.Key is { Length: > 0 } shortcut) AutomationProperties.SetAcceleratorKey(button, shortcut);

        // An unavailable entry never gets a Click handler, so invoking it does nothing apart from
        // taking focus.
        if (!available)
        {
            // The reason is the point of an unavailable entry, and "disabled" names neither it
            // nor any way out — so it is said as help text and as the item's status, and the
            // button is left without hover or pressed, so it does not act like one that can.
            AutomationProperties.SetHelpText(button, entry.UnavailableReason);
            AutomationProperties.SetItemStatus(button, entry.UnavailableReason);
            button.HoverFill = null;
            button.PressedFill = null;
        }
        else
        {
            var command = entry.Command;
            button.Click += (_, _) => Invoked?.Invoke(this, command);
        }
        _buttons.Add(button);
        return button;
    }

    /// <summary>Where the popup is shown, so the keyboard user is on a row rather than at the desktop.</summary>
    public void FocusFirst() => _buttons.FirstOrDefault()?.Focus(FocusState.Programmatic);

    private void OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        switch (e.Key)
        {
            case VirtualKey.Escape:
                CloseRequested?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
                break;
            case VirtualKey.Down or VirtualKey.Up when _buttons.Count > 0:
                MoveFocus(e.Key == VirtualKey.Down ? 1 : -1);
                e.Handled = true;
                break;
        }
    }

    private void MoveFocus(int step)
    {
        // Any focus state except Unfocused counts, so a row focused with the mouse or by code
        // still anchors the arrow keys.
        var at = _buttons.FindIndex(b => b.FocusState != FocusState.Unfocused);
        // With no row focused, Down goes to the first row and Up to the last. Otherwise it wraps:
        // from the last row of 5, Down gives (4+1+5)%5 = 0.
        var next = ((at < 0 ? (step > 0 ? -1 : 0) : at) + step + _buttons.Count) % _buttons.Count;
        _buttons[next].Focus(FocusState.Keyboard);
    }
}
