/*
 * Wraps a device context so that each drawing, resource-creation and state member can be
 * intercepted. Every public member is virtual and, unless overridden, passes its arguments
 * unchanged to the wrapped reference held by the base class and returns the wrapped result as is.
 * Objects that come back from the wrapped context are returned unwrapped, such as brushes,
 * bitmaps, the device or a compatible context, so only calls made on this wrapper itself reach an
 * override. The constructor also takes a second reference from the same context, to its
 * resource-cache holder. The two cache methods use that reference, and disposal frees it before
 * the base class runs its own cleanup. The wrapper keeps no drawing state of its own, so begin/end
 * pairing, clip and layer stacks and the transform all live in the wrapped context.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Imaging;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using System.Collections.Generic;
using System;
using System.IO;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Direct2D;

#pragma warning disable VSTHRD200 // Use "Async" suffix for async methods

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Forwards every device-context member unchanged to the wrapped context; members are virtual
    /// so subclasses can intercept individual calls.
    /// </summary>
    internal class DeviceContextWrapper
        : ComObjectRefWrapper<IDeviceContext>,
            IDeviceContext,
            IResourceCacheHolder
    {
        /// <summary>
        /// A separate ref to the wrapped context's cache slot, so the cache calls below reach the
        /// same slot the helper publishes into.
        /// </summary>
        private IResourceCacheHolder resourceCacheHolder;

        /// <summary>
        /// The base constructor receives the context first, and the cache-holder reference is then
        /// taken from that same context, so cache calls and forwarded members both reach one
        /// underlying object.
        /// </summary>
        public DeviceContextWrapper(IDeviceContext deviceContext)
            : base(deviceContext)
        {
            // Taken as its own ref, so this wrapper must free it on dispose, independently of the
            // wrapped context.
            this.resourceCacheHolder = deviceContext.CreateRef<IResourceCacheHolder>();
        }

        /// <summary>
        /// The cache-holder reference is freed only here, so a subclass that overrides Dispose must
        /// still call this method. The disposing flag is handed unchanged both to that release and
        /// to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Release the cache-holder ref before the base class drops the wrapped context.
            DisposableUtil.Free(ref this.resourceCacheHolder, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cache get and set go straight to the wrapped object's slot, so the wrapper and the
        /// wrapped context see the same cache.
        /// </summary>
        T? IResourceCacheHolder.TryGetResourceCache<T>() where T : class
        {
            // This is an explicit interface implementation and not virtual, so callers reach it
            // only through an IResourceCacheHolder-typed reference, and subclasses cannot override
            // it the way they can override drawing members.
            return this.resourceCacheHolder.TryGetResourceCache<T>();
        }

        bool IResourceCacheHolder.TrySetResourceCache(IObjectRef resourceCache)
        {
            // Whatever the wrapped holder returns, true or false, reaches the caller unchanged.
            // This method neither retries nor stores the cache itself.
            return this.resourceCacheHolder.TrySetResourceCache(resourceCache);
        }


        #region IDeviceContext

        #region IDeviceResource Members

        /// <summary>
        /// An override of this property may replace only the getter or only the setter, and the
        /// accessor it leaves alone keeps forwarding to the wrapped context.
        /// </summary>
        public virtual Vector2Float Dpi
        {
            get => base.InnerRef.Dpi;
            // The value is written straight into the wrapped context, so a later read, here or on
            // the wrapped context directly, sees the new value.
            set => base.InnerRef.Dpi = value;
        }

        /// <summary>
        /// Each read-only size and format property reads the wrapped context on every access.
        /// Nothing is cached here, so any change in the wrapped context shows on the next read.
        /// </summary>
        public virtual int MaximumBitmapSize => base.InnerRef.MaximumBitmapSize;

        public virtual DevicePixelFormat PixelFormat => base.InnerRef.PixelFormat;

        /// <summary>
        /// PixelSize and Size both come from the wrapped context, and the wrapper does no unit
        /// conversion between them.
        /// </summary>
        public virtual SizeInt32 PixelSize => base.InnerRef.PixelSize;

        public virtual SizeFloat Size => base.InnerRef.Size;

        #endregion

        #region IDeviceContext Members

        /// <summary>
        /// Returns the wrapped context's own device, not a wrapper, so calls made through that
        /// device object bypass every override in this class.
        /// </summary>
        public virtual IDevice Device => base.InnerRef.Device;

        /// <summary>
        /// Like the other settable state, this value lives only in the wrapped context. The wrapper
        /// holds no copy that could fall out of step with it.
        /// </summary>
        public virtual AntialiasMode AntialiasMode
        {
            get => base.InnerRef.AntialiasMode;
            set => base.InnerRef.AntialiasMode = value;
        }

        public virtual TextAntialiasMode TextAntialiasMode
        {
            get => base.InnerRef.TextAntialiasMode;
            set => base.InnerRef.TextAntialiasMode = value;
        }

        /// <summary>
        /// Because the transform is read and written on the wrapped context, a subclass that draws
        /// through base members uses the same transform the caller set.
        /// </summary>
        public virtual Matrix3x2Float Transform
        {
            get => base.InnerRef.Transform;
            set => base.InnerRef.Transform = value;
        }

        public virtual PrimitiveBlend PrimitiveBlend
        {
            get => base.InnerRef.PrimitiveBlend;
            set => base.InnerRef.PrimitiveBlend = value;
        }

        public virtual UnitMode UnitMode
        {
            get => base.InnerRef.UnitMode;
            set => base.InnerRef.UnitMode = value;
        }

        /// <summary>
        /// Tile size and buffer precision pass through without range checks here, so any validation
        /// happens in the wrapped context.
        /// </summary>
        public virtual SizeInt32 EffectTileSize
        {
            get => base.InnerRef.EffectTileSize;
            set => base.InnerRef.EffectTileSize = value;
        }

        public virtual BufferPrecision EffectBufferPrecision
        {
            get => base.InnerRef.EffectBufferPrecision;
            set => base.InnerRef.EffectBufferPrecision = value;
        }

        /// <summary>
        /// Factory access goes through a separate interface on the wrapped context rather than
        /// through IDeviceContext.
        /// </summary>
        public virtual IDirect2DFactory Factory => InnerRef.Factory;

        /// <summary>
        /// The HRESULT is returned as is. This method neither checks it nor turns it into an
        /// exception, and the caller's out-pointer is handed on untouched.
        /// </summary>
        public virtual unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory)
        {
            // This uses InnerRef rather than base.InnerRef, as do Factory and the color-context,
            // effect and lookup-table methods. The two forms differ only if a subclass overrides
            // InnerRef, and in that case these calls follow the override.
            return InnerRef.GetFactory(ppFactory);
        }

        /// <summary>
        /// This reports the wrapped context's state only. If a subclass overrides BeginDraw or
        /// EndDraw without calling base, the wrapped context never sees that call, and this value
        /// does not reflect it.
        /// </summary>
        public virtual bool IsDrawing => base.InnerRef.IsDrawing;

        public virtual void BeginDraw()
        {
            // Nothing is recorded here, so any pairing of BeginDraw with EndDraw is checked, if at
            // all, by the wrapped context.
            base.InnerRef.BeginDraw();
        }

        /// <summary>
        /// Optional defaults are bound at the call site from the static type. A caller holding an
        /// IDeviceContext gets that interface's defaults, while a caller holding this class gets
        /// the defaults declared here, and both are then forwarded unchanged.
        /// </summary>
        public virtual void BlendImage(
            IDeviceImage image,
            BlendMode blendMode,
            Point2Float? targetOffset = null,
            in RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear)
        {
            base.InnerRef.BlendImage(image, blendMode, targetOffset, imageRect, interpolationMode);
        }

        public virtual void Clear(in ColorRgba128Float? clearColor = null)
        {
            // A null clearColor is forwarded as null rather than replaced with a color, so its
            // meaning is decided by the wrapped context.
            base.InnerRef.Clear(clearColor);
        }

        /// <summary>
        /// The wrapper never dereferences pSrcData or checks stride against size. The pointer and
        /// the values go straight through, and the buffer is read, if at all, only during the
        /// wrapped call.
        /// </summary>
        public virtual unsafe IDeviceBitmap CreateBitmap(
            SizeInt32 size,
            void* pSrcData,
            int stride,
            in BitmapProperties bitmapProperties)
        {
            return base.InnerRef.CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        /// <summary>
        /// The returned bitmap is the wrapped context's own object. The wrapper neither wraps it
        /// nor keeps a reference to it.
        /// </summary>
        public virtual IDeviceBitmap CreateBitmap(
            IBitmapSource bitmapSource,
            in BitmapProperties? bitmapProperties = null)
        {
            return base.InnerRef.CreateBitmap(bitmapSource, bitmapProperties);
        }

        public virtual IBitmapBrush CreateBitmapBrush(
            IDeviceBitmap bitmap,
            in BitmapBrushProperties? bitmapBrushProperties = null,
            in BrushProperties? brushProperties = null)
        {
            return base.InnerRef.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <summary>
        /// Unlike the other bitmap overloads, bitmapProperties has no default here, so callers must
        /// pass it, though null is allowed.
        /// </summary>
        public virtual IDeviceBitmap CreateBitmapFromDxgiSurface(
            IDxgiSurface surface,
            in BitmapProperties? bitmapProperties)
        {
            return base.InnerRef.CreateBitmapFromDxgiSurface(surface, bitmapProperties);
        }

        /// <summary>
        /// Color-context creation is reached by casting to a factory interface, so the wrapped
        /// context must implement it or these calls throw.
        /// </summary>
        public virtual IDeviceColorContext CreateColorContext(DeviceColorSpace space)
        {
            // The five overloads differ only in how the color space is described. Overload
            // resolution on the argument's static type picks the matching overload on InnerRef.
            return InnerRef.CreateColorContext(space);
        }

        public virtual IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile)
        {
            // The span is passed on without copying. The profile bytes are read, if at all, during
            // the wrapped call, and nothing here holds onto them after it returns.
            return InnerRef.CreateColorContext(customProfile);
        }

        public virtual IDeviceColorContext CreateColorContext(IColorContext colorContext)
        {
            return InnerRef.CreateColorContext(colorContext);
        }

        public virtual IDeviceColorContext CreateColorContext(DxgiColorSpace colorSpace)
        {
            return InnerRef.CreateColorContext(colorSpace);
        }

        public virtual IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile)
        {
            return InnerRef.CreateColorContext(simpleProfile);
        }

        /// <summary>
        /// The command list is returned exactly as the wrapped context produced it, not wrapped.
        /// </summary>
        public virtual ICommandList CreateCommandList()
        {
            return base.InnerRef.CreateCommandList();
        }

        /// <summary>
        /// The returned compatible context belongs to the wrapped context and is not a
        /// DeviceContextWrapper, so drawing into it skips every override in this class. A subclass
        /// that needs interception there has to wrap the result itself.
        /// </summary>
        public virtual ICompatibleDeviceContext CreateCompatibleDeviceContext(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            DevicePixelFormat? desiredPixelFormat = null,
            CompatibleDeviceContextOptions options = CompatibleDeviceContextOptions.None)
        {
            return base.InnerRef.CreateCompatibleDeviceContext(
                desiredSize,
                desiredPixelSize,
                desiredPixelFormat,
                options);
        }

        /// <summary>
        /// Effect creation likewise needs the wrapped context to implement the effect factory
        /// interface.
        /// </summary>
        public virtual IDeviceEffect CreateEffect(in DeviceEffectID effectID)
        {
            return InnerRef.CreateEffect(effectID);
        }

        /// <summary>
        /// When flatteningTolerance is omitted it stays null, and the wrapper does not substitute a
        /// numeric tolerance.
        /// </summary>
        public virtual IGeometryRealization CreateFilledGeometryRealization(
            IGeometry geometry,
            float? flatteningTolerance = null)
        {
            return base.InnerRef.CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        /// <summary>
        /// An empty span is forwarded like any other, and the patch count is not checked here.
        /// </summary>
        public virtual IGradientMesh CreateGradientMesh(ReadOnlySpan<GradientMeshPatch> patches)
        {
            return base.InnerRef.CreateGradientMesh(patches);
        }

        /// <summary>
        /// The two overloads are told apart by their parameters. This one takes a gamma and an
        /// extend mode, both defaulted to sRGB and Clamp. The next one requires explicit color
        /// spaces, precision, extend mode and interpolation mode.
        /// </summary>
        public virtual IGradientStopCollection CreateGradientStopCollection(
            ReadOnlySpan<GradientStop> gradientStops,
            GradientStopGamma colorInterpolationGamma = GradientStopGamma.Srgb,
            ExtendMode extendMode = ExtendMode.Clamp)
        {
            return base.InnerRef.CreateGradientStopCollection(
                gradientStops,
                colorInterpolationGamma,
                extendMode);
        }

        /// <summary>
        /// The stop colors are handed on as given, and the wrapper applies no alpha or color-space
        /// conversion to them.
        /// </summary>
        public virtual IGradientStopCollection CreateGradientStopCollection(
            ReadOnlySpan<GradientStop> straightAlphaGradientStops,
            DeviceColorSpace preInterpolationSpace,
            DeviceColorSpace postInterpolationSpace,
            BufferPrecision bufferPrecision,
            ExtendMode extendMode,
            ColorInterpolationMode colorInterpolationMode)
        {
            return base.InnerRef.CreateGradientStopCollection(
                straightAlphaGradientStops,
                preInterpolationSpace,
                postInterpolationSpace,
                bufferPrecision,
                extendMode,
                colorInterpolationMode);
        }

        /// <summary>
        /// imageBrushProperties is required and passed by readonly reference, while brushProperties
        /// may be left null.
        /// </summary>
        public virtual IImageBrush CreateImageBrush(
            IDeviceImage image,
            in ImageBrushProperties imageBrushProperties,
            in BrushProperties? brushProperties = null)
        {
            return base.InnerRef.CreateImageBrush(image, imageBrushProperties, brushProperties);
        }

        public virtual IDeviceInk CreateInk(InkPoint startPoint)
        {
            return base.InnerRef.CreateInk(startPoint);
        }

        /// <summary>
        /// inkStyleProperties has no default and may be null, in which case null is forwarded as
        /// is.
        /// </summary>
        public virtual IDeviceInkStyle CreateInkStyle(in InkStyleProperties? inkStyleProperties)
        {
            return base.InnerRef.CreateInkStyle(inkStyleProperties);
        }

        /// <summary>
        /// When size is omitted, null reaches the wrapped context, and the wrapper chooses no size
        /// itself.
        /// </summary>
        public virtual IDeviceLayer CreateLayer(SizeFloat? size = null)
        {
            return base.InnerRef.CreateLayer(size);
        }

        /// <summary>
        /// The gradient stop collection is handed on unchanged. The wrapper does not convert
        /// resources between contexts, so the collection must be one the wrapped context accepts.
        /// </summary>
        public virtual ILinearGradientBrush CreateLinearGradientBrush(
            in LinearGradientBrushProperties linearGradientBrushProperties,
            in BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return base.InnerRef.CreateLinearGradientBrush(
                linearGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        /// <summary>
        /// The extents and both strides are forwarded without any check against the length of data,
        /// so a mismatch is left for the wrapped context to detect.
        /// </summary>
        public virtual ILookupTable3D CreateLookupTable3D(
            BufferPrecision precision,
            int extentX,
            int extentY,
            int extentZ,
            ExtentPtr<byte> data,
            uint rowStride,
            uint planeStride)
        {
            // Also reached through a cast, to the lookup-table factory interface.
            return InnerRef.CreateLookupTable3D(
                precision,
                extentX,
                extentY,
                extentZ,
                data,
                rowStride,
                planeStride);
        }

        public virtual IDeviceMesh CreateMesh()
        {
            return base.InnerRef.CreateMesh();
        }

        public virtual IRadialGradientBrush CreateRadialGradientBrush(
            in RadialGradientBrushProperties radialGradientBrushProperties,
            in BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return base.InnerRef.CreateRadialGradientBrush(
                radialGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        /// <summary>
        /// There are two overloads: one takes a bitmap lock and the other an existing device
        /// bitmap. In both, bitmapProperties defaults to null.
        /// </summary>
        public virtual IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = null)
        {
            return base.InnerRef.CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        public virtual IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = null)
        {
            return base.InnerRef.CreateSharedBitmap(bitmap, bitmapProperties);
        }

        /// <summary>
        /// color is taken by value here, whereas most struct arguments in this class are passed by
        /// readonly reference.
        /// </summary>
        public virtual ISolidColorBrush CreateSolidColorBrush(
            ColorRgba128Float color,
            in BrushProperties? brushProperties = null)
        {
            return base.InnerRef.CreateSolidColorBrush(color, brushProperties);
        }

        public virtual ISpriteBatch CreateSpriteBatch()
        {
            return base.InnerRef.CreateSpriteBatch();
        }

        /// <summary>
        /// When omitted, strokeWidth is 1.0f and strokeStyle is null. A width of zero or less is
        /// forwarded without a check.
        /// </summary>
        public virtual IGeometryRealization CreateStrokedGeometryRealization(
            IGeometry geometry,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null,
            float? flatteningTolerance = null)
        {
            return base.InnerRef.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        /// <summary>
        /// The stream is handed on unread. Where its position ends up, and who closes it, is
        /// decided by the wrapped context and the caller, not by this method.
        /// </summary>
        public virtual ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize)
        {
            return base.InnerRef.CreateSvgDocument(inputXmlStream, viewportSize);
        }

        public virtual ISvgGlyphStyle CreateSvgGlyphStyle()
        {
            return base.InnerRef.CreateSvgGlyphStyle();
        }

        /// <summary>
        /// With every optional argument omitted, the wrapped context receives DrawBitmap(bitmap,
        /// null, 1.0f, Linear, null, null). The null rectangles and the null transform are
        /// forwarded rather than filled in.
        /// </summary>
        public virtual void DrawBitmap(
            IDeviceBitmap bitmap,
            in RectFloat? dstRect = null,
            float opacity = 1.0f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            in RectFloat? srcRect = null,
            in Matrix4x4Float? perspectiveTransform = null)
        {
            base.InnerRef.DrawBitmap(
                bitmap,
                dstRect,
                opacity,
                interpolationMode,
                srcRect,
                perspectiveTransform);
        }

        public virtual void DrawColorBitmapGlyphRun(
            GlyphImageFormats glyphImageFormats,
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural,
            ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default)
        {
            base.InnerRef.DrawColorBitmapGlyphRun(
                glyphImageFormats,
                baselineOrigin,
                glyphRun,
                measuringMode,
                bitmapSnapOption);
        }

        /// <summary>
        /// The stroke defaults match the other outline methods: a width of 1.0f and no stroke
        /// style.
        /// </summary>
        public virtual void DrawEllipse(
            Ellipse ellipse,
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            base.InnerRef.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// This overload places the metafile at an optional offset. The next one fits the metafile
        /// into a destination rectangle, with an optional source rectangle.
        /// </summary>
        public virtual void DrawGdiMetafile(
            IGdiMetafile gdiMetafile,
            Point2Float? targetOffset = null)
        {
            base.InnerRef.DrawGdiMetafile(gdiMetafile, targetOffset);
        }

        public virtual void DrawGdiMetafile(
            IGdiMetafile gdiMetafile,
            RectFloat destinationRectangle,
            in RectFloat? sourceRectangle = null)
        {
            base.InnerRef.DrawGdiMetafile(
                gdiMetafile,
                destinationRectangle,
                sourceRectangle);
        }

        public virtual void DrawGeometry(
            IGeometry geometry,
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            base.InnerRef.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// A realization from CreateFilledGeometryRealization or CreateStrokedGeometryRealization
        /// on this wrapper is already the wrapped context's object, so it can be drawn here
        /// directly.
        /// </summary>
        public virtual void DrawGeometryRealization(
            IGeometryRealization geometryRealization,
            IDeviceBrush brush)
        {
            base.InnerRef.DrawGeometryRealization(geometryRealization, brush);
        }

        /// <summary>
        /// glyphRunDescription carries the interop Optional attribute instead of a C# default
        /// value. Like glyphRun, it is forwarded by readonly reference.
        /// </summary>
        public virtual void DrawGlyphRun(
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            [global::System.Runtime.InteropServices.Optional] in GlyphRunDescription glyphRunDescription,
            IDeviceBrush foregroundBrush,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            base.InnerRef.DrawGlyphRun(
                baselineOrigin,
                glyphRun,
                glyphRunDescription,
                foregroundBrush,
                measuringMode);
        }

        public virtual void DrawGradientMesh(IGradientMesh gradientMesh)
        {
            base.InnerRef.DrawGradientMesh(gradientMesh);
        }

        /// <summary>
        /// When targetOffset and imageRect are omitted, nulls reach the wrapped context together
        /// with Linear interpolation and SourceOver composition. BlendImage above takes a blend
        /// mode in place of the composite mode.
        /// </summary>
        public virtual void DrawImage(
            IDeviceImage image,
            Point2Float? targetOffset = null,
            in RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            base.InnerRef.DrawImage(
                image,
                targetOffset,
                imageRect,
                interpolationMode,
                compositeMode);
        }

        public virtual void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle)
        {
            base.InnerRef.DrawInk(ink, brush, inkStyle);
        }

        public virtual void DrawLine(
            Point2Float point0,
            Point2Float point1,
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            base.InnerRef.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        public virtual void DrawRectangle(
            RectFloat rect,
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            base.InnerRef.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// The rounded rectangle is passed by readonly reference, while the plain rectangles above
        /// are passed by value.
        /// </summary>
        public virtual void DrawRoundedRectangle(
            in RoundedRect roundedRect,
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            base.InnerRef.DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// startIndex and spriteCount are not checked against the batch. For example, 2 and 3 reach
        /// the wrapped context exactly as given, with no clamping to the number of sprites.
        /// </summary>
        public virtual void DrawSpriteBatch(
            ISpriteBatch spriteBatch,
            int startIndex,
            int spriteCount,
            IDeviceBitmap bitmap,
            InterpolationMode interpolationMode,
            SpriteOptions spriteOptions)
        {
            base.InnerRef.DrawSpriteBatch(
                spriteBatch,
                startIndex,
                spriteCount,
                bitmap,
                interpolationMode,
                spriteOptions);
        }

        public virtual void DrawSvgDocument(ISvgDocument svgDocument)
        {
            base.InnerRef.DrawSvgDocument(svgDocument);
        }

        /// <summary>
        /// colorPaletteIndex defaults to 0. Like the other defaults, it is applied at the call site
        /// and forwarded unchanged.
        /// </summary>
        public virtual void DrawSvgGlyphRun(
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            IDeviceBrush? defaultFillBrush = null,
            ISvgGlyphStyle? svgGlyphStyle = null,
            int colorPaletteIndex = 0,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            base.InnerRef.DrawSvgGlyphRun(
                baselineOrigin,
                glyphRun,
                defaultFillBrush,
                svgGlyphStyle,
                colorPaletteIndex,
                measuringMode);
        }

        /// <summary>
        /// The two DrawText overloads differ only in the SVG glyph style and palette index, and in
        /// both, options default to EnableColorFont.
        /// </summary>
        public virtual void DrawText(
            string text,
            ITextFormat textFormat,
            RectFloat layoutRect,
            IDeviceBrush defaultFillBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            base.InnerRef.DrawText(
                text,
                textFormat,
                layoutRect,
                defaultFillBrush,
                options,
                measuringMode);
        }

        public virtual void DrawText(
            string text,
            ITextFormat textFormat,
            RectFloat layoutRect,
            IDeviceBrush defaultFillBrush,
            ISvgGlyphStyle svgGlyphStyle,
            int colorPaletteIndex = 0,
            DrawTextOptions options = DrawTextOptions.EnableColorFont,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            base.InnerRef.DrawText(
                text,
                textFormat,
                layoutRect,
                defaultFillBrush,
                svgGlyphStyle,
                colorPaletteIndex,
                options,
                measuringMode);
        }

        /// <summary>
        /// DrawTextLayout mirrors DrawText: the second overload adds an SVG glyph style and a
        /// palette index, and both default options to EnableColorFont.
        /// </summary>
        public virtual void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IDeviceBrush defaultFillBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            base.InnerRef.DrawTextLayout(origin, textLayout, defaultFillBrush, options);
        }

        public virtual void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IDeviceBrush defaultFillBrush,
            ISvgGlyphStyle svgGlyphStyle,
            int colorPaletteIndex = 0,
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            base.InnerRef.DrawTextLayout(
                origin,
                textLayout,
                defaultFillBrush,
                svgGlyphStyle,
                colorPaletteIndex,
                options);
        }

        public virtual void EndDraw()
        {
            // Exceptions thrown by the wrapped EndDraw are not caught here, so they reach the
            // caller directly.
            base.InnerRef.EndDraw();
        }

        public virtual void FillEllipse(Ellipse ellipse, IDeviceBrush brush)
        {
            base.InnerRef.FillEllipse(ellipse, brush);
        }

        /// <summary>
        /// When opacityBrush is omitted it stays null and is forwarded as null.
        /// </summary>
        public virtual void FillGeometry(
            IGeometry geometry,
            IDeviceBrush brush,
            IDeviceBrush? opacityBrush = null)
        {
            base.InnerRef.FillGeometry(geometry, brush, opacityBrush);
        }

        public virtual void FillMesh(IDeviceMesh mesh, IDeviceBrush brush)
        {
            base.InnerRef.FillMesh(mesh, brush);
        }

        /// <summary>
        /// Null dstRect and srcRect are passed through as null, not replaced by the mask's bounds.
        /// </summary>
        public virtual void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IDeviceBrush brush,
            in RectFloat? dstRect = null,
            in RectFloat? srcRect = null)
        {
            base.InnerRef.FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }

        public virtual void FillRectangle(RectFloat rect, IDeviceBrush brush)
        {
            base.InnerRef.FillRectangle(rect, brush);
        }

        public virtual void FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
        {
            base.InnerRef.FillRoundedRectangle(roundedRect, brush);
        }

        /// <summary>
        /// The wrapper buffers no commands of its own, so flushing the wrapped context is the whole
        /// job.
        /// </summary>
        public virtual void Flush()
        {
            base.InnerRef.Flush();
        }

        /// <summary>
        /// glyphTransform is assigned only through the out argument of the wrapped call. Because
        /// that is the sole path through the method, this single call satisfies definite
        /// assignment.
        /// </summary>
        public virtual IDeviceImage GetColorBitmapGlyphImage(
            GlyphImageFormats glyphImageFormat,
            Point2Float glyphOrigin,
            IFontFace fontFace,
            float fontEmSize,
            ushort glyphIndex,
            bool isSideways,
            in Matrix3x2Float? worldTransform,
            Vector2Float dpi,
            out Matrix3x2Float glyphTransform)
        {
            return base.InnerRef.GetColorBitmapGlyphImage(
                glyphImageFormat,
                glyphOrigin,
                fontFace,
                fontEmSize,
                glyphIndex,
                isSideways,
                worldTransform,
                dpi,
                out glyphTransform);
        }

        /// <summary>
        /// The list the wrapped context returns is passed back without copying.
        /// </summary>
        public virtual IReadOnlyList<RectFloat> GetEffectInvalidRectangles(IDeviceEffect effect)
        {
            return base.InnerRef.GetEffectInvalidRectangles(effect);
        }

        /// <summary>
        /// renderImageRectangle may be null and inputDescriptions may be empty, and both are
        /// forwarded unchanged.
        /// </summary>
        public virtual IReadOnlyList<RectFloat> GetEffectRequiredInputRectangles(
            IDeviceEffect renderEffect,
            in RectFloat? renderImageRectangle, 
            ReadOnlySpan<EffectInputDescription> inputDescriptions)
        {
            return base.InnerRef.GetEffectRequiredInputRectangles(
                renderEffect,
                renderImageRectangle,
                inputDescriptions);
        }

        public virtual RectFloat GetGlyphRunWorldBounds(
            Point2Float baselineOrigin, 
            in GlyphRun glyphRun,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            return base.InnerRef.GetGlyphRunWorldBounds(
                baselineOrigin, 
                glyphRun,
                measuringMode);
        }

        public virtual RectFloat GetGradientMeshWorldBounds(IGradientMesh gradientMesh)
        {
            return base.InnerRef.GetGradientMeshWorldBounds(gradientMesh);
        }

        public virtual RectFloat GetImageLocalBounds(IDeviceImage image)
        {
            return base.InnerRef.GetImageLocalBounds(image);
        }

        /// <summary>
        /// Bound queries use whatever state the wrapped context holds, including a Transform set
        /// through this wrapper, because the wrapper stores none.
        /// </summary>
        public virtual RectFloat GetImageWorldBounds(IDeviceImage image)
        {
            return base.InnerRef.GetImageWorldBounds(image);
        }

        /// <summary>
        /// As in GetColorBitmapGlyphImage, the glyph transform comes back through the out argument
        /// that the wrapped call sets.
        /// </summary>
        public virtual ICommandList GetSvgGlyphImage(
            Point2Float glyphOrigin,
            IFontFace fontFace,
            float fontEmSize,
            ushort glyphIndex,
            bool isSideways,
            in Matrix3x2Float? worldTransform,
            IDeviceBrush? defaultFillBrush,
            ISvgGlyphStyle? svgGlyphStyle,
            int colorPaletteIndex,
            out Matrix3x2Float glyphTransform)
        {
            return base.InnerRef.GetSvgGlyphImage(
                glyphOrigin,
                fontFace,
                fontEmSize,
                glyphIndex,
                isSideways,
                worldTransform,
                defaultFillBrush,
                svgGlyphStyle,
                colorPaletteIndex,
                out glyphTransform);
        }

        /// <summary>
        /// The image returned is the wrapped context's own target object, not a wrapper.
        /// </summary>
        public virtual IDeviceImage GetTarget()
        {
            return base.InnerRef.GetTarget();
        }

        public virtual ITextRenderingParameters GetTextRenderingParameters()
        {
            return base.InnerRef.GetTextRenderingParameters();
        }

        /// <summary>
        /// input is an index passed on as given, and it is not checked against the effect's input
        /// count here.
        /// </summary>
        public virtual void InvalidateEffectInputRectangle(
            IDeviceEffect effect,
            int input,
            RectFloat inputRect)
        {
            base.InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        /// <summary>
        /// Support queries are answered entirely by the wrapped context. A subclass can override
        /// one of them to report a narrower set to callers.
        /// </summary>
        public virtual bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        {
            return base.InnerRef.IsBufferPrecisionSupported(bufferPrecision);
        }

        public virtual bool IsDxgiFormatSupported(DxgiFormat format)
        {
            return base.InnerRef.IsDxgiFormatSupported(format);
        }

        public virtual bool IsSupported(in DeviceContextProperties deviceContextProperties)
        {
            return base.InnerRef.IsSupported(deviceContextProperties);
        }

        /// <summary>
        /// Pops are forwarded without checking that a matching push exists.
        /// </summary>
        public virtual void PopAxisAlignedClip()
        {
            base.InnerRef.PopAxisAlignedClip();
        }

        public virtual void PopLayer()
        {
            base.InnerRef.PopLayer();
        }

        /// <summary>
        /// Pushes and pops are forwarded one for one, and the wrapper keeps no stack. An override
        /// that drops a push but not its pop, or the reverse, leaves the wrapped context's stack
        /// unbalanced.
        /// </summary>
        public virtual void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            base.InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        public virtual void PushLayer(
            in LayerParameters layerParameters,
            IDeviceLayer? layer = null)
        {
            // layer may be null, and it is forwarded as null.
            base.InnerRef.PushLayer(layerParameters, layer);
        }

        /// <summary>
        /// The state block is filled and read by the wrapped context, so state set through this
        /// wrapper's properties is exactly what gets saved and restored.
        /// </summary>
        public virtual void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            base.InnerRef.RestoreDrawingState(drawingStateBlock);
        }

        public virtual void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            base.InnerRef.SaveDrawingState(drawingStateBlock);
        }

        public virtual void SetTarget(IDeviceImage target)
        {
            // The target is changed on the shared wrapped context, so every holder of that context
            // sees the new target, not only code that uses this wrapper.
            base.InnerRef.SetTarget(target);
        }

        public virtual void SetTextRenderingParameters(ITextRenderingParameters parameters)
        {
            base.InnerRef.SetTextRenderingParameters(parameters);
        }

        #endregion

        #endregion

        /// <summary>
        /// Calling the marker member directly is not supported.
        /// </summary>
        void IInternalImpl.InternalImplementationOnly()
        {
            // Throws on every call and has no other effect, and nothing in this class calls it.
            throw new NotSupportedException();
        }
    }
}
