namespace PaintDotNet;

/// <summary>
/// Why <see cref="Document.RendererInvalidated"/> was raised: what a renderer of the document
/// (which composites its visible layers) must build again.
/// </summary>
internal enum DocumentRendererInvalidatedReason
{
    /// <summary>
    /// The document as a whole (Document.Invalidate): anything may have changed.
    /// </summary>
    Document,

    /// <summary>
    /// Layers were added, removed, replaced or moved.
    /// </summary>
    LayerList,

    /// <summary>
    /// A property of one layer (its visibility, opacity, blend mode or name) changed; the event's
    /// InvalidatedLayer is that layer.
    /// </summary>
    LayerProperties
}
