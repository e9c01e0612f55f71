/*
 * Base for one layer being saved or loaded: its size, name, visibility, opacity, blend mode and
 * metadata, with pixels supplied by the subclass through GetBitmapSource. The layer owns its
 * metadata and its own ref on the color context provider, and frees both on Dispose.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypeLayer<TPixel>
    : RefTrackedObject,
    IFileTypeLayer<TPixel>

    where TPixel : unmanaged, INaturalPixelInfo
{
    private string? name;
    private bool visible;
    private float opacity;
    private LayerBlendMode blendMode;
    private FileTypeLayerMetadata metadata;
    private IReadOnlyFileTypeDocumentColorContextProvider colorContextProvider;

    protected abstract IFileTypeBitmapSource<TPixel> GetBitmapSource();

    protected FileTypeLayer(
        SizeInt32 size,
        IReadOnlyFileTypeDocumentColorContextProvider colorContextProvider)
    {
        this.Size = size;
        // A new layer is visible, fully opaque, and uses the blend mode's default value.
        this.visible = true;
        this.opacity = 1.0f;
        this.blendMode = default;
        this.metadata = new FileTypeLayerMetadata();
        // Takes a separate ref, so the layer keeps the provider alive until it is disposed.
        this.colorContextProvider = colorContextProvider.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.metadata, disposing);
        DisposableUtil.Free(ref this.colorContextProvider, disposing);

        base.Dispose(disposing);
    }

    protected IReadOnlyFileTypeDocumentColorContextProvider ColorContextProvider => this.colorContextProvider;

    public SizeInt32 Size { get; }

    public string Name
    {
        get => this.name ?? string.Empty;
        // A null name reads back as empty. The stored field can still be null before any set, and
        // NameRaw shows that.
        set => this.name = value ?? string.Empty;
    }

    /// <summary>
    /// Exposes the stored field unchanged, so callers can tell an unset name from an empty one.
    /// </summary>
    string? IReadOnlyFileTypeLayer.NameRaw => this.name;

    public bool Visible
    {
        get => this.visible;
        set => this.visible = value;
    }

    public float Opacity
    {
        // Clamped again on read as well as on write.
        get => float.Clamp(this.opacity, 0.0f, 1.0f);
        set
        {
            // NaN and both infinities throw. A finite value outside [0, 1] is clamped instead: 1.5
            // becomes 1.0 and -0.2 becomes 0.0.
            if (float.IsNaN(value) || !float.IsFinite(value))
            {
                throw new ArgumentException("Opacity must be a finite value", nameof(value));
            }

            this.opacity = float.Clamp(value, 0.0f, 1.0f);
        }
    }

    public LayerBlendMode BlendMode
    {
        get => this.blendMode;
        set => this.blendMode = value;
    }

    public IFileTypeLayerMetadata Metadata => this.metadata;

    IReadOnlyFileTypeLayerMetadata IReadOnlyFileTypeLayer.Metadata => this.metadata;

    public IFileTypeBitmapSource<TPixel> GetBitmap() => this.GetBitmapSource();

    IFileTypeBitmapSource IReadOnlyFileTypeLayer.GetBitmap() => this.GetBitmapSource();
}
