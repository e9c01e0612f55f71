using System;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// The image being edited: a stack of layers of one size (bottom first) and the document's
/// metadata. Dirty is set by every change and cleared when the document is saved. The resolution
/// and colour context (Document.ColorContext.cs), compositing (Document.Composite.cs) and the
/// conversion for the codecs (Document.FileType.cs) stand in their own files.
/// </summary>
internal sealed partial class Document
    : IDisposable
{
    private bool dirty;

    public Document(SizeInt32 size)
    {
        if (size.Width <= 0 || size.Height <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(size), $"the size must be positive ({size})");
        }

        this.Size = size;
        this.Layers = new LayerList(this);
        this.Metadata = new Metadata();
        this.Metadata.Changed += (_, _) => this.Dirty = true;
    }

    public Document(int width, int height)
        : this(new SizeInt32(width, height))
    {
    }

    public SizeInt32 Size { get; }

    public int Width => this.Size.Width;

    public int Height => this.Size.Height;

    public RectInt32 Bounds => new RectInt32(0, 0, this.Size.Width, this.Size.Height);

    public LayerList Layers { get; }

    public Metadata Metadata { get; }

    public bool IsDisposed { get; private set; }

    public bool Dirty
    {
        get => this.dirty;
        set
        {
            if (this.dirty != value)
            {
                this.dirty = value;
                this.DirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public event EventHandler? DirtyChanged;

    /// <summary>
    /// Raised when the pixels shown by the document may have changed, with the reason (and the
    /// layer, when one layer's properties changed).
    /// </summary>
    public event EventHandler<DocumentRendererInvalidatedEventArgs>? RendererInvalidated;

    public void Invalidate()
    {
        this.Dirty = true;
        OnRendererInvalidated(DocumentRendererInvalidatedReason.Document, null);
    }

    /// <summary>
    /// Raised by the layer list when layers are added, removed, replaced or moved.
    /// </summary>
    internal void Invalidate(DocumentRendererInvalidatedReason reason, Layer? invalidatedLayer)
    {
        this.Dirty = true;
        OnRendererInvalidated(reason, invalidatedLayer);
    }

    /// <summary>
    /// Raises <see cref="RendererInvalidated"/> alone; the layer list calls it when a layer's
    /// properties change (the layer's own history records that change).
    /// </summary>
    internal void OnRendererInvalidated(DocumentRendererInvalidatedReason reason, Layer? invalidatedLayer)
    {
        this.RendererInvalidated?.Invoke(this, new DocumentRendererInvalidatedEventArgs(reason, invalidatedLayer));
    }

    /// <summary>
    /// Copies the metadata (and the resolution) of another document.
    /// </summary>
    public void ReplaceMetadataFrom(Document other)
    {
        this.Metadata.ReplaceWithDataFrom(other.Metadata);
        OnReplaceMetadataFrom(other);
    }

    partial void OnReplaceMetadataFrom(Document other);

    public void Dispose()
    {
        if (this.IsDisposed)
        {
            return;
        }

        this.IsDisposed = true;

        foreach (Layer layer in this.Layers)
        {
            layer.Dispose();
        }
    }
}
