/*
 * Wraps an IDeviceContext3 so that one object answers to the whole chain of device-context,
 * render-target, resource, factory-property and effect-factory interfaces, forwarding each member
 * to InnerRef from the ObjectRefProxy base. The class declares no fields, so all drawing state
 * lives in the wrapped object and every getter reads it fresh. Where two interfaces declare
 * members with the same name, one member is public and the others are implemented explicitly. Each
 * forwarder casts InnerRef to the matching interface, so the call reaches that interface's version
 * in the inner object. Argument checks and call ordering are left entirely to the inner object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Interfaces in this list whose members are not declared here, such as IDisposable,
    /// IIsDisposed, IResource and IObjectRef, are satisfied by what the ObjectRefProxy base or the
    /// interfaces themselves provide, since the class body adds none of their members.
    /// </summary>
    public class DeviceContext3Proxy
        : ObjectRefProxy<IDeviceContext3>,
          IDeviceContext3,
          IDeviceContext2,
          IDeviceContext1,
          IDeviceContext,
          IRenderTarget,
          IResource,
          IObjectRef,
          IDisposable,
          IIsDisposed,
          IFactoryProperty1,
          IFactoryProperty,
          IEffectFactory
    {
        /// <summary>
        /// Hands the reference and options straight to the base constructor and keeps no copy, so
        /// every later member goes through InnerRef. AggressiveInlining, used here and on most
        /// forwarders, asks the JIT to inline these one-line calls so the wrapper costs little more
        /// than calling the inner object directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceContext3Proxy(
            IDeviceContext3 objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Callers holding the proxy or an IDeviceContext3 reach this property. Callers holding
        /// IDeviceContext1 or IDeviceContext reach the explicit versions below, each forwarding to
        /// the inner object's member for that interface.
        /// </summary>
        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.PrimitiveBlend = value;
        }

        /// <summary>
        /// The image source from the inner object is returned as is, not wrapped in another proxy;
        /// the same holds for every factory method in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageSourceFromBitmapSource CreateImageSourceFromBitmapSource(
            IBitmapSource bitmapSource,
            ImageSourceLoadingOptions options,
            AlphaMode alphaMode)
        {
            return InnerRef.CreateImageSourceFromBitmapSource(bitmapSource, options, alphaMode);
        }

        /// <summary>
        /// The source and properties pass through unchanged; any validation happens in the inner
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformedImageSource CreateTransformedImageSource(IImageSource source, TransformedImageSourceProperties properties)
        {
            return InnerRef.CreateTransformedImageSource(source, properties);
        }

        /// <summary>
        /// Without this explicit implementation the public PrimitiveBlend above would also serve
        /// IDeviceContext1 callers, since name and type match. The cast instead routes them to the
        /// inner object's own IDeviceContext1 member.
        /// </summary>
        PrimitiveBlend IDeviceContext1.PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceContext1)InnerRef).PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDeviceContext1)InnerRef).PrimitiveBlend = value;
        }

        /// <summary>
        /// A null flatteningTolerance is passed on as null, so the inner object decides what
        /// tolerance to use. The cast keeps member lookup on IDeviceContext1's declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(
            IGeometry geometry,
            float? flatteningTolerance = null)
        {
            return ((IDeviceContext1)InnerRef).CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        /// <summary>
        /// Default values such as strokeWidth 1.0f apply only when the caller's static type is this
        /// class; a caller going through an interface gets that interface's declared defaults,
        /// because C# takes defaults from the declaration it binds to.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(
            IGeometry geometry,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null,
            float? flatteningTolerance = null)
        {
            return ((IDeviceContext1)InnerRef).CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        /// <summary>
        /// Draws a realization from one of the two Create methods above, called on InnerRef's own
        /// type with no cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush)
        {
            InnerRef.DrawGeometryRealization(geometryRealization, brush);
        }

        /// <summary>
        /// Read-only and fetched from the inner object on every access; nothing is cached.
        /// </summary>
        public IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Device;
        }

        /// <summary>
        /// A third route to PrimitiveBlend for callers typed as IDeviceContext, forwarded through
        /// the same kind of cast as the IDeviceContext1 version.
        /// </summary>
        PrimitiveBlend IDeviceContext.PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceContext)InnerRef).PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDeviceContext)InnerRef).PrimitiveBlend = value;
        }

        /// <summary>
        /// The setter writes straight into the inner object, so reading back after a set returns
        /// whatever the inner object reports.
        /// </summary>
        public RenderingControls RenderingControls
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RenderingControls;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.RenderingControls = value;
        }

        /// <summary>
        /// Like RenderingControls, get and set go straight through with no local copy.
        /// </summary>
        public UnitMode UnitMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.UnitMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.UnitMode = value;
        }

        /// <summary>
        /// Unsafe only because it passes a raw pointer along; the proxy never reads pSrcData, so
        /// size, stride and the memory behind the pointer must be valid for the inner call. It
        /// differs from the IRenderTarget overload further down only in taking BitmapProperties1
        /// and returning IDeviceBitmap1, and the cast to IDeviceContext keeps lookup on that
        /// overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap1 CreateBitmap(
            SizeInt32 size,
            void* pSrcData,
            int stride,
            BitmapProperties1 bitmapProperties)
        {
            return ((IDeviceContext)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        /// <summary>
        /// The IDeviceContext counterpart of the bitmap-source overload that takes
        /// BitmapProperties; the type of the properties argument picks between them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateBitmap(
            IBitmapSource bitmapSource,
            BitmapProperties1? bitmapProperties = null)
        {
            return ((IDeviceContext)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// Returns IBitmapBrush1. The IRenderTarget version with the same parameters but an
        /// IBitmapBrush result has to be implemented explicitly below, since C# methods cannot
        /// differ by return type alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush1 CreateBitmapBrush(
            IDeviceBitmap bitmap,
            BitmapBrushProperties? bitmapBrushProperties = null,
            BrushProperties? brushProperties = null)
        {
            return ((IDeviceContext)InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <summary>
        /// Called on InnerRef without a cast because only one CreateCommandList exists in the
        /// chain.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList()
        {
            return InnerRef.CreateCommandList();
        }

        /// <summary>
        /// startIndex and length are passed on without range checks here; the inner object decides
        /// what an out-of-range span does. All eight arguments are required, so shorter calls bind
        /// to the IRenderTarget overload further down.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection1 CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> straightAlphaGradientStops,
            int startIndex,
            int length,
            ColorSpace preInterpolationSpace,
            ColorSpace postInterpolationSpace,
            BufferPrecision bufferPrecision,
            ExtendMode extendMode,
            ColorInterpolationMode colorInterpolationMode)
        {
            return ((IDeviceContext)InnerRef).CreateGradientStopCollection(
                straightAlphaGradientStops,
                startIndex,
                length,
                preInterpolationSpace,
                postInterpolationSpace,
                bufferPrecision,
                extendMode,
                colorInterpolationMode);
        }

        /// <summary>
        /// A null brushProperties is passed on unchanged rather than replaced with a default.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(
            IDeviceImage image,
            ImageBrushProperties imageBrushProperties,
            BrushProperties? brushProperties = null)
        {
            return ((IDeviceContext)InnerRef).CreateImageBrush(image, imageBrushProperties, brushProperties);
        }

        /// <summary>
        /// Unlike the IRenderTarget surface overload, bitmapProperties has no default here.
        /// CreateSharedBitmap(surface) therefore binds to the other overload and yields an
        /// IDeviceBitmap. Getting an IDeviceBitmap1 takes a BitmapProperties1 value or a typed
        /// null, since an untyped null fits both parameter types.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateSharedBitmap(
            IDxgiSurface surface,
            BitmapProperties1? bitmapProperties)
        {
            return ((IDeviceContext)InnerRef).CreateSharedBitmap(surface, bitmapProperties);
        }

        /// <summary>
        /// The full form with perspectiveTransform; the five-argument overload further down
        /// forwards to this same inner method with null for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1.0f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            RectFloat? srcRect = null,
            Matrix4x4Float? perspectiveTransform = null)
        {
            ((IDeviceContext)InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, perspectiveTransform);
        }

        /// <summary>
        /// Null targetOffset and imageRect pass through as null; interpolation defaults to Linear
        /// and compositing to SourceOver when the caller is typed as this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(
            IDeviceImage image,
            Point2Float? targetOffset = null,
            RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            ((IDeviceContext)InnerRef).DrawImage(image, targetOffset, imageRect, interpolationMode, compositeMode);
        }

        /// <summary>
        /// A call with just (opacityMask, brush) binds here, because the IRenderTarget overload
        /// requires an OpacityMaskContent third argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null)
        {
            ((IDeviceContext)InnerRef).FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }

        /// <summary>
        /// Queried from the inner object on every call; neither this nor GetImageWorldBounds caches
        /// a result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(IDeviceImage image)
        {
            return InnerRef.GetImageLocalBounds(image);
        }

        /// <summary>
        /// Same pass-through as GetImageLocalBounds, with the image argument unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(IDeviceImage image)
        {
            return InnerRef.GetImageWorldBounds(image);
        }

        /// <summary>
        /// The proxy stores no target, so this returns whatever the inner object holds, including
        /// after a SetTarget through the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetTarget()
        {
            return InnerRef.GetTarget();
        }

        /// <summary>
        /// The input index and rectangle are passed on unchecked; a bad index is handled, or not,
        /// by the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(IEffect effect, int input, RectFloat inputRect)
        {
            InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        /// <summary>
        /// Asked of the inner object each time; callers that test support often should keep the
        /// answer themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        {
            return InnerRef.IsBufferPrecisionSupported(bufferPrecision);
        }

        /// <summary>
        /// Same uncached pass-through as IsBufferPrecisionSupported.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(DxgiFormat format)
        {
            return InnerRef.IsDxgiFormatSupported(format);
        }

        /// <summary>
        /// Takes LayerParameters1 and goes through IDeviceContext; the overload taking
        /// LayerParameters goes through IRenderTarget. The single PopLayer below serves both, and
        /// pairing pushes with pops is left to the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters1 layerParameters)
        {
            ((IDeviceContext)InnerRef).PushLayer(layer, layerParameters);
        }

        /// <summary>
        /// Replaces the inner object's target directly; GetTarget reflects the change at once,
        /// since there is no local copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(IDeviceImage target)
        {
            InnerRef.SetTarget(target);
        }

        /// <summary>
        /// Sets the inner object's default antialias mode; PushAxisAlignedClip takes its own mode
        /// per call instead of reading this one.
        /// </summary>
        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.AntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.AntialiasMode = value;
        }

        /// <summary>
        /// A Vector2Float pair written to and read from the inner object unchanged.
        /// </summary>
        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Dpi;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Dpi = value;
        }

        /// <summary>
        /// Read-only, fetched fresh on each access.
        /// </summary>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.MaximumBitmapSize;
        }

        /// <summary>
        /// Read-only, reported by the inner object for its current state, as are PixelSize and
        /// Size.
        /// </summary>
        public DevicePixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelFormat;
        }

        /// <summary>
        /// Fetched from the inner object each time, so it follows any change of target made through
        /// SetTarget.
        /// </summary>
        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelSize;
        }

        /// <summary>
        /// Fetched from the inner object each time, alongside PixelSize.
        /// </summary>
        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Size;
        }

        /// <summary>
        /// A pair of Tag values stored in the inner object; EndDraw and Flush hand back the same
        /// tuple type.
        /// </summary>
        public (Tag, Tag) Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Tags;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Tags = value;
        }

        /// <summary>
        /// Read and written on the inner object with no local state.
        /// </summary>
        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.TextAntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.TextAntialiasMode = value;
        }

        /// <summary>
        /// The setter replaces the inner object's transform outright; composing with the current
        /// value is the caller's job.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Transform = value;
        }

        /// <summary>
        /// The proxy tracks no drawing state, so drawing calls reach the inner object whether or
        /// not BeginDraw has run, and order checks belong to the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            InnerRef.BeginDraw();
        }

        /// <summary>
        /// Takes no color; Fill below is the variant that takes one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            InnerRef.Clear();
        }

        /// <summary>
        /// The IRenderTarget pointer overload, returning IDeviceBitmap; the cast keeps lookup off
        /// the BitmapProperties1 overload above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(
            SizeInt32 size,
            void* pSrcData,
            int stride,
            BitmapProperties bitmapProperties)
        {
            return ((IRenderTarget)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        /// <summary>
        /// Chosen over the IDeviceContext overload when the properties argument is a
        /// BitmapProperties.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(
            IBitmapSource bitmapSource,
            BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// Reached only through an IRenderTarget reference; callers typed as this class get the
        /// public IBitmapBrush1 version instead.
        /// </summary>
        IBitmapBrush IRenderTarget.CreateBitmapBrush(
            IDeviceBitmap bitmap,
            BitmapBrushProperties? bitmapBrushProperties,
            BrushProperties? brushProperties)
        {
            return ((IRenderTarget)InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <summary>
        /// All three desired values may be null and are forwarded as null; options defaults to
        /// None.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            DevicePixelFormat? desiredPixelFormat = null,
            CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
        {
            return ((IRenderTarget)InnerRef).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        /// <summary>
        /// The short form. For example, CreateGradientStopCollection(stops, 0, stops.Count) binds
        /// here with StandardRgb gamma and Clamp, because the IDeviceContext overload needs five
        /// more arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma colorInterpolationGamma = Gamma.StandardRgb,
            ExtendMode extendMode = ExtendMode.Clamp)
        {
            return ((IRenderTarget)InnerRef).CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }

        /// <summary>
        /// A null size is passed on, leaving the inner object to choose the layer size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = null)
        {
            return ((IRenderTarget)InnerRef).CreateLayer(size);
        }

        /// <summary>
        /// The gradient stop collection is used as given; the proxy neither copies nor checks it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return ((IRenderTarget)InnerRef).CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <summary>
        /// The mesh returned here is what FillMesh below expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return InnerRef.CreateMesh();
        }

        /// <summary>
        /// Forwarded the same way as the linear brush, with the stop collection unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(
            RadialGradientBrushProperties radialGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return ((IRenderTarget)InnerRef).CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <summary>
        /// One of three IRenderTarget CreateSharedBitmap overloads, chosen by the type of the first
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(
            IBitmapLock bitmapLock,
            BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        /// <summary>
        /// The overload for an existing device bitmap, forwarded the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(
            IDeviceBitmap bitmap,
            BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmap, bitmapProperties);
        }

        /// <summary>
        /// The bitmapProperties default of null makes this the target of
        /// CreateSharedBitmap(surface) with a single argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(
            IDxgiSurface surface,
            BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateSharedBitmap(surface, bitmapProperties);
        }

        /// <summary>
        /// The color goes to the inner object unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(
            ColorRgba128Float color,
            BrushProperties? brushProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateSolidColorBrush(color, brushProperties);
        }

        /// <summary>
        /// Sends the five-argument form to IDeviceContext's six-parameter DrawBitmap with a null
        /// perspectiveTransform, not to IRenderTarget's own DrawBitmap, so both forms end up on the
        /// same inner method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1.0f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            RectFloat? srcRect = null)
        {
            ((IDeviceContext)InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, null);
        }

        /// <summary>
        /// Stroke width defaults to 1.0f and strokeStyle to null for callers typed as this class;
        /// the other Draw shape methods follow the same pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(
            EllipseFloat ellipse,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Forwarded through IRenderTarget with the width and style unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(
            IGeometry geometry,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Both endpoints and the stroke settings pass through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(
            Point2Float point0,
            Point2Float point1,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Same stroke defaults as DrawEllipse.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(
            RectFloat rect,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Same stroke defaults as DrawEllipse.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(
            RoundedRectFloat roundedRect,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Options and measuringMode have no defaults here, unlike DrawTextLayout, so every caller
        /// must name them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(
            string text,
            ITextFormat textFormat,
            RectFloat layoutRect,
            IBrush defaultForegroundBrush,
            DrawTextOptions options,
            TextMeasuringMode measuringMode)
        {
            InnerRef.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }

        /// <summary>
        /// Options defaults to EnableColorFont when the caller is typed as this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IBrush defaultForegroundBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            ((IRenderTarget)InnerRef).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }

        /// <summary>
        /// Returns the inner object's tag pair unchanged; the proxy does not inspect it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) EndDraw()
        {
            return InnerRef.EndDraw();
        }

        /// <summary>
        /// The color argument is forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(
            ColorRgba128Float clearColor)
        {
            InnerRef.Fill(clearColor);
        }

        /// <summary>
        /// Called on InnerRef with no cast, as only one FillEllipse exists in the chain.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(
            EllipseFloat ellipse,
            IBrush brush)
        {
            InnerRef.FillEllipse(ellipse, brush);
        }

        /// <summary>
        /// A null opacityBrush is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(
            IGeometry geometry,
            IBrush brush,
            IBrush? opacityBrush = null)
        {
            ((IRenderTarget)InnerRef).FillGeometry(geometry, brush, opacityBrush);
        }

        /// <summary>
        /// Fills a mesh from CreateMesh with the given brush.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(
            IMesh mesh,
            IBrush brush)
        {
            InnerRef.FillMesh(mesh, brush);
        }

        /// <summary>
        /// Requires an OpacityMaskContent, which is what separates it from the IDeviceContext
        /// overload above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            OpacityMaskContent content,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null)
        {
            ((IRenderTarget)InnerRef).FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);
        }

        /// <summary>
        /// Called on InnerRef with no cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(
            RectFloat rect,
            IBrush brush)
        {
            InnerRef.FillRectangle(rect, brush);
        }

        /// <summary>
        /// Called on InnerRef with no cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(
            RoundedRectFloat roundedRect,
            IBrush brush)
        {
            InnerRef.FillRoundedRectangle(roundedRect, brush);
        }

        /// <summary>
        /// Like EndDraw, returns the inner object's tag pair without looking at it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) Flush()
        {
            return InnerRef.Flush();
        }

        /// <summary>
        /// Returns the inner object's current parameters; SetTextRenderingParams below replaces
        /// them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams()
        {
            return InnerRef.GetTextRenderingParams();
        }

        /// <summary>
        /// Asked of the inner object on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
        {
            return InnerRef.IsSupported(renderTargetProperties);
        }

        /// <summary>
        /// Pops the clip most recently pushed through the inner object; balancing is up to the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            InnerRef.PopAxisAlignedClip();
        }

        /// <summary>
        /// Serves layers pushed by either PushLayer overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            InnerRef.PopLayer();
        }

        /// <summary>
        /// The antialias mode given here applies to this clip and is separate from the
        /// AntialiasMode property.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(
            RectFloat clipRect,
            AntialiasMode antialiasMode)
        {
            InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        /// <summary>
        /// The IRenderTarget counterpart of the PushLayer overload above, chosen when the argument
        /// is a LayerParameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
        {
            ((IRenderTarget)InnerRef).PushLayer(layer, layerParameters);
        }

        /// <summary>
        /// The state block belongs to the caller; the proxy holds no reference to it between calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(
            IDrawingStateBlock drawingStateBlock)
        {
            InnerRef.RestoreDrawingState(drawingStateBlock);
        }

        /// <summary>
        /// Writes into the caller's block, which RestoreDrawingState can later read back.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(
            IDrawingStateBlock drawingStateBlock)
        {
            InnerRef.SaveDrawingState(drawingStateBlock);
        }

        /// <summary>
        /// Replaces the parameters that GetTextRenderingParams returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(
            ITextRenderingParams value)
        {
            InnerRef.SetTextRenderingParams(value);
        }

        /// <summary>
        /// The error info and the out effect come straight from the inner object. The proxy does
        /// not check the result, so any check before using effect falls to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryCreateEffect(
            EffectID effectID,
            out IEffect effect)
        {
            return InnerRef.TryCreateEffect(effectID, out effect);
        }

        /// <summary>
        /// Returns the IDirect2DFactory1-typed factory.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// Must be explicit because IFactoryProperty declares Factory as IDirect2DFactory, and a
        /// property of another type cannot implement it implicitly; the cast reaches the inner
        /// object's own IFactoryProperty member.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
