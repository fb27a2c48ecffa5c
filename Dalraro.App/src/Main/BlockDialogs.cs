/*
 * Builds and shows the modal dialogs for blocks: confirmations to delete a block, turn it off or
 * end ultra-hard mode, the safety check before switching ultra-hard on, and the Guard set-up
 * prompt. HandleAsync is the entry point: it matches the router's Dialog, clears it from the
 * router, then runs the matching flow, which reads and changes the AppModel. ConfirmAsync and
 * SafetyCheckAsync both show through ShowAsync, which marks the XamlRoot in a weak table while
 * their dialog is up. A second request on the same root is then refused instead of stacked. The
 * safety dialog's body is assembled in code from icon lines, a summary of the affected lists and
 * an optional guard card.
 */
using System.Collections.Immutable;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using static Dalraro.Localization.Copy;
using ContentDialog = Microsoft.UI.Xaml.Controls.ContentDialog;
using Path = Microsoft.UI.Xaml.Shapes.Path;
using BlockCopy = Dalraro.Localization.Copy.BlockDialogs;

namespace Dalraro.App.Main;

internal static class BlockDialogs
{
    /// <summary>
    /// The root is held weakly, so an entry does not keep a closed window's XamlRoot alive. The
    /// stored dialog is never read; only whether the key is present matters.
    /// </summary>
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<XamlRoot, object> s_open = new();
    /// <summary>
    /// Stroke paths drawn on a 16-unit grid, used by index in step with the six lines built in
    /// SafetyCheckAsync. Adding a line there without adding a glyph here makes Glyphs[i] throw.
    /// </summary>
    private static readonly string[] Glyphs =
        ["M4.5 7.4h7v6h-7Z M6 7.4V5.5a2 2 0 0 1 4 0v1.9",
         "M8 2.4v5 M5.1 4.4a4.6 4.6 0 1 0 5.8 0",
         "M12.6 8a4.6 4.6 0 1 1-1.3-3.2 M11.6 2.4v2.6H9",
         "M3.2 5h9.6v7.6H3.2Z M3.2 5l1.3-1.6h7l1.3 1.6 M6.4 7.6h3.2",
         "M8 2.6 13.4 8 8 13.4 2.6 8Z",
         "M8 2.2a5.8 5.8 0 1 0 .01 0Z M8 4.8V8l2.2 1.4"];

    public static bool IsOpen(XamlRoot root)
    {
        return s_open.TryGetValue(root, out _);
    }

    public static async Task<bool> ConfirmAsync(XamlRoot root, string title, string detail, string confirm)
    {
        // Another dialog is already up on this root, so this returns false exactly as if the user
        // had cancelled.
        if (IsOpen(root)) return false;
        var dialog = DialogLook.Create(root, title, Dialogs.Paragraph(detail), confirm,
            secondary: null, close: BlockCopy.Cancel, width: 440);
        // Only the primary button counts as yes. Close, and the None result ShowAsync returns when
        // the window is gone, both give false.
        return await ShowAsync(root, dialog) == ContentDialogResult.Primary;
    }

    public static Task<bool> ConfirmDeleteAsync(XamlRoot root, string block)
    {
        return ConfirmAsync(root, BlockCopy.DeleteTitle(block), BlockCopy.DeleteDetail,
            BlockCopy.DeleteConfirm(block));
    }

    public static Task<bool> ConfirmTurnOffAsync(XamlRoot root, string block)
    {
        return ConfirmAsync(root, BlockCopy.TurnOffTitle(block), BlockCopy.TurnOffDetail,
            BlockCopy.TurnOffConfirm(block));
    }

    public static Task<bool> ConfirmUltraHardOffAsync(XamlRoot root, string block)
    {
        return ConfirmAsync(root, BlockCopy.UltraOffTitle(block),
            BlockCopy.UltraOffDetail(block), BlockCopy.UltraOffConfirm);
    }

    /// <summary>Ask before switching on anything that can't be turned off again.</summary>
    public static async Task<SafetyAnswer> SafetyCheckAsync(
        XamlRoot root,
        AppModel model,
        string name,
        IReadOnlyList<Guid> listIds)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(listIds);
        // Same refusal as in ConfirmAsync, reported as Cancelled.
        if (IsOpen(root)) return SafetyAnswer.Cancelled;

