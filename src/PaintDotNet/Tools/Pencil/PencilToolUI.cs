using PaintDotNet.Tools.Controls;

namespace PaintDotNet.Tools.Pencil;

/// <summary>
/// The pencil's UI element: it has no handles of its own; the tool follows its drags.
/// </summary>
internal sealed class PencilToolUI
    : ToolUICanvas<PencilTool, PencilToolChanges>
{
    public PencilToolUI()
    {
    }
}
