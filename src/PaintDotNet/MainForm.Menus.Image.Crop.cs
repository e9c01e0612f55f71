/*
 * Adds Crop to Selection, passing the active document workspace straight to
 * CropToSelectionAction.PerformAction; without a document nothing runs.
 */
using PaintDotNet.Actions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddCropToSelectionItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Image.CropToSelection.Text", "Crop to Se&lection", () => WithActiveDocument(CropToSelectionAction.PerformAction), Keys.Control | Keys.Shift | Keys.X));
    }
}
