using PaintDotNet.Actions;
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// The tool strip under the menus (a PdnToolStrip): the commands used most (new, open, save, undo,
/// redo, paste, deselect, resize, canvas size), then the tools' buttons, which AddToolButtons
/// puts there.
/// </summary>
internal sealed partial class MainForm
{
    private PdnToolStrip? toolStrip;

    partial void AddToolStrip()
    {
        this.toolStrip = new PdnToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Renderer = new PdnToolStripRenderer() };
        this.toolStrip.Items.AddRange(
        [
            ToolStripCommand("Menu.File.New.Text", "New", ShowNewImageDialog),
            ToolStripCommand("Menu.File.Open.Text", "Open", ShowOpenFileDialog),
            ToolStripCommand("Menu.File.Save.Text", "Save", () => WithActiveDocument(dw => dw.PerformSave())),
            new ToolStripSeparator(),
            ToolStripCommand("Menu.Edit.Undo.Text", "Undo", () => PerformDocumentWorkspaceAction(new HistoryUndoAction())),
            ToolStripCommand("Menu.Edit.Redo.Text", "Redo", () => PerformDocumentWorkspaceAction(new HistoryRedoAction())),
            new ToolStripSeparator(),
            ToolStripCommand("Menu.Edit.Paste.Text", "Paste", () => WithActiveDocument(dw => new PasteImageAction(dw, null).PerformAction())),
            ToolStripCommand("Menu.Edit.Deselect.Text", "Deselect", () => ApplyFunction(new DeselectFunction())),
            new ToolStripSeparator(),
            ToolStripCommand("Menu.Image.Resize.Text", "Resize", ShowResizeDialog),
            ToolStripCommand("Menu.Image.CanvasSize.Text", "Canvas Size", ShowCanvasSizeDialog),
            new ToolStripSeparator(),
        ]);

        // The menus are drawn by the same renderer as the strips.
        this.menuStrip.Renderer = new PdnToolStripRenderer();

        AddToolButtons(this.toolStrip.Items);
        RemoveExtraSeparators(this.toolStrip.Items);
        this.Controls.Add(this.toolStrip);
    }

    /// <summary>
    /// The buttons that choose the drawing tools, at the end of the tool strip.
    /// </summary>
    partial void AddToolButtons(ToolStripItemCollection items);

    private static ToolStripButton ToolStripCommand(string resourceName, string fallback, Action onClick)
    {
        // The menu's text without its access key and ellipsis.
        string text = GetText(resourceName, fallback).RemoveMnemonic().Replace("...", string.Empty);
        ToolStripButton button = new(text) { DisplayStyle = ToolStripItemDisplayStyle.Text };
        button.Click += (_, _) => onClick();
        return button;
    }
}
