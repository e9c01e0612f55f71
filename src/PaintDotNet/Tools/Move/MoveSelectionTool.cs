using PaintDotNet.Controls;
using PaintDotNet.Resources;
using PaintDotNet.Tools.Controls;

namespace PaintDotNet.Tools.Move;

/// <summary>
/// The Move Selection tool: it moves the selection's outline alone, the pixels stay where they
/// are (MoveTool without its pixels; it has no drawing settings). It shares the hot key M with
/// Move Selected Pixels.
/// </summary>
internal sealed class MoveSelectionTool(DocumentWorkspace docWorkspace) : MoveTool(
    docWorkspace,
    "Icons.MoveSelectionToolIcon",
    PdnResources.GetString("MoveSelectionTool.Name"),
    PdnResources.GetString("MoveSelectionTool.HelpText"),
    'm',
    false,
    ToolBarConfigItems.None,
    false)
{
    /// <summary>
    /// The step is named by the edit: moving the rotation anchor, rotating, scaling or moving
    /// the selection; other modes take the tool's name.
    /// </summary>
    protected override string? OnGetHistoryMementoNameForChanges(MoveToolChanges? oldChanges, MoveToolChanges? newChanges)
    {
        return (newChanges ?? oldChanges)?.EditingMode switch
        {
            TransformEditingMode.MoveRotationAnchor => PdnResources.GetString("MoveSelectionTool.HistoryMemento.MoveRotationAnchor"),
            TransformEditingMode.Rotate => PdnResources.GetString("MoveSelectionTool.HistoryMemento.Rotate"),
            TransformEditingMode.Scale => PdnResources.GetString("MoveSelectionTool.HistoryMemento.Scale"),
            TransformEditingMode.Translate => PdnResources.GetString("MoveSelectionTool.HistoryMemento.Translate"),
            _ => null,
        } ?? this.Name;
    }
}
