using System;

namespace PaintDotNet;

/// <summary>
/// The arguments of <see cref="Document.RendererInvalidated"/>: the reason, and the layer it
/// concerns (null unless the reason is about one layer).
/// </summary>
internal sealed class DocumentRendererInvalidatedEventArgs
    : EventArgs
{
    public DocumentRendererInvalidatedEventArgs(DocumentRendererInvalidatedReason reason, Layer? invalidatedLayer)
    {
        this.Reason = reason;
        this.InvalidatedLayer = invalidatedLayer;
    }

    public DocumentRendererInvalidatedReason Reason { get; }

    public Layer? InvalidatedLayer { get; }
}
