using System;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// One editing step run on a workspace; it returns the memento that undoes it (null if it changed
/// nothing). A function calls EnterCriticalRegion just before it first changes the workspace: a
/// failure after that point leaves the workspace changed, so it is not recoverable.
/// </summary>
internal abstract class HistoryFunction
{
    private int criticalRegionCount;

    protected HistoryFunction(ActionFlags actionFlags)
    {
        this.ActionFlags = actionFlags;
    }

    public ActionFlags ActionFlags { get; }

    public bool IsInCriticalRegion => this.criticalRegionCount > 0;

    protected void EnterCriticalRegion()
    {
        ++this.criticalRegionCount;
    }

    public HistoryMemento? Execute(IHistoryWorkspace historyWorkspace)
    {
        ArgumentNullException.ThrowIfNull(historyWorkspace);
        this.criticalRegionCount = 0;
        return OnExecute(historyWorkspace);
    }

    protected abstract HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace);

    /// <summary>
    /// Puts the new document in the workspace's place and moves the selection by the transform
    /// (as the pixels moved); the one history item it gives puts back the old document and
    /// selection.
    /// </summary>
    protected HistoryMemento ReplaceDocument(IHistoryWorkspace historyWorkspace, Document newDocument, Matrix3x2Double selectionTransform, string name, ImageResource image)
    {
        CompoundHistoryMemento result = new(name, image);
        result.AddMemento(new SelectionHistoryMemento(name, image, historyWorkspace));
        result.AddMemento(new ReplaceDocumentHistoryMemento(name, image, historyWorkspace, historyWorkspace.Document));

        EnterCriticalRegion();
        historyWorkspace.Document = newDocument;
        Selection selection = historyWorkspace.Selection;

        using (selection.UseChangeScope())
        {
            selection.CommitContinuation();
            selection.SetInterimTransform(selection.GetInterimTransform() * selectionTransform);
            selection.CommitInterimTransform();
        }

        return result;
    }
}
