/*
 * Builds the Tools menu's items and the tool strip's buttons from the same ToolInfos list, each
 * setting its tool on the active document workspace. The two keep their checks in different ways.
 * The menu recomputes checked and enabled states each time it drops down. The buttons follow
 * ActiveDocumentWorkspaceChanged and the active workspace's ToolChanged event.
 */
using PaintDotNet.Controls;
using PaintDotNet.Tools;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    /// <summary>
    /// One item for each tool (ToolInfos.All): it makes the tool active in the active document;
    /// the item of the active tool is checked, and each shows its hot key chord.
    /// </summary>
    partial void AddToolsMenuItems(ToolStripMenuItem toolsMenu)
    {
        IReadOnlyList<ToolInfo> toolInfos = ToolInfos.All;

        foreach (ToolInfo toolInfo in toolInfos)
        {
            ToolStripMenuItem item = new(toolInfo.DisplayName)
            {
                Tag = toolInfo,
                ToolTipText = toolInfo.HelpText,
                ShortcutKeyDisplayString = ToolInfo.GetShortcutChord(toolInfos, toolInfo),
            };

            // The foreach variable is fresh in each pass, so each handler sets its own tool.
            item.Click += (_, _) => WithActiveDocument(dw => dw.SetTool(toolInfo.ToolType));
            toolsMenu.DropDownItems.Add(item);
        }

        toolsMenu.DropDownOpening += (_, _) =>
        {
            Type? activeToolType = this.AppWorkspace.ActiveDocumentWorkspace?.Tool?.GetType();

            foreach (ToolStripItem item in toolsMenu.DropDownItems)
            {
                // Only items tagged with a ToolInfo are touched. The check compares exact runtime
                // types, so a subclass of a tool type is not matched.
                if (item is ToolStripMenuItem { Tag: ToolInfo toolInfo } menuItem)
                {
                    menuItem.Checked = toolInfo.ToolType == activeToolType;
                    // With no active workspace or no document, every tool item is disabled.
                    menuItem.Enabled = this.AppWorkspace.ActiveDocumentWorkspace?.Document is not null;
                }
            }
        };
    }

    /// <summary>
    /// The tool strip's buttons, one for each tool as in the Tools menu; the button of the active
    /// document's tool is checked.
    /// </summary>
    partial void AddToolButtons(ToolStripItemCollection items)
    {
        List<ToolStripButton> buttons = new();

        foreach (ToolInfo toolInfo in ToolInfos.All)
        {
            ToolStripButton button = new(toolInfo.DisplayName, toolInfo.Image.Reference)
            {
                Tag = toolInfo,
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                ToolTipText = toolInfo.DisplayName,
            };

            button.Click += (_, _) => WithActiveDocument(dw => dw.SetTool(toolInfo.ToolType));
            buttons.Add(button);
        }

        items.AddRange(buttons.ToArray());

        // The workspace whose ToolChanged event the buttons listen to, shared by the closures
        // below.
        DocumentWorkspace? toolOwner = null;

        void UpdateChecked()
        {
            Type? activeToolType = toolOwner?.Tool?.GetType();

            foreach (ToolStripButton button in buttons)
            {
                button.Checked = ((ToolInfo)button.Tag!).ToolType == activeToolType;
                button.Enabled = toolOwner?.Document is not null;
            }
        }

        this.AppWorkspace.ActiveDocumentWorkspaceChanged += (_, _) =>
        {
            // Unhooking the previous workspace first keeps its tool changes off the buttons and
            // stops it holding this handler.
            if (toolOwner is not null)
            {
                toolOwner.ToolChanged -= OnToolOwnerToolChanged;
            }

            toolOwner = this.AppWorkspace.ActiveDocumentWorkspace;

            if (toolOwner is not null)
            {
                toolOwner.ToolChanged += OnToolOwnerToolChanged;
            }

            UpdateChecked();
        };

        void OnToolOwnerToolChanged(object? sender, EventArgs e) => UpdateChecked();

        // Sets the first state before any workspace change: with no owner yet, every button is
        // disabled.
        UpdateChecked();
    }
}
