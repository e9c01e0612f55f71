/*
 * Wraps an IBitmapRenderTarget so that every property, drawing call and resource-creation call on
 * this proxy is forwarded unchanged to the inner reference exposed by the
 * ObjectRefProxy<IBitmapRenderTarget> base class. The proxy keeps no state of its own. Getters
 * read from the inner target, setters write to it, and methods pass their arguments through and
 * return the inner result as is. Because nothing is cached, checked or reordered, the inner
 * target's rules on call order apply to callers of the proxy exactly as written, such as pairing
 * BeginDraw with EndDraw or matching each Push with its Pop.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Implements IBitmapRenderTarget itself, so a proxy can stand wherever a render target is
    /// expected. Its members add no validation, so null or out-of-range arguments reach the inner
    /// target and fail, if at all, there.
    /// </summary>
    public class BitmapRenderTargetProxy
        : ObjectRefProxy<IBitmapRenderTarget>,
        IBitmapRenderTarget
    {
        /// <summary>
        /// Passes both arguments straight to the ObjectRefProxy base constructor and declares no
        /// fields of its own, so every member below reaches the wrapped target only through the
        /// base class's InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitmapRenderTargetProxy(IBitmapRenderTarget objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Read from the inner target on every access rather than stored, so it reflects that
        /// target at the time of the call; the result is returned as is, and this getter does not
        /// wrap it in a proxy.
        /// </summary>
        public IDeviceBitmap Bitmap
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Bitmap;
            }
        }

        /// <summary>
        /// Both accessors forward directly and the setter keeps no copy, so the next get returns
        /// whatever the inner target reports after the assignment.
        /// </summary>
        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.AntialiasMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.AntialiasMode = value;
            }
        }

        /// <summary>
        /// The two-component Dpi vector passes through in both directions without any range check
        /// here, so any limits on its values belong to the inner target.
        /// </summary>
        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Dpi;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Dpi = value;
            }
        }

        /// <summary>
        /// Reported by the inner target only; the proxy does not enforce this limit on the sizes
        /// passed to CreateBitmap or CreateCompatibleRenderTarget.
        /// </summary>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.MaximumBitmapSize;
            }
        }

        public DevicePixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.PixelFormat;
            }
        }

        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.PixelSize;
            }
        }

        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Size;
            }
        }

        /// <summary>
        /// A pair of Tag values read from and written to the inner target. EndDraw and Flush also
        /// return a (Tag, Tag) pair, which is likewise passed back unchanged.
        /// </summary>
        public (Tag, Tag) Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Tags;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Tags = value;
            }
        }

        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.TextAntialiasMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.TextAntialiasMode = value;
            }
        }

        /// <summary>
        /// Forwarded in both directions, and the proxy does no matrix composition of its own, so
        /// what an assignment does to existing drawing state is decided by the inner target.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Transform;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Transform = value;
            }
        }

        /// <summary>
        /// The proxy does not track whether a draw is in progress, so a missing or doubled
        /// BeginDraw is caught, if at all, by the inner target rather than here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            this.InnerRef.BeginDraw();
        }

        /// <summary>
        /// Takes no color, unlike Fill further down, which passes its ColorRgba128Float on; both
        /// calls go straight to the inner target.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            this.InnerRef.Clear();
        }

        /// <summary>
        /// Unsafe overload. The raw pointer, stride and size are handed on untouched, so the caller
        /// must keep the memory at pSrcData valid for at least the duration of the call, and laid
        /// out as the inner target expects for that size and stride.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(
            SizeInt32 size,
            void* pSrcData,
            int stride,
            BitmapProperties bitmapProperties)
        {
            return InnerRef.CreateBitmap(
                size,
                pSrcData,
                stride,
                bitmapProperties);
        }

        /// <summary>
        /// bitmapProperties defaults to null here. C# takes a default value from the static type at
        /// the call site, so a call made through the IBitmapRenderTarget interface uses the
        /// interface's default rather than this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(
            IBitmapSource bitmapSource,
            BitmapProperties? bitmapProperties = null)
        {
            return InnerRef.CreateBitmap(
                bitmapSource,
                bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(
            IDeviceBitmap bitmap,
            BitmapBrushProperties? bitmapBrushProperties = null,
            BrushProperties? brushProperties = null)
        {
            return InnerRef.CreateBitmapBrush(
                bitmap,
                bitmapBrushProperties,
                brushProperties);
        }

        /// <summary>
        /// All four settings are forwarded unchanged, and the render target the inner call returns
        /// is handed back directly; this method does not wrap it in a new BitmapRenderTargetProxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            DevicePixelFormat? desiredPixelFormat = null,
            CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
        {
            return InnerRef.CreateCompatibleRenderTarget(
                desiredSize,
                desiredPixelSize,
                desiredPixelFormat,
                options);
        }

        /// <summary>
        /// startIndex and length select a span of gradientStops and are not range-checked here.
        /// When called through this type, the defaults are StandardRgb interpolation gamma and
        /// Clamp extend mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma colorInterpolationGamma = Gamma.StandardRgb,
            ExtendMode extendMode = ExtendMode.Clamp)
        {
            return InnerRef.CreateGradientStopCollection(
                gradientStops,
                startIndex,
                length,
                colorInterpolationGamma,
                extendMode);
        }

        /// <summary>
        /// A null size is passed on as null, which leaves the choice of size in that case to the
        /// inner target.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = null)
        {
            return InnerRef.CreateLayer(size);
        }

        /// <summary>
        /// brushProperties is nullable but, unlike in the single-color brush method, has no
        /// default, so callers must pass null explicitly; the radial gradient method below has the
        /// same shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return InnerRef.CreateLinearGradientBrush(
                linearGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return this.InnerRef.CreateMesh();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(
            RadialGradientBrushProperties radialGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return InnerRef.CreateRadialGradientBrush(
                radialGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        /// <summary>
        /// The three CreateSharedBitmap overloads differ only in their source type: IBitmapLock,
        /// IDeviceBitmap or IDxgiSurface. C# picks one from the argument's static type at compile
        /// time, and each overload forwards to the matching inner overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(
            IBitmapLock bitmapLock,
            BitmapProperties? bitmapProperties = null)
        {
            return InnerRef.CreateSharedBitmap(
                bitmapLock,
                bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(
            IDeviceBitmap bitmap,
            BitmapProperties? bitmapProperties = null)
        {
            return InnerRef.CreateSharedBitmap(
                bitmap,
                bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(
            IDxgiSurface surface,
            BitmapProperties? bitmapProperties = null)
        {
            return InnerRef.CreateSharedBitmap(
                surface,
                bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(
            ColorRgba128Float color,
            BrushProperties? brushProperties = null)
        {
            return InnerRef.CreateSolidColorBrush(
                color,
                brushProperties);
        }

        /// <summary>
        /// These defaults apply only to calls made through this type: full opacity of 1.0, Linear
        /// interpolation, and null rectangles, which are passed on as null for the inner target to
        /// interpret.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1.0f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            RectFloat? srcRect = null)
        {
            InnerRef.DrawBitmap(
                bitmap,
                dstRect,
                opacity,
                interpolationMode,
                srcRect);
        }

        /// <summary>
        /// DrawEllipse, DrawGeometry, DrawLine, DrawRectangle and DrawRoundedRectangle share the
        /// same defaults here, a stroke width of 1.0 and a null stroke style, and forward them
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(
            EllipseFloat ellipse,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            InnerRef.DrawEllipse(
                ellipse,
                brush,
                strokeWidth,
                strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(
            IGeometry geometry,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            InnerRef.DrawGeometry(
                geometry,
                brush,
                strokeWidth,
                strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(
            Point2Float point0,
            Point2Float point1,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            InnerRef.DrawLine(
                point0,
                point1,
                brush,
                strokeWidth,
                strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(
            RectFloat rect,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            InnerRef.DrawRectangle(
                rect,
                brush,
                strokeWidth,
                strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(
            RoundedRectFloat roundedRect,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            InnerRef.DrawRoundedRectangle(
                roundedRect,
                brush,
                strokeWidth,
                strokeStyle);
        }

        /// <summary>
        /// Every parameter is required here, unlike DrawTextLayout below, whose options default to
        /// EnableColorFont. The text string is passed on without a null check.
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
            this.InnerRef.DrawText(
                text,
                textFormat,
                layoutRect,
                defaultForegroundBrush,
                options,
                measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IBrush defaultForegroundBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            InnerRef.DrawTextLayout(
                origin,
                textLayout,
                defaultForegroundBrush,
                options);
        }

        /// <summary>
        /// Returns the inner target's (Tag, Tag) pair unchanged; the proxy neither compares it with
        /// the Tags property nor acts on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) EndDraw()
        {
            return this.InnerRef.EndDraw();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorRgba128Float clearColor)
        {
            this.InnerRef.Fill(clearColor);
        }

        /// <summary>
        /// The fill methods each forward their shape and brush unchanged. The only optional
        /// arguments are FillGeometry's opacityBrush and FillOpacityMask's two rectangles, which
        /// are passed on as null when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(
            EllipseFloat ellipse,
            IBrush brush)
        {
            this.InnerRef.FillEllipse(
                ellipse,
                brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(
            IGeometry geometry,
            IBrush brush,
            IBrush? opacityBrush = null)
        {
            InnerRef.FillGeometry(
                geometry,
                brush,
                opacityBrush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(
            IMesh mesh,
            IBrush brush)
        {
            this.InnerRef.FillMesh(
                mesh,
                brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            OpacityMaskContent content,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null)
        {
            InnerRef.FillOpacityMask(
                opacityMask,
                brush,
                content,
                dstRect,
                srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(
            RectFloat rect,
            IBrush brush)
        {
            this.InnerRef.FillRectangle(
                rect,
                brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(
            RoundedRectFloat roundedRect,
            IBrush brush)
        {
            this.InnerRef.FillRoundedRectangle(
                roundedRect,
                brush);
        }

        /// <summary>
        /// The proxy keeps no draw state, so this is a plain forward that returns the inner
        /// target's (Tag, Tag) pair unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) Flush()
        {
            return this.InnerRef.Flush();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams()
        {
            return this.InnerRef.GetTextRenderingParams();
        }

        /// <summary>
        /// Answers from the inner target alone; the proxy adds no checks of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(
            RenderTargetProperties renderTargetProperties)
        {
            return this.InnerRef.IsSupported(renderTargetProperties);
        }

        /// <summary>
        /// PopAxisAlignedClip and PopLayer are forwarded without any stack kept in the proxy, so
        /// any pairing or nesting rule belongs to the inner target, and a mismatch cannot be
        /// detected here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            this.InnerRef.PopAxisAlignedClip();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            this.InnerRef.PopLayer();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            this.InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(
            ILayer layer,
            LayerParameters layerParameters)
        {
            this.InnerRef.PushLayer(layer, layerParameters);
        }

        /// <summary>
        /// The state block is supplied by the caller and read or written by the inner target. The
        /// proxy holds no copy, so what a restore applies is whatever the caller's block holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(
            IDrawingStateBlock drawingStateBlock)
        {
            this.InnerRef.RestoreDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(
            IDrawingStateBlock drawingStateBlock)
        {
            this.InnerRef.SaveDrawingState(drawingStateBlock);
        }

        /// <summary>
        /// Forwarded unchecked. GetTextRenderingParams above reads the value back from the inner
        /// target, not from the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(
            ITextRenderingParams value)
        {
            this.InnerRef.SetTextRenderingParams(value);
        }

        /// <summary>
        /// The public Factory is typed as IDirect2DFactory1. The explicit IFactoryProperty.Factory
        /// below serves callers that see the proxy only as an IFactoryProperty.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Factory;
            }
        }

        /// <summary>
        /// Casts InnerRef to IFactoryProperty so that the call binds to the inner object's own
        /// IFactoryProperty.Factory, which may be an explicit implementation that the public
        /// Factory property does not reach.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IFactoryProperty)this.InnerRef).Factory;
            }
        }
    }
}
