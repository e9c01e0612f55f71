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
    /// Shows the active document's colour profile and converts the document to the one chosen.
    /// </summary>
    private void ShowColorProfileDialog()
    {
        WithActiveDocument(dw =>
        {
            using IColorProfile currentProfile = dw.Document!.GetColorProfile();
            using ColorProfileDialog dialog = new();
            dialog.CurrentColorProfile = currentProfile;
            dialog.ShowDialog(this);

            if (dialog.DialogResult == ColorProfileDialogResult.Convert
                && dialog.SelectedColorProfile is IColorProfile newProfile
                && ConvertColorProfileHistoryFunction.CanExecute(currentProfile, newProfile))
            {
                dw.ApplyFunction(new ConvertColorProfileHistoryFunction(newProfile));
            }
        });
    }
}
