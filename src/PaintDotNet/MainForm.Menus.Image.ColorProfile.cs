/*
 * Adds Color Profile to the Image menu and runs its dialog on the active document. The dialog's
 * result becomes at most one history function on that document: a conversion or an assignment of
 * the chosen profile.
 */
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;
using PaintDotNet.Dialogs;
using PaintDotNet.Imaging;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddColorProfileItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Image.ColorProfile.Text", "Color &Profile...", ShowColorProfileDialog));
    }

    /// <summary>
    /// Shows the active document's colour profile with the built-in ones to choose from; Convert
    /// converts the document's pixels to the chosen profile, Assign only tags the document with it.
    /// </summary>
    private void ShowColorProfileDialog()
    {
        WithActiveDocument(dw =>
        {
            using IColorProfile currentProfile = dw.Document!.GetColorProfile();
            using ColorProfileDialog dialog = new();
            dialog.CurrentColorProfile = currentProfile;
            // The document's own profile comes first, then five built-in ones; it is also the
            // starting selection.
            dialog.ColorProfileChoices =
            [
                currentProfile,
                ColorProfiles.Srgb,
                ColorProfiles.AdobeRgb,
                ColorProfiles.DisplayP3,
                ColorProfiles.Rec2020,
                ColorProfiles.ProPhotoRgb,
            ];
            dialog.SelectedColorProfile = currentProfile;
            dialog.ShowDialog(this);

            // A null selection ends here with no change.
            if (dialog.SelectedColorProfile is not IColorProfile newProfile)
            {
                return;
            }

            // Convert applies the conversion only when CanExecute allows it for this pair of
            // profiles; otherwise nothing happens, since the else branch tests for Assign. Assign
            // always applies, and any other result changes nothing. The current profile and the
            // dialog are disposed when the lambda ends, after any function is applied.
            if (dialog.DialogResult == ColorProfileDialogResult.Convert
                && ConvertColorProfileHistoryFunction.CanExecute(currentProfile, newProfile))
            {
                dw.ApplyFunction(new ConvertColorProfileHistoryFunction(newProfile));
            }
            else if (dialog.DialogResult == ColorProfileDialogResult.Assign)
            {
                dw.ApplyFunction(new AssignColorProfileHistoryFunction(newProfile));
            }
        });
    }
}
