/*
 * Serves as the base for effects that render into a pixel buffer supplied by a renderer, with
 * subclasses drawing in OnRender. The renderer drives it through ISupportBitmapEffectRenderer:
 * InitializeRenderInfo and SetToken must both have run before Render, which throws otherwise.
 * Render picks color profiles from the pixel formats' default gamma modes and wraps the buffer in
 * a BitmapEffectOutput. It then calls OnRender, under a lock only when the effect asked to be
 * single-threaded. The nested environment, document, layer-list and layer classes wrap the base
 * environment for effect code, forwarding most members and creating wrappers lazily. Each takes
 * its own references, which its Dispose releases.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System.Collections;
using System.Drawing;
using System.Threading;

namespace PaintDotNet.Effects;

public abstract class BitmapEffect : EffectBase, IBitmapEffect, ISupportBitmapEffectRenderer
{
    /// <summary>
    /// Owned environment; Environment hands out environmentRef, a separate reference created from
    /// it, and OnDispose releases both.
    /// </summary>
    private readonly BitmapEffectEnvironment environment;
    private readonly IBitmapEffectEnvironment environmentRef;
    /// <summary>
    /// Stays null until InitializeRenderInfo succeeds; BitmapRenderInfo throws while it is null.
    /// </summary>
    private IReadOnlyBitmapEffectRenderInfo? bitmapRenderInfo;
    /// <summary>
    /// Created only when the render flags include SingleThreaded; while null, Render takes no lock
    /// and OnRender may run on several threads at once.
    /// </summary>
    private CriticalSection? renderSync;

    /// <summary>
    /// Called by Render for each piece of work, and can run concurrently unless SingleThreaded is
    /// set; any exception it throws gets the effect's type name appended to its message.
    /// </summary>
    protected abstract void OnRender(IBitmapEffectOutput output);

    protected BitmapEffect(string name, IBitmapSource image, string? submenuName, BitmapEffectOptions? options)
        : base(name, image, submenuName, options)
    {
        this.environment = new(this);
        this.environmentRef = this.environment.CreateRef<IBitmapEffectEnvironment>();
    }

    protected BitmapEffect(string name, Image image, string? submenuName, BitmapEffectOptions? options)
        : base(name, image, submenuName, options)
    {
        this.environment = new(this);
        this.environmentRef = this.environment.CreateRef<IBitmapEffectEnvironment>();
    }

    protected BitmapEffect(string name, string? submenuName, BitmapEffectOptions options)
        : base(name, submenuName, options)
    {
        this.environment = new BitmapEffectEnvironment(this);
        this.environmentRef = this.environment.CreateRef<IBitmapEffectEnvironment>();
    }

    /// <summary>
    /// Set once on first use; the Result it holds builds the Direct2D geometry only when its Value
    /// is first read.
    /// </summary>
    private Result<IGeometry>? selectionGeometryLazy;

    /// <summary>
    /// The double-checked lock ensures only one lazy result is stored, and ExecutionAndPublication
    /// ensures the conversion itself runs once even when threads read Value together. No new
    /// reference is taken, so the result is the instance held by the lazy.
    /// </summary>
    private IGeometry GetSelectionGeometryNoAddRef()
    {
        if (this.selectionGeometryLazy is null)
        {
            lock (this.Sync)
            {
                if (this.selectionGeometryLazy is null)
                {
                    // Converts the selection's geometry list using alternate fill mode, with every
                    // figure filled and closed.
                    this.selectionGeometryLazy = LazyResult.New(
                        () => this.Environment.Selection.GeometryList.ToDirect2DGeometry(
                            Services.GetRequiredService<IDirect2DFactory>(),
                            FillMode.Alternate,
                            FigureBegin.Filled,
                            FigureEnd.Closed),
                        LazyThreadSafetyMode.ExecutionAndPublication);
                }
            }
        }

        return this.selectionGeometryLazy.Value;
    }

    protected override void OnDispose(bool disposing)
    {
        if (disposing)
        {
            this.environment?.Dispose();
            this.environmentRef?.Dispose();
        }

        base.OnDispose(disposing);
    }

    /// <summary>
    /// Narrows the base options to the bitmap options interface with a cast.
    /// </summary>
    private protected new IBitmapEffectOptions Options => (IBitmapEffectOptions)base.Options;

    /// <inheritdoc cref="Options"/>
    IBitmapEffectOptions IBitmapEffect.Options => this.Options;

    /// <summary>
    /// Hides the base Environment so effect code sees the bitmap wrapper's reference rather than
    /// the base environment.
    /// </summary>
    protected new IBitmapEffectEnvironment Environment => this.environmentRef;

    /// <inheritdoc cref="Environment"/>
    IBitmapEffectEnvironment IBitmapEffect.Environment => this.Environment;

    /// <summary>
    /// The base class's environment, which the wrapper classes forward to.
    /// </summary>
    private IEffectEnvironment2 BaseEnvironment => base.Environment;

    /// <inheritdoc/>
    IEffectEnvironment IEffect.Environment => this.Environment;

    bool ISupportBitmapEffectRenderer.IsCancelRequested => this.IsCancelRequested;

    CancellationToken ISupportBitmapEffectRenderer.CancellationToken => this.CancellationToken;

    void ISupportBitmapEffectRenderer.CancelRendering()
    {
        this.CancelRendering();
    }

    /// <summary>
    /// Set only by InitializeRenderInfo, after the output pixel format has passed validation.
    /// </summary>
    private bool InitializeRenderInfoCalled { get; set; }

    bool ISupportBitmapEffectRenderer.InitializeRenderInfoCalled => this.InitializeRenderInfoCalled;

    private protected IReadOnlyBitmapEffectRenderInfo BitmapRenderInfo
        => this.bitmapRenderInfo ?? throw new NotInitializedException("Rendering has not been initialized");

    IReadOnlyBitmapEffectRenderInfo ISupportBitmapEffectRenderer.BitmapRenderInfo => this.BitmapRenderInfo;

    /// <summary>
    /// Only the first successful call does anything; later calls return at once, and the argument
    /// is checked only for null. The subclass fills the mutable info in OnInitializeRenderInfo,
    /// then the pixel format is validated before a read-only snapshot is stored. If validation
    /// throws, the flag stays false and a later call runs the whole setup again.
    /// </summary>
    private protected void InitializeRenderInfo(BitmapEffectInitializeInfo initializeInfo)
    {
        Validate.IsNotNull(initializeInfo, nameof(initializeInfo));

        if (!this.InitializeRenderInfoCalled)
        {
            BitmapEffectRenderInfo renderInfo = new();
            this.OnInitializeRenderInfo(renderInfo);

            EffectHelpers.ValidateOutputPixelFormat(renderInfo.OutputPixelFormat);
            this.bitmapRenderInfo = renderInfo.ToReadOnly();
            this.InitializeRenderInfoCalled = true;

            // High-quality antialiasing is used unless ForceAliasedSelectionQuality is set, and
            // the choice is passed to the selection before any rendering.
            bool useHQAA = !this.bitmapRenderInfo.Flags.HasFlag(BitmapEffectRenderingFlags.ForceAliasedSelectionQuality);
            this.BaseEnvironment.Selection.InitializeAntialiasing(useHQAA);

            if (this.bitmapRenderInfo.Flags.HasFlag(BitmapEffectRenderingFlags.SingleThreaded)
                && this.renderSync is null)
            {
                this.renderSync = new Win32CriticalSection();
            }
        }
    }

    void ISupportBitmapEffectRenderer.InitializeRenderInfo(BitmapEffectInitializeInfo initializeInfo)
    {
        this.InitializeRenderInfo(initializeInfo);
    }

    bool ISupportBitmapEffectRenderer.SetTokenCalled => this.SetTokenCalled;

    /// <summary>
    /// Sealed so that subclasses hook in through OnSetToken, which runs before the base class
    /// handles the new token.
    /// </summary>
    private protected sealed override void OnSetTokenImpl(EffectConfigToken newToken)
    {
        this.OnSetToken(newToken);
        base.OnSetTokenImpl(newToken);
    }

    protected virtual void OnSetToken(EffectConfigToken newToken)
    {
    }

    void ISupportBitmapEffectRenderer.SetToken(EffectConfigToken newToken)
    {
        this.SetToken(newToken);
    }

    protected virtual void OnInitializeRenderInfo(IBitmapEffectRenderInfo renderInfo)
    {
    }

    /// <summary>
    /// Chooses between the document's color context and its linear counterpart according to the
    /// pixel format's default gamma mode. It returns a new reference that the caller owns.
    /// </summary>
    private PaintDotNet.Imaging.IColorContext GetRenderColorContext(in PaintDotNet.Imaging.PixelFormat pixelFormat)
    {
        GammaMode gammaMode = pixelFormat.GetDefaultGammaMode();

        IColorContext colorContext = this.BaseEnvironment.Document.ColorContext;
        IColorContext colorContextLinear = this.BaseEnvironment.Document.ColorContextLinear;
        return gammaMode.Select(ref colorContext, ref colorContextLinear).CreateRef();
    }

    IColorContext ISupportBitmapEffectRenderer.GetRenderColorContext(in PixelFormat pixelFormat)
    {
        return this.GetRenderColorContext(in pixelFormat);
    }

    /// <summary>
    /// Same choice as GetRenderColorContext but for color profiles, and without taking a new
    /// reference, so the result belongs to the document.
    /// </summary>
    private IColorProfile GetRenderColorProfileNoAddRef(in PaintDotNet.Imaging.PixelFormat pixelFormat)
    {
        PaintDotNet.Imaging.GammaMode gammaMode = pixelFormat.GetDefaultGammaMode();

        IColorProfile colorProfile = this.BaseEnvironment.Document.ColorProfile;
        IColorProfile colorProfileLinear = this.BaseEnvironment.Document.ColorProfileLinear;
        return gammaMode.Select(ref colorProfile, ref colorProfileLinear);
    }

    /// <summary>
    /// Requires InitializeRenderInfo and SetToken to have been called. The buffer's profile comes
    /// from the renderer's pixel format and the output profile from the format the effect declared.
    /// The output object is disposed as soon as OnRender returns, so it is valid only during that
    /// call.
    /// </summary>
    private protected unsafe void Render(
        void* pBuffer,
        int bufferStride,
        nint bufferSize,
        in PaintDotNet.Imaging.PixelFormat bufferPixelFormat,
        RectInt32 renderRect)
    {
        if (!this.InitializeRenderInfoCalled)
        {
            throw new NotInitializedException($"{nameof(IBitmapEffectRenderer)}.Initialize was not called");
        }

        if (!this.SetTokenCalled)
        {
            throw new NotInitializedException("SetToken was not called");
        }

        var bufferIcc = this.GetRenderColorProfileNoAddRef(in bufferPixelFormat);
        // The null-forgiving access holds because the InitializeRenderInfoCalled check above is
        // only passed once bitmapRenderInfo has been set.
        var outputIcc = this.GetRenderColorProfileNoAddRef(this.bitmapRenderInfo!.OutputPixelFormat);

        using (BitmapEffectOutput output = new(
            pRendererBuffer: pBuffer,
            rendererBufferStride: bufferStride,
            rendererBufferSize: bufferSize,
            rendererBufferPixelFormat: in bufferPixelFormat,
            rendererColorProfile: bufferIcc,
            renderRect: renderRect,
            outputPixelFormat: this.bitmapRenderInfo.OutputPixelFormat,
            outputColorProfile: outputIcc,
            lockBufferAllocOptions: this.BitmapRenderInfo.Flags.GetBitmapAllocationOptions()))
        {
            this.Render(output);
        }
    }

    unsafe void ISupportBitmapEffectRenderer.Render(
        void* pBuffer,
        int bufferStride,
        nint bufferSize,
        in PaintDotNet.Imaging.PixelFormat bufferPixelFormat,
        RectInt32 renderRect)
    {
        this.Render(pBuffer, bufferStride, bufferSize, in bufferPixelFormat, renderRect);
    }

    /// <summary>Renders the effect.</summary>
    /// <param name="output">
    /// Holds all of the necessary information for the effect to render. This includes source and destination
    /// pointers, the render rectangle, etc.
    /// </param>
    private void Render(IBitmapEffectOutput output)
    {
        // A null renderSync gives a null scope, so using disposes nothing and no lock is taken.
        using var lockScope = this.renderSync?.UseLock();

        try
        {
            this.OnRender(output);
        }
        catch (Exception ex)
        {
            // Rewrites the message on the same exception object, so "Value out of range" becomes
            // "Value out of range (Namespace.MyEffect)". The bare throw then keeps the original
            // stack trace.
            string typeName = this.GetType().FullName!;
            string message = ex.Message + " (" + typeName + ")";
            ex.SetMessage(message);
            throw;
        }
    }

    /// <summary>
    /// Only IBitmapEffectRenderer is offered; any other interface type is reported unavailable.
    /// </summary>
    private protected sealed override bool OnIsRendererAvailable(Type interfaceType)
    {
        return interfaceType == typeof(IBitmapEffectRenderer);
    }

    /// <summary>
    /// Each call builds a new renderer bound to this effect; other interface types throw
    /// InterfaceNotSupportedException.
    /// </summary>
    private protected sealed override IEffectRenderer OnCreateRenderer(Type interfaceType)
    {
        if (interfaceType == typeof(IBitmapEffectRenderer))
        {
            return new BitmapEffectRenderer(this);
        }
        else
        {
            throw new InterfaceNotSupportedException(interfaceType);
        }
    }

    /// <summary>
    /// Splits the render scans into per-work-item rectangle lists using the document size and the
    /// classic form of the schedule from the render info. Because it reads BitmapRenderInfo, it
    /// throws if called before InitializeRenderInfo.
    /// </summary>
    private protected virtual PooledArrayList<PooledNativeList<RectInt32>> GetRenderingSchedule(IReadOnlyList<RectInt32> renderScans)
    {
        return EffectRenderingScheduleUtil.SliceUpRegionForBitmapOrClassicEffect(
            this.Environment.Document.Size,
            renderScans,
            this.BitmapRenderInfo.Schedule.GetClassicSchedule());
    }

    PooledArrayList<PooledNativeList<RectInt32>> ISupportBitmapEffectRenderer.GetRenderingSchedule(
        IReadOnlyList<RectInt32> renderScans)
    {
        return this.GetRenderingSchedule(renderScans);
    }

    /// <summary>
    /// Acts as both the environment and its own bitmap selection info, forwarding most members to
    /// the owner's base environment. The interface-typed Selection and Document return the base
    /// objects instead of the wrappers.
    /// </summary>
    private sealed class BitmapEffectEnvironment : RefTrackedObject, IBitmapEffectEnvironment, IBitmapEffectSelectionInfo
    {
        private readonly BitmapEffect owner;
        private BitmapEffectDocumentInfo? bitmapDocumentInfo;

        public BitmapEffectEnvironment(BitmapEffect owner)
        {
            this.owner = owner;
            // No finalizer runs for this object; its cleanup happens only through explicit
            // disposal.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.bitmapDocumentInfo, disposing);

            base.Dispose(disposing);
        }

        public IImagingFactory ImagingFactory => owner.Services.GetRequiredService<IImagingFactory>();

        public IBitmapEffectSelectionInfo Selection => this;

        IEffectSelectionInfo IEffectEnvironment.Selection => this.owner.BaseEnvironment.Selection;

        public ManagedColor PrimaryColor => this.owner.BaseEnvironment.PrimaryColor;

        /// <summary>
        /// The obsolete color members are reached through a cast to the older interface on the base
        /// environment.
        /// </summary>
        [Obsolete]
        ColorBgra32 IEffectEnvironment.PrimaryColor => ((IEffectEnvironment)this.owner.BaseEnvironment).PrimaryColor;

        public ManagedColor SecondaryColor => this.owner.BaseEnvironment.SecondaryColor;

        [Obsolete]
        ColorBgra32 IEffectEnvironment.SecondaryColor => ((IEffectEnvironment)this.owner.BaseEnvironment).SecondaryColor;

        public float BrushSize => this.owner.BaseEnvironment.BrushSize;

        /// <summary>
        /// Double-checked under Sync so only one document wrapper is created; it is freed when the
        /// environment is disposed.
        /// </summary>
        public IBitmapEffectDocumentInfo Document
        {
            get
            {
                if (this.bitmapDocumentInfo is null)
                {
                    lock (this.Sync)
                    {
                        if (this.bitmapDocumentInfo is null)
                        {
                            this.bitmapDocumentInfo = new(this.owner, this.owner.BaseEnvironment.Document);
                        }
                    }
                }

                return this.bitmapDocumentInfo;
            }
        }

        IEffectDocumentInfo IEffectEnvironment.Document => this.owner.BaseEnvironment.Document;

        public int SourceLayerIndex => this.owner.BaseEnvironment.SourceLayerIndex;

        /// <summary>
        /// Returns the owner's lazily built Direct2D geometry without taking a new reference.
        /// </summary>
        public IGeometry Geometry => this.owner.GetSelectionGeometryNoAddRef();

        public RectInt32 RenderBounds => this.owner.BaseEnvironment.Selection.RenderBounds;

        public IReadOnlyList<RectInt32> RenderScans => this.owner.BaseEnvironment.Selection.RenderScans;

        Result<IReadOnlyList<RectInt32>> IEffectSelectionInfo.RenderScansAliasedLazy
            => this.owner.BaseEnvironment.Selection.RenderScansAliasedLazy;

        Result<IReadOnlyList<RectInt32>> IEffectSelectionInfo.RenderScansHQAALazy
            => this.owner.BaseEnvironment.Selection.RenderScansHQAALazy;

        public IEffectInputBitmap<ColorAlpha8> MaskBitmap
            => this.owner.BaseEnvironment.Selection.MaskBitmap;

        IEffectInputBitmap<ColorAlpha8> IEffectSelectionInfo.MaskBitmapAliased
            => this.owner.BaseEnvironment.Selection.MaskBitmapAliased;

        IEffectInputBitmap<ColorAlpha8> IEffectSelectionInfo.MaskBitmapHQAA
            => this.owner.BaseEnvironment.Selection.MaskBitmapHQAA;

        Result<IBitmapSource<ColorAlpha8>> IEffectSelectionInfo.MaskBitmapLazyInternal
            => this.owner.BaseEnvironment.Selection.MaskBitmapLazyInternal;

        Result<IBitmapSource<ColorAlpha8>> IEffectSelectionInfo.MaskBitmapAliasedLazyInternal
            => this.owner.BaseEnvironment.Selection.MaskBitmapAliasedLazyInternal;

        Result<IBitmapSource<ColorAlpha8>> IEffectSelectionInfo.MaskBitmapHQAALazyInternal
            => this.owner.BaseEnvironment.Selection.MaskBitmapHQAALazyInternal;

        GeometryList IEffectSelectionInfo.GeometryList => this.owner.BaseEnvironment.Selection.GeometryList;

        Result<GeometryList> IEffectSelectionInfo.GeometryListLazy
            => this.owner.BaseEnvironment.Selection.GeometryListLazy;

        void IEffectSelectionInfo.InitializeAntialiasing(bool useHQAA)
        {
            this.owner.BaseEnvironment.Selection.InitializeAntialiasing(useHQAA);
        }

        bool IEffectSelectionInfo.TryInitializeAntialiasing(bool useHQAA)
        {
            return this.owner.BaseEnvironment.Selection.TryInitializeAntialiasing(useHQAA);
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    /// <summary>
    /// Holds its own reference to the base document info and a layer-list wrapper built from its
    /// layers, releasing both on Dispose. The interface-typed Layers returns the base list rather
    /// than the wrapper.
    /// </summary>
    private sealed class BitmapEffectDocumentInfo : RefTrackedObject, IBitmapEffectDocumentInfo
    {
        private readonly BitmapEffect owner;
        private IEffectDocumentInfo? documentInfo;
        private BitmapEffectLayerList? bitmapLayers;

        public BitmapEffectDocumentInfo(BitmapEffect owner, IEffectDocumentInfo documentInfo)
        {
            this.owner = owner;
            // Takes a separate reference so this wrapper's lifetime does not depend on the
            // caller's.
            this.documentInfo = documentInfo.CreateRef();
            this.bitmapLayers = new BitmapEffectLayerList(owner, documentInfo.Layers);

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.documentInfo, disposing);
            DisposableUtil.Free(ref this.bitmapLayers, disposing);

            base.Dispose(disposing);
        }

        public SizeInt32 Size => this.documentInfo!.Size;

        public Resolution Resolution => this.documentInfo!.Resolution;

        public IEffectDocumentMetadata Metadata => this.documentInfo!.Metadata;

        public PixelFormat PixelFormat => this.documentInfo!.PixelFormat;

        public IColorProfile ColorProfile => this.documentInfo!.ColorProfile;

        public IColorContext ColorContext => this.documentInfo!.ColorContext;

        public IColorProfile ColorProfileLinear => this.documentInfo!.ColorProfileLinear;

        public IColorContext ColorContextLinear => this.documentInfo!.ColorContextLinear;

        public IReadOnlyList<IBitmapEffectLayerInfo> Layers => this.bitmapLayers!;

        IReadOnlyList<IEffectLayerInfo> IEffectDocumentInfo.Layers => this.documentInfo!.Layers;

        public IEffectInputBitmap GetCompositeBitmap(in PixelFormat pixelFormat)
        {
            return this.documentInfo!.GetCompositeBitmap(in pixelFormat);
        }

        IBitmapSource IEffectDocumentInfo.GetCompositeBitmapInternalNoAddRef()
            => this.documentInfo!.GetCompositeBitmapInternalNoAddRef();

        void IInternalImpl.InternalImplementationOnly()
        {
        }

        /// <inheritdoc/>
        IEffectInputBitmap IEffectDocumentInfo.GetCompositeBitmap(in PixelFormat pixelFormat)
        {
            return GetCompositeBitmap(in pixelFormat);
        }
    }

    /// <summary>
    /// Snapshots references to the layers at construction, so Count is fixed from then on. Each
    /// index gets its bitmap layer wrapper lazily on first access.
    /// </summary>
    private sealed class BitmapEffectLayerList : RefTrackedObject, IReadOnlyList<IBitmapEffectLayerInfo>
    {
        private readonly BitmapEffect owner;
        private IEffectLayerInfo[]? layerInfos;
        private BitmapEffectLayerInfo?[]? bitmapLayerInfos;

        public BitmapEffectLayerList(BitmapEffect owner, IReadOnlyList<IEffectLayerInfo> layerInfos)
        {
            this.owner = owner;
            // Each layer gets its own reference, which Dispose releases.
            this.layerInfos = [.. layerInfos.Select(layer => layer.CreateRef())];
            // Every slot starts null until the indexer fills it.
            this.bitmapLayerInfos = new BitmapEffectLayerInfo[this.layerInfos.Length];

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // Referenced objects are freed only on explicit disposal, but both arrays are cleared
            // either way.
            if (disposing)
            {
                DisposableUtil.FreeArray(ref this.layerInfos);
                DisposableUtil.FreeArray(ref this.bitmapLayerInfos);
            }

            this.layerInfos = null;
            this.bitmapLayerInfos = null;

            base.Dispose(disposing);
        }

        public IBitmapEffectLayerInfo this[int index]
        {
            get
            {
                // Double-checked per slot so concurrent readers share one wrapper per index; an
                // index outside the array throws from the array access.
                if (this.bitmapLayerInfos![index] is null)
                {
                    lock (this.Sync)
                    {
                        if (this.bitmapLayerInfos[index] is null)
                        {
                            this.bitmapLayerInfos[index] = new BitmapEffectLayerInfo(this.owner, this.layerInfos![index], index);
                        }
                    }
                }

                return this.bitmapLayerInfos[index]!;
            }
        }

        public int Count => this.layerInfos!.Length;

        /// <summary>
        /// Enumerates through the indexer, so a full enumeration creates every layer wrapper.
        /// </summary>
        public IEnumerator<IBitmapEffectLayerInfo> GetEnumerator()
        {
            int count = this.Count;
            for (int i = 0; i < count; ++i)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Wraps one layer, forwarding every member to its own reference of the layer info, which
    /// Dispose releases.
    /// </summary>
    private sealed class BitmapEffectLayerInfo : RefTrackedObject, IBitmapEffectLayerInfo
    {
        private readonly BitmapEffect owner;
        private IEffectLayerInfo? layerInfo;
        private readonly int index;

        public BitmapEffectLayerInfo(BitmapEffect owner, IEffectLayerInfo layerInfo, int index)
        {
            this.owner = owner;
            this.layerInfo = layerInfo.CreateRef();
            this.index = index;
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.layerInfo, disposing);

            base.Dispose(disposing);
        }

        public string Name => this.layerInfo!.Name;

        public bool Visible => this.layerInfo!.Visible;

        public float Opacity => this.layerInfo!.Opacity;

        public LayerBlendMode BlendMode => this.layerInfo!.BlendMode;

        public IColorProfile ColorProfile => this.layerInfo!.ColorProfile;

        public IColorProfile ColorProfileLinear => this.layerInfo!.ColorProfileLinear;

        /// <summary>
        /// Both this method and its explicit interface form return the base layer's bitmap for the
        /// requested pixel format.
        /// </summary>
        public IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat)
        {
            return this.layerInfo!.GetBitmap(in pixelFormat);
        }

        IBitmapSource IEffectLayerInfo.GetBitmapInternalNoAddRef() => this.layerInfo!.GetBitmapInternalNoAddRef();

        void IInternalImpl.InternalImplementationOnly()
        {
        }

        /// <inheritdoc/>
        IEffectInputBitmap IEffectLayerInfo.GetBitmap(in PixelFormat pixelFormat)
        {
            return GetBitmap(in pixelFormat);
        }
    }
}
