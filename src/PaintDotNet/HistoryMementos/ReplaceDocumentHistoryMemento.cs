namespace PaintDotNet.HistoryMementos;

/// <summary>
/// Keeps a whole document; undo swaps it back into the workspace, and the redo step keeps the
/// document it replaced.
/// </summary>
internal sealed class ReplaceDocumentHistoryMemento
    : HistoryMemento
{
    private readonly IHistoryWorkspace historyWorkspace;
    private Document? oldDocument;

    public ReplaceDocumentHistoryMemento(string? name, ImageResource? image, IHistoryWorkspace historyWorkspace, Document oldDocument)
        : base(name, image)
    {
        this.historyWorkspace = historyWorkspace;
        this.oldDocument = oldDocument;
    }

    protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
    {
        Document document = this.oldDocument.NotNull("this.oldDocument");
        ReplaceDocumentHistoryMemento redoMemento = new(this.Name, this.Image, this.historyWorkspace, this.historyWorkspace.Document);
        this.historyWorkspace.Document = document;
        this.oldDocument = null;
        return redoMemento;
    }

    protected override void OnFlush()
    {
        // The document is owned here only while it is out of the workspace.
        if (this.oldDocument is not null && !ReferenceEquals(this.oldDocument, this.historyWorkspace.Document))
        {
            this.oldDocument.Dispose();
        }

        this.oldDocument = null;
    }
}