        StackPanel body = new() { Spacing = 12 };
        body.Children.Add(BlockControls.Text(BlockCopy.SafetyIntro(name),
            "BlocksRowDetail", "DalraroTextSecondaryBrush"));

        StackPanel says = new() { Spacing = 8 };
        string[] lines =
        [
            BlockCopy.SafetyNoEnd(name), BlockCopy.SafetyQuit,
            BlockCopy.SafetyRelaunch, BlockCopy.SafetyUninstall(name),
            BlockCopy.SafetyNeverBlocked,
            BlockCopy.SafetyLength,
        ];
        // lines and Glyphs are walked by the same index, so lines must never hold more entries
        // than Glyphs.
        for (int i = 0; i < lines.Length; i++) says.Children.Add(SafetyLine(Glyphs[i], lines[i]));
        body.Children.Add(says);
        body.Children.Add(WillBeBlocked(model, listIds));

        // The answer to "do you know what this does?" has to be a click of its
        // own — not gone by the time the keyboard gets there.
        CheckBox understand = BlockControls.Check(BlockCopy.Checked, isChecked: false);
        // Gives screen readers the reason the turn-on button stays disabled until this box is
        // ticked.
        AutomationProperties.SetHelpText(understand, BlockCopy.TickFirst);
        body.Children.Add(new Border
        {
            Padding = new Thickness(12, 6, 12, 6),
            CornerRadius = new CornerRadius(8),
            Background = BlockControls.B("DalraroBlocksCheckRowBrush"),
            Child = understand
        });

        // Stays Cancelled unless the guard card's callback runs. The lambda captures this local,
        // so the value written there is the one read after the dialog closes.
        SafetyAnswer answer = SafetyAnswer.Cancelled;
        // Still null when the guard card's lambda is created; it is assigned at 118, before the
        // dialog can be shown and clicked, so the ?. never skips in practice.
        ContentDialog? shown = null;
        // The guard card appears only when the model does not already guard itself.
        if (!model.GuardsItself)
        {
            body.Children.Add(GuardCard(() =>
            {
                answer = SafetyAnswer.SetUpGuard;
                shown?.Hide();
            }));
        }

