/*
 * Sends the dialogs Today handles (focus-now, turn-off, ending early and emergency exit) to the
 * sheet that shows each one. ShowAsync claims the window's XamlRoot in a weak table before it
 * awaits, so that path keeps at most one sheet open per window. When the sheet ends, even by
 * throwing, it releases the root and clears the router's dialog. Turn-off asks before it disables
 * the block.
 */
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Dalraro.App.Main;

/// Today opens these as full-window sheets anchored to the page — focus-now and the close prompt.
internal static class TodayDialogs
{
    public static bool Handles(Dialog dialog) => dialog is Dialog.FocusNow or Dialog.TurnOff or Dialog.EndEarly or Dialog.EmergencyExit;

    // One open sheet per window at a time.
    private static readonly ConditionalWeakTable<XamlRoot, object> Open = [];

    public static async Task ShowAsync(Dialog dialog, AppModel model, Router router, XamlRoot root)
    {
        ArgumentNullException.ThrowIfNull(dialog);
        ArgumentNullException.ThrowIfNull(root);
        // If a sheet already holds this root, TryAdd fails and the request returns before the try,
        // so router.Dialog is left untouched.
        if (!Handles(dialog) || !Open.TryAdd(root, dialog))
            return;
        try
        {
            switch (dialog)
            {
                case Dialog.TurnOff turnOff:
                    await TurnOffAsync(root, model, turnOff.BlockId);
                    break;
                case Dialog.EndEarly end:
                    await EndingDialog.ShowAsync(root, model, EndingDialog.Kind.EndEarly, end.BlockId, end.FocusId);
                    break;
                case Dialog.EmergencyExit emergency:
                    await EndingDialog.ShowAsync(root, model, EndingDialog.Kind.Emergency, emergency.BlockId, emergency.FocusId);
                    break;
                case Dialog.FocusNow focus:
                    await FocusNowDialog.ShowAsync(root, model, focus.From);
                    break;
            }
        }
        catch (COMException)
        {
            // The sheet was torn down while it was showing.
        }
        finally
        {
            // Released in finally so a failed sheet never locks the window out of later dialogs;
            // the router is cleared only while it still shows this dialog, so a newer request
            // survives.
            Open.Remove(root);
            if (router.Dialog == dialog)
                router.Dialog = null;
        }
    }

    public static async Task TurnOffAsync(XamlRoot root, AppModel model, Guid blockId)
    {
        // An unknown block id shows nothing.
        if (model.Block(blockId) is not { } block)
            return;
        var turnOff = DialogLook.Create(
            root,
            Copy.Today.TurnOffTitle(block.Name),
            Dialogs.Paragraph(Copy.Today.TurnOffDetail, true),
            Copy.Today.TurnOffConfirm(block.Name),
            null,
            Copy.Today.Cancel,
            440);
        // Cancel or any dismissal leaves the block enabled.
        if (await turnOff.ShowAsync() == ContentDialogResult.Primary)
            model.SetEnabled(blockId, false);
    }
}
