using System;
using System.Linq;
using PaintDotNet.FileTypes;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// The image being edited: a stack of layers of one size (bottom first), the document's metadata
/// (which also carries the colour context) and its resolution. Dirty is set by every change and
/// cleared when the document is saved.
/// </summary>
public sealed class Document
    : IDisposable
{
    private Resolution resolution = Resolution.Default;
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

    public Resolution Resolution
    {
        get => this.resolution;
        set
        {
            if (value.X <= 0 || value.Y <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "the resolution must be positive");
            }

            this.resolution = value;
            this.Dirty = true;
        }
    }

    public event EventHandler? DirtyChanged;

    /// <summary>
    /// Raised when the pixels shown by the document may have changed.
    /// </summary>
    public event EventHandler? RendererInvalidated;

    public void Invalidate()
    {
        this.Dirty = true;
        this.RendererInvalidated?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A length of pixels along x in the given unit (pixels stay pixels).
    /// </summary>
    public double PixelToPhysicalX(double pixels, MeasurementUnit units) => PixelToPhysical(pixels, this.resolution.X, units);

    public double PixelToPhysicalY(double pixels, MeasurementUnit units) => PixelToPhysical(pixels, this.resolution.Y, units);

    private double PixelToPhysical(double pixels, double density, MeasurementUnit units)
    {
        if (units == MeasurementUnit.Pixel)
        {
            return pixels;
        }

        // density is in pixels per this.resolution.Units; convert to pixels per requested unit.
        double perUnit = density;

        if (this.resolution.Units == MeasurementUnit.Inch && units == MeasurementUnit.Centimeter)
        {
            perUnit = density / Resolution.CmPerInch;
        }
        else if (this.resolution.Units == MeasurementUnit.Centimeter && units == MeasurementUnit.Inch)
        {
            perUnit = density * Resolution.CmPerInch;
        }

        return pixels / perUnit;
    }

    /// <summary>
    /// The colour context kept in the metadata, or null (sRGB). The caller disposes it.
    /// </summary>
    public IColorContext? GetColorContextRaw()
    {
        foreach (ExifPropertyItem epi in this.Metadata.GetColorContextExifPropertyItems())
        {
            if (ColorContextUtil.TryConvertFromExifPropertyItem(epi) is IColorContext colorContext)
            {
                return colorContext;
            }
        }

        return null;
    }

    /// <summary>
    /// Replaces the colour context; null leaves the document in sRGB.
    /// </summary>
    public void SetColorContext(IColorContext? colorContext)
    {
        this.Metadata.RemoveColorContextExifPropertyItems();

        if (colorContext is not null
            && ColorContextUtil.TryConvertToExifPropertyItem(colorContext) is ExifPropertyItem epi)
        {
            this.Metadata.AddExifPropertyItem(epi);
        }

        Invalidate();
    }

    public void SetColorProfile(IColorProfile? colorProfile) => SetColorContext(colorProfile);

    /// <summary>
    /// The document's colour profile; sRGB when it has no colour context. The caller disposes it.
    /// </summary>
    public IColorProfile GetColorProfile()
    {
        using IColorContext? colorContext = GetColorContextRaw();
        return colorContext is null ? ColorProfiles.sRgb.CreateRef() : ColorProfile.Create(colorContext);
    }

    public IColorProfile GetColorProfileLinear()
    {
        using IColorProfile colorProfile = GetColorProfile();
        return colorProfile.Linearize();
    }

    /// <summary>
    /// Copies the metadata and resolution of another document.
    /// </summary>
    public void ReplaceMetadataFrom(Document other)
    {
        this.Metadata.ReplaceWithDataFrom(other.Metadata);
        this.resolution = other.resolution;
    }

    /// <summary>
    /// Composites the visible layers, bottom first, each with its blend mode and opacity, over a
    /// transparent background.
    /// </summary>
    public unsafe Surface CreateCompositeSurface()
    {
        Surface dst = new(this.Size);
        dst.Clear();

        foreach (Layer layer in this.Layers)
        {
            if (layer.Visible && layer.Opacity != 0 && layer is BitmapLayer bitmapLayer)
            {
                CompositionOp op = LayerBlendModeUtil.CreateCompositionOp(layer.BlendMode, layer.Opacity);
                Surface src = bitmapLayer.Surface;

                for (int y = 0; y < this.Size.Height; ++y)
                {
                    op.Apply(dst.GetRowPointerUnchecked(y), src.GetRowPointerUnchecked(y), this.Size.Width);
                }
            }
        }

        return dst;
    }

    public IBitmap<ColorBgra32> GetCompositeBitmapBgra32()
    {
        using Surface composite = CreateCompositeSurface();
        return composite.CreateSharedBitmap().CreateRef();
    }

    public IBitmapSource<ColorBgra32> CreateCompositeSource() => GetCompositeBitmapBgra32();

    /// <summary>
    /// A new document of one layer, the composite of this one's visible layers, with this one's
    /// metadata and resolution. This document is left as it is.
    /// </summary>
    public Document Flatten()
    {
        Document flattened = new(this.Size);
        flattened.ReplaceMetadataFrom(this);
        BitmapLayer layer = new(CreateCompositeSurface(), true);

        if (this.Layers.Count > 0)
        {
            layer.Name = this.Layers[0].Name;
            layer.Metadata.ReplaceWithDataFrom(this.Layers[0].Metadata);
        }

        flattened.Layers.Add(layer);
        return flattened;
    }

    /// <summary>
    /// The document as a file-type document, which the codecs read: the layers (pixels, name,
    /// visibility, opacity, blend mode, user metadata), the resolution and the colour context.
    /// With isFullTransfer the caller gives this document up, so its pixels need not stay intact.
    /// </summary>
    internal IFileTypeDocument<ColorBgra32> ConvertToFileTypeDocument(IFileTypeDocumentFactory factory, bool isFullTransfer = false)
    {
        FileTypeDocument<ColorBgra32> result = new(factory, this.Size);

        try
        {
            result.Resolution = this.resolution;

            using (IColorContext? colorContext = GetColorContextRaw())
            {
                if (colorContext is not null)
                {
                    result.SetColorContext(colorContext);
                }
            }

            foreach (Layer layer in this.Layers)
            {
                BitmapLayer bitmapLayer = (BitmapLayer)layer;
                IFileTypeBitmapLayer<ColorBgra32> ftLayer = result.CreateBitmapLayer(bitmapLayer.Surface.AsRegionPtr().Cast<ColorBgra32>());
                ftLayer.Name = layer.Name;
                ftLayer.Visible = layer.Visible;
                ftLayer.Opacity = layer.Opacity / 255.0f;
                ftLayer.BlendMode = layer.BlendMode;
                ftLayer.Metadata.ReplaceFrom(layer.Metadata);
                result.Layers.Add(ftLayer);
            }

            return result;
        }
        catch
        {
            result.Dispose();
            throw;
        }
    }

    internal IFileTypeDocument<ColorBgra32> ConvertToFileTypeDocument(IFileTypeDocumentFactory factory, bool fullyOwned, bool unused = false)
        => ConvertToFileTypeDocument(factory, isFullTransfer: fullyOwned);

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
