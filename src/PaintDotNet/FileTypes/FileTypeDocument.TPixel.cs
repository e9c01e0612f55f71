/*
 * Holds a fixed-size document made of TPixel layers and its metadata, and builds a single
 * composite bitmap from those layers. The constructor creates the metadata and the color context
 * provider together, and the provider reads the document's Exif section. Every bitmap layer made
 * here gets that same provider, so all layers resolve colors through one cached context.
 * Resolution is not stored separately; it is read from and written to Exif items. Compositing
 * converts each visible layer into one float color space, pairs it with a blend operator, and
 * hands the list to the composite builder.
 */
using System;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.FileTypes.Proxies;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

internal sealed partial class FileTypeDocument<TPixel>
    : RefTrackedObject, IFileTypeDocument<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IFileTypeDocumentFactory factory;
    private FileTypeDocumentMetadata metadata;
    private EventHandler? metadataChangedHandler;
    private FileTypeLayerList<TPixel> layers;
    private FileTypeDocumentColorContextProvider colorContextProvider;

    public FileTypeDocument(IFileTypeDocumentFactory factory, SizeInt32 size)
    {
        // Takes its own reference on the factory, which Dispose later releases through
        // DisposableUtil.Free.
        this.factory = factory.CreateRef();
        this.Size = size;

        this.metadata = new FileTypeDocumentMetadata();
        this.layers = new FileTypeLayerList<TPixel>(size);
        // The provider gets the same metadata instance, so color changes written to Exif reach it
        // and every layer created below.
        this.colorContextProvider = new FileTypeDocumentColorContextProvider(this.metadata, PixelFormat);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.metadata.Changed -= this.metadataChangedHandler;
        }

        this.metadataChangedHandler = null;

        // Releases each object this document owns, and disposes the base class only after all of
        // them.
        DisposableUtil.Free(ref this.factory, disposing);
        DisposableUtil.Free(ref this.metadata, disposing);
        DisposableUtil.Free(ref this.layers, disposing);
        DisposableUtil.Free(ref this.colorContextProvider, disposing);

        base.Dispose(disposing);
    }

    public IFileTypeDocumentFactory Factory => this.factory;

    public SizeInt32 Size { get; }

    public Resolution Resolution
    {
        // Resolution is rebuilt from the Exif items on every read, so writes made directly to Exif
        // also show up here.
        get => this.Metadata.Exif.GetResolution();
        set
        {
            // Zero is accepted and only negative components are rejected, so a value such as (-1,
            // 72) throws.
            if (value.X < 0 || value.Y < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "Resolution values must be non-negative");
            }

            if (value.Units != MeasurementUnit.Inch && value.Units != MeasurementUnit.Centimeter)
            {
                throw new System.ComponentModel.InvalidEnumArgumentException("Resolution units must be either Inch or Centimeter");
            }

            // Splits the value into separate X, Y and unit Exif items.
            Resolution.CreateExifPropertyItems(value, out ExifPropertyItem xResItem, out ExifPropertyItem yResItem, out ExifPropertyItem unitsItem);

            // All three items are set inside one transaction scope, which ends when the using
            // block disposes it.
            using (IFileTypeExifMetadataTransaction transaction = this.Metadata.Exif.CreateTransaction())
            {
                transaction.SetItem(xResItem);
                transaction.SetItem(yResItem);
                transaction.SetItem(unitsItem);
            }

        }
    }

    public IFileTypeDocumentMetadata Metadata => this.metadata;

    IReadOnlyFileTypeDocumentMetadata IReadOnlyFileTypeDocument.Metadata => this.metadata;

    public IFileTypeLayerList<TPixel> Layers => this.layers;

    IFileTypeLayerList IFileTypeDocument.Layers => this.layers;

    IReadOnlyFileTypeLayerList<TPixel> IReadOnlyFileTypeDocument<TPixel>.Layers => this.layers;

    IReadOnlyFileTypeLayerList IReadOnlyFileTypeDocument.Layers => this.layers;

    public IColorContext GetColorContext() => this.colorContextProvider.GetColorContext();

    public IColorProfile? TryGetColorProfile() => this.colorContextProvider.TryGetColorProfile();

    public void SetColorContext(IColorContext colorContext) => this.colorContextProvider.SetColorContext(colorContext);

    public IFileTypeBitmapLayer<TPixel> CreateBitmapLayer()
    {
        // Creates a blank layer of the document's size that shares this document's color context
        // provider.
        return new FileTypeBitmapLayer<TPixel>(Size, this.colorContextProvider);
    }

    public IFileTypeBitmapLayer<TPixel> CreateBitmapLayer(RegionPtr<TPixel> region)
    {
        // The size must match exactly, so a 100x49 region for a 100x50 document throws.
        if (region.Size != Size)
        {
            throw new ArgumentException($"{nameof(region)}.{nameof(RegionPtr<>.Size)} ({region.Size}) does not match this.{nameof(Size)} ({Size})");
        }

        return new FileTypeBitmapLayer<TPixel>(region, this.colorContextProvider);
    }

    IFileTypeBitmapLayer IFileTypeDocument.CreateBitmapLayer() => CreateBitmapLayer();

    /// <summary>
    /// Each gamma mode picks Rgba64 or Rgba128Float as the target format used to look up a profile.
    /// Every layer input is then converted to Rgba128Float in the compositing profile.
    /// </summary>
    private ICompositeBitmapSource<ColorRgba128Float> CreateCompositeBitmap(GammaMode compositingGammaMode, GammaMode outputGammaMode)
    {
        using IColorContext colorContext = GetColorContext();

        PixelFormat compositingPixelFormat = compositingGammaMode.Select(PixelFormats.Rgba64, PixelFormats.Rgba128Float);
        PixelFormat outputPixelFormat = outputGammaMode.Select(PixelFormats.Rgba64, PixelFormats.Rgba128Float);

        using IColorProfile? compositingColorProfile = colorContext.GetColorProfileForTargetPixelFormat(PixelFormat, compositingPixelFormat);
        // When the gamma mode selects the second argument, the linearized profile is used.
        // LinearizeNoAddRef is evaluated in either case.
        IColorProfile? compositingColorProfileLinear = compositingGammaMode.Select(compositingColorProfile, compositingColorProfile.LinearizeNoAddRef());

        using IColorProfile? outputColorProfile = colorContext.GetColorProfileForTargetPixelFormat(PixelFormat, outputPixelFormat);
        IColorProfile? outputColorProfileLinear = outputGammaMode.Select(outputColorProfile, outputColorProfile.LinearizeNoAddRef());

        using PooledArrayList<(object fileTypeLayer, IBitmapSource bitmapSource, IColorProfile colorProfile, ColorBlendOperator blendOperator)> layerTuples =
            PooledArrayList<(object fileTypeLayer, IBitmapSource bitmapSource, IColorProfile colorProfile, ColorBlendOperator blendOperator)>.Get(layers.Count);
        foreach (IFileTypeLayer fileTypeLayer in layers)
        {
            // Hidden layers and layers with zero or negative opacity add nothing, so they are left
            // out of the list entirely.
            if (!fileTypeLayer.Visible || fileTypeLayer.Opacity <= 0)
            {
                continue;
            }

            using IBitmapSource layerBitmap = fileTypeLayer.GetBitmap();

            // Every layer is converted into the same compositing profile and float format, so the
            // blend operators all see uniform input.
            IBitmapSource colorTransformedBitmap = layerBitmap.CreateColorTransformer(colorContext, compositingColorProfileLinear, PixelFormats.Rgba128Float);
            ColorBlendOperator colorBlendOperator = LayerBlendModeUtil.CreateColorBlendOperator(fileTypeLayer.BlendMode, fileTypeLayer.Opacity);

            // Each tuple holds the innermost layer object, its converted bitmap, the shared
            // compositing profile, and the operator built from the layer's blend mode and opacity.
            layerTuples.Add((fileTypeLayer.GetInnermostRef(), colorTransformedBitmap, compositingColorProfileLinear, colorBlendOperator));
        }

        using SpanHandle<(object, IBitmapSource, IColorProfile, ColorBlendOperator)> layerTuplesSpan = layerTuples.AcquireSpan();
        {
            // The list and its span are disposed only after Create returns, because their using
            // declarations end at method exit.
            return CompositeBitmapSource.Create(
                Size,
                compositingColorProfileLinear,
                outputColorProfileLinear,
                layerTuplesSpan,
                []);
        }
    }

    /// <summary>
    /// Forwards the read-only interface call to the class's own GetCompositeBitmap.
    /// </summary>
    IFileTypeCompositeBitmap IReadOnlyFileTypeDocument.GetCompositeBitmap(in PixelFormat pixelFormat) => GetCompositeBitmap(in pixelFormat);
}
