using PaintDotNet.Controls;
using PaintDotNet.Tools;

namespace PaintDotNet.HistoryMementos;

/// <summary>
/// The step a transacted tool pushes when it commits its changes: undoing it undoes the commit
/// (the tool's own step, commitHmi) and gives the changes back to the tool, which is then dirty;
/// the redo step commits them again. It takes the commit step's name and image.
/// </summary>
internal sealed class TransactedToolUndoCommitHistoryMemento<TTool, TChanges>(
    DocumentWorkspace docWorkspace,
    TChanges changes,
    HistoryMemento commitHmi)
    : TransactedToolHistoryMementoBase<TTool, TChanges>(docWorkspace, commitHmi.Name, commitHmi.Image)
    where TTool : TransactedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    protected override HistoryMemento OnTransactedToolUndo(TTool tool, ProgressEventHandler progressCallback)
    {
        tool.VerifyState(TransactedToolState.Idle);
        commitHmi.PerformUndo(progressCallback);
        tool.RestoreCommittedChanges(changes);

        return new TransactedToolRedoCommitHistoryMemento<TTool, TChanges>(
            this.DocumentWorkspace,
            this.Name,
            this.Image);
    }
}
