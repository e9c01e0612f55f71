/*
 * Wraps an IRenderTarget in a proxy that implements the same interface by forwarding every
 * property and method to InnerRef, the reference the ObjectRefProxy base exposes. The constructor
 * hands the wrapped object and its options to that base and keeps no fields of its own. So the
 * proxy adds no checks, conversions, caching or ordering rules. Argument values, nulls and
 * returned objects such as brushes, bitmaps, layers and tag pairs pass unchanged between the
 * caller and the inner target.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Public and not sealed, so a subclass can build on it, but no member here is virtual, so a
    /// subclass cannot override any of them.
    /// </summary>
    public class RenderTargetProxy
        : ObjectRefProxy<IRenderTarget>,
          IRenderTarget
    {
        /// <summary>
        /// No check is made on objectRef or proxyOptions here; both go to the base constructor
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RenderTargetProxy(IRenderTarget objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Both accessors go to InnerRef on every call, so a value set through the proxy is read
        /// back from the inner target, not from a copy held here.
        /// </summary>
        public AntialiasMode AntialiasMode
        {
            // AggressiveInlining only asks the JIT to inline this one-line forwarder; removing it
            // would change speed, not behaviour.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.AntialiasMode;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.AntialiasMode = value;
        }

        /// <summary>
        /// The Vector2Float is forwarded as given; the proxy neither validates nor rounds it.
        /// </summary>
        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Dpi;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Dpi = value;
        }

        /// <summary>
        /// MaximumBitmapSize, PixelFormat, PixelSize and Size have only getters because
        /// IRenderTarget declares them without setters, so these values cannot be changed through
        /// the proxy.
        /// </summary>
        public Int32 MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.MaximumBitmapSize;
        }

        public DevicePixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelFormat;
        }

        /// <summary>
        /// PixelSize is integral and Size is float; any relation between them through Dpi is
        /// computed by the inner target, not here.
        /// </summary>
        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelSize;
        }

        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Size;
        }

        /// <summary>
        /// Both tags are read and written as one tuple, so setting it replaces both; EndDraw and
        /// Flush return the same tuple type.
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

        /// <summary>
        /// Setting Transform replaces the inner matrix outright; to compose with the current
        /// transform, read it, multiply, and set the product.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Transform;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Transform = value;
        }

        /// <summary>
        /// The proxy keeps no drawing state, so pairing BeginDraw with EndDraw and issuing draw
        /// calls between them follows the inner target's rules alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw() => InnerRef.BeginDraw();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear() => InnerRef.Clear();

        /// <summary>
        /// pSrcData is a raw pointer passed through as is, so the memory it points to must stay
        /// valid, and pinned if managed, for the whole call; size, stride and buffer length are not
        /// checked against each other here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, Int32 stride, BitmapProperties bitmapProperties)
            => InnerRef.CreateBitmap(size, pSrcData, stride, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties = null)
            => InnerRef.CreateBitmap(bitmapSource, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties = null, BrushProperties? brushProperties = null)
            => InnerRef.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        /// <summary>
        /// Every argument is passed on explicitly, so the inner target's own parameter defaults
        /// never apply. A caller typed as RenderTargetProxy gets the defaults declared here, while
        /// one holding IRenderTarget gets the interface's, because C# binds default values by the
        /// static type at the call site.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize = null, SizeInt32? desiredPixelSize = null, DevicePixelFormat? desiredPixelFormat = null, CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
            => InnerRef.CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);

        /// <summary>
        /// startIndex and length are not range-checked here; they reach the inner target as given,
        /// together with the caller's list.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> gradientStops, Int32 startIndex, Int32 length, Gamma colorInterpolationGamma = Gamma.StandardRgb, ExtendMode extendMode = ExtendMode.Clamp)
            => InnerRef.CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = null)
            => InnerRef.CreateLayer(size);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
            => InnerRef.CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
            => InnerRef.CreateMesh();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
            => InnerRef.CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);

        /// <summary>
        /// Three overloads, chosen by the static type of the first argument (IBitmapLock,
        /// IDeviceBitmap or IDxgiSurface); each forwards to the inner overload with the same
        /// parameter type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = null)
            => InnerRef.CreateSharedBitmap(bitmapLock, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = null)
            => InnerRef.CreateSharedBitmap(bitmap, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDxgiSurface surface, BitmapProperties? bitmapProperties = null)
            => InnerRef.CreateSharedBitmap(surface, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties = null)
            => InnerRef.CreateSolidColorBrush(color, brushProperties);

        /// <summary>
        /// Null dstRect and srcRect, the 1f opacity and Linear interpolation are forwarded
        /// literally; the inner target decides what a null rectangle means.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect = null, float opacity = 1f, InterpolationMode interpolationMode = InterpolationMode.Linear, RectFloat? srcRect = null)
            => InnerRef.DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
            => InnerRef.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
            => InnerRef.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
            => InnerRef.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
            => InnerRef.DrawRectangle(rect, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
            => InnerRef.DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);

        /// <summary>
        /// Unlike DrawTextLayout, options and measuringMode have no defaults here, so callers of
        /// the proxy must pass both.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, TextMeasuringMode measuringMode)
            => InnerRef.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
            => InnerRef.DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);

        /// <summary>
        /// Returns the inner target's tag pair directly; the proxy stores nothing from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) EndDraw()
            => InnerRef.EndDraw();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorRgba128Float clearColor)
            => InnerRef.Fill(clearColor);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
            => InnerRef.FillEllipse(ellipse, brush);

        /// <summary>
        /// opacityBrush is optional and reaches the inner target as null when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush? opacityBrush = null)
            => InnerRef.FillGeometry(geometry, brush, opacityBrush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush)
            => InnerRef.FillMesh(mesh, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, OpacityMaskContent content, RectFloat? dstRect = null, RectFloat? srcRect = null)
            => InnerRef.FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush)
            => InnerRef.FillRectangle(rect, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
            => InnerRef.FillRoundedRectangle(roundedRect, brush);

        /// <summary>
        /// Like EndDraw, hands back the inner target's tag pair without keeping it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) Flush()
            => InnerRef.Flush();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams()
            => InnerRef.GetTextRenderingParams();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Boolean IsSupported(RenderTargetProperties renderTargetProperties)
            => InnerRef.IsSupported(renderTargetProperties);

        /// <summary>
        /// No clip or layer stack is kept here, so matching each Pop with an earlier Push of the
        /// same kind is up to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
            => InnerRef.PopAxisAlignedClip();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
            => InnerRef.PopLayer();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
            => InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
            => InnerRef.PushLayer(layer, layerParameters);

        /// <summary>
        /// The state block is supplied and owned by the caller; the proxy only passes it to the
        /// inner target.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
            => InnerRef.RestoreDrawingState(drawingStateBlock);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
            => InnerRef.SaveDrawingState(drawingStateBlock);

        /// <summary>
        /// A null value is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams? value)
            => InnerRef.SetTextRenderingParams(value);

        /// <summary>
        /// Typed as IDirect2DFactory1 and read from the inner target on each access.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// IFactoryProperty declares Factory as IDirect2DFactory, which clashes with the
        /// IDirect2DFactory1 property above, so it is implemented explicitly. InnerRef is cast to
        /// IFactoryProperty so the call reaches the inner object's implementation of that interface
        /// member, even if the inner object implements it explicitly too.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
