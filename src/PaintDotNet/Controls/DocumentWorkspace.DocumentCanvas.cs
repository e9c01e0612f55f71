using PaintDotNet.Canvas;

namespace PaintDotNet.Controls;

/// <summary>
/// The canvas of the workspace: the layers drawn over the document (the document itself first)
/// and the views that show them. It is made on first use, always shows the workspace's document
/// and goes with the workspace.
/// </summary>
internal partial class DocumentWorkspace
{
    private DocumentCanvas? documentCanvas;

    public DocumentCanvas DocumentCanvas
    {
        get
        {
            if (this.documentCanvas is null)
            {
                this.documentCanvas = new DocumentCanvas();
                this.documentCanvas.Document = this.document;
                this.documentCanvas.SelectionCanvasLayer.Selection = this.Selection;
            }

            return this.documentCanvas;
        }
    }

    private void UpdateDocumentCanvas()
    {
        if (this.documentCanvas is not null)
        {
            this.documentCanvas.Document = this.document;
        }
    }

    private void DisposeDocumentCanvas()
    {
        this.documentCanvas?.Dispose();
        this.documentCanvas = null;
    }
}
