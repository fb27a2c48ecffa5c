using Dalraro.AppCore;
using Dalraro.Breathing;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System.ComponentModel;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;

namespace Dalraro.App.Main;

/// <summary>The page of blocks: one row per block with its times, mode,
/// status and switch, and starting points to make one when there are
/// none. Turning a block on never asks; turning one off may lead to a
/// check first.</summary>
internal sealed class BlocksPage : IMainPage
{
	private readonly Grid _root = new Microsoft.UI.Xaml.Controls.Grid();
	private readonly List<Row> _rows = [];
	private readonly AppModel _model;
	private readonly Router _router;

	private IReadOnlyList<BlockRowFacts> _facts = [];
	private string _shape = "";
	private bool _quiet;

	/// <summary>The view of blocks over a model and the router that carries
	/// the one being looked at.</summary>
	public BlocksPage(AppModel model, Router router)
	{
		_model = model;
		_router = router;

		AutomationProperties.SetName(_root, Copy.Main.Blocks);
		_root.SizeChanged += (_, e) =>
		{
			// Only a resize that changes the shape rebuilds. For example, a width of 700 to 720
			// keeps Narrow false and keeps the same rows, while 520 to 480 crosses 504 and does
			// rebuild.
			if (Shape(e.NewSize.Width) != _shape) Render();
		};
		router.PropertyChanged += OnRouter;
	}

	/// <summary>The page's root element.</summary>
	public FrameworkElement View => _root;

