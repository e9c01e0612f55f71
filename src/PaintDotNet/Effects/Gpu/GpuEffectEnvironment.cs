/*
 * Wraps a CPU effect environment for GPU effects. Create takes references to the environment,
 * device context, Direct2D factory and target bitmap into one Shared object, and every environment
 * and clone is a thin handle on it. The document, layer and selection wrappers are built eagerly.
 * Each GPU image, device colour context and geometry is made on first read and then reused by
 * every handle. A shared user count is raised by each constructor and lowered by each Dispose, and
 * the wrappers and held references are released only when the last handle is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Threading;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// The environment of a GPU effect: that of a CPU effect (document, layer, selection, colours and
/// brush size) with its images on a Direct2D device context: the source layer, each layer, the
/// composite and the selection mask, each made on first use from the CPU environment's bitmaps in
/// the document's colour context, and the selection as a geometry. The device context is the one
/// GpuEffectDriver draws the effect with (GpuEffectDriver.CreateEnvironment). A clone shares the
/// device context and the images.
/// </summary>
internal sealed class GpuEffectEnvironment
    : RefTrackedObject,
      IGpuEffectEnvironment2,
      ICloneable
{
    /// <summary>
    /// Every clone holds this same instance and it is never replaced, so all handles see the same
    /// images once they are made.
    /// </summary>
    private readonly Shared shared;

    private GpuEffectEnvironment(Shared shared)
    {
        this.shared = shared;
        // Counts this handle as one user of the shared state. Create brings the count to 1, a
        // Clone to 2, disposing the clone takes it back to 1, and disposing the original takes it
        // to 0, which frees the shared state.
        Interlocked.Increment(ref shared.UserCount);
        // All of this class's cleanup is on the disposing path, so the finalizer is suppressed.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The last of an environment and its clones to go frees what they share.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Interlocked lets exactly one handle see zero, even when handles are disposed on
        // different threads. The finalizer path never touches the count.
        if (disposing && Interlocked.Decrement(ref this.shared.UserCount) == 0)
        {
            this.shared.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Takes its own references to the environment and the device context.
    /// </summary>
    public static GpuEffectEnvironment Create(IEffectEnvironment2 environment, IDeviceContext deviceContext, IDirect2DFactory direct2DFactory, ILockedBitmap<ColorPbgra32> target)
    {
        // The new handle is the first user of a fresh Shared state, so the count starts at 1.
        return new GpuEffectEnvironment(new Shared(environment, deviceContext, direct2DFactory, target));
    }

    public IDeviceContext DeviceContext => this.shared.DeviceContext;

    /// <summary>
    /// The bitmap the device context draws into.
    /// </summary>
    public ILockedBitmap<ColorPbgra32> Target => this.shared.Target;

    /// <summary>
    /// Shares state rather than copying it. The clone reuses images already made, and the
    /// constructor raises the user count, so the clone must be disposed as well.
    /// </summary>
    public object Clone() => new GpuEffectEnvironment(this.shared);

    public ManagedColor PrimaryColor => this.shared.Environment.PrimaryColor;

    public ManagedColor SecondaryColor => this.shared.Environment.SecondaryColor;

    /// <summary>
    /// Rounds the colour's native value to 8-bit BGRA, with halves going away from zero, for
    /// callers that use the CPU interface.
    /// </summary>
    ColorBgra32 IEffectEnvironment.PrimaryColor => ColorBgra32.Round(this.PrimaryColor.GetNativeValue(), MidpointRounding.AwayFromZero);

    ColorBgra32 IEffectEnvironment.SecondaryColor => ColorBgra32.Round(this.SecondaryColor.GetNativeValue(), MidpointRounding.AwayFromZero);

    public float BrushSize => this.shared.Environment.BrushSize;

    public int SourceLayerIndex => this.shared.Environment.SourceLayerIndex;

    /// <summary>
    /// The imaging and DirectWrite factories are process-wide instances, unlike the Direct2D
    /// factory, which comes from Create.
    /// </summary>
    public IImagingFactory ImagingFactory => PaintDotNet.Imaging.ImagingFactory.Instance;

    public IDirect2DFactory Direct2DFactory => this.shared.Direct2DFactory;

    public IDirectWriteFactory DirectWriteFactory => PaintDotNet.DirectWrite.DirectWriteFactory.Instance;

    public IGpuEffectDocumentInfo2 Document => this.shared.Document;

    /// <summary>
    /// The explicit interface members return the same wrapper under the older interface types.
    /// </summary>
    IGpuEffectDocumentInfo IGpuEffectEnvironment.Document => this.shared.Document;

    IEffectDocumentInfo IEffectEnvironment.Document => this.shared.Document;

    public IGpuEffectSelectionInfo2 Selection => this.shared.Selection;

    IGpuEffectSelectionInfo IGpuEffectEnvironment.Selection => this.shared.Selection;

    IEffectSelectionInfo IEffectEnvironment.Selection => this.shared.Selection;

    /// <summary>
    /// Looks up the source layer's wrapper by index on each read. The first read makes that layer's
    /// GPU image, and later reads, from any clone, reuse it.
    /// </summary>
    public IGpuEffectInputImage SourceImage => this.shared.Document.Layers[this.SourceLayerIndex].Image;

    IDeviceImage IGpuEffectEnvironment.SourceImage => this.SourceImage;

    void IInternalImpl.InternalImplementationOnly()
    {
    }

    /// <summary>
    /// An input image on the device context from a CPU bitmap in the document's colour context.
    /// </summary>
    private static IGpuEffectInputImage CreateInputImage(IDeviceContext deviceContext, IBitmapSource source, IColorContext colorContext)
    {
        using IDeviceColorContext deviceColorContext = deviceContext.CreateColorContext(colorContext);
        using IBitmapImage image = BitmapImage.Create(deviceContext, source, deviceColorContext, BufferPrecision.UInt8Normalized, BitmapImageOptions.UseStraightAlpha);
        // Pixels are uploaded as 8-bit normalized values with straight alpha in the given colour
        // context. The device colour context and bitmap image declared with using are disposed
        // when the method returns, after the input image has been built from the image.
        return new GpuEffectInputImage(image);
    }

    private static void FreeCreated<T>(Lazy<T> lazy)
        where T : IDisposable
    {
        // Reading Value on an uncreated Lazy would build the resource just to dispose it, so only
        // values already made are freed.
        if (lazy.IsValueCreated)
        {
            lazy.Value.Dispose();
        }
    }

    /// <summary>
    /// What an environment and its clones share.
    /// </summary>
    private sealed class Shared
        : IDisposable
    {
        /// <summary>
        /// This is a field rather than a property so that Interlocked can take it by ref. It stays
        /// at 0 until the first handle's constructor raises it.
        /// </summary>
        public int UserCount;

        public Shared(IEffectEnvironment2 environment, IDeviceContext deviceContext, IDirect2DFactory direct2DFactory, ILockedBitmap<ColorPbgra32> target)
        {
            // Each dependency gets its own reference, released in Dispose, so the caller's
            // references and these are released independently.
            this.Target = target.CreateRef<ILockedBitmap<ColorPbgra32>>();
            this.Environment = environment.CreateRef<IEffectEnvironment2>();
            this.DeviceContext = deviceContext.CreateRef();
            this.Direct2DFactory = direct2DFactory.CreateRef();
            // The document and selection wrappers are built from the referenced environment, and
            // their GPU resources stay unmade until first read.
            this.Document = new DocumentInfo(this.Environment.Document, this.DeviceContext);
            // The selection's mask image is uploaded in the document's colour context, like the
            // layer images.
            this.Selection = new SelectionInfo(this.Environment.Selection, this.DeviceContext, direct2DFactory, this.Environment.Document.ColorContext);
        }

        public IEffectEnvironment2 Environment { get; }

        public ILockedBitmap<ColorPbgra32> Target { get; }

        public IDeviceContext DeviceContext { get; }

        public IDirect2DFactory Direct2DFactory { get; }

        public DocumentInfo Document { get; }

        public SelectionInfo Selection { get; }

        public void Dispose()
        {
            // The wrappers go first, since their images and geometry were made on the device
            // context and factory that are released below.
            this.Document.Dispose();
            this.Selection.Dispose();
            this.DeviceContext.Dispose();
            this.Target.Dispose();
            this.Direct2DFactory.Dispose();
            this.Environment.Dispose();
        }
    }

    /// <summary>
    /// Document view whose layer wrappers are built once in the constructor, one per layer in
    /// order. The composite image and device colour context are made on first read and freed by
    /// Dispose only if they were made.
    /// </summary>
    private sealed class DocumentInfo
        : RefTrackedObject,
          IGpuEffectDocumentInfo2
    {
        private readonly IEffectDocumentInfo document;
        private readonly IReadOnlyList<LayerInfo> layers;
        private readonly Lazy<IGpuEffectInputImage> compositeImage;
        private readonly Lazy<IDeviceColorContext> deviceColorContext;

        public DocumentInfo(IEffectDocumentInfo document, IDeviceContext deviceContext)
        {
            this.document = document;
            // ToArray fixes the layer list at construction, so later changes to the document's
            // layer list are not seen by this wrapper.
            this.layers = document.Layers.Select(layer => new LayerInfo(layer, deviceContext, document.ColorContext)).ToArray();
            // The composite bitmap is passed straight to the upload and is not released here.
            this.compositeImage = new(() => CreateInputImage(deviceContext, document.GetCompositeBitmapInternalNoAddRef(), document.ColorContext));
            this.deviceColorContext = new(() => deviceContext.CreateColorContext(document.ColorContext));
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (LayerInfo layer in this.layers)
                {
                    layer.Dispose();
                }

                FreeCreated(this.compositeImage);
                FreeCreated(this.deviceColorContext);
            }

            base.Dispose(disposing);
        }

        public SizeInt32 Size => this.document.Size;

        public Resolution Resolution => this.document.Resolution;

        public IEffectDocumentMetadata Metadata => this.document.Metadata;

        public IReadOnlyList<IGpuEffectLayerInfo2> Layers => this.layers;

        IReadOnlyList<IGpuEffectLayerInfo> IGpuEffectDocumentInfo.Layers => this.layers;

        IReadOnlyList<IEffectLayerInfo> IEffectDocumentInfo.Layers => this.layers;

        public PixelFormat PixelFormat => this.document.PixelFormat;

        IColorProfile IEffectDocumentInfo.ColorProfile => this.document.ColorProfile;

        IColorContext IEffectDocumentInfo.ColorContext => this.document.ColorContext;

        /// <summary>
        /// Unlike the explicit IEffectDocumentInfo.ColorContext, which returns the CPU colour
        /// context, this returns the device colour context. That context is owned by this object
        /// and freed in Dispose.
        /// </summary>
        public IDeviceColorContext ColorContext => this.deviceColorContext.Value;

        IColorContext IEffectDocumentInfo.ColorContextLinear => this.document.ColorContextLinear;

        IColorProfile IEffectDocumentInfo.ColorProfileLinear => this.document.ColorProfileLinear;

        public IGpuEffectInputImage CompositeImage => this.compositeImage.Value;

        IDeviceImage IGpuEffectDocumentInfo.CompositeImage => this.CompositeImage;

        public IEffectInputBitmap GetCompositeBitmap(in PixelFormat pixelFormat) => this.document.GetCompositeBitmap(in pixelFormat);

        IBitmapSource IEffectDocumentInfo.GetCompositeBitmapInternalNoAddRef() => this.document.GetCompositeBitmapInternalNoAddRef();

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    /// <summary>
    /// Layer view that forwards the CPU properties and makes the layer's GPU image from its bitmap
    /// on the first read of Image.
    /// </summary>
    private sealed class LayerInfo
        : RefTrackedObject,
          IGpuEffectLayerInfo2
    {
        private readonly IEffectLayerInfo layer;
        private readonly Lazy<IGpuEffectInputImage> image;

        public LayerInfo(IEffectLayerInfo layer, IDeviceContext deviceContext, IColorContext colorContext)
        {
            this.layer = layer;
            this.image = new(() => CreateInputImage(deviceContext, layer.GetBitmapInternalNoAddRef(), colorContext));
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                FreeCreated(this.image);
            }

            base.Dispose(disposing);
        }

        public string Name => this.layer.Name;

        public bool Visible => this.layer.Visible;

        public float Opacity => this.layer.Opacity;

        public LayerBlendMode BlendMode => this.layer.BlendMode;

        public IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat) => this.layer.GetBitmap(in pixelFormat);

        IColorProfile IEffectLayerInfo.ColorProfile => this.layer.ColorProfile;

        IColorProfile IEffectLayerInfo.ColorProfileLinear => this.layer.ColorProfileLinear;

        IBitmapSource IEffectLayerInfo.GetBitmapInternalNoAddRef() => this.layer.GetBitmapInternalNoAddRef();

        public IGpuEffectInputImage Image => this.image.Value;

        IDeviceImage IGpuEffectLayerInfo.Image => this.Image;

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    /// <summary>
    /// Selection view that forwards every CPU member and adds a Direct2D geometry and a mask image,
    /// each made on first read.
    /// </summary>
    private sealed class SelectionInfo
        : RefTrackedObject,
          IGpuEffectSelectionInfo2
    {
        private readonly IEffectSelectionInfo selection;
        private readonly Lazy<IGeometry> geometry;
        private readonly Lazy<IGpuEffectInputImage> maskImage;

        public SelectionInfo(IEffectSelectionInfo selection, IDeviceContext deviceContext, IDirect2DFactory direct2DFactory, IColorContext colorContext)
        {
            this.selection = selection;
            // Alternate fill means areas covered by an even number of figures count as outside.
            // Every figure is filled and closed.
            this.geometry = new(() => selection.GeometryList.ToDirect2DGeometry(direct2DFactory, FillMode.Alternate, FigureBegin.Filled, FigureEnd.Closed));
            // Takes the value of the lazy mask bitmap result and uploads it the same way as a
            // layer bitmap.
            this.maskImage = new(() => CreateInputImage(deviceContext, selection.MaskBitmapLazyInternal.Value, colorContext));
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both are freed only if they were read. The wrapped selection itself is not
                // disposed here.
                FreeCreated(this.geometry);
                FreeCreated(this.maskImage);
            }

            base.Dispose(disposing);
        }

        public RectInt32 RenderBounds => this.selection.RenderBounds;

        public IReadOnlyList<RectInt32> RenderScans => this.selection.RenderScans;

        Result<IReadOnlyList<RectInt32>> IEffectSelectionInfo.RenderScansAliasedLazy => this.selection.RenderScansAliasedLazy;

        Result<IReadOnlyList<RectInt32>> IEffectSelectionInfo.RenderScansHQAALazy => this.selection.RenderScansHQAALazy;

        public IEffectInputBitmap<ColorAlpha8> MaskBitmap => this.selection.MaskBitmap;

        IEffectInputBitmap<ColorAlpha8> IEffectSelectionInfo.MaskBitmapAliased => this.selection.MaskBitmapAliased;

        IEffectInputBitmap<ColorAlpha8> IEffectSelectionInfo.MaskBitmapHQAA => this.selection.MaskBitmapHQAA;

        Result<IBitmapSource<ColorAlpha8>> IEffectSelectionInfo.MaskBitmapLazyInternal => this.selection.MaskBitmapLazyInternal;

        Result<IBitmapSource<ColorAlpha8>> IEffectSelectionInfo.MaskBitmapAliasedLazyInternal => this.selection.MaskBitmapAliasedLazyInternal;

        Result<IBitmapSource<ColorAlpha8>> IEffectSelectionInfo.MaskBitmapHQAALazyInternal => this.selection.MaskBitmapHQAALazyInternal;

        GeometryList IEffectSelectionInfo.GeometryList => this.selection.GeometryList;

        Result<GeometryList> IEffectSelectionInfo.GeometryListLazy => this.selection.GeometryListLazy;

        void IEffectSelectionInfo.InitializeAntialiasing(bool useHQAA) => this.selection.InitializeAntialiasing(useHQAA);

        bool IEffectSelectionInfo.TryInitializeAntialiasing(bool useHQAA) => this.selection.TryInitializeAntialiasing(useHQAA);

        public IGeometry Geometry => this.geometry.Value;

        public IGpuEffectInputImage MaskImage => this.maskImage.Value;

        IDeviceImage IGpuEffectSelectionInfo.MaskImage => this.MaskImage;

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
