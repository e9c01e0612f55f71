/*
 * Adds Flatten to the Image menu, applied to the active document as one history function.
 */
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddFlattenItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Image.Flatten.Text", "&Flatten", () => ApplyFunction(new FlattenFunction()), Keys.Control | Keys.Shift | Keys.F));
    }
}