	/// <summary>The outline on the opened block moves with no list to be rebuilt.</summary>
	private void OnRouter(object? sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(Router.SelectedBlock)) ShowSelection();
	}

	/// <summary>What the page is laid out for: the appearance settings,
	/// whether the width is narrow and whether there are any blocks. A
	/// resize that leaves it unchanged leaves the rows standing, their
	/// switches and what was focused kept.</summary>
	private string Shape(double width) =>
		$"{Appearance.IsDark}{Appearance.IsContrast}{Appearance.ReduceTransparency}{Appearance.TextScale}{Appearance.TextZoom}|{Narrow(width)}|{_model.Blocks.IsEmpty}";

	/// <summary>Whether a row puts its mode and status beneath its times
	/// rather than beside them: the window has grown too narrow, or the
	/// text is large.</summary>
	private static bool Narrow(double width) =>
		width > 0 && (width - 64 < 440 || Appearance.IsLargeText);

	/// <summary>Lays the page out, rebuilding when what it is built from did
	/// and keeping the rows as they are when it did not.</summary>
	public void Render()
	{
		IReadOnlyList<BlockRowFacts> facts = BlocksText.Rows(_model);
		string shape = Shape(_root.ActualWidth);

		// Rebuilding on every change of the model would replace the rows
		// and what was focused; only a change in what the rows are built
		// from or in the shape rebuilds.
		if (shape == _shape && facts.SequenceEqual(_facts))
		{
			ShowSelection();
			return;
		}

		(Guid? id, bool toggle, FocusState state) = Focused();
		_facts = facts;
		_shape = shape;
		Build();

		if (id is { } kept)
		{
			Row? row = _rows.FirstOrDefault(r => r.Id == kept);
			if (row is not null)
			{
				// A locked or disabled switch cannot take focus, so focus falls back to the row
				// tile when the switch was focused but is no longer enabled.
				Control target = toggle && row.Switch.IsEnabled ? row.Switch : row.View;
				// The focus is queued on the dispatcher because the rebuilt controls are not in
				// the tree until layout has run. A state of Unfocused cannot be passed to Focus,
				// so it becomes Programmatic.
				_root.DispatcherQueue.TryEnqueue(() => target.Focus(state == FocusState.Unfocused ? FocusState.Programmatic : state));
			}
		}
	}

	/// <summary>What held focus when the page last rebuilt: the block it
	/// could be on and whether that was its toggle.</summary>
	private (Guid? Id, bool Toggle, FocusState State) Focused()
	{
		// With no XamlRoot yet, or with focus outside every row, nothing is restored after a
		// rebuild.
		if (_root.XamlRoot is not { } xamlRoot || FocusManager.GetFocusedElement(xamlRoot) is not DependencyObject focused)
			return (null, false, FocusState.Unfocused);

		foreach (Row row in _rows)
		{
			if (ReferenceEquals(focused, row.View)) return (row.Id, false, row.View.FocusState);
			if (ReferenceEquals(focused, row.Switch)) return (row.Id, true, row.Switch.FocusState);
		}

		return (null, false, FocusState.Unfocused);
	}

	private void Build()
	{
		_root.Children.Clear();
		_root.RowDefinitions.Clear();
		_rows.Clear();

		_root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		_root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

		var header = new Grid { Padding = new Thickness(32, 24, 32, 0), ColumnSpacing = 12 };
		header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

		TextBlock title = BlockControls.Text(Copy.Main.Blocks, "WinTitle", "DalraroTextPrimaryBrush");
		title.VerticalAlignment = VerticalAlignment.Center;
		title.TextWrapping = TextWrapping.NoWrap;
		AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level1);
		header.Children.Add(title);
		CapsuleButton add = NewBlockButton();
		Grid.SetColumn(add, 1);
		header.Children.Add(add);
		_root.Children.Add(Reading(header));

		var panel = new StackPanel { Spacing = 20, Padding = new Thickness(32, 20, 32, 24) };
		if (_model.Blocks.IsEmpty)
		{
			var split = new Grid();
			split.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			// The weight of 1000 against the side columns' 1 lets the middle column take nearly
			// all of the space up to its cap of 520. The side columns then centre it in whatever
			// width is left.
			split.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1000, GridUnitType.Star), MaxWidth = 520 });
			split.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			StackPanel empty = Empty();
			Grid.SetColumn(empty, 1);
			split.Children.Add(empty);
			panel.Children.Add(split);
		}
		else
		{
			// Rows put their mode and status beside the times while the
			// window is wide and beneath them once it is narrow.
			bool narrow = Narrow(_root.ActualWidth);
			var list = new StackPanel { Spacing = 8 };
			AutomationProperties.SetName(list, Copy.Main.Blocks);
			foreach (BlockRowFacts f in _facts) list.Children.Add(BlockRow(f, narrow));
			panel.Children.Add(list);
			panel.Children.Add(BlockControls.Caption(Copy.Blocks.MoreHint));
		}

		var scroll = new ScrollViewer { Content = Reading(panel), HorizontalScrollMode = ScrollMode.Disabled, HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, IsTabStop = false };
		Grid.SetRow(scroll, 1);
		_root.Children.Add(scroll);
		ShowSelection();
	}

	/// <summary>Holds what the page reads in to a single column of at most
	/// a set width, so the rows do not stretch across a wide window.</summary>
	private static Grid Reading(UIElement child)
	{
		var grid = new Grid();
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), MaxWidth = 1104 });
		grid.Children.Add(child);
		return grid;
	}

	/// <summary>The <c>New block</c> capsule in the header, with Ctrl+N as
	/// its shortcut.</summary>
	private CapsuleButton NewBlockButton()
	{
		var button = new CapsuleButton
		{
			Label = Copy.Blocks.NewBlock,
			Size = CapsuleSize.Room,
			Padding = new Thickness(18, 0, 18, 0),
			VerticalAlignment = VerticalAlignment.Center,
			KeyboardAcceleratorPlacementMode = KeyboardAcceleratorPlacementMode.Hidden
		};
		BlocksPage.Grow(button);

		var shortcut = Formats.Shortcut(ctrl: true, alt: false, shift: false, "N");
		ToolTipService.SetToolTip(button, Copy.Blocks.NewBlockTip(shortcut));
		AutomationProperties.SetName(button, Copy.Blocks.NewBlock);
		AutomationProperties.SetAcceleratorKey(button, shortcut);
		button.KeyboardAccelerators.Add(new KeyboardAccelerator { Key = VirtualKey.N, Modifiers = VirtualKeyModifiers.Control });
		button.Click += (_, _) => _router.Edit(new Editor.NewBlock(null));
		return button;
	}

	/// <summary>What the page shows when there are no blocks yet: the orb,
	/// a title and a line of detail above the three starting points.</summary>
	private StackPanel Empty()
	{
		var stack = new StackPanel { Spacing = 14, Margin = new Thickness(0, 40, 0, 0) };

		const double OrbSize = 96;
		stack.Children.Add(new Orb { Width = OrbSize, Height = OrbSize, HorizontalAlignment = HorizontalAlignment.Center });

		TextBlock title = BlockControls.Text(Copy.Blocks.EmptyTitle, "WinTitleSerif", "DalraroTextPrimaryBrush");
		title.TextAlignment = TextAlignment.Center;
		title.HorizontalAlignment = HorizontalAlignment.Center;
		AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level2);
		stack.Children.Add(title);

		TextBlock detail = BlockControls.Text(Copy.Blocks.EmptyDetail, "WinBody", "DalraroTextSecondaryBrush");
		detail.TextAlignment = TextAlignment.Center;
		// The negative top margin pulls the detail slightly toward the title, partly cancelling
		// the stack's spacing of 14.
		detail.Margin = new Thickness(0, -2, 0, 0);
		stack.Children.Add(detail);

		var starting = new StackPanel { Spacing = 8, Margin = new Thickness(0, 6, 0, 0) };
		AutomationProperties.SetName(starting, Copy.Blocks.Templates);
		starting.Children.Add(Template(Copy.Blocks.TemplateDeepWork, BlockTemplate.DeepWork));
		starting.Children.Add(Template(Copy.Blocks.TemplateWindDown, BlockTemplate.WindDown));
		starting.Children.Add(Template(Copy.Blocks.TemplateWeekendOff, BlockTemplate.WeekendOff));
		stack.Children.Add(starting);

		return stack;
	}

	/// <summary>One starting point: the chip and the name of what it makes on
	/// a lit button that opens a new block from that template.</summary>
	private Grid Template(string label, BlockTemplate template)
	{
		var content = new Grid { ColumnSpacing = 12 };
		content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		var chip = new IdentityChip
		{
			Size = 28,
			Symbol = BlocksText.Icon(template.Look.Symbol),
			Colour = BlocksText.Colour(template.Look.Color),
			VerticalAlignment = VerticalAlignment.Center
		};
		chip.Apply();
		content.Children.Add(chip);
		TextBlock title = BlockControls.Text(label, "WinCardTitle", "DalraroTextPrimaryBrush");
		title.VerticalAlignment = VerticalAlignment.Center;
		Grid.SetColumn(title, 1);
		content.Children.Add(title);

		const double Radius = 16;
		var button = new PlainButton
		{
			Content = content,
			MinHeight = 50,
			Padding = new Thickness(15, 4, 15, 4),
			CornerRadius = new CornerRadius(Radius),
			FocusVisualMargin = new Thickness(-1)
		};
		AutomationProperties.SetName(button, label);
		button.Click += (_, _) => _router.Edit(new Editor.NewBlock(template));

		return BlockControls.Lit(button, Radius, new Thickness(1), "DalraroSurface1Brush", "DalraroLitEdgeRingBrush", "DalraroLitEdgeTopBrush");
	}

	/// <summary>One row's whole surface, a lit tile the width of the page:
	/// the chip's fixed column, the name and times, the mode and status,
	/// and the switch. At the narrow width the mode and status sit on a
	/// line of their own beneath the times and the switch takes the third
	/// column.</summary>
	private Control BlockRow(BlockRowFacts f, bool narrow)
	{
		var row = new Grid { ColumnSpacing = 14 };
		row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
		row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		if (!narrow) row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

		var chip = new IdentityChip
		{
			Size = 36,
			Symbol = BlocksText.Icon(f.Look.Symbol),
			Colour = BlocksText.Colour(f.Look.Color),
			VerticalAlignment = narrow ? VerticalAlignment.Top : VerticalAlignment.Center,
			HorizontalAlignment = HorizontalAlignment.Left
		};
		chip.Apply();
		row.Children.Add(chip);

		var readout = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
		readout.Children.Add(BlockControls.Text(f.Name, "BlocksRowName", "DalraroTextPrimaryBrush"));
		readout.Children.Add(BlockControls.Text(f.Schedule, "BlocksRowDetail", "DalraroTextSecondaryBrush"));
		Grid.SetColumn(readout, 1);
		row.Children.Add(readout);

		var mode = new Border
		{
			MinHeight = 22,
			Padding = new Thickness(10, 1, 10, 1),
			CornerRadius = new CornerRadius(11),
			Background = BlockControls.B("DalraroBlocksChipFillBrush"),
			BorderBrush = Dalraro.Design.Appearance.IsContrast ? BlockControls.B("DalraroTextPrimaryBrush") : null,
			BorderThickness = new Thickness(Dalraro.Design.Appearance.IsContrast ? 1 : 0),
			Child = NoWrap(BlockControls.Text(f.Mode, "WinCaption", "DalraroTextPrimaryBrush"))
		};
		TextBlock status = BlockControls.Text(f.Status, "WinCaption", f.Running ? "DalraroAccentTextBrush" : "DalraroTextSecondaryBrush");
		status.VerticalAlignment = VerticalAlignment.Center;

		if (narrow)
		{
			var line = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Margin = new Thickness(0, 4, 0, 0) };
			line.Children.Add(mode);
			// An empty status adds no element at all, so no blank line or gap is left under the
			// mode.
			if (f.Status.Length > 0) line.Children.Add(status);
			readout.Children.Add(line);
		}
		else
		{
			var column = new StackPanel { Spacing = 4, VerticalAlignment = VerticalAlignment.Center };
			mode.HorizontalAlignment = HorizontalAlignment.Right;
			status.HorizontalAlignment = HorizontalAlignment.Right;
			status.TextAlignment = TextAlignment.Right;
			column.Children.Add(mode);
			if (f.Status.Length > 0) column.Children.Add(status);
			Grid.SetColumn(column, 2);
			row.Children.Add(column);
		}

		(StackPanel switchView, ToggleSwitch toggle) = BlockControls.Switch(f.IsOn, f.Name, f.LockReason);
		// In the narrow layout there are only three columns, because the mode and status column is
		// never added. The switch therefore takes column 2.
		Grid.SetColumn(switchView, narrow ? 2 : 3);
		row.Children.Add(switchView);

		// Turning a block on never asks first; turning it off may.
		Guid id = f.Id;
		toggle.Toggled += (_, _) => Switched(id, toggle);

		// The tile's own fill is one step above the page's background and
		// a running block's a further step above that.
		const double Radius = 16;
		Grid tile = BlockControls.Lit(row, Radius, new Thickness(16, 14, 16, 14),
			f.Running ? "DalraroSurface2Brush" : "DalraroSurface1Brush", "DalraroLitEdgeRingBrush", "DalraroLitEdgeTopBrush");
		// The ring does not take hit tests, so taps pass through it to the tile. It starts
		// collapsed, and ShowSelection shows it on the selected tile.
		var selection = new Border { CornerRadius = new CornerRadius(Radius), BorderBrush = BlockControls.B("DalraroTextPrimaryBrush"), BorderThickness = new Thickness(2), IsHitTestVisible = false, Visibility = Visibility.Collapsed };
		tile.Children.Add(selection);

		// The tile is one focusable control named by the block's sentence,
		// and every part of it but the switch is left out of what a screen
		// reader walks, so the block is named once rather than column by
		// column.
		var focusable = new UserControl { Content = tile, IsTabStop = true, UseSystemFocusVisuals = true, CornerRadius = new CornerRadius(Radius), FocusVisualPrimaryBrush = BlockControls.B("DalraroTextPrimaryBrush"), FocusVisualSecondaryBrush = BlockControls.B("DalraroBgBrush"), FocusVisualMargin = new Thickness(-3) };
		AutomationProperties.SetName(focusable, f.Sentence);
		// An item status is set only when the block has one, so a screen reader announces no empty
		// status.
		if (f.Status.Length > 0) AutomationProperties.SetItemStatus(focusable, f.Status);
		AutomationProperties.SetAcceleratorKey(focusable, Copy.Keys.Enter);
		foreach (UIElement child in row.Children.Where(c => !ReferenceEquals(c, switchView)))
			AutomationProperties.SetAccessibilityView(child, AccessibilityView.Raw);

		// Selection follows the focus event rather than being set again
		// at each render.
		focusable.GotFocus += (_, _) => _router.SelectedBlock = id;
		focusable.Tapped += (_, e) =>
		{
			// A tap on the switch belongs to the switch. The row neither takes the selection nor
			// pulls focus away from it.
			if (e.OriginalSource is DependencyObject source && IsWithin(source, switchView)) return;
			_router.SelectedBlock = id;
			focusable.Focus(FocusState.Pointer);
		};
		focusable.DoubleTapped += (_, e) =>
		{
			if (e.OriginalSource is DependencyObject source && IsWithin(source, switchView)) return;
			Run(id, BlockCommand.Edit);
		};
		focusable.ContextRequested += (_, e) =>
		{
			e.Handled = true;
			_router.SelectedBlock = id;
			// A context menu opened from the keyboard has no pointer position, so the menu is
			// placed by the row instead.
			Point? key = e.TryGetPosition(focusable, out Point at) ? at : null;
			OpenMenu(focusable, key, id);
		};
		focusable.KeyDown += (_, e) => OnRowKey(id, focusable, e);

		_rows.Add(new Row(id, focusable, toggle, selection));
		return focusable;
	}

	/// <summary>Grows a capsule with its text: its height follows the content,
	/// the padding at each end scales with the text, and its ends stay
	/// rounded to half of whatever height it comes to.</summary>
	internal static void Grow(CapsuleButton button)
	{
		// NaN leaves the height to the content, so larger text makes the capsule taller rather
		// than clipping it.
		button.Height = double.NaN;
		// The vertical padding is fixed at 2. Only the horizontal padding scales with text size,
		// for example 18 at a scale of 1.5 becomes 27.
		button.Padding = new Thickness(button.Padding.Left * Appearance.TextScale, 2, button.Padding.Right * Appearance.TextScale, 2);
		// The corner radius follows the actual height. A capsule 40 high gets a radius of 20 and
		// stays fully rounded at any text size.
		button.SizeChanged += (_, e) => button.CornerRadius = new CornerRadius(e.NewSize.Height / 2);
	}

	private static TextBlock NoWrap(TextBlock t)
	{
		t.TextWrapping = TextWrapping.NoWrap;
		t.VerticalAlignment = VerticalAlignment.Center;
		return t;
	}

	/// <summary>Whether an element sits, at any depth, within another, by
	/// walking up the visual tree.</summary>
	private static bool IsWithin(DependencyObject element, DependencyObject container)
	{
		for (DependencyObject? up = element; up is not null; up = VisualTreeHelper.GetParent(up))
			if (up == container) return true;
		return false;
	}

	/// <summary>Moves the edge ring to the selected block's tile and off the
	/// rest.</summary>
	private void ShowSelection()
	{
		foreach (Row row in _rows)
			row.Ring.Visibility = _router.SelectedBlock is { } chosen && row.Id == chosen ? Visibility.Visible : Visibility.Collapsed;
	}

	private void OnRowKey(Guid id, Control row, KeyRoutedEventArgs e)
	{
		// Keys from the switch bubble up here too; Enter only opens the
		// block when the row itself has focus.
		bool control = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Control).HasFlag(CoreVirtualKeyStates.Down);
		switch (e.Key)
		{
			// Only the row itself opens the editor on Enter. The switch uses Enter on its own, and
			// its key events bubble up to this handler too.
			case VirtualKey.Enter when e.OriginalSource == row:
			case VirtualKey.E when control:
				Run(id, BlockCommand.Edit);
				break;
			case VirtualKey.D when control:
				Run(id, BlockCommand.Duplicate);
				break;
			// Delete needs no modifier. It still goes through Run, which does nothing for a
			// guarded block.
			case VirtualKey.Delete:
				Run(id, BlockCommand.Delete);
				break;
			case VirtualKey.Up or VirtualKey.Down:
				int here = _rows.FindIndex(r => r.Id == id);
				// The index is clamped, so Up on the first row and Down on the last row keep focus
				// where it is rather than wrapping.
				int next = Math.Clamp(here + (e.Key == VirtualKey.Down ? 1 : -1), 0, _rows.Count - 1);
				_rows[next].View.Focus(FocusState.Keyboard);
				break;
			// Keys not listed here are left unhandled, so they can still reach the switch and the
			// scroll viewer.
			default:
				return;
		}

		// Every key that is handled, including Up and Down, is marked handled. This stops the
		// ScrollViewer from also scrolling.
		e.Handled = true;
	}

	private void OpenMenu(Control row, Point? at, Guid id)
	{
		Block? block = _model.Block(id);
		if (block is null) return;

		BlockMenuView.Show(row, at, BlocksText.Menu(_model, block), block.Name, command => Run(id, command));
	}

	/// <summary>Turns a block on and off from its switch. Turning on asks
	/// nothing; turning off happens at once when the block has no source
	/// to check and otherwise goes through the turn-off dialog. A change
	/// that did not take puts the switch back quietly.</summary>
	private async void Switched(Guid id, ToggleSwitch toggle)
	{
		// _quiet keeps a switch moved back by this page from running this handler again. The
		// equality check drops a Toggled event that leaves the switch where the model already has
		// the block.
		if (_quiet || _model.Block(id) is not { } block || toggle.IsOn == block.IsEnabled) return;

		if (toggle.IsOn)
		{
			// A non-null result from SetEnabled is taken as the change not having taken, so the
			// switch goes back to where it was.
			if (_model.SetEnabled(id, true) is not null) Quietly(() => toggle.IsOn = false);
			return;
		}

		// With nothing to check the block turns off at once; otherwise the
		// switch goes back on and the dialog decides.
		if (BlocksText.Source(_model, id) is null)
		{
			if (_model.SetEnabled(id, false) is not null) Quietly(() => toggle.IsOn = true);
			return;
		}

		// The switch is put back on before the dialog opens. The dialog turns the block off
		// through the model, and the rows then rebuild from the model's state.
		Quietly(() => toggle.IsOn = true);
		if (_root.XamlRoot is { } root) await BlockDialogs.TurnOffAsync(root, _model, id);
	}

	/// <summary>A turned switch shows where the rest put it without running its
	/// own reaction.</summary>
	private void Quietly(Action change)
	{
		_quiet = true;
		try { change(); } finally { _quiet = false; }
	}

	/// <summary>
	/// Both the context menu and the row keys come through here. The block is looked up again
	/// first, so a command for a block removed since the menu opened does nothing.
	/// </summary>
	private async void Run(Guid id, BlockCommand command)
	{
		if (_model.Block(id) is not { } block) return;

		switch (command)
		{
			case BlockCommand.StartAsFocus:
				Ask(new Dialog.FocusNow(id));
				break;
			case BlockCommand.Edit:
				_router.Edit(new Editor.EditBlock(id));
				break;
			case BlockCommand.Duplicate:
				if (_model.Duplicate(id) is { } copy) _router.SelectedBlock = copy.Id;
				break;
			case BlockCommand.TurnOffAsk:
			case BlockCommand.TurnOff:
				if (_root.XamlRoot is { } root) await BlockDialogs.TurnOffAsync(root, _model, id);
				break;
			case BlockCommand.TurnOn:
				_model.SetEnabled(id, true);
				break;
			case BlockCommand.EndEarly:
				Ask(new Dialog.EndEarly(id, null));
				break;
			case BlockCommand.EmergencyExit:
				Ask(new Dialog.EmergencyExit(id, null));
				break;
			case BlockCommand.Delete:
				if (!_model.IsGuarded(block) && _root.XamlRoot is { } del) await BlockDialogs.DeleteAsync(del, _model, _router, id);
				break;
		}
	}

	/// <summary>A command that opens one of the windows above the page asks for
	/// it again even when it was already up.</summary>
	private void Ask(Dialog dialog)
	{
		// Clearing the dialog first makes the router raise a change even when the same dialog is
		// asked for twice in a row.
		_router.Dialog = null;
		_router.Dialog = dialog;
	}

	private sealed record Row(Guid Id, Control View, ToggleSwitch Switch, Border Ring);
}
