using PaintDotNet.Actions;
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddFileMenuItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.File.SaveAll.Text", "Save A&ll", () => PerformAppWorkspaceAction(new SaveAllAction()), Keys.Control | Keys.Alt | Keys.S),
            Menu("Menu.File.Acquire.Text", "Ac&quire",
                Item("Menu.File.Acquire.FromScannerOrCamera.Text", "From &Scanner or Camera...", () => PerformAppWorkspaceAction(new AcquireFromScannerOrCameraAction())),
                Item("Menu.File.Acquire.FromWia.Text", "From &WIA Device...", () => PerformAppWorkspaceAction(new AcquireFromWiaAction()))),
            Item("Menu.File.Print.Text", "&Print...", () => PerformDocumentWorkspaceAction(new PrintAction()), Keys.Control | Keys.P)
        ]);
    }
}
