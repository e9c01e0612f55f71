/*
 * Undoing this memento commits the tool's pending changes again. It returns an undo-commit memento
 * built from those changes and from the memento the commit produced.
 */
using PaintDotNet.Controls;
using PaintDotNet.Tools;

namespace PaintDotNet.HistoryMementos;

internal sealed class TransactedToolRedoCommitHistoryMemento<TTool, TChanges>
    (DocumentWorkspace docWorkspace, string name, ImageResource image)
    : TransactedToolHistoryMementoBase<TTool, TChanges>(docWorkspace, name, image)
    where TTool : TransactedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    protected override HistoryMemento OnTransactedToolUndo(TTool tool, ProgressEventHandler progressCallback)
    {
        // The tool must be Dirty before its changes can be committed.
        tool.VerifyState(TransactedToolState.Dirty);

        var changes = tool.Changes.NotNull("tool.Changes");
        var commitHmi = tool.CommitChangesInner(changes);
        return new TransactedToolUndoCommitHistoryMemento<TTool, TChanges>(
            DocumentWorkspace,
            changes,
            commitHmi);
    }
}
