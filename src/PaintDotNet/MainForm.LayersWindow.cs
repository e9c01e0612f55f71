/*
 * Builds the layers window and docks it at the right of the form: a title on top, a button strip
 * at the bottom, and a scrolling panel holding the layer strip in between. Its buttons reuse the
 * Layers menu's helpers, so both act on the active workspace's active layer. The strip follows
 * whichever document workspace becomes active.
 */
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.Resources;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// The layers window, at the right of the workspace: the active document's layers (LayersStrip),
/// in which a click chooses the active layer, and buttons that add, delete, duplicate and move
/// layers as the Layers menu does. Layers > Layers Window shows and hides it.
/// </summary>
internal sealed partial class MainForm
{
    private Panel? layersWindow;
    private LayersStrip? layersStrip;

    partial void AddLayersWindow()
    {
        this.layersStrip = new LayersStrip { Dock = DockStyle.Top };

        Panel scrollPanel = new() { Dock = DockStyle.Fill, AutoScroll = true };
        scrollPanel.Controls.Add(this.layersStrip);

        // Only the button tooltips come from resources; the labels are the fixed words given to
        // LayersButton.
        ToolStrip buttons = new() { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden, Renderer = new PdnToolStripRenderer() };
        buttons.Items.AddRange(
        [
            LayersButton("LayersForm.AddNewLayerButton.ToolTipText", "Add", "Add New Layer", () => ApplyFunction(new AddNewBlankLayerFunction())),
            LayersButton("LayersForm.DeleteLayerButton.ToolTipText", "Delete", "Delete Layer", DeleteLayer),
            LayersButton("LayersForm.DuplicateLayerButton.ToolTipText", "Duplicate", "Duplicate Layer", DuplicateLayer),
            LayersButton("LayersForm.MoveLayerUpButton.ToolTipText", "Up", "Move Layer Up", () => MoveLayer(true)),
            LayersButton("LayersForm.MoveLayerDownButton.ToolTipText", "Down", "Move Layer Down", () => MoveLayer(false)),
        ]);

        Label title = new()
        {
            Text = PdnResources.GetString("LayersForm.Text") ?? "Layers",
            Dock = DockStyle.Top,
            Height = UIScaleFactor.Current.ConvertDipsToPixelsInt(22),
            TextAlign = ContentAlignment.MiddleLeft,
        };

        this.layersWindow = new Panel
        {
            Dock = DockStyle.Right,
            Width = UIScaleFactor.Current.ConvertDipsToPixelsInt(240),
            BorderStyle = BorderStyle.FixedSingle,
        };

        // WinForms docks from the last added control to the first, so the title takes the top and
        // the buttons the bottom; the fill panel, added first, then gets the space left.
        // Reordering these adds changes the layout.
        this.layersWindow.Controls.Add(scrollPanel);
        this.layersWindow.Controls.Add(buttons);
        this.layersWindow.Controls.Add(title);
        this.Controls.Add(this.layersWindow);

        // The strip is given a workspace only here, on each change of the active one, null
        // included.
        this.AppWorkspace.ActiveDocumentWorkspaceChanged += (_, _) => this.layersStrip.DocumentWorkspace = this.AppWorkspace.ActiveDocumentWorkspace;
    }

    private static ToolStripButton LayersButton(string toolTipResourceName, string text, string toolTip, Action onClick)
    {
        ToolStripButton button = new(text) { ToolTipText = GetText(toolTipResourceName, toolTip) };
        button.Click += (_, _) => onClick();
        return button;
    }

    /// <summary>
    /// The menu is made before the window, which starts shown.
    /// </summary>
    private ToolStripMenuItem CreateLayersWindowItem()
    {
        ToolStripMenuItem item = new(GetText("Menu.Layers.LayersWindow.Text", "Layers &Window"))
        {
            CheckOnClick = true,
            Checked = true,
            ShortcutKeys = Keys.F7,
        };

        // Checked starts true to match the window, which is created visible. Each click or F7
        // flips it, and the handler copies it onto Visible, or does nothing while the window is
        // still null.
        item.CheckedChanged += (_, _) => this.layersWindow?.Visible = item.Checked;
        return item;
    }
}
