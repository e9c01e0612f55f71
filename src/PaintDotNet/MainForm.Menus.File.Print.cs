/*
 * Adds Print, run on the active document through PerformDocumentWorkspaceAction; without a
 * document it does nothing.
 */
using PaintDotNet.Actions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddPrintItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.File.Print.Text", "&Print...", () => PerformDocumentWorkspaceAction(new PrintAction()), Keys.Control | Keys.P));
    }
}
