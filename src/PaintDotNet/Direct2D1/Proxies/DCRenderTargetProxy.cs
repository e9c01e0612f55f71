/*
 * Lets a DC render target be used through the proxy layer. DCRenderTargetProxyFactory casts a
 * general IObjectRef and builds a DCRenderTargetProxy. That proxy implements IDCRenderTarget by
 * sending every call, property read and property write to InnerRef from the ObjectRefProxy base.
 * The proxy has no fields, so drawing state such as Transform, Dpi, the antialias modes and Tags
 * lives only on the inner target. Bitmaps, brushes, layers and other results come back exactly as
 * the inner target produces them. The inner target's call-order rules, such as drawing between
 * BeginDraw and EndDraw and popping whatever was pushed, carry through unchanged.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Holds no state, so one instance can build proxies for any number of refs; each call produces
    /// a new DCRenderTargetProxy.
    /// </summary>
    internal sealed class DCRenderTargetProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when the ref is not an IDCRenderTarget;
            // proxyOptions is handed to the base unchanged.
            return new DCRenderTargetProxy((IDCRenderTarget)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Every member is a one-line forward to InnerRef. AggressiveInlining on each one asks the JIT
    /// to fold the forwarder into its caller, keeping the per-call cost of the proxy small.
    /// </summary>
    public class DCRenderTargetProxy
        : ObjectRefProxy<IDCRenderTarget>,
        IDCRenderTarget
    {
        /// <summary>
        /// Both arguments go to the ObjectRefProxy base; this constructor does no checks of its
        /// own.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public DCRenderTargetProxy(IDCRenderTarget objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <inheritdoc cref="IDCRenderTarget.BindDC(nint, RectInt32)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void BindDC(nint hdc, RectInt32 subRect)
        {
            // The device-context handle and the sub-rectangle pass through unchecked. In Direct2D,
            // a DC render target must be bound to a DC before BeginDraw.
            InnerRef.BindDC(hdc, subRect);
        }

        /// <inheritdoc/>
        public PaintDotNet.Direct2D.AntialiasMode AntialiasMode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // Each read asks the inner target, so there is no cached copy here that could go
                // stale.
                return InnerRef.AntialiasMode;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                // The new mode is stored only on the inner target, so a following get returns
                // whatever the inner target reports.
                InnerRef.AntialiasMode = value;
            }
        }

        /// <inheritdoc/>
        public Vector2Float Dpi
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Dpi;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                // In Direct2D, a size in DIPs equals the pixel size × 96 / DPI. For example, a
                // 200×100 pixel target with Dpi 192 reports a Size of 100×50.
                InnerRef.Dpi = value;
            }
        }

        /// <inheritdoc/>
        public int MaximumBitmapSize
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.MaximumBitmapSize;
            }
        }

        /// <inheritdoc/>
        public PaintDotNet.Direct2D1.DevicePixelFormat PixelFormat
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.PixelFormat;
            }
        }

        /// <inheritdoc/>
        public SizeInt32 PixelSize
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // PixelSize counts whole pixels, while Size below is a float size; both values
                // come straight from the inner target on each read.
                return InnerRef.PixelSize;
            }
        }

        /// <inheritdoc/>
        public SizeFloat Size
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Size;
            }
        }

        /// <inheritdoc/>
        public (PaintDotNet.Direct2D.Tag, PaintDotNet.Direct2D.Tag) Tags
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // The tuple is returned by value, so changing an element of the returned pair has
                // no effect until the pair is assigned back.
                return InnerRef.Tags;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                // The whole pair is replaced in one assignment. To change one tag, read Tags,
                // alter that element, and assign the pair back.
                InnerRef.Tags = value;
            }
        }

        /// <inheritdoc/>
        public TextAntialiasMode TextAntialiasMode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.TextAntialiasMode;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                // Stored only on the inner target; this setting is separate from AntialiasMode,
                // which governs non-text primitives.
                InnerRef.TextAntialiasMode = value;
            }
        }

        /// <inheritdoc/>
        public Matrix3x2Float Transform
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Transform;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                // Assigning replaces the inner target's transform outright. A caller that wants to
                // add to the current transform must first multiply with the value read from the
                // getter.
                InnerRef.Transform = value;
            }
        }

        /// <inheritdoc cref="IRenderTarget.BeginDraw"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            // Starts a drawing batch on the inner target. As Direct2D requires, the draw, fill,
            // clip and layer calls below belong between this call and EndDraw.
            InnerRef.BeginDraw();
        }

        /// <inheritdoc cref="IRenderTarget.Clear"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            InnerRef.Clear();
        }

        /// <inheritdoc cref="IRenderTarget.CreateBitmap(SizeInt32, void*, int, BitmapProperties)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties bitmapProperties)
        {
            // The pointer and stride reach the inner target untouched. The proxy neither pins nor
            // checks them, so the caller must keep the memory fixed and valid for the whole call.
            return InnerRef.CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        /// <inheritdoc cref="IRenderTarget.CreateBitmap(IBitmapSource, BitmapProperties?)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties = default)
        {
            // A null bitmapProperties is passed on as null, leaving the choice of properties to
            // the inner target.
            return InnerRef.CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <inheritdoc cref="IRenderTarget.CreateBitmapBrush(IDeviceBitmap, BitmapBrushProperties?, BrushProperties?)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties = default, BrushProperties? brushProperties = default)
        {
            // Both optional property sets default to null here. C# fills in optional arguments
            // from the caller's static type, so these defaults apply only to calls made on
            // DCRenderTargetProxy. Calls made through IRenderTarget use that interface's defaults,
            // and keeping the two equal makes both call paths behave alike.
            return InnerRef.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <inheritdoc cref="IRenderTarget.CreateCompatibleRenderTarget(SizeFloat?, SizeInt32?, DevicePixelFormat?, CompatibleRenderTargetOptions)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize = default, SizeInt32? desiredPixelSize = default, DevicePixelFormat? desiredPixelFormat = default, CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
        {
            // All four arguments go through as given. Null sizes, a null format and None options
            // reach the inner target, leaving any null value for it to resolve.
            return InnerRef.CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        /// <inheritdoc cref="IRenderTarget.CreateGradientStopCollection(IReadOnlyList{GradientStopFloat}, int, int, Gamma, ExtendMode)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(System.Collections.Generic.IReadOnlyList<GradientStopFloat> gradientStops, int startIndex, int length, Gamma colorInterpolationGamma = Gamma.StandardRgb, ExtendMode extendMode = ExtendMode.Clamp)
        {
            // startIndex and length are forwarded with no range check. For example, 6 stops with
            // startIndex 5 and length 3 still reach the inner target unchanged.
            return InnerRef.CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }

        /// <inheritdoc cref="IRenderTarget.CreateLayer(SizeFloat?)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = default)
        {
            return InnerRef.CreateLayer(size);
        }

        /// <inheritdoc cref="IRenderTarget.CreateLinearGradientBrush(LinearGradientBrushProperties, BrushProperties?, IGradientStopCollection)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            // brushProperties has no default on this method, so callers must pass it, possibly as
            // null, ahead of the gradient stop collection.
            return InnerRef.CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <inheritdoc cref="IRenderTarget.CreateMesh"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return InnerRef.CreateMesh();
        }

        /// <inheritdoc cref="IRenderTarget.CreateRadialGradientBrush(RadialGradientBrushProperties, BrushProperties?, IGradientStopCollection)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return InnerRef.CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <inheritdoc cref="IRenderTarget.CreateSharedBitmap(IBitmapLock, BitmapProperties?)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = default)
        {
            // The three CreateSharedBitmap overloads differ only in the kind of source: a bitmap
            // lock, a device bitmap or a DXGI surface. The compiler picks the overload from the
            // argument's static type, and each one forwards to the matching inner overload.
            return InnerRef.CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        /// <inheritdoc cref="IRenderTarget.CreateSharedBitmap(IDeviceBitmap, BitmapProperties?)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = default)
        {
            return InnerRef.CreateSharedBitmap(bitmap, bitmapProperties);
        }

        /// <inheritdoc cref="IRenderTarget.CreateSharedBitmap(IDxgiSurface, BitmapProperties?)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(PaintDotNet.Dxgi.IDxgiSurface surface, BitmapProperties? bitmapProperties = default)
        {
            return InnerRef.CreateSharedBitmap(surface, bitmapProperties);
        }

        /// <inheritdoc cref="IRenderTarget.CreateSolidColorBrush(ColorRgba128Float, BrushProperties?)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties = default)
        {
            return InnerRef.CreateSolidColorBrush(color, brushProperties);
        }

        /// <inheritdoc cref="IRenderTarget.DrawBitmap(IDeviceBitmap, RectFloat?, float, InterpolationMode, RectFloat?)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect = default, float opacity = 1, InterpolationMode interpolationMode = InterpolationMode.Linear, RectFloat? srcRect = default)
        {
            // The defaults here are null rectangles, opacity 1 and Linear interpolation. The proxy
            // does not clamp opacity, so a value such as 1.5 reaches the inner target as is.
            InnerRef.DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect);
        }

        /// <inheritdoc cref="IRenderTarget.DrawEllipse(EllipseFloat, IBrush, float, IStrokeStyle)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = null)
        {
            // strokeWidth defaults to 1 and strokeStyle to null. Neither is checked here, so a
            // zero or negative width reaches the inner target unchanged.
            InnerRef.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IRenderTarget.DrawGeometry(IGeometry, IBrush, float, IStrokeStyle)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = null)
        {
            InnerRef.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IRenderTarget.DrawLine(Point2Float, Point2Float, IBrush, float, IStrokeStyle)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = null)
        {
            // Uses the same stroke defaults as DrawEllipse; the two points are passed by value in
            // the order given.
            InnerRef.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IRenderTarget.DrawRectangle(RectFloat, IBrush, float, IStrokeStyle)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = null)
        {
            InnerRef.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IRenderTarget.DrawRoundedRectangle(RoundedRectFloat, IBrush, float, IStrokeStyle)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = null)
        {
            InnerRef.DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IRenderTarget.DrawText(string, PaintDotNet.DirectWrite.ITextFormat, RectFloat, IBrush, DrawTextOptions, PaintDotNet.DirectWrite.TextMeasuringMode)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, PaintDotNet.DirectWrite.ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, PaintDotNet.DirectWrite.TextMeasuringMode measuringMode)
        {
            // DrawText declares no defaults, so options and measuringMode must always be supplied.
            // DrawTextLayout below instead defaults options to EnableColorFont.
            InnerRef.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }

        /// <inheritdoc cref="IRenderTarget.DrawTextLayout(Point2Float, PaintDotNet.DirectWrite.ITextLayout, IBrush, DrawTextOptions)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, PaintDotNet.DirectWrite.ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            InnerRef.DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }

        /// <inheritdoc cref="IRenderTarget.EndDraw"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public (PaintDotNet.Direct2D.Tag, PaintDotNet.Direct2D.Tag) EndDraw()
        {
            // Ends the batch begun by BeginDraw and returns the inner target's tag pair unchanged.
            // The proxy records nothing about whether a batch is open.
            return InnerRef.EndDraw();
        }

        /// <inheritdoc cref="IRenderTarget.Fill(ColorRgba128Float)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorRgba128Float clearColor)
        {
            // Fill takes the color explicitly, while Clear above takes none; each call goes to its
            // own inner member.
            InnerRef.Fill(clearColor);
        }

        /// <inheritdoc cref="IRenderTarget.FillEllipse(EllipseFloat, IBrush)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
        {
            InnerRef.FillEllipse(ellipse, brush);
        }

        /// <inheritdoc cref="IRenderTarget.FillGeometry(IGeometry, IBrush, IBrush)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush = null)
        {
            InnerRef.FillGeometry(geometry, brush, opacityBrush);
        }

        /// <inheritdoc cref="IRenderTarget.FillMesh(IMesh, IBrush)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush)
        {
            InnerRef.FillMesh(mesh, brush);
        }

        /// <inheritdoc cref="IRenderTarget.FillOpacityMask(IDeviceBitmap, IBrush, OpacityMaskContent, RectFloat?, RectFloat?)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, OpacityMaskContent content, RectFloat? dstRect = default, RectFloat? srcRect = default)
        {
            InnerRef.FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);
        }

        /// <inheritdoc cref="IRenderTarget.FillRectangle(RectFloat, IBrush)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush)
        {
            InnerRef.FillRectangle(rect, brush);
        }

        /// <inheritdoc cref="IRenderTarget.FillRoundedRectangle(RoundedRectFloat, IBrush)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
        {
            InnerRef.FillRoundedRectangle(roundedRect, brush);
        }

        /// <inheritdoc cref="IRenderTarget.Flush"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public (PaintDotNet.Direct2D.Tag, PaintDotNet.Direct2D.Tag) Flush()
        {
            // Returns the same kind of tag pair as EndDraw. In Direct2D, however, Flush leaves the
            // batch open so drawing can continue afterwards.
            return InnerRef.Flush();
        }

        /// <inheritdoc cref="IRenderTarget.GetTextRenderingParams"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams()
        {
            // Returns the inner target's params object as is.
            return InnerRef.GetTextRenderingParams();
        }

        /// <inheritdoc cref="IRenderTarget.IsSupported(RenderTargetProperties)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
        {
            // The answer comes entirely from the inner target; the proxy adds no logic of its own.
            return InnerRef.IsSupported(renderTargetProperties);
        }

        /// <inheritdoc cref="IRenderTarget.PopAxisAlignedClip"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            // As Direct2D requires, each pop must match an earlier PushAxisAlignedClip, in reverse
            // order, before EndDraw. The proxy keeps no stack to check this.
            InnerRef.PopAxisAlignedClip();
        }

        /// <inheritdoc cref="IRenderTarget.PopLayer"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            // Pairs with PushLayer in the same way. Clips and layers share a single nesting order
            // in Direct2D, so a layer pushed after a clip must be popped first.
            InnerRef.PopLayer();
        }

        /// <inheritdoc cref="IRenderTarget.PushAxisAlignedClip(RectFloat, AntialiasMode)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        /// <inheritdoc cref="IRenderTarget.PushLayer(ILayer, LayerParameters)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
        {
            InnerRef.PushLayer(layer, layerParameters);
        }

        /// <inheritdoc cref="IRenderTarget.RestoreDrawingState(IDrawingStateBlock)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            // Applies the state that an earlier SaveDrawingState wrote into the same caller-owned
            // block, so that save must come first.
            InnerRef.RestoreDrawingState(drawingStateBlock);
        }

        /// <inheritdoc cref="IRenderTarget.SaveDrawingState(IDrawingStateBlock)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            // Fills the block from the inner target's current drawing state; the block belongs to
            // the caller and can be reused across saves.
            InnerRef.SaveDrawingState(drawingStateBlock);
        }

        /// <inheritdoc cref="IRenderTarget.SetTextRenderingParams(ITextRenderingParams)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams value)
        {
            // Replaces the inner target's current params object; GetTextRenderingParams above
            // reads it back.
            InnerRef.SetTextRenderingParams(value);
        }

        /// <inheritdoc/>
        public IDirect2DFactory1 Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Factory;
            }
        }

        /// <inheritdoc/>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // The cast reaches IFactoryProperty.Factory on the inner target. That member is
                // separate from the public IDirect2DFactory1 property returned above.
                return ((IFactoryProperty)InnerRef).Factory;
            }
        }
    }
}
