/*
 * Builds and shows a confirmation dialog for deleting a list, telling the user which blocks use
 * it. ShowAsync looks the list up, shows the dialog from Create, and returns true only if the
 * primary button was chosen and the model's DeleteList returned null.
 */
using System.Runtime.InteropServices;
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.App.Main;

internal static class DeleteListDialog
{
    public static ContentDialog Create(XamlRoot root, AppModel model, AppList list)
    {
        var names = model.BlocksUsing(list.Id).Select(static block => block.Name).ToList();
        // With no blocks using the list, the unused wording is shown; otherwise the count and
        // formatted names are passed in.
        var text = names.Count == 0 ? Copy.DeleteList.Unused : Copy.DeleteList.UsedBy(names.Count, Formats.List(names));
        return DialogLook.Create(root, Copy.DeleteList.Title(list.Name), Dialogs.Paragraph(text),
                                 Copy.DeleteList.Delete(list.Name), null, Copy.ListEditor.Cancel);
    }

    public static async Task<bool> ShowAsync(XamlRoot root, AppModel model, Guid id)
    {
        var list = model.List(id);
        if (list is null) return false;
        var dialog = Create(root, model, list);
        ContentDialogResult result;
        try
        {
            result = await dialog.ShowAsync();
        }
        catch (COMException)
        {
            // A COMException from showing the dialog counts as a refusal, so nothing is deleted.
            return false;
        }
        return result == ContentDialogResult.Primary && model.DeleteList(id) is null;
    }
}