        ContentDialog dialog = DialogLook.Create(root, BlockCopy.SafetyTitle, body,
            BlockCopy.TurnOn, null, BlockCopy.Cancel, 560, false, false);
        // Turn on starts disabled, and the two handlers below keep it in step with the checkbox,
        // e.g. tick then untick leaves it disabled again.
        dialog.IsPrimaryButtonEnabled = false;
        understand.Checked += (_, _) => dialog.IsPrimaryButtonEnabled = true;
        understand.Unchecked += (_, _) => dialog.IsPrimaryButtonEnabled = false;
        shown = dialog;
        // Primary always means TurnOn. Otherwise answer decides: SetUpGuard if the card's button
        // hid the dialog (Hide yields None), else Cancelled.
        return await ShowAsync(root, dialog) == ContentDialogResult.Primary
            ? SafetyAnswer.TurnOn : answer;
    }

    private static Grid SafetyLine(string glyph, string words)
    {
        // A fixed 24-wide icon column and a text column that takes the rest of the width.
        Grid line = new() { ColumnSpacing = 10 };
        line.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24) });
        line.ColumnDefinitions.Add(
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        const double size = 22;
        Border chip = new()
        {
            Width = size,
            Height = size,
            CornerRadius = new CornerRadius(size / 2),
            Background = BlockControls.B("DalraroBlocksChipFillBrush"),
            VerticalAlignment = VerticalAlignment.Top,
            Child = Glyph(glyph, 12, "DalraroTextSecondaryBrush")
        };
        // The chip is decorative, so it is hidden from the accessibility tree and screen readers
        // read only the text.
        AutomationProperties.SetAccessibilityView(chip, AccessibilityView.Raw);
        line.Children.Add(chip);

        TextBlock text = BlockControls.Text(words,
            "BlocksRowDetail", "DalraroTextPrimaryBrush");
        // Nudges the text down 2 units to sit level with the top-aligned 22-unit chip.
        text.Margin = new Thickness(0, 2, 0, 0);
        Grid.SetColumn(text, 1);
        line.Children.Add(text);
        return line;
    }

    /// <summary>A stroked glyph path, at whatever size the line asks for.</summary>
    private static Viewbox Glyph(string data, double size, string brush)
    {
        // Glyphs are authored on a 16x16 grid; the Viewbox scales the whole grid, stroke included,
        // to size. At size 12 the factor is 0.75, so the 1.4 stroke draws at about 1.05.
        const double viewBox = 16;
        Viewbox box = new() { Width = size, Height = size };
        Grid scale = new() { Width = viewBox, Height = viewBox };
        // XamlBindingHelper parses the path mini-language string into a Geometry, as markup would.
        scale.Children.Add(new Path
        {
            Data = (Geometry)XamlBindingHelper.ConvertValue(typeof(Geometry), data),
            Stroke = BlockControls.B(brush),
            StrokeThickness = 1.4,
            StrokeLineJoin = PenLineJoin.Round,
            StrokeStartLineCap = PenLineCap.Round,
            StrokeEndLineCap = PenLineCap.Round
        });
        box.Child = scale;
        return box;
    }

    private static StackPanel WillBeBlocked(AppModel model, IReadOnlyList<Guid> listIds)
    {
        StackPanel box = new() { Spacing = 6, Padding = new Thickness(0, 4, 0, 0) };
        box.Children.Add(BlockControls.Text(BlockCopy.WillBeBlocked,
            "WinBodyStrong", "DalraroTextPrimaryBrush"));
        box.Children.Add(BlockControls.Caption(BlockCopy.CheckYourList));

        // model.List resolves each id; OfType drops null results, so unknown ids vanish silently
        // and the count reflects only lists that were found.
        List<AppList> lists = listIds.Select(model.List).OfType<AppList>().ToList();
        // This line is added once, and only if at least one list has a non-empty Categories.
        if (lists.Any(list => !list.Categories.IsEmpty))
        {
            box.Children.Add(BlockControls.Text(
                BlockCopy.WholeCategories(
                    BlockCopy.CategoryGames),
                "BlocksDetailStrong", "DalraroTextPrimaryBrush"));
        }

        // Runs when listIds is empty or none of them resolved; the rows panel is never built.
        if (lists.Count == 0)
        {
            box.Children.Add(BlockControls.Text(BlockCopy.NothingBlocked,
                "BlocksRowDetail", "DalraroTextSecondaryBrush"));
            return box;
        }

        StackPanel rows = new();
        for (int i = 0; i < lists.Count; i++)
        {
            AppList list = lists[i];
            Grid row = new() { ColumnSpacing = 16, Padding = new Thickness(0, 6, 0, 6) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.Children.Add(BlockControls.Text(list.Name, "BlocksDetailStrong", "DalraroTextPrimaryBrush"));
            TextBlock detail = BlockControls.Text(BlockDialogs.ListLine(model, list),
                "BlocksRowDetail", "DalraroTextSecondaryBrush");
            detail.TextAlignment = TextAlignment.Right;
            detail.HorizontalAlignment = HorizontalAlignment.Right;
            Grid.SetColumn(detail, 1);
            row.Children.Add(detail);
            // The name and the detail are joined into one accessible name, and the Content view
            // makes the row read as a single item. ListLine is therefore computed a second time
            // here.
            AutomationProperties.SetName(row, list.Name + ", " + BlockDialogs.ListLine(model, list));
            AutomationProperties.SetAccessibilityView(row, AccessibilityView.Content);
            // A divider goes under every row but the last; with three lists, rows 0 and 1 get a
            // bottom line.
            if (i < lists.Count - 1)
            {
                row.BorderBrush = BlockControls.B("DalraroLayerLineBrush");
                row.BorderThickness = new Thickness(0, 0, 0, 1);
            }

            rows.Children.Add(row);
        }

        box.Children.Add(rows);
        return box;
    }

    private static string ListLine(AppModel model, AppList list)
    {
        // Installed apps matched by the list, with names deduplicated case-insensitively in the
        // current culture. For example, "Mail" and "mail" become one entry.
        List<string> names = model.Env.Catalog.Installed(list)
            .Select(app => app.Name)
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .ToList();
        string? apps = names.Count > 0 ? string.Join(Lists.Separator, names) : null;
        string? sites = list.Websites.Length > 0 ? BlockCopy.Websites(list.Websites.Length) : null;
        // Apps and sites present gives the combined form. Only one present gives that one alone,
        // e.g. two apps and no sites gives just the joined names. Neither gives NothingYet.
        return apps is not null && sites is not null ? BlockCopy.ListLine(apps, sites)
            : apps ?? sites ?? BlockCopy.NothingYet;
    }

    private static Border GuardCard(Action setUp)
    {
        // Icon, text and button columns; only the middle one stretches.
        Grid row = new() { ColumnSpacing = 12 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        const double size = 28;
        Border chip = new()
        {
            Width = size,
            Height = size,
            CornerRadius = new CornerRadius(size / 2),
            Background = BlockControls.B("DalraroBlocksChipFillBrush"),
            VerticalAlignment = VerticalAlignment.Center,
            Child = new IdentityIcon
            {
                Symbol = "nav.blocks", Width = 14, Height = 14, StrokeWidth = 1.4,
                Foreground = BlockControls.B("DalraroTextSecondaryBrush")
            }
        };
        AutomationProperties.SetAccessibilityView(chip, AccessibilityView.Raw);
        row.Children.Add(chip);

        StackPanel words = new() { VerticalAlignment = VerticalAlignment.Center };
        words.Children.Add(BlockControls.Text(BlockCopy.GuardTitle,
            "BlocksDetailStrong", "DalraroTextPrimaryBrush"));
        words.Children.Add(BlockControls.Caption(BlockCopy.GuardDetail));
        Grid.SetColumn(words, 1);
        row.Children.Add(words);

        PlainButton setUpButton = WinButton.Standard(BlockCopy.GuardSetUp);
        setUpButton.VerticalAlignment = VerticalAlignment.Center;
        // The card only reports the click; the caller decides what setting up means.
        setUpButton.Click += (_, _) => setUp();
        Grid.SetColumn(setUpButton, 2);
        row.Children.Add(setUpButton);

        return new Border
        {
            Padding = new Thickness(12),
            CornerRadius = new CornerRadius(12),
            Background = BlockControls.B("DalraroSurface2Brush"),
            BorderBrush = Appearance.IsContrast ? BlockControls.B("DalraroLineBrush") : null,
            BorderThickness = new Thickness(Appearance.IsContrast ? 1 : 0),
            Child = row
        };
    }

    private static async Task<ContentDialogResult> ShowAsync(XamlRoot root, ContentDialog dialog)
    {
        // AddOrUpdate replaces any existing entry instead of throwing on a duplicate key.
        s_open.AddOrUpdate(root, dialog);
        try
        {
            // A COMException here yields None, which callers treat the same as a cancel.
            return await dialog.ShowAsync();
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // The window it belonged to is already gone.
            return ContentDialogResult.None;
        }
        finally
        {
            // The mark is cleared in finally, so a failed show cannot leave the root permanently
            // marked open.
            s_open.Remove(root);
        }
    }

    /// <summary>Carries out one question the app asks about a block.</summary>
    public static async Task<bool> HandleAsync(
        Dialog dialog,
        XamlRoot root,
        AppModel model,
        Router router)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(router);

        // Each handled case clears the router's dialog before awaiting its flow and returns true.
        // Any other Dialog returns false, so the caller can handle it elsewhere.
        switch (dialog)
        {
            case Dialog.DeleteBlock { BlockId: var id }:
                Done(router, dialog);
                await BlockDialogs.DeleteAsync(root, model, router, id);
                return true;
            case Dialog.TurnOff { BlockId: var id }:
                Done(router, dialog);
                await BlockDialogs.TurnOffAsync(root, model, id);
                return true;
            // The { } pattern matches only a non-null BlockId. A SafetyCheck without an id falls
            // through to default and returns false.
            case Dialog.SafetyCheck { BlockId: { } blockId }:
                Done(router, dialog);
                // If the block no longer exists, the request counts as handled and nothing is
                // shown.
                if (model.Block(blockId) is not { } block) return true;
                SafetyAnswer answer = await BlockDialogs.SafetyCheckAsync(root, model, block.Name, block.ListIds);
                if (answer == SafetyAnswer.TurnOn) model.TurnUltraHardOn(blockId);
                if (answer == SafetyAnswer.SetUpGuard)
                {
                    // The next step is routed as a new GuardSetup dialog, with its step computed
                    // from the model's current Guard state.
                    router.Dialog = new Dialog.GuardSetup(GuardSetupSteps.For(model.Guard));
                }

                return true;
            case Dialog.GuardSetup { Step: var step }:
                Done(router, dialog);
                await GuardSetupAsync(root, model, step);
                return true;
            default:
                return false;
        }
    }

    /// <summary>The Guard's set-up, at the step its state gives: asked, it is set up (which asks
    /// for an administrator); while waiting or once running it says so; stopped, it offers again.</summary>
    public static async Task GuardSetupAsync(XamlRoot root, AppModel model, GuardSetupStep step)
    {
        // Waiting and Done carry no offer text, and Failed offers to set it up again. Every other
        // step uses the block screen's guard copy and its set-up offer.
        var (title, detail, offer) = step switch
        {
            GuardSetupStep.Waiting => (Dalraro.Localization.Copy.Settings.GuardWaiting, Dalraro.Localization.Copy.Settings.GuardWaitingDetail, null),
            GuardSetupStep.Done => (Dalraro.Localization.Copy.Settings.GuardRow, Dalraro.Localization.Copy.Settings.GuardOnDetail, null),
            GuardSetupStep.Failed => (Dalraro.Localization.Copy.Settings.GuardStopped, Dalraro.Localization.Copy.Settings.GuardStoppedDetail, Dalraro.Localization.Copy.Settings.SetItUp),
            _ => (BlockCopy.GuardTitle, BlockCopy.GuardDetail, BlockCopy.GuardSetUp),
        };
        // The Settings-screen copy above is used for the waiting, done and failed states.
        var dialog = DialogLook.Create(root, title, Design.Dialogs.Paragraph(detail), offer, null, BlockCopy.Cancel, width: 440);
        // This dialog is shown directly, so it neither checks nor marks the root in s_open.
        // Primary awaits SetUpGuard; every other result runs CheckGuard.
        if (await dialog.ShowAsync() == ContentDialogResult.Primary) await model.SetUpGuard();
        else model.CheckGuard();
    }

    /// <summary>Deletes an unguarded block once it has been asked about.</summary>
    public static async Task DeleteAsync(XamlRoot root, AppModel model, Router router, Guid id)
    {
        // A block that is missing or guarded is left alone without asking.
        if (model.Block(id) is not { } block || model.IsGuarded(block)) return;
        if (!await BlockDialogs.ConfirmDeleteAsync(root, block.Name)) return;
        // The selection is cleared only when DeleteBlock returns null and the deleted block was
        // the one selected.
        if (model.DeleteBlock(id) is null && router.SelectedBlock == id) router.SelectedBlock = null;
    }

    /// <summary>Turns off an unguarded block once it has been asked about.</summary>
    public static async Task TurnOffAsync(XamlRoot root, AppModel model, Guid id)
    {
        // Only an enabled, unguarded block goes any further.
        if (model.Block(id) is not { IsEnabled: true } block || model.IsGuarded(block)) return;
        // The question is asked only when BlocksText.Source returns something for this block;
        // otherwise the block is turned off without asking.
        if (BlocksText.Source(model, id) is not null && !await BlockDialogs.ConfirmTurnOffAsync(root, block.Name)) return;
        model.SetEnabled(id, false);
    }

    private static void Done(Router router, Dialog dialog)
    {
        // Clears the router's dialog only if it is still this one; if it already points to another
        // dialog, it is left as it is.
        if (router.Dialog == dialog) router.Dialog = null;
    }
}
