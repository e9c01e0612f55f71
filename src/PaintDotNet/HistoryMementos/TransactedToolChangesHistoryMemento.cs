using PaintDotNet.Controls;
using PaintDotNet.Tools;

namespace PaintDotNet.HistoryMementos;

/// <summary>
/// An edit or an ended drawing of a transacted tool's kept changes: undoing it puts the changes it
/// holds back in the tool (dirty; idle for none, before a drawing), and the redo step holds the
/// ones it replaced.
/// </summary>
internal sealed class TransactedToolChangesHistoryMemento<TTool, TChanges>(
    DocumentWorkspace docWorkspace,
    string name,
    ImageResource image,
    TChanges? changes)
    : TransactedToolHistoryMementoBase<TTool, TChanges>(docWorkspace, name, image)
    where TTool : TransactedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    protected override HistoryMemento OnTransactedToolUndo(TTool tool, ProgressEventHandler progressCallback)
    {
        TChanges? replaced = tool.ExchangeDirtyChanges(changes);
        return new TransactedToolChangesHistoryMemento<TTool, TChanges>(this.DocumentWorkspace, this.Name, this.Image, replaced);
    }
}
