/*
 * Adds Select All, applied as a history function; its text falls back from resources to StaticName
 * to the literal.
 */
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddSelectAllItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Edit.SelectAll.Text", SelectAllFunction.StaticName ?? "Select &All", () => ApplyFunction(new SelectAllFunction()), Keys.Control | Keys.A));
    }
}
