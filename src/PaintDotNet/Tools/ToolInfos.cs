using PaintDotNet.Resources;
using PaintDotNet.Tools.CloneStamp;
using PaintDotNet.Tools.Eraser;
using PaintDotNet.Tools.Gradient;
using PaintDotNet.Tools.Move;
using PaintDotNet.Tools.PaintBrush;
using PaintDotNet.Tools.PaintBucket;
using PaintDotNet.Tools.Pencil;
using System.Windows.Forms;

namespace PaintDotNet.Tools;

/// <summary>
/// The tools the user chooses from (the Tools menu, the hot keys), in menu order, and the tool a
/// workspace starts with. Each entry repeats what the tool's constructor passes to its base.
/// </summary>
internal static class ToolInfos
{
    private static IReadOnlyList<ToolInfo>? all;

    public static IReadOnlyList<ToolInfo> All => all ??=
    [
        Create("MoveTool", "Icons.MoveToolIcon", 'm', false, typeof(MovePixelsTool)),
        Create("MoveSelectionTool", "Icons.MoveSelectionToolIcon", 'm', false, typeof(MoveSelectionTool)),
        Create("PaintBrushTool", "Icons.PaintBrushToolIcon", 'b', false, typeof(PaintBrushTool)),
        Create("EraserTool", "Icons.EraserToolIcon", 'e', false, typeof(EraserTool)),
        Create("CloneStampTool", "Icons.CloneStampToolIcon", 'l', false, typeof(CloneStampTool)),
        Create("GradientTool", "Icons.GradientToolIcon", 'g', false, typeof(GradientTool)),
        Create("PaintBucketTool", "Icons.PaintBucketIcon", 'f', false, typeof(PaintBucketTool)),
        Create("PencilTool", "Icons.PencilToolIcon", 'p', true, typeof(PencilTool)),
    ];

    /// <summary>
    /// The tool of a workspace's first document.
    /// </summary>
    public static Type InitialToolType => typeof(PencilTool);

    private static ToolInfo Create(string resourcePrefix, string imageResName, char hotKey, bool skipIfActiveOnHotKey, Type toolType)
    {
        return new ToolInfo(
            PdnResources.GetString(resourcePrefix + ".Name"),
            PdnResources.GetString(resourcePrefix + ".HelpText"),
            imageResName,
            null,
            hotKey,
            skipIfActiveOnHotKey,
            toolType);
    }

    /// <summary>
    /// The tool a press of <paramref name="hotKey"/> chooses while <paramref name="activeToolType"/>
    /// is active: the tools that share the key take turns in list order; a tool that is active
    /// gives way to the next one only if it skips itself on its hot key. Null if no tool has the
    /// key.
    /// </summary>
    public static Type? GetToolTypeForHotKey(char hotKey, Type? activeToolType)
    {
        List<ToolInfo> candidates = [.. All.Where(ti => ti.HotKey == hotKey)];

        if (candidates.Count == 0)
        {
            return null;
        }

        int activeIndex = candidates.FindIndex(ti => ti.ToolType == activeToolType);

        if (activeIndex < 0)
        {
            return candidates[0].ToolType;
        }

        if (!candidates[activeIndex].SkipIfActiveOnHotKey)
        {
            return activeToolType;
        }

        return candidates[(activeIndex + 1) % candidates.Count].ToolType;
    }

    /// <summary>
    /// The keys of the tool configuration strip's commands: the brackets change the brush size
    /// (by five with Ctrl), X swaps the user colours.
    /// </summary>
    public static bool TryGetToolConfigStripHotKey(Keys keyData, out ToolConfigStripHotKey hotKey)
    {
        switch (keyData)
        {
            case Keys.OemOpenBrackets:
                hotKey = ToolConfigStripHotKey.DecrementBrushSize;
                return true;

            case Keys.OemOpenBrackets | Keys.Control:
                hotKey = ToolConfigStripHotKey.DecrementBrushSizeBy5;
                return true;

            case Keys.OemCloseBrackets:
                hotKey = ToolConfigStripHotKey.IncrementBrushSize;
                return true;

            case Keys.OemCloseBrackets | Keys.Control:
                hotKey = ToolConfigStripHotKey.IncrementBrushSizeBy5;
                return true;

            case Keys.X:
                hotKey = ToolConfigStripHotKey.SwapUserColors;
                return true;

            default:
                hotKey = default;
                return false;
        }
    }
}
