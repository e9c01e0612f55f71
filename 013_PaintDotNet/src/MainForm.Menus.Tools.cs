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

            item.Click += (_, _) => WithActiveDocument(dw => dw.SetTool(toolInfo.ToolType));
            toolsMenu.DropDownItems.Add(item);
        }

        toolsMenu.DropDownOpening += (_, _) =>
        {
            Type? activeToolType = this.AppWorkspace.ActiveDocumentWorkspace?.Tool?.GetType();

            foreach (ToolStripItem item in toolsMenu.DropDownItems)
            {
                if (item is ToolStripMenuItem { Tag: ToolInfo toolInfo } menuItem)
                {
                    menuItem.Checked = toolInfo.ToolType == activeToolType;
                    menuItem.Enabled = this.AppWorkspace.ActiveDocumentWorkspace?.Document is not null;
                }
            }
        };
    }
}
