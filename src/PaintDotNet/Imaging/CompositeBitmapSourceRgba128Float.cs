/*
 * Composites layer sources into a ColorRgba128Float bitmap. Create returns a BlankImpl, a
 * transparent solid-color source, when there are no layers; otherwise it returns this class. This
 * class reports its color profile and context from its output source, and its compositing profile
 * and cancellation state from its Impl. When the base class cannot supply a requested interface,
 * it looks for a gamma-conversion or plain bitmap transform on the output. It then wraps what it
 * finds in a proxy that forwards pixel reads to this composite but reports the transform's own
 * source. WithOverlays builds a new composite from the same layers with a new overlay set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

internal sealed partial class CompositeBitmapSourceRgba128Float
    : BitmapSourceBase<ColorRgba128Float>,
      ICompositeBitmapSource<ColorRgba128Float>,
      ICancellationToken
{
    /// <summary>
    /// Holds the layers and compositing state; CompositingColorProfile, IsCancellationRequested and
    /// WithOverlays read from it.
    /// </summary>
    private Impl? impl;
    /// <summary>
    /// Supplies ColorProfile and ColorContext, and provides the destination profile when
    /// WithOverlays builds a new composite.
    /// </summary>
    private IIccBitmapSource<ColorRgba128Float>? output;
    /// <summary>
    /// Preferred over output when building proxies in TryCreateProxy.
    /// </summary>
    private IBitmapSource<ColorRgba128Float>? fastOutput;

    /// <summary>
    /// With zero layers the result is a BlankImpl of the given size; with one or more it is a full
    /// composite, which also receives the overlays.
    /// </summary>
    public static ICompositeBitmapSource<ColorRgba128Float> Create(
        SizeInt32 size,
        IColorProfile compositingColorProfile,
        IColorProfile dstColorProfile,
        ReadOnlySpan<(object? LayerKey, IBitmapSource Source, IColorProfile SourceIccProfile, ColorBlendOperator BlendOp)> sources,
        params ReadOnlySpan<(object? LayerKey, IBitmapSource Source, IColorProfile? SourceIccProfile)> sourceOverlays)
    {
        if (sources.Length == 0)
        {
            return new BlankImpl(size, compositingColorProfile, dstColorProfile);
        }
        else
        {
            return new CompositeBitmapSourceRgba128Float(
                size,
                compositingColorProfile,
                dstColorProfile,
                sources,
                sourceOverlays);
        }
    }

    /// <summary>
    /// Releases the Impl and both output sources before the base class cleans up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.impl, disposing);
        DisposableUtil.Free(ref this.output, disposing);
        DisposableUtil.Free(ref this.fastOutput, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// The base class is asked first; only when it returns null does the output source decide which
    /// proxy, if any, to build.
    /// </summary>
    private protected override IObjectRefProxy? TryCreateProxy(Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        var baseProxy = base.TryCreateProxy(interfaceType, proxyOptions);
        if (baseProxy is not null)
        {
            return baseProxy;
        }

        // fastOutput wins when both are set.
        var outputSource = this.fastOutput ?? this.output;
        return CreateProxyFromOutputSource(outputSource, interfaceType, proxyOptions);
    }

    /// <summary>
    /// Tests the requested interface against the output's gamma-conversion transform first and its
    /// plain transform second. Because of the else-if, an interface that fits both takes the gamma
    /// branch. In either branch the output's source pixel format is turned into a closed generic
    /// interface type, and a proxy is built only if the requested type can be assigned from it.
    /// </summary>
    private IObjectRefProxy? CreateProxyFromOutputSource(IBitmapSource<ColorRgba128Float> outputSource, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        if (typeof(IGammaConversionBitmapTransform).IsAssignableFrom(interfaceType))
        {
            using ByRefHandle<IGammaConversionBitmapTransform> outputTransform = outputSource.TryCastOrCreateRefUnsafe<IGammaConversionBitmapTransform>();

            // The output neither is nor can produce a gamma-conversion transform.
            if (!outputTransform.HasRef)
            {
                return null;
            }

            var outputSourcePixelFormat = outputTransform.Ref.Source.PixelFormat;
            // Maps the pixel format to the color type used as the generic argument below.
            Type sourcePixelType = PixelFormats.GetPixelFormatColorType(ref outputSourcePixelFormat);

            // For a source whose color type is T, this is IGammaConversionBitmapTransform<T,
            // ColorRgba128Float>. A request for the non-generic interface or for that exact closed
            // type passes the check; a request for a different T does not.
            var secondCandidateInterfaceType = typeof(IGammaConversionBitmapTransform<,>).MakeGenericType(sourcePixelType, typeof(ColorRgba128Float));
            if (interfaceType.IsAssignableFrom(secondCandidateInterfaceType))
            {
                var gammaConversionBitmapTransformProxyFactory = GammaConversionBitmapTransformProxyFactory.Instance;

                // innerRef is this composite, so the proxy reads pixels through it. The source,
                // profile and swizzle flags are copied from the output's transform so the proxy
                // reports them unchanged.
                var context = (
                    innerRef: this,
                    proxyOptions,
                    source: outputTransform.Ref.Source,
                    sourceColorProfile: outputTransform.Ref.SourceColorProfile,
                    swizzleInputRgbToBgr: outputTransform.Ref.SwizzleInputRgbToBgr,
                    swizzleOutputBgrToRgb: outputTransform.Ref.SwizzleOutputBgrToRgb);

                // Dispatches to the factory's generic Invoke with TPixel matching the pixel
                // format.
                return PixelFormats.Invoke(gammaConversionBitmapTransformProxyFactory, ref outputSourcePixelFormat, in context);
            }
        }
        else if (typeof(IBitmapSourceTransform).IsAssignableFrom(interfaceType))
        {
            using ByRefHandle<IBitmapSourceTransform> outputTransform = outputSource.TryCastOrCreateRefUnsafe<IBitmapSourceTransform>();

            // The output offers no plain bitmap transform either.
            if (!outputTransform.HasRef)
            {
                return null;
            }

            var outputSourcePixelFormat = outputTransform.Ref.Source.PixelFormat;
            Type sourcePixelType = PixelFormats.GetPixelFormatColorType(ref outputSourcePixelFormat);

            // For source color type T this is IBitmapSourceTransform<T>; other generic arguments
            // are rejected.
            var secondCandidateInterfaceType = typeof(IBitmapSourceTransform<>).MakeGenericType(sourcePixelType);
            if (interfaceType.IsAssignableFrom(secondCandidateInterfaceType))
            {
                var bitmapSourceTransformProxyFactory = BitmapSourceTransformProxyFactory.Instance;

                var context = (innerRef: this, proxyOptions, source: outputTransform.Ref.Source);
                // Same dispatch as above, building a BitmapSourceTransformProxy<TPixel>.
                return PixelFormats.Invoke(bitmapSourceTransformProxyFactory, ref outputSourcePixelFormat, in context);
            }
        }

        // Reached when the interface is neither kind of transform or its generic arguments don't
        // match the output's source.
        return null;
    }

    /// <summary>
    /// ColorProfile and ColorContext come from the output, not from the Impl.
    /// </summary>
    public IColorProfile ColorProfile => this.output.ColorProfile.NotNull();

    public IColorContext ColorContext => this.output.ColorContext.NotNull();

    /// <summary>
    /// Cancellation and the compositing profile are both answered by the Impl.
    /// </summary>
    public IColorProfile CompositingColorProfile => this.impl.CompositingColorProfile;

    public bool IsCancellationRequested => this.impl.IsCancellationRequested;

    /// <summary>
    /// Keeps the size, compositing profile, output profile and original layers; only the overlay
    /// set is replaced by newSourceOverlays.
    /// </summary>
    public ICompositeBitmapSource<ColorRgba128Float> WithOverlays(
        ReadOnlySpan<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile)> newSourceOverlays)
    {
        return new CompositeBitmapSourceRgba128Float(
            this.Size,
            this.impl!.compositingColorProfile,
            this.output.ColorProfile.NotNull(),
            this.impl!.sources.Span,
            newSourceOverlays);
    }

    private sealed partial class BlankImpl
        : BitmapSourceBase<ColorRgba128Float>,
          ICompositeBitmapSource<ColorRgba128Float>,
          ISolidColorBitmapSource<ColorRgba128Float>
    {
        /// <summary>
        /// These three are released in Dispose; colorContext is filled lazily by ColorContext.
        /// </summary>
        private IColorProfile? compositingColorProfile;
        private IColorProfile? colorProfile;
        private IColorContext? colorContext;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.compositingColorProfile, disposing);
            DisposableUtil.Free(ref this.colorProfile, disposing);
            DisposableUtil.Free(ref this.colorContext, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// A blank composite reports itself as a single transparent color.
        /// </summary>
        public ColorRgba128Float Color => ColorRgba128Float.Transparent;

        public IColorProfile ColorProfile => this.colorProfile!;

        /// <summary>
        /// Created on first access and cached for later calls.
        /// </summary>
        public IColorContext ColorContext => this.colorContext ??= this.colorProfile!.GetColorContext();

        public IColorProfile CompositingColorProfile => this.compositingColorProfile!;

        public ICompositeBitmapSource<ColorRgba128Float> WithOverlays(
            ReadOnlySpan<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile)> newSourceLayerOverlays)
        {
            // With no layers, overlays have nothing to apply to, so they are ignored and a
            // reference to this same blank source is returned.
            return this.CreateRef<ICompositeBitmapSource<ColorRgba128Float>>();
        }

        protected override void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
        {
            // Every requested region is cleared whatever srcOffset is.
            dst.Clear();
        }
    }

    private sealed partial class Impl
        : BitmapSourceBase<ColorRgba128Float>,
          ICompositeBitmapSource<ColorRgba128Float>,
          ICancellationToken
    {
        /// <summary>
        /// Public so the outer class can read it in WithOverlays; it also serves as this Impl's
        /// ColorProfile.
        /// </summary>
        public IColorProfile? compositingColorProfile;
        private IColorContext? compositingColorContext;
        /// <summary>
        /// One entry per layer, with its key, source, ICC profile and blend operator; public so
        /// WithOverlays can pass its span to a new composite.
        /// </summary>
        public readonly RentedArray<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile, ColorBlendOperator blendOp)> sources;
        /// <summary>
        /// Overlay sources looked up by layer key; may be null.
        /// </summary>
        private readonly Dictionary<object, (IBitmapSource bitmapSource, IColorProfile? iccProfile)>? sourceOverlays;
        /// <summary>
        /// Source and blend operator pairs, one per entry; the sources are disposed in Dispose.
        /// </summary>
        public readonly RentedArray<(IBitmapSource bitmapSource, ColorBlendOperator blendOp)> compositingSources;
        /// <summary>
        /// Entries may be null; null tokens never report cancellation.
        /// </summary>
        private readonly RentedArray<ICancellationToken?> cancelTokens;

        /// <summary>
        /// When disposing, this releases each layer's source and profile, each overlay source and
        /// each compositing source, and empties the overlay dictionary. The three rented arrays are
        /// returned even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.compositingColorProfile, disposing);
            DisposableUtil.Free(ref this.compositingColorContext, disposing);

            if (disposing)
            {
                foreach (var (_, source, overrideIccProfile, _) in this.sources)
                {
                    source.Dispose();
                    overrideIccProfile.Dispose();
                }

                if (this.sourceOverlays is not null)
                {
                    foreach (var (source, _) in this.sourceOverlays.Values)
                    {
                        source.Dispose();
                    }

                    this.sourceOverlays.Clear();
                }

                foreach (var (source, _) in this.compositingSources)
                {
                    source.Dispose();
                }
            }

            this.sources.Dispose();
            this.compositingSources.Dispose();
            this.cancelTokens.Dispose();

            base.Dispose(disposing);
        }

        public IColorProfile ColorProfile => this.compositingColorProfile!;

        public IColorContext ColorContext => this.compositingColorContext ??= this.compositingColorProfile!.GetColorContext();

        public IColorProfile CompositingColorProfile => this.compositingColorProfile!;

        public bool IsCancellationRequested
        {
            get
            {
                // Cancellation is requested if any single token asks for it; with no tokens, or
                // only null ones, the result is false.
                foreach (var cancelToken in this.cancelTokens)
                {
                    if (cancelToken?.IsCancellationRequested == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Turns a pending cancellation into an OperationCanceledException.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void ThrowIfCancellationRequested()
        {
            if (this.IsCancellationRequested)
            {
                ExceptionUtil.ThrowOperationCanceledException();
            }
        }

        /// <summary>
        /// Builds a new Impl from the same layers. Here the compositing profile is passed as both
        /// the compositing and the destination profile.
        /// </summary>
        ICompositeBitmapSource<ColorRgba128Float> ICompositeBitmapSource<ColorRgba128Float>.WithOverlays(ReadOnlySpan<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile)> newSourceOverlays)
        {
            return new Impl(
                this.Size,
                this.compositingColorProfile,
                this.compositingColorProfile,
                this.sources.Span,
                newSourceOverlays);
        }
    }

    /// <summary>
    /// Lets a generic binary Vector4 function be sent to a compositable source. The context tuple
    /// carries the destination region, the source region and the source offset.
    /// </summary>
    private readonly struct CompositableBitmapSourceAsVector4FloatBinaryFuncIndirectTargetAdapter
        : IVector4FloatBinaryFuncIndirectInvokeTarget<(RegionPtr<ColorRgba128Float> dst, RegionPtr<ColorRgba128Float> src, Point2Int32 srcOffset)>
    {
        private readonly ICompositableBitmapSource source;

        public CompositableBitmapSourceAsVector4FloatBinaryFuncIndirectTargetAdapter(ICompositableBitmapSource source)
        {
            this.source = source;
        }

        public void Invoke<TFunc>(
            in (RegionPtr<ColorRgba128Float> dst, RegionPtr<ColorRgba128Float> src, Point2Int32 srcOffset) context,
            TFunc func)
            where TFunc : struct, IVector4FloatBinaryFunc
        {
            // The function is passed through, so CopyPixelsComposited receives it by its concrete
            // struct type.
            this.source.CopyPixelsComposited(context.dst, context.src, context.srcOffset, func);
        }
    }

    /// <summary>
    /// Every member checks that the proxy is not disposed, then forwards to the wrapped composite.
    /// This way size, resolution, format, palette and pixels all come from the composite.
    /// </summary>
    private abstract class ProxyBase
        : ObjectRefProxy<CompositeBitmapSourceRgba128Float>,
          IBitmapSource<ColorRgba128Float>
    {
        public ProxyBase(
            CompositeBitmapSourceRgba128Float innerRef,
            ObjectRefProxyOptions proxyOptions)
            : base(innerRef, proxyOptions)
        {
        }

        public SizeInt32 Size
        {
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Size;
            }
        }

        public Vector2Double Resolution
        {
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Resolution;
            }
        }

        public PixelFormat PixelFormat
        {
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.PixelFormat;
            }
        }

        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.VerifyNotDisposed();
            this.InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        public IPalette? GetPalette()
        {
            this.VerifyNotDisposed();
            return this.InnerRef.GetPalette();
        }

        /// <summary>
        /// Routes the interface call to the public CopyPixels so the disposal check runs.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }

    /// <summary>
    /// A stateless singleton that PixelFormats.Invoke calls with the pixel type matching the
    /// transform's source format.
    /// </summary>
    private sealed class BitmapSourceTransformProxyFactory
        : IPixelFormatFunc<(
            CompositeBitmapSourceRgba128Float innerRef,
            ObjectRefProxyOptions proxyOptions,
            IBitmapSource source),
          IObjectRefProxy>
    {
        public static readonly BitmapSourceTransformProxyFactory Instance = new();

        public IObjectRefProxy Invoke<TPixel>(
            in (CompositeBitmapSourceRgba128Float innerRef, ObjectRefProxyOptions proxyOptions, IBitmapSource source) context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // This typed reference is temporary; the proxy takes its own reference in its
            // constructor, and this one is disposed when Invoke returns.
            using var source = context.source.CreateRef<IBitmapSource<TPixel>>();

            return new BitmapSourceTransformProxy<TPixel>(
                context.innerRef,
                context.proxyOptions,
                source);
        }
    }

    /// <summary>
    /// Exposes the output transform's source through its Source property while reading pixels from
    /// the composite through ProxyBase.
    /// </summary>
    private class BitmapSourceTransformProxy<TPixelSource>
        : ProxyBase,
          IBitmapSourceTransform<TPixelSource>
        where TPixelSource : unmanaged, INaturalPixelInfo
    {
        private IBitmapSource<TPixelSource>? source;

        public BitmapSourceTransformProxy(CompositeBitmapSourceRgba128Float innerRef, ObjectRefProxyOptions proxyOptions, IBitmapSource<TPixelSource> source)
            : base(innerRef, proxyOptions)
        {
            // The proxy owns this reference and releases it in Dispose.
            this.source = source.CreateRefT<TPixelSource>();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixelSource> Source
        {
            get
            {
                this.VerifyNotDisposed();
                // Still returns the typed source taken at construction; the check above only
                // guards against use after disposal.
                return this.source!;
            }
        }

        /// <summary>
        /// Re-implemented here so the interface call on this type still reaches ProxyBase's checked
        /// CopyPixels.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }

    /// <summary>
    /// Same role as BitmapSourceTransformProxyFactory, but it also passes the source color profile
    /// and swizzle flags to the proxy.
    /// </summary>
    private sealed class GammaConversionBitmapTransformProxyFactory
        : IPixelFormatFunc<(
            CompositeBitmapSourceRgba128Float innerRef,
            ObjectRefProxyOptions proxyOptions,
            IBitmapSource source,
            IColorProfile sourceColorProfile,
            bool swizzleInputRgbToBgr,
            bool swizzleOutputBgrToRgb),
          IObjectRefProxy>
    {
        public static readonly GammaConversionBitmapTransformProxyFactory Instance = new();

        public IObjectRefProxy Invoke<TPixel>(
            in (CompositeBitmapSourceRgba128Float innerRef,
                ObjectRefProxyOptions proxyOptions,
                IBitmapSource source,
                IColorProfile sourceColorProfile,
                bool swizzleInputRgbToBgr,
                bool swizzleOutputBgrToRgb) context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Temporary typed reference, disposed when Invoke returns after the proxy has been
            // built.
            using var source = context.source.CreateRef<IBitmapSource<TPixel>>();

            return new GammaConversionBitmapTransformProxy<TPixel>(
                context.innerRef,
                context.proxyOptions,
                source,
                context.sourceColorProfile,
                context.swizzleInputRgbToBgr,
                context.swizzleOutputBgrToRgb);
        }
    }

    private partial class GammaConversionBitmapTransformProxy<TPixelSource>
        : BitmapSourceTransformProxy<TPixelSource>,
          IGammaConversionBitmapTransform<TPixelSource, ColorRgba128Float>
        where TPixelSource : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// The source profile is released with the proxy; the swizzle flags are plain values and
        /// need no cleanup.
        /// </summary>
        private IColorProfile? sourceColorProfile;
        private readonly bool swizzleInputRgbToBgr;
        private readonly bool swizzleOutputBgrToRgb;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.sourceColorProfile, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reports the composite's output profile and context, so a caller sees the composite's
        /// colors, not the source's.
        /// </summary>
        public IColorProfile ColorProfile
        {
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.ColorProfile;
            }
        }

        public IColorContext ColorContext
        {
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.ColorContext;
            }
        }

        /// <summary>
        /// Reports the profile copied from the output's gamma-conversion transform.
        /// </summary>
        public IColorProfile SourceColorProfile
        {
            get
            {
                this.VerifyNotDisposed();
                return this.sourceColorProfile!;
            }
        }

        public bool SwizzleInputRgbToBgr
        {
            get
            {
                this.VerifyNotDisposed();
                return this.swizzleInputRgbToBgr;
            }
        }

        public bool SwizzleOutputBgrToRgb
        {
            get
            {
                this.VerifyNotDisposed();
                return this.swizzleOutputBgrToRgb;
            }
        }

        /// <summary>
        /// Re-implemented again so the interface call on this derived type still reaches the
        /// checked CopyPixels.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
