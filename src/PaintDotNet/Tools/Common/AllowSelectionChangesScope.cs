using PaintDotNet.Tools.Move;
using System;

namespace PaintDotNet.Tools.Common;

/// <summary>
/// While it lasts, the move tool takes changes of the selection as its own (made by it, or at its
/// request, such as the deselect that follows Enter): they do not commit the move it keeps.
/// </summary>
internal readonly struct AllowSelectionChangesScope
    : IDisposable
{
    private readonly MoveTool tool;

    public AllowSelectionChangesScope(MoveTool tool)
    {
        ArgumentNullException.ThrowIfNull(tool);
        this.tool = tool;
        tool.BeginAllowSelectionChanges();
    }

    public void Dispose()
    {
        this.tool?.EndAllowSelectionChanges();
    }
}
