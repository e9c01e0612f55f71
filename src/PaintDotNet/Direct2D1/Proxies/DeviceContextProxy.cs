/*
 * Wraps an IDeviceContext as an ObjectRefProxy that still satisfies IDeviceContext and the
 * interfaces it inherits, IRenderTarget and IFactoryProperty among them. Every property and method
 * forwards to InnerRef from the base proxy. The proxy keeps no state of its own, so reads return
 * what the wrapped context holds now and writes land on it directly. Some members exist under both
 * IDeviceContext and IRenderTarget shapes; for the IRenderTarget-shaped ones, the proxy casts
 * InnerRef to IRenderTarget so the call binds to that interface's declaration. Call order, such as
 * BeginDraw before drawing and EndDraw after, is left to the wrapped context.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class DeviceContextProxy
        : ObjectRefProxy<IDeviceContext>
        , IDeviceContext
    {
        /// <summary>
        /// Passes the wrapped context and options straight to the base proxy with no checks here,
        /// so any validation of a null or unsuitable reference happens in ObjectRefProxy, if
        /// anywhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceContextProxy(IDeviceContext objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public IDevice Device 
        { 
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Device;
        }

        /// <summary>
        /// The getter and setter below go to InnerRef on every access, with nothing cached in the
        /// proxy. A value set through another reference to the same context is therefore seen here
        /// at once.
        /// </summary>
        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.PrimitiveBlend = value;
        }

        public RenderingControls RenderingControls
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RenderingControls;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.RenderingControls = value;
        }

        public UnitMode UnitMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.UnitMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.UnitMode = value;
        }

        /// <summary>
        /// The pointer is handed on unchanged; the proxy neither pins, copies nor checks it, so the
        /// caller must keep the memory behind pSrcData valid and matching stride for the whole
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap1 CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties1 bitmapProperties) => InnerRef.CreateBitmap(size, pSrcData, stride, bitmapProperties);

        /// <summary>
        /// Overload that takes BitmapProperties1 and returns IDeviceBitmap1; a null
        /// bitmapProperties is passed on as null for the wrapped context to interpret.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateBitmap(IBitmapSource bitmapSource, BitmapProperties1? bitmapProperties = null) => InnerRef.CreateBitmap(bitmapSource, bitmapProperties);

        /// <summary>
        /// Public overload returning IBitmapBrush1. IRenderTarget's version has the same parameters
        /// but a different return type, so it can only be implemented explicitly, as done further
        /// down.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush1 CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties = null, BrushProperties? brushProperties = null) => InnerRef.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList() => InnerRef.CreateCommandList();

        /// <summary>
        /// startIndex and length are not range-checked here; together they pick the slice of the
        /// list that is forwarded, e.g. startIndex 2 and length 3 select stops 2, 3 and 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection1 CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> straightAlphaGradientStops, int startIndex, int length, ColorSpace preInterpolationSpace, ColorSpace postInterpolationSpace, BufferPrecision bufferPrecision, ExtendMode extendMode, ColorInterpolationMode colorInterpolationMode)
            => InnerRef.CreateGradientStopCollection(straightAlphaGradientStops, startIndex, length, preInterpolationSpace, postInterpolationSpace, bufferPrecision, extendMode, colorInterpolationMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(IDeviceImage image, ImageBrushProperties imageBrushProperties, BrushProperties? brushProperties = null) => InnerRef.CreateImageBrush(image, imageBrushProperties, brushProperties);

        /// <summary>
        /// Has no default for bitmapProperties, so a call with only a surface binds to the
        /// IRenderTarget-shaped CreateSharedBitmap further down, whose second parameter is
        /// optional, and yields an IDeviceBitmap instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateSharedBitmap(IDxgiSurface surface, BitmapProperties1? bitmapProperties) => InnerRef.CreateSharedBitmap(surface, bitmapProperties);

        /// <summary>
        /// Six-parameter form with an optional perspective transform; the five-parameter
        /// IRenderTarget form below routes here too, passing a null transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect = null, float opacity = 1, InterpolationMode interpolationMode = InterpolationMode.Linear, RectFloat? srcRect = null, Matrix4x4Float? perspectiveTransform = null) => InnerRef.DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, perspectiveTransform);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(IDeviceImage image, Point2Float? targetOffset = null, RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver) => InnerRef.DrawImage(image, targetOffset, imageRect, interpolationMode, compositeMode);

        /// <summary>
        /// Variant without an OpacityMaskContent argument; the variant that takes one goes through
        /// IRenderTarget further down.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect = null, RectFloat? srcRect = null) => InnerRef.FillOpacityMask(opacityMask, brush, dstRect, srcRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(IDeviceImage image) => InnerRef.GetImageLocalBounds(image);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(IDeviceImage image) => InnerRef.GetImageWorldBounds(image);

        /// <summary>
        /// GetTarget and SetTarget both go straight to the wrapped context, so the proxy never
        /// holds its own reference to the current target image.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetTarget() => InnerRef.GetTarget();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(IEffect effect, int input, RectFloat inputRect) => InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision) => InnerRef.IsBufferPrecisionSupported(bufferPrecision);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(DxgiFormat format) => InnerRef.IsDxgiFormatSupported(format);

        /// <summary>
        /// Takes LayerParameters1; the LayerParameters overload below goes through IRenderTarget
        /// instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters1 layerParameters) => InnerRef.PushLayer(layer, layerParameters);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(IDeviceImage target) => InnerRef.SetTarget(target);

        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.AntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.AntialiasMode = value;
        }

        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Dpi;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Dpi = value;
        }

        /// <summary>
        /// These read-only values are fetched from InnerRef on each access, so a size or format
        /// change on the wrapped context shows up without refreshing the proxy.
        /// </summary>
        public int MaximumBitmapSize { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.MaximumBitmapSize; }

        public DevicePixelFormat PixelFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelFormat; }

        public SizeInt32 PixelSize { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelSize; }

        public SizeFloat Size { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Size; }

        /// <summary>
        /// Read and written as one tuple on the wrapped context; EndDraw and Flush also return a
        /// pair of the same type.
        /// </summary>
        public (Tag, Tag) Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Tags;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Tags = value;
        }

        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.TextAntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.TextAntialiasMode = value;
        }

        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Transform = value;
        }

        /// <summary>
        /// Only forwards; the proxy does not track whether a draw is open, so pairing BeginDraw
        /// with EndDraw is the caller's duty.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw() => InnerRef.BeginDraw();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear() => InnerRef.Clear();

        /// <summary>
        /// The cast makes the call bind to IRenderTarget's CreateBitmap, which takes
        /// BitmapProperties and returns IDeviceBitmap, rather than to the IDeviceContext overload
        /// above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties bitmapProperties) => ((IRenderTarget)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties = null) => ((IRenderTarget)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);

        /// <summary>
        /// Explicit because its signature matches the public IBitmapBrush1 overload except for the
        /// return type. It is reached only through an IRenderTarget-typed reference and is the only
        /// forwarding member here without the inlining hint.
        /// </summary>
        IBitmapBrush IRenderTarget.CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties) => ((IRenderTarget)InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize = null, SizeInt32? desiredPixelSize = null, DevicePixelFormat? desiredPixelFormat = null, CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None) => ((IRenderTarget)InnerRef).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> gradientStops, int startIndex, int length, Gamma colorInterpolationGamma = Gamma.StandardRgb, ExtendMode extendMode = ExtendMode.Clamp) => ((IRenderTarget)InnerRef).CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = null) => ((IRenderTarget)InnerRef).CreateLayer(size);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection) => ((IRenderTarget)InnerRef).CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh() => InnerRef.CreateMesh();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection) => ((IRenderTarget)InnerRef).CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);

        /// <summary>
        /// The three CreateSharedBitmap overloads from here on differ only in the source they share
        /// from, a bitmap lock, another device bitmap or a DXGI surface, and each binds through
        /// IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = null) => ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmapLock, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = null) => ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmap, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDxgiSurface surface, BitmapProperties? bitmapProperties = null) => ((IRenderTarget)InnerRef).CreateSharedBitmap(surface, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties = null) => ((IRenderTarget)InnerRef).CreateSolidColorBrush(color, brushProperties);

        /// <summary>
        /// Passing default(Matrix4x4Float?) explicitly makes overload resolution on InnerRef pick
        /// the six-parameter DrawBitmap with no perspective transform. Leaving it out would bind to
        /// the five-parameter overload instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect = null, float opacity = 1, InterpolationMode interpolationMode = InterpolationMode.Linear, RectFloat? srcRect = null) => InnerRef.DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, default(Matrix4x4Float?));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null) => ((IRenderTarget)InnerRef).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null) => ((IRenderTarget)InnerRef).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null) => ((IRenderTarget)InnerRef).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null) => ((IRenderTarget)InnerRef).DrawRectangle(rect, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null) => ((IRenderTarget)InnerRef).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);

        /// <summary>
        /// Called on InnerRef without a cast, so the text draw goes to whichever DrawText the
        /// wrapped context exposes for these six parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, TextMeasuringMode measuringMode) => InnerRef.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont) => ((IRenderTarget)InnerRef).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);

        /// <summary>
        /// Returns the tag pair reported by the wrapped context for the draw that is ending.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) EndDraw() => InnerRef.EndDraw();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorRgba128Float clearColor) => InnerRef.Fill(clearColor);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush) => InnerRef.FillEllipse(ellipse, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush? opacityBrush = null) => ((IRenderTarget)InnerRef).FillGeometry(geometry, brush, opacityBrush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush) => InnerRef.FillMesh(mesh, brush);

        /// <summary>
        /// IRenderTarget form that takes an explicit OpacityMaskContent, distinct from the
        /// content-less device context form above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, OpacityMaskContent content, RectFloat? dstRect = null, RectFloat? srcRect = null) => ((IRenderTarget)InnerRef).FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush) => InnerRef.FillRectangle(rect, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush) => InnerRef.FillRoundedRectangle(roundedRect, brush);

        /// <summary>
        /// Forwards a flush of pending drawing and returns the wrapped context's tag pair, without
        /// ending the draw.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) Flush() => InnerRef.Flush();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams() => InnerRef.GetTextRenderingParams();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties) => InnerRef.IsSupported(renderTargetProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip() => InnerRef.PopAxisAlignedClip();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer() => InnerRef.PopLayer();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode) => InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);

        /// <summary>
        /// Takes the older LayerParameters type and binds through IRenderTarget; the
        /// LayerParameters1 overload above goes to the device context directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters) => ((IRenderTarget)InnerRef).PushLayer(layer, layerParameters);

        /// <summary>
        /// Save and restore both work on the caller's state block, which the proxy only passes on;
        /// the block, not the proxy, carries the saved state.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock) => InnerRef.RestoreDrawingState(drawingStateBlock);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock) => InnerRef.SaveDrawingState(drawingStateBlock);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams value) => InnerRef.SetTextRenderingParams(value);

        /// <summary>
        /// Returns error information instead of throwing, and the out effect is whatever the
        /// wrapped context assigns, so callers should inspect the result before using effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect effect) => InnerRef.TryCreateEffect(effectID, out effect);

        /// <summary>
        /// Public Factory typed as IDirect2DFactory1; the IFactoryProperty version with the base
        /// factory type must therefore be implemented explicitly below.
        /// </summary>
        public IDirect2DFactory1 Factory { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Factory; }

        /// <summary>
        /// Casting InnerRef to IFactoryProperty makes the wrapped context's own implementation of
        /// that interface answer, rather than its IDirect2DFactory1 property.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ((IFactoryProperty)InnerRef).Factory; }
    }
}
