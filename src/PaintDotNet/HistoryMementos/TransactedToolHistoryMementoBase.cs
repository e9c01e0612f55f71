/*
 * Base class for tool history mementos whose undo needs the active transacted tool. OnToolUndo
 * checks that the workspace's current tool is a TTool, then passes it to the subclass's
 * OnTransactedToolUndo together with the progress callback.
 */
using System;
using System.Globalization;
using PaintDotNet.Controls;
using PaintDotNet.Tools;

namespace PaintDotNet.HistoryMementos;

internal abstract class TransactedToolHistoryMementoBase<TTool, TChanges>(DocumentWorkspace docWorkspace, string name, ImageResource image)
    : ToolHistoryMemento(docWorkspace, name, image)
    where TTool : TransactedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    protected abstract HistoryMemento OnTransactedToolUndo(TTool tool, ProgressEventHandler progressCallback);

    protected override HistoryMemento OnToolUndo(ProgressEventHandler progressCallback)
    {
        // The exception names the actual tool type, or «null» when there is no tool.
        if (DocumentWorkspace.Tool is not TTool castTool)
        {
            throw new InvalidOperationException(string.Format(
                CultureInfo.CurrentCulture,
                "Current Tool, {0}, is not {1}",
                DocumentWorkspace.Tool?.GetType().Name ?? "«null»",
                typeof(TTool).Name));
        }

        return OnTransactedToolUndo(castTool, progressCallback);
    }
}
