/*
 * Replaces the selection with the document's bounds, recording the old selection in a memento
 * first.
 */
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.HistoryFunctions;

internal sealed partial class SelectAllFunction
{
    /// <summary>
    /// Selects the whole document; the memento puts the old selection back.
    /// </summary>
    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        // The memento is created before the change, so it holds the selection that undo puts back.
        SelectionHistoryMemento memento = new(StaticName, StaticImage, historyWorkspace);
        EnterCriticalRegion();

        // The reset, the new rectangle and its commit all run inside one change scope.
        using (historyWorkspace.Selection.UseChangeScope())
        {
            historyWorkspace.Selection.Reset();
            historyWorkspace.Selection.SetContinuation(historyWorkspace.Document.Bounds, SelectionCombineMode.Replace);
            historyWorkspace.Selection.CommitContinuation();
        }

        return memento;
    }
}
