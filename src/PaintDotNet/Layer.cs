using System;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// One layer of a document: its name, visibility, opacity, blend mode and metadata. The pixels are
/// held by the subclass (BitmapLayer).
/// </summary>
internal abstract partial class Layer
    : IDisposable
{
    private string name;
    private bool visible = true;
    private byte opacity = 255;
    private LayerBlendMode blendMode = LayerBlendMode.Normal;

    protected Layer(SizeInt32 size)
    {
        this.Size = size;
        this.name = string.Empty;
        this.Metadata = new Metadata();
    }

    public SizeInt32 Size { get; }

    public int Width => this.Size.Width;

    public int Height => this.Size.Height;

    public RectInt32 Bounds => new RectInt32(0, 0, this.Size.Width, this.Size.Height);

    public Metadata Metadata { get; }

    public bool IsDisposed { get; private set; }

    public string Name
    {
        get => this.name;
        set => SetProperty(ref this.name, value ?? string.Empty);
    }

    public bool Visible
    {
        get => this.visible;
        set => SetProperty(ref this.visible, value);
    }

    /// <summary>
    /// 0 (transparent) to 255 (opaque).
    /// </summary>
    public byte Opacity
    {
        get => this.opacity;
        set => SetProperty(ref this.opacity, value);
    }

    public LayerBlendMode BlendMode
    {
        get => this.blendMode;
        set => SetProperty(ref this.blendMode, value);
    }

    /// <summary>
    /// Raised when a property changes or the pixels are invalidated.
    /// </summary>
    public event EventHandler? Invalidated;

    public event EventHandler? PropertyChanged;

    public void Invalidate()
    {
        this.Invalidated?.Invoke(this, EventArgs.Empty);
    }

    private void SetProperty<T>(ref T field, T value)
    {
        if (!EqualityComparer<T>.Default.Equals(field, value))
        {
            field = value;
            this.PropertyChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
    }

    /// <summary>
    /// Copies name, visibility, opacity, blend mode and metadata from another layer.
    /// </summary>
    public void LoadProperties(Layer source)
    {
        this.name = source.name;
        this.visible = source.visible;
        this.opacity = source.opacity;
        this.blendMode = source.blendMode;
        this.Metadata.ReplaceWithDataFrom(source.Metadata);
        this.PropertyChanged?.Invoke(this, EventArgs.Empty);
        Invalidate();
    }

    public abstract Layer Clone();

    public void Dispose()
    {
        if (!this.IsDisposed)
        {
            this.IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
    }
}
