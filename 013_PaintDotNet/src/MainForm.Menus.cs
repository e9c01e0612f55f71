using PaintDotNet.Actions;
using PaintDotNet.Controls;
using PaintDotNet.Dialogs;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    private static string GetText(string resourceName, string fallback)
    {
        return PdnResources.GetString(resourceName) ?? fallback;
    }

    private static ToolStripMenuItem Item(string resourceName, string fallback, Action onClick, Keys shortcut = Keys.None)
    {
        ToolStripMenuItem item = new(GetText(resourceName, fallback));
        item.Click += (_, _) => onClick();

        if (shortcut != Keys.None)
        {
            item.ShortcutKeys = shortcut;
        }

        return item;
    }

    private static ToolStripMenuItem Menu(string resourceName, string fallback, params ToolStripItem[] items)
    {
        ToolStripMenuItem menu = new(GetText(resourceName, fallback));
        menu.DropDownItems.AddRange(items);
        return menu;
    }

    partial void AddMenus(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Menu("Menu.File.Text", "&File",
                Item("Menu.File.SaveAll.Text", "Save A&ll", () => PerformAppWorkspaceAction(new SaveAllAction()), Keys.Control | Keys.Alt | Keys.S),
                Menu("Menu.File.Acquire.Text", "Ac&quire",
                    Item("Menu.File.Acquire.FromScannerOrCamera.Text", "From &Scanner or Camera...", () => PerformAppWorkspaceAction(new AcquireFromScannerOrCameraAction())),
                    Item("Menu.File.Acquire.FromWia.Text", "From &WIA Device...", () => PerformAppWorkspaceAction(new AcquireFromWiaAction()))),
                Item("Menu.File.Print.Text", "&Print...", () => PerformDocumentWorkspaceAction(new PrintAction()), Keys.Control | Keys.P),
                new ToolStripSeparator(),
                Item("Menu.File.Exit.Text", "E&xit", Close)),

            Menu("Menu.Edit.Text", "&Edit",
                Item("Menu.Edit.Undo.Text", "&Undo", () => PerformDocumentWorkspaceAction(new HistoryUndoAction()), Keys.Control | Keys.Z),
                Item("Menu.Edit.Redo.Text", "&Redo", () => PerformDocumentWorkspaceAction(new HistoryRedoAction()), Keys.Control | Keys.Y),
                new ToolStripSeparator(),
                Item("Menu.Edit.Cut.Text", "Cu&t", () => WithActiveDocument(dw => new CutAction().PerformAction(dw)), Keys.Control | Keys.X),
                Item("Menu.Edit.Copy.Text", "&Copy", () => WithActiveDocument(dw => new CopyToClipboardAction(dw).PerformAction()), Keys.Control | Keys.C),
                Item("Menu.Edit.CopyMerged.Text", "Copy &Merged", () => WithActiveDocument(dw => new CopyFlattenedToClipboardAction(dw).PerformAction()), Keys.Control | Keys.Shift | Keys.C),
                Item("Menu.Edit.CopySelection.Text", "Copy Se&lection", () => WithActiveDocument(dw => new CopySelectionToClipboardAction(dw).PerformAction())),
                Item("Menu.Edit.PasteInToNewLayer.Text", "Paste into New &Layer", () => WithActiveDocument(dw => new PasteInToNewLayerAction(dw).PerformAction()), Keys.Control | Keys.Shift | Keys.V),
                new ToolStripSeparator(),
                Item("Menu.Edit.SelectAll.Text", SelectAllFunction.StaticName ?? "Select &All", () => ApplyFunction(new SelectAllFunction()), Keys.Control | Keys.A)),

            Menu("Menu.View.Text", "&View",
                Item("Menu.View.ZoomIn.Text", "Zoom &In", () => PerformDocumentWorkspaceAction(new ZoomInAction()), Keys.Control | Keys.Oemplus),
                Item("Menu.View.ZoomOut.Text", "Zoom &Out", () => PerformDocumentWorkspaceAction(new ZoomOutAction()), Keys.Control | Keys.OemMinus),
                Item("Menu.View.ZoomToWindow.Text", "Zoom to &Window", () => PerformDocumentWorkspaceAction(new ZoomToWindowAction(false)), Keys.Control | Keys.B),
                Item("Menu.View.ZoomToSelection.Text", "Zoom to &Selection", () => PerformDocumentWorkspaceAction(new ZoomToSelectionAction()), Keys.Control | Keys.Shift | Keys.A)),

            Menu("Menu.Image.Text", "&Image",
                Item("Menu.Image.CropToSelection.Text", "Crop to Se&lection", () => WithActiveDocument(CropToSelectionAction.PerformAction), Keys.Control | Keys.Shift | Keys.X),
                Item("Menu.Image.Flatten.Text", "&Flatten", () => ApplyFunction(new FlattenFunction()), Keys.Control | Keys.Shift | Keys.F),
                Item("Menu.Image.ColorProfile.Text", "Color &Profile...", ShowColorProfileDialog)),

            Menu("Menu.Layers.Text", "&Layers",
                Item("Menu.Layers.MergeLayerDown.Text", MergeLayerDownFunction.StaticName ?? "&Merge Layer Down", () => WithActiveDocument(dw => dw.ApplyFunction(new MergeLayerDownFunction(dw.ActiveLayerIndex))), Keys.Control | Keys.M),
                Item("Menu.Layers.Rotate180.Text", RotateLayer180Function.StaticName ?? "Rotate &180°", () => WithActiveDocument(dw => dw.ApplyFunction(new RotateLayer180Function(dw.ActiveLayerIndex))))),

            Menu("Menu.Settings.Text", "&Settings",
                Item("Menu.Settings.Settings.Text", "&Settings...", () => ShowSettingsDialog())),

            Menu("Menu.Help.Text", "&Help",
                Item("Menu.Help.About.Text", "&About...", ShowAboutDialog)),
        ]);
    }

    private void WithActiveDocument(Action<DocumentWorkspace> action)
    {
        DocumentWorkspace? docWorkspace = this.AppWorkspace.ActiveDocumentWorkspace;

        if (docWorkspace?.Document is not null)
        {
            action(docWorkspace);
        }
    }

    private void ApplyFunction(HistoryFunction function)
    {
        WithActiveDocument(dw => dw.ApplyFunction(function));
    }

    private void PerformAppWorkspaceAction(AppWorkspaceAction action)
    {
        action.PerformAction(this.AppWorkspace);
    }

    /// <summary>
    /// Runs the action on the active document, with the tool taken off unless the action keeps it,
    /// and pushes onto the history what the action records.
    /// </summary>
    private void PerformDocumentWorkspaceAction(DocumentWorkspaceAction action)
    {
        WithActiveDocument(dw =>
        {
            using PushNullToolMode? pushNullToolMode = action.ActionFlags.HasFlag(ActionFlags.KeepToolActive)
                ? null
                : new PushNullToolMode(dw);

            HistoryMemento? memento = action.PerformAction(dw);

            if (memento is not null)
            {
                dw.History.PushNewMemento(memento);
            }
        });
    }

    private void ShowAboutDialog()
    {
        using AboutDialog dialog = new();
        dialog.ShowDialog(this);
    }

    /// <summary>
    /// Shows the settings dialog (MainForm.Settings.cs).
    /// </summary>
    partial void ShowSettingsDialog();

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
