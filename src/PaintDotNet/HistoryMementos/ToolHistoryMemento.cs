using System;
using PaintDotNet.Controls;

namespace PaintDotNet.HistoryMementos;

/// <summary>
/// A step recorded by a tool. It is undone with that tool active: if the workspace has another
/// tool by then, the recording tool is chosen again first.
/// </summary>
internal abstract class ToolHistoryMemento
    : HistoryMemento
{
    protected ToolHistoryMemento(DocumentWorkspace documentWorkspace, string name, ImageResource image)
        : base(name, image)
    {
        this.DocumentWorkspace = documentWorkspace;
        this.ToolType = documentWorkspace.Tool?.GetType();
    }

    protected DocumentWorkspace DocumentWorkspace { get; }

    /// <summary>
    /// The type of the tool that recorded the step.
    /// </summary>
    public Type? ToolType { get; }

    protected abstract HistoryMemento OnToolUndo(ProgressEventHandler progressCallback);

    protected sealed override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
    {
        if (this.ToolType is not null && this.DocumentWorkspace.Tool?.GetType() != this.ToolType)
        {
            this.DocumentWorkspace.SetTool(this.ToolType);
        }

        return OnToolUndo(progressCallback);
    }
}
