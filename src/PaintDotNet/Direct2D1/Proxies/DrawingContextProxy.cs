/*
 * Wraps an IDrawingContext in a proxy that implements the same interface by forwarding every
 * property and method to the wrapped object exposed by the base class as InnerRef. Each member
 * casts InnerRef to the interface that declares it, so that same-named overloads from
 * IDeviceContext, IRenderTarget, IEffectFactory, the factory-property interfaces and
 * IResourceCache reach the intended inner member. Arguments, out parameters and results pass
 * through unchanged, and objects returned by the inner context are handed back as they are rather
 * than wrapped. The proxy keeps no drawing state of its own. Call-order rules such as BeginDraw
 * before EndDraw, or a pop for each push, are therefore enforced, if at all, by the wrapped
 * context.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Takes its wrapped reference from the ObjectRefProxy base and implements IDrawingContext
    /// itself, so an instance can be passed anywhere the wrapped context is expected.
    /// </summary>
    internal class DrawingContextProxy
        : ObjectRefProxy<IDrawingContext>,
        IDrawingContext
    {
        /// <summary>
        /// Hands both arguments straight to the base constructor and adds no checks of its own, so
        /// any handling of a null objectRef or of the options happens in the base class.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawingContextProxy(IDrawingContext objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        // IDrawingContext

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceContext GetDeviceContext()
        {
            // No cast is needed because IDrawingContext declares this method directly. The device
            // context comes straight from the inner object and is not wrapped in a proxy, so
            // callers using it bypass this proxy.
            return this.InnerRef.GetDeviceContext();
        }

        // IDeviceContext

        public IDevice Device
        {
            // Read on every access from the inner context; nothing is cached here, so the value
            // always reflects the inner object's current device.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceContext)this.InnerRef).Device;
        }

        /// <summary>
        /// Get and set both write through to the inner context, and the proxy stores no copy, so a
        /// get after a set returns whatever the inner object reports.
        /// </summary>
        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceContext)this.InnerRef).PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDeviceContext)this.InnerRef).PrimitiveBlend = value;
        }

        /// <summary>
        /// Same write-through pattern as PrimitiveBlend: the setter changes the inner context's
        /// controls directly.
        /// </summary>
        public RenderingControls RenderingControls
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceContext)this.InnerRef).RenderingControls;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDeviceContext)this.InnerRef).RenderingControls = value;
        }

        public UnitMode UnitMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceContext)this.InnerRef).UnitMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDeviceContext)this.InnerRef).UnitMode = value;
        }

        /// <summary>
        /// The buffer pointer and stride are forwarded unchanged and never read here, so the memory
        /// must stay valid for the duration of the inner call. The BitmapProperties1 parameter type
        /// is what separates this IDeviceContext overload from the IRenderTarget one further down,
        /// which takes BitmapProperties and returns IDeviceBitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap1 CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties1 bitmapProperties)
        {
            return ((IDeviceContext)this.InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        /// <summary>
        /// A null bitmapProperties is passed through as null, leaving it to the inner context to
        /// decide what properties to use.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateBitmap(IBitmapSource bitmapSource, BitmapProperties1? bitmapProperties = null)
        {
            return ((IDeviceContext)this.InnerRef).CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// This public version returns IBitmapBrush1. The IRenderTarget version has the same
        /// parameters but returns IBitmapBrush, and C# allows only one of the two to be public, so
        /// that one is implemented explicitly below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush1 CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties = null, BrushProperties? brushProperties = null)
        {
            return ((IDeviceContext)this.InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList()
        {
            return ((IDeviceContext)this.InnerRef).CreateCommandList();
        }

        /// <summary>
        /// No range check is made here; startIndex and length are forwarded as given, and
        /// validating them against the list is left to the inner context.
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
            // The cast to IDeviceContext picks this overload, which takes color spaces, buffer
            // precision and an interpolation mode. IRenderTarget declares a shorter overload that
            // takes a gamma value instead.
            return ((IDeviceContext)this.InnerRef).CreateGradientStopCollection(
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
        /// imageBrushProperties is required, while brushProperties may be null and is forwarded as
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(IDeviceImage image, ImageBrushProperties imageBrushProperties, BrushProperties? brushProperties = null)
        {
            return ((IDeviceContext)this.InnerRef).CreateImageBrush(image, imageBrushProperties, brushProperties);
        }

        /// <summary>
        /// Unlike the IRenderTarget overload for a DXGI surface, bitmapProperties has no default
        /// here. A call with only a surface therefore binds to the IRenderTarget overload, which
        /// returns IDeviceBitmap rather than IDeviceBitmap1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateSharedBitmap(IDxgiSurface surface, BitmapProperties1? bitmapProperties)
        {
            return ((IDeviceContext)this.InnerRef).CreateSharedBitmap(surface, bitmapProperties);
        }

        /// <summary>
        /// The full IDeviceContext form with an optional perspective transform. The five-parameter
        /// DrawBitmap further down forwards to this same inner method with a null transform.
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
            ((IDeviceContext)this.InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, perspectiveTransform);
        }

        /// <summary>
        /// targetOffset and imageRect are nullable and forwarded as given; by default the mode is
        /// Linear interpolation and SourceOver compositing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(
            IDeviceImage image,
            Point2Float? targetOffset = null,
            RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            ((IDeviceContext)this.InnerRef).DrawImage(image, targetOffset, imageRect, interpolationMode, compositeMode);
        }

        /// <summary>
        /// This IDeviceContext overload has no OpacityMaskContent parameter. The IRenderTarget
        /// overload further down takes one, and the presence of that argument decides which
        /// overload a call binds to.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect = null, RectFloat? srcRect = null)
        {
            ((IDeviceContext)this.InnerRef).FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }

        /// <summary>
        /// Local and world bounds are both computed by the inner context; the proxy applies no
        /// transform of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(IDeviceImage image)
        {
            return ((IDeviceContext)this.InnerRef).GetImageLocalBounds(image);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(IDeviceImage image)
        {
            return ((IDeviceContext)this.InnerRef).GetImageWorldBounds(image);
        }

        /// <summary>
        /// Returns the inner context's current target object directly, without wrapping it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetTarget()
        {
            return ((IDeviceContext)this.InnerRef).GetTarget();
        }

        /// <summary>
        /// The input index and rectangle are forwarded unchecked.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(IEffect effect, int input, RectFloat inputRect)
        {
            ((IDeviceContext)this.InnerRef).InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        /// <summary>
        /// Capability queries are answered entirely by the inner context, so the results depend on
        /// its device.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        {
            return ((IDeviceContext)this.InnerRef).IsBufferPrecisionSupported(bufferPrecision);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(DxgiFormat format)
        {
            return ((IDeviceContext)this.InnerRef).IsDxgiFormatSupported(format);
        }

        /// <summary>
        /// Takes LayerParameters1, unlike the IRenderTarget overload that takes LayerParameters.
        /// The proxy has a single PopLayer, forwarded through IRenderTarget, for layers pushed by
        /// either overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters1 layerParameters)
        {
            ((IDeviceContext)this.InnerRef).PushLayer(layer, layerParameters);
        }

        /// <summary>
        /// Replaces the inner context's target. Later drawing calls through this proxy go to
        /// whatever target the inner object now holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(IDeviceImage target)
        {
            ((IDeviceContext)this.InnerRef).SetTarget(target);
        }

        // IRenderTarget

        public AntialiasMode AntialiasMode
        {
            // From here on, members are cast to IRenderTarget. Getters and setters still write
            // through to the inner context without caching.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IRenderTarget)this.InnerRef).AntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IRenderTarget)this.InnerRef).AntialiasMode = value;
        }

        /// <summary>
        /// Dpi is settable and forwarded as a Vector2Float, so both axes are set in a single call.
        /// </summary>
        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IRenderTarget)this.InnerRef).Dpi;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IRenderTarget)this.InnerRef).Dpi = value;
        }

        /// <summary>
        /// MaximumBitmapSize, PixelFormat, PixelSize and Size are read-only and re-read from the
        /// inner context on every access.
        /// </summary>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IRenderTarget)this.InnerRef).MaximumBitmapSize;
        }

        public DevicePixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IRenderTarget)this.InnerRef).PixelFormat;
        }

        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IRenderTarget)this.InnerRef).PixelSize;
        }

        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IRenderTarget)this.InnerRef).Size;
        }

        /// <summary>
        /// A settable pair of Tag values. EndDraw and Flush return the same tuple type from the
        /// inner context.
        /// </summary>
        public (Tag, Tag) Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IRenderTarget)this.InnerRef).Tags;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IRenderTarget)this.InnerRef).Tags = value;
        }

        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IRenderTarget)this.InnerRef).TextAntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IRenderTarget)this.InnerRef).TextAntialiasMode = value;
        }

        /// <summary>
        /// Transform is read and written directly on the inner context, so a transform set here
        /// affects every later draw call that goes through the inner object.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IRenderTarget)this.InnerRef).Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IRenderTarget)this.InnerRef).Transform = value;
        }

        /// <summary>
        /// Only forwards the call; the proxy records nothing about whether drawing has begun.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            ((IRenderTarget)this.InnerRef).BeginDraw();
        }

        /// <summary>
        /// Takes no color, unlike Fill below, which passes an explicit color.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            ((IRenderTarget)this.InnerRef).Clear();
        }

        /// <summary>
        /// Same parameter shape as the IDeviceContext pointer overload above; the type of
        /// bitmapProperties (BitmapProperties here) decides which one a call binds to. The pointer
        /// is again forwarded without being read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties bitmapProperties)
        {
            return ((IRenderTarget)this.InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        /// <summary>
        /// The bitmapSource overload for IRenderTarget; it returns IDeviceBitmap rather than
        /// IDeviceBitmap1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)this.InnerRef).CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// Explicit implementation, reachable only through an IRenderTarget-typed reference. It
        /// forwards to the inner object's IRenderTarget version, so the result is typed
        /// IBitmapBrush.
        /// </summary>
        IBitmapBrush IRenderTarget.CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties)
        {
            return ((IRenderTarget)this.InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <summary>
        /// Every size and format argument is optional and nullable, and nulls reach the inner
        /// context unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            DevicePixelFormat? desiredPixelFormat = null,
            CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
        {
            return ((IRenderTarget)this.InnerRef).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        /// <summary>
        /// The defaults here, default(Gamma) and ExtendMode.Clamp, apply only to calls made through
        /// the proxy's own type. In C#, a call made through an interface reference uses that
        /// interface's default values instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma colorInterpolationGamma = default,
            ExtendMode extendMode = ExtendMode.Clamp)
        {
            return ((IRenderTarget)this.InnerRef).CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }

        /// <summary>
        /// A null size is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = null)
        {
            return ((IRenderTarget)this.InnerRef).CreateLayer(size);
        }

        /// <summary>
        /// Needs a stop collection, typically one made by CreateGradientStopCollection.
        /// brushProperties has no default but may be passed as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return ((IRenderTarget)this.InnerRef).CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return ((IRenderTarget)this.InnerRef).CreateMesh();
        }

        /// <summary>
        /// Same argument pattern as the linear gradient brush, with radial properties in place of
        /// linear ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(
            RadialGradientBrushProperties radialGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return ((IRenderTarget)this.InnerRef).CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <summary>
        /// These three CreateSharedBitmap overloads differ only in the source type (a bitmap lock,
        /// an existing bitmap, or a DXGI surface), and the argument's type selects the overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)this.InnerRef).CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)this.InnerRef).CreateSharedBitmap(bitmap, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDxgiSurface surface, BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)this.InnerRef).CreateSharedBitmap(surface, bitmapProperties);
        }

        /// <summary>
        /// The color is a ColorRgba128Float and is forwarded unchanged; brushProperties may be
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties = null)
        {
            return ((IRenderTarget)this.InnerRef).CreateSolidColorBrush(color, brushProperties);
        }

        /// <summary>
        /// Although grouped with the IRenderTarget members, this overload casts to IDeviceContext
        /// and supplies a null perspective transform. It therefore reaches the same inner method as
        /// the six-parameter overload above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1.0f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            RectFloat? srcRect = null)
        {
            ((IDeviceContext)this.InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, null);
        }

        /// <summary>
        /// The stroke members all default to a width of 1 and a null stroke style, and both are
        /// forwarded as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            ((IRenderTarget)this.InnerRef).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            ((IRenderTarget)this.InnerRef).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            ((IRenderTarget)this.InnerRef).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            ((IRenderTarget)this.InnerRef).DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            ((IRenderTarget)this.InnerRef).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Unlike DrawTextLayout, options and measuringMode have no defaults here, so callers must
        /// always supply both.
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
            ((IRenderTarget)this.InnerRef).DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }

        /// <summary>
        /// By default, options is EnableColorFont.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IBrush defaultForegroundBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            ((IRenderTarget)this.InnerRef).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }

        /// <summary>
        /// Returns the inner context's pair of tags from EndDraw unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) EndDraw()
        {
            return ((IRenderTarget)this.InnerRef).EndDraw();
        }

        /// <summary>
        /// Passes an explicit color, unlike Clear above, which takes none.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorRgba128Float clearColor)
        {
            ((IRenderTarget)this.InnerRef).Fill(clearColor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
        {
            ((IRenderTarget)this.InnerRef).FillEllipse(ellipse, brush);
        }

        /// <summary>
        /// opacityBrush defaults to null and is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush = null)
        {
            ((IRenderTarget)this.InnerRef).FillGeometry(geometry, brush, opacityBrush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush)
        {
            ((IRenderTarget)this.InnerRef).FillMesh(mesh, brush);
        }

        /// <summary>
        /// The content argument is what separates this overload from the IDeviceContext
        /// FillOpacityMask above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            OpacityMaskContent content,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null)
        {
            ((IRenderTarget)this.InnerRef).FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush)
        {
            ((IRenderTarget)this.InnerRef).FillRectangle(rect, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
        {
            ((IRenderTarget)this.InnerRef).FillRoundedRectangle(roundedRect, brush);
        }

        /// <summary>
        /// Returns the same tuple type as EndDraw, taken directly from the inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) Flush()
        {
            return ((IRenderTarget)this.InnerRef).Flush();
        }

        /// <summary>
        /// Text rendering parameters are read from and written to the inner context through
        /// GetTextRenderingParams and SetTextRenderingParams; nothing is stored here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams()
        {
            return ((IRenderTarget)this.InnerRef).GetTextRenderingParams();
        }

        /// <summary>
        /// The inner context alone decides whether the given properties are supported.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
        {
            return ((IRenderTarget)this.InnerRef).IsSupported(renderTargetProperties);
        }

        /// <summary>
        /// Pops are forwarded one for one, and the proxy does not count pushes, so any mismatch is
        /// seen only by the inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            ((IRenderTarget)this.InnerRef).PopAxisAlignedClip();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            ((IRenderTarget)this.InnerRef).PopLayer();
        }

        /// <summary>
        /// The clip rectangle and antialias mode are forwarded unchanged; pair each push with
        /// PopAxisAlignedClip.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            ((IRenderTarget)this.InnerRef).PushAxisAlignedClip(clipRect, antialiasMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
        {
            ((IRenderTarget)this.InnerRef).PushLayer(layer, layerParameters);
        }

        /// <summary>
        /// The state block is supplied by the caller and passed as is; the proxy neither creates
        /// nor keeps one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            ((IRenderTarget)this.InnerRef).RestoreDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            ((IRenderTarget)this.InnerRef).SaveDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams value)
        {
            ((IRenderTarget)this.InnerRef).SetTextRenderingParams(value);
        }

        // IEffectFactory

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect effect)
        {
            // The inner call assigns effect, and the returned InteropErrorInfo is passed back
            // unexamined, so callers must inspect it themselves.
            return ((IEffectFactory)this.InnerRef).TryCreateEffect(effectID, out effect);
        }

        // IFactoryProperty1, IFactoryProperty

        public IDirect2DFactory1 Factory
        {
            // The public Factory returns IDirect2DFactory1 through IFactoryProperty1.
            // IFactoryProperty also declares a Factory property typed IDirect2DFactory, so that
            // one is implemented explicitly below.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty1)this.InnerRef).Factory;
        }

        /// <summary>
        /// Reachable only through an IFactoryProperty reference; it reads the inner object's
        /// IFactoryProperty view of the factory.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)this.InnerRef).Factory;
        }

        // IResourceCache

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef CreateResource(IResourceProvider resourceProvider)
        {
            // The resource provider is forwarded, and the IObjectRef produced by the inner cache
            // is returned without wrapping.
            return ((IResourceCache)this.InnerRef).CreateResource(resourceProvider);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            // interfaceType is forwarded unchanged alongside the provider, and lookup and creation
            // happen entirely inside the inner cache.
            return ((IResourceCache)this.InnerRef).GetCachedOrCreateResource(resourceProvider, interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            // Forwards the lookup and returns the inner cache's result as is, with no extra
            // handling here when nothing is cached.
            return ((IResourceCache)this.InnerRef).TryGetCachedResource(resourceProvider, interfaceType);
        }
    }
}
