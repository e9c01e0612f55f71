namespace PaintDotNet.HistoryMementos;

/// <summary>
/// Remembers a selection; undo puts it back and the redo step remembers the one it replaced.
/// </summary>
internal sealed class SelectionHistoryMemento
    : HistoryMemento
{
    private readonly IHistoryWorkspace historyWorkspace;
    private readonly SelectionData savedSelection;

    /// <summary>
    /// Remembers the workspace's current selection.
    /// </summary>
    public SelectionHistoryMemento(string? name, ImageResource? image, IHistoryWorkspace historyWorkspace)
        : this(name, image, historyWorkspace, historyWorkspace.Selection.Save())
    {
    }

    public SelectionHistoryMemento(string? name, ImageResource? image, IHistoryWorkspace historyWorkspace, SelectionData savedSelection)
        : base(name, image)
    {
        this.historyWorkspace = historyWorkspace;
        this.savedSelection = savedSelection;
    }

    protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
    {
        SelectionHistoryMemento redoMemento = new(this.Name, this.Image, this.historyWorkspace);

        using (this.historyWorkspace.Selection.UseChangeScope())
        {
            this.historyWorkspace.Selection.Restore(this.savedSelection);
        }

        return redoMemento;
    }
}
