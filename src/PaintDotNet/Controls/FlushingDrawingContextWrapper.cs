/*
 * Forwards every IDrawingContext and IResourceCache member to the inner drawing context held by
 * the ObjectRefProxy base, and can force a flush after each operation that draws or changes the
 * clip or layer stack. The constructor records whether flushing is on. Each drawing, clip and
 * layer method forwards its call first and then runs FlushIfEnabled, so with flushing on the inner
 * context's queued work is pushed out before control returns to the caller. Property accessors,
 * state-block saves and restores, capability queries, resource creation and cache lookups only
 * forward and never flush. Flush(out, out) also forwards without an extra flush.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Controls
{
    internal sealed partial class FlushingDrawingContextWrapper
        : ObjectRefProxy<IDrawingContext>,
        IDrawingContext,
        IResourceCache
    {
        /// <summary>
        /// Set once in the constructor; when false the wrapper acts as a plain forwarding proxy and
        /// adds no flushes of its own.
        /// </summary>
        private bool enableFlushing;

        /// <summary>
        /// Shared tail of every drawing, clip and layer method. It runs after the inner call, so
        /// with flushing on each primitive has been flushed before the next one is issued.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void FlushIfEnabled()
        {
            // This is the only place the flag is read; toggling it would change behaviour for all
            // flushing methods at once.
            if (this.enableFlushing)
            {
                // The parameterless Flush is used here, so the wrapper never looks at the tags
                // that Flush(out, out) hands back.
                this.Flush();
            }
        }

        /// <summary>
        /// The render target goes to the base proxy, which then supplies it as innerRefT for every
        /// forwarded call. enableFlushing defaults to true, so callers get a flush after each
        /// drawing operation unless they pass false. proxyOptions goes straight through to the
        /// base.
        /// </summary>
        public FlushingDrawingContextWrapper(IRenderTarget renderTarget, bool enableFlushing = true, ObjectRefProxyOptions proxyOptions = ObjectRefProxyOptions.None)
            : base(renderTarget, proxyOptions)
        {
            this.enableFlushing = enableFlushing;
        }

        /// <summary>
        /// Setters like this one change rendering state but do not flush; the new value is used by
        /// the next drawing call, and that call flushes if enabled.
        /// </summary>
        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.AntialiasMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.innerRefT.AntialiasMode = value;
            }
        }

        /// <summary>
        /// Explicit interface implementation, so Dpi can be read only through an IDrawingContext
        /// reference and not on the wrapper type itself.
        /// </summary>
        VectorFloat IDrawingContext.Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.Dpi;
            }
        }

        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.PixelSize;
            }
        }

        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.Size;
            }
        }

        /// <summary>
        /// Same Tag pair type that Flush(out, out) reports; reading or setting it does not flush.
        /// </summary>
        public TupleStruct<Tag, Tag> Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.Tags;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.innerRefT.Tags = value;
            }
        }

        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.TextAntialiasMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.innerRefT.TextAntialiasMode = value;
            }
        }

        public ITextRenderingParams TextRenderingParams
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.TextRenderingParams;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.innerRefT.TextRenderingParams = value;
            }
        }

        /// <summary>
        /// The wrapper keeps no copy of any state. A transform set directly on the inner context is
        /// what the next call through this wrapper uses, and the reverse also holds.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.Transform;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.innerRefT.Transform = value;
            }
        }

        /// <summary>
        /// Clear follows the same pattern as every drawing method below: forward first, then flush
        /// if enabled. A null clearColor is passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear(ColorRgba128Float? clearColor)
        {
            this.innerRefT.Clear(clearColor);
            this.FlushIfEnabled();
        }

        /// <summary>
        /// The nullable rectangles and the opacity are forwarded untouched, so null leaves the
        /// choice to the inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? destinationRectangle,
            float opacity,
            BitmapInterpolationMode interpolationMode,
            RectFloat? sourceRect)
        {
            this.innerRefT.DrawBitmap(bitmap, destinationRectangle, opacity, interpolationMode, sourceRect);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            this.innerRefT.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            this.innerRefT.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
            this.FlushIfEnabled();
        }

        /// <summary>
        /// strokeStyle is forwarded exactly as given, null included; the wrapper does not check or
        /// default any argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            this.innerRefT.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            this.innerRefT.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            this.innerRefT.DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
            this.FlushIfEnabled();
        }

        /// <summary>
        /// With flushing on, text drawing is also pushed out at once, so a run of n DrawText calls
        /// costs n flushes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, TextMeasuringMode measuringMode)
        {
            this.innerRefT.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options)
        {
            this.innerRefT.DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
        {
            this.innerRefT.FillEllipse(ellipse, brush);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush)
        {
            this.innerRefT.FillGeometry(geometry, brush, opacityBrush);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush)
        {
            this.innerRefT.FillMesh(mesh, brush);
            this.FlushIfEnabled();
        }

        /// <summary>
        /// The content kind and both optional rectangles pass straight through; only the flush
        /// afterwards is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, OpacityMaskContent content, RectFloat? destinationRectangle, RectFloat? sourceRectangle)
        {
            this.innerRefT.FillOpacityMask(opacityMask, brush, content, destinationRectangle, sourceRectangle);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush)
        {
            this.innerRefT.FillRectangle(rect, brush);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
        {
            this.innerRefT.FillRoundedRectangle(roundedRect, brush);
            this.FlushIfEnabled();
        }

        /// <summary>
        /// Does not call FlushIfEnabled because this call is itself a flush. It also returns the
        /// inner context's two tags to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush(out Tag tag1, out Tag tag2)
        {
            this.innerRefT.Flush(out tag1, out tag2);
        }

        /// <summary>
        /// Pure capability query, forwarded without flushing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInterpolationModeSupported(BitmapInterpolationMode mode)
        {
            return this.innerRefT.IsInterpolationModeSupported(mode);
        }

        /// <summary>
        /// Clip and layer pops flush like the draws, so changes to the clip and layer stack are
        /// pushed out in the same order the caller made them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            this.innerRefT.PopAxisAlignedClip();
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            this.innerRefT.PopLayer();
            this.FlushIfEnabled();
        }

        /// <summary>
        /// A push also flushes immediately after it, before any drawing that uses the new clip.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            this.innerRefT.PushAxisAlignedClip(clipRect, antialiasMode);
            this.FlushIfEnabled();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(LayerParameters layerParameters, ILayer layer)
        {
            // The inner call takes the layer first and the parameters second, the reverse of this
            // method's parameter order, so the arguments are swapped when forwarded.
            this.innerRefT.PushLayer(layer, layerParameters);
            this.FlushIfEnabled();
        }

        /// <summary>
        /// Saving and restoring drawing state forward without flushing; a restored transform or
        /// mode only takes effect in later drawing calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            this.innerRefT.RestoreDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            this.innerRefT.SaveDrawingState(drawingStateBlock);
        }

        /// <summary>
        /// From here to the end of the class, every member is a query, resource creation or cache
        /// lookup that only forwards. The wrapper returns the inner context's objects as they are
        /// and does not wrap them.
        /// </summary>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.MaximumBitmapSize;
            }
        }

        public Direct2DPixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.PixelFormat;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties)
        {
            return this.innerRefT.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize, SizeInt32? desiredPixelSize, Direct2DPixelFormat? desiredPixelFormat, CompatibleRenderTargetOptions options)
        {
            return this.innerRefT.CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmap(SizeInt32 size, nint srcData, int stride, BitmapProperties bitmapProperties)
        {
            return this.innerRefT.CreateDeviceBitmap(size, srcData, stride, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmapFromBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties)
        {
            return this.innerRefT.CreateDeviceBitmapFromBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// The IList argument is cast to IReadOnlyList&lt;GradientStopFloat&gt; for the inner call.
        /// An explicit cast like this throws InvalidCastException when the list does not also
        /// implement IReadOnlyList, which List&lt;T&gt; and arrays do. startIndex and length are
        /// passed on unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            IList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma? colorInterpolationGamma,
            ExtendMode? extendMode)
        {
            return this.innerRefT.CreateGradientStopCollection(
                (IReadOnlyList<GradientStopFloat>)gradientStops,
                startIndex,
                length,
                colorInterpolationGamma,
                extendMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size)
        {
            return this.innerRefT.CreateLayer(size);
        }

        /// <summary>
        /// Brush creation does not flush, because it draws nothing; the brush is first used by a
        /// later Draw or Fill call, which flushes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return this.innerRefT.CreateLinearGradientBrush(
                linearGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return this.innerRefT.CreateMesh();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(
            RadialGradientBrushProperties radialGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return this.innerRefT.CreateRadialGradientBrush(
                radialGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties)
        {
            return this.innerRefT.CreateSharedBitmap(bitmap, bitmapProperties);
        }

        /// <summary>
        /// Overload that takes a bitmap lock instead of a device bitmap; both overloads forward
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties)
        {
            return this.innerRefT.CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties)
        {
            return this.innerRefT.CreateSolidColorBrush(color, brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
        {
            return this.innerRefT.IsSupported(renderTargetProperties);
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.Factory;
            }
        }

        /// <summary>
        /// Reports the inner context's caching support. The two lookup methods below forward to the
        /// inner context whatever this value is.
        /// </summary>
        public bool SupportsResourceCaching
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.innerRefT.SupportsResourceCaching;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(IResourceSource resourceSource, Type interfaceType)
        {
            return this.innerRefT.GetCachedOrCreateResource(resourceSource, interfaceType);
        }

        /// <summary>
        /// Forwarded without flushing, like the other cache call; the wrapper adds no caching of
        /// its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef TryGetCachedResource(IResourceSource resourceSource, Type interfaceType)
        {
            return this.innerRefT.TryGetCachedResource(resourceSource, interfaceType);
        }
    }
}
