/*
 * Wraps a window-bound device context so that each property, drawing call, resource factory call
 * and query runs the wrapper's disposed check and then forwards to the wrapped object with its
 * arguments unchanged. The constructor passes the wrapped object and proxy options to the base,
 * then checks that the wrapped object itself is still live. The public members do the check and
 * the forward. The explicit interface members at the end call back into those public members, so a
 * call made through IDeviceContext or IDeviceEffectFactory takes the same path as a direct call.
 * Begin and end, push and pop, and save and restore are each forwarded as single calls, and their
 * order is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Forwards every member of the window-bound device context to the wrapped object, running the
    /// wrapper's own disposed check first, so a call on a disposed wrapper does not reach the
    /// wrapped surface. The wrapper adds no state of its own; every value read or written lives on
    /// the wrapped object.
    /// </summary>
    internal sealed unsafe class IHwndDeviceContextProxy
        : ObjectRefProxy<IHwndDeviceContext>,
            IHwndDeviceContext
    {
        /// <summary>
        /// The attribute only asks the JIT to inline and changes no behaviour; the same holds for
        /// the many members below that carry it. The base receives the wrapped object and the
        /// options before this body runs, so the wrapper already holds the object when the object's
        /// own check is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IHwndDeviceContextProxy(
            IHwndDeviceContext objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The base constructor has already stored the reference, but this check is on the
            // wrapped object itself, not on the wrapper. It stops a wrapper from being built
            // around an object that is already disposed, which would otherwise only fail at its
            // first forwarded call.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// No setter is defined, so the window that a context is bound to cannot be changed through
        /// the wrapper. nint is the native integer size, so the handle keeps its full width in both
        /// 32-bit and 64-bit processes.
        /// </summary>
        public nint Hwnd
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The wrapper's own check comes first. When it fails, the wrapped object is never
                // asked for its handle.
                VerifyNotDisposed();
                // The window handle comes from the wrapped object on every read, so the wrapper
                // never holds a stale copy of it.
                return InnerRef.Hwnd;
            }
        }

        /// <summary>
        /// The state is returned exactly as the wrapped object reports it, with no mapping of
        /// values. Because nothing is kept here, two calls in a row can give different answers if
        /// the window changes between them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public WindowState CheckWindowState()
        {
            VerifyNotDisposed();
            // The window state is asked of the wrapped object each time; nothing is cached by the
            // wrapper.
            return InnerRef.CheckWindowState();
        }

        /// <summary>
        /// The size is not checked here. A width or height of zero, a negative value or the current
        /// size is passed on as given, and there is no early return when the size is unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Resize(SizeInt32 pixelSize)
        {
            VerifyNotDisposed();
            // The new size goes straight to the wrapped object; the wrapper keeps no copy of the
            // old size, so reading the pixel size afterwards already shows the change.
            InnerRef.Resize(pixelSize);
        }

        /// <summary>
        /// The getter and the setter each run the check separately, so a read on a disposed wrapper
        /// fails just as a write does. The same pairing holds for every read-write property below.
        /// </summary>
        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The value is whatever the wrapped object holds now, including changes made on it
                // directly and not through this wrapper.
                return InnerRef.AntialiasMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Setters forward the value without checking it; any range rules belong to the
                // wrapped object.
                InnerRef.AntialiasMode = value;
            }
        }

        /// <summary>
        /// The device is returned as the wrapped object gives it, with no wrapping added here.
        /// Later calls on the returned device therefore do not pass through this wrapper's disposed
        /// check.
        /// </summary>
        public IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Device;
            }
        }

        /// <summary>
        /// Both accessors touch only the wrapped object. A value set here is read back from the
        /// wrapped object, whatever that object did with it, and the wrapper does no unit
        /// conversion with it.
        /// </summary>
        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Dpi;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The DPI is written to the wrapped object only; the wrapper keeps no copy.
                InnerRef.Dpi = value;
            }
        }

        /// <summary>
        /// The precision set here is not checked against IsBufferPrecisionSupported. A caller that
        /// needs that guarantee must ask first, because the setter forwards the value straight
        /// through.
        /// </summary>
        public BufferPrecision EffectBufferPrecision
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.EffectBufferPrecision;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.EffectBufferPrecision = value;
            }
        }

        /// <summary>
        /// The tile size is forwarded as one value. Neither component is clamped or rounded by the
        /// wrapper, so a zero width or height reaches the wrapped object as given.
        /// </summary>
        public SizeInt32 EffectTileSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.EffectTileSize;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.EffectTileSize = value;
            }
        }

        /// <summary>
        /// No setter is defined, so the drawing flag can only change through calls on the wrapped
        /// object, such as the forwarded BeginDraw and EndDraw.
        /// </summary>
        public bool IsDrawing
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Read from the wrapped object on each access, not cached, so it reflects begin
                // and end calls made through any path to the same object.
                return InnerRef.IsDrawing;
            }
        }

        /// <summary>
        /// The limit is queried on each read. Code that sizes bitmaps against it gets the wrapped
        /// object's current value, and no copy is held here.
        /// </summary>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaximumBitmapSize;
            }
        }

        /// <summary>
        /// The format comes back as the wrapped object reports it, not translated by the wrapper.
        /// </summary>
        public DevicePixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        /// <summary>
        /// Unlike Size, this is an integer size. Neither value is cached, so a read straight after
        /// Resize returns whatever the wrapped object holds after that call.
        /// </summary>
        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelSize;
            }
        }

        /// <summary>
        /// The blend mode is forwarded in both directions with no check of its value.
        /// </summary>
        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PrimitiveBlend;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.PrimitiveBlend = value;
            }
        }

        /// <summary>
        /// Size is a float size while PixelSize is an integer size. The wrapper does not derive one
        /// from the other; it reads each from the wrapped object.
        /// </summary>
        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        /// <summary>
        /// The text mode is separate from AntialiasMode. Setting one through the wrapper leaves the
        /// other untouched, because each setter forwards only its own value.
        /// </summary>
        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.TextAntialiasMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.TextAntialiasMode = value;
            }
        }

        /// <summary>
        /// Both accessors go to the wrapped object. A read-modify-write of the transform is
        /// therefore two separate forwarded calls, each with its own disposed check.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Transform;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The transform is stored by the wrapped object only, so a read after this returns
                // the wrapped object's value.
                InnerRef.Transform = value;
            }
        }

        /// <summary>
        /// The mode is stored only on the wrapped object. The wrapper applies no conversion to the
        /// coordinates it forwards, whatever mode is set.
        /// </summary>
        public UnitMode UnitMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.UnitMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.UnitMode = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            // Begin and end are forwarded one for one; the wrapper does not track whether a draw
            // is open, so pairing them stays the caller's duty.
            VerifyNotDisposed();
            // When the check fails, this line is never reached, so a disposed wrapper cannot open
            // a draw on the wrapped object.
            InnerRef.BeginDraw();
        }

        /// <summary>
        /// Defaults such as InterpolationMode.Linear come from the declaration that a call binds
        /// to. A call on this class gets the values written here, while a call through
        /// IDeviceContext gets the interface's own defaults before it reaches the explicit member
        /// further down.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BlendImage(
            IDeviceImage image,
            BlendMode blendMode,
            Point2Float? targetOffset = null,
            in RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear)
        {
            VerifyNotDisposed();
            // imageRect is an in parameter and is passed on without the in keyword. C# still
            // passes it by reference, because the argument is a variable of the same type.
            InnerRef.BlendImage(
                image,
                blendMode,
                targetOffset,
                imageRect,
                interpolationMode);
        }

        /// <summary>
        /// Nothing here requires an open draw first; whether clearing outside a BeginDraw and
        /// EndDraw pair is allowed is decided by the wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear(in ColorRgba128Float? clearColor = null)
        {
            VerifyNotDisposed();
            // A null colour is passed on as null; the wrapper does not replace it with a default.
            InnerRef.Clear(clearColor);
        }

        /// <summary>
        /// This overload is called directly and also by the explicit IDeviceContext overload
        /// further down. The wrapper never reads through the pointer; the pointer is used, if at
        /// all, only inside the wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
        {
            VerifyNotDisposed();
            // The pointer, size and stride go through unchanged, so any mismatch between them is
            // the wrapped object's to catch, not this wrapper's.
            return InnerRef.CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        /// <summary>
        /// The optional properties stay null unless the caller gives them, and that null passes
        /// through.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// Both property arguments are optional and default to null. Each is forwarded by reference
        /// as an in argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties = null, in BrushProperties? brushProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <summary>
        /// The properties have no default here, so the caller must pass them, even if the value is
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapFromDxgiSurface(surface, bitmapProperties);
        }

        /// <summary>
        /// The method takes no arguments, so the disposed check is the only thing this wrapper adds
        /// before the command list is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList()
        {
            VerifyNotDisposed();
            return InnerRef.CreateCommandList();
        }

        /// <summary>
        /// All four arguments may be left out. Nulls and CompatibleDeviceContextOptions.None reach
        /// the wrapped object as given, so any fallback size or format is chosen there and not
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompatibleDeviceContext CreateCompatibleDeviceContext(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            DevicePixelFormat? desiredPixelFormat = null,
            CompatibleDeviceContextOptions options = CompatibleDeviceContextOptions.None)
        {
            VerifyNotDisposed();
            return InnerRef.CreateCompatibleDeviceContext(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        /// <summary>
        /// The geometry is forwarded as given, and no realization is cached by the wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // A null tolerance is passed as null.
            return InnerRef.CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        /// <summary>
        /// An empty span is forwarded as is. The wrapper reads no patch, so it cannot reject a zero
        /// count.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientMesh CreateGradientMesh(ReadOnlySpan<GradientMeshPatch> patches)
        {
            VerifyNotDisposed();
            return InnerRef.CreateGradientMesh(patches);
        }

        /// <summary>
        /// Overload choice: a call that passes only the stops, or the stops with a gamma and an
        /// extend mode, binds here. The other overload needs two DeviceColorSpace arguments with no
        /// defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(ReadOnlySpan<GradientStop> gradientStops, GradientStopGamma colorInterpolationGamma = GradientStopGamma.Srgb, ExtendMode extendMode = ExtendMode.Clamp)
        {
            VerifyNotDisposed();
            return InnerRef.CreateGradientStopCollection(gradientStops, colorInterpolationGamma, extendMode);
        }

        /// <summary>
        /// This overload is chosen only when both colour spaces are given. Its defaults, Float32,
        /// Clamp and Premultiplied, apply to arguments that are left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(ReadOnlySpan<GradientStop> straightAlphaGradientStops, DeviceColorSpace preInterpolationSpace, DeviceColorSpace postInterpolationSpace, BufferPrecision bufferPrecision = BufferPrecision.Float32, ExtendMode extendMode = ExtendMode.Clamp, ColorInterpolationMode colorInterpolationMode = ColorInterpolationMode.Premultiplied)
        {
            VerifyNotDisposed();
            return InnerRef.CreateGradientStopCollection(straightAlphaGradientStops, preInterpolationSpace, postInterpolationSpace, bufferPrecision, extendMode, colorInterpolationMode);
        }

        /// <summary>
        /// The image brush properties are required and go by reference. Only the general brush
        /// properties may be left out as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateImageBrush(image, imageBrushProperties, brushProperties);
        }

        /// <summary>
        /// The start point is copied into the call as a value, and the ink comes back without extra
        /// wrapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceInk CreateInk(InkPoint startPoint)
        {
            VerifyNotDisposed();
            return InnerRef.CreateInk(startPoint);
        }

        /// <summary>
        /// There is no default, so a caller must write the argument even when it is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceInkStyle CreateInkStyle(in InkStyleProperties? inkStyleProperties)
        {
            VerifyNotDisposed();
            return InnerRef.CreateInkStyle(inkStyleProperties);
        }

        /// <summary>
        /// A call with no argument forwards a null size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceLayer CreateLayer(SizeFloat? size = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateLayer(size);
        }

        /// <summary>
        /// The brush properties come before the stop collection and have no default, so they must
        /// be given, even as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            VerifyNotDisposed();
            return InnerRef.CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <summary>
        /// The mesh is created empty by the wrapped object; filling it happens elsewhere and not
        /// through this wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceMesh CreateMesh()
        {
            VerifyNotDisposed();
            return InnerRef.CreateMesh();
        }

        /// <summary>
        /// The argument order and the rule for the brush properties match the linear gradient brush
        /// method above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            VerifyNotDisposed();
            return InnerRef.CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <summary>
        /// The two shared bitmap overloads are told apart by the first argument's type: a bitmap
        /// lock binds here and a device bitmap binds to the next one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        /// <summary>
        /// The optional properties default to null, as in the lock overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateSharedBitmap(bitmap, bitmapProperties);
        }

        /// <summary>
        /// The colour is taken by value, while the brush properties go by reference and may be left
        /// out.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateSolidColorBrush(color, brushProperties);
        }

        /// <summary>
        /// The sprite batch is returned as created. Drawing it later goes through DrawSpriteBatch,
        /// which is forwarded the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISpriteBatch CreateSpriteBatch()
        {
            VerifyNotDisposed();
            return InnerRef.CreateSpriteBatch();
        }

        /// <summary>
        /// The default stroke width is written as the integer 1 and converted to 1.0f for the float
        /// parameter. A call with only a geometry therefore forwards width 1, a null style and a
        /// null tolerance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1, IStrokeStyle? strokeStyle = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // Stroke width and style go through unchanged, including a null style.
            return InnerRef.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        /// <summary>
        /// The viewport size is forwarded unchanged alongside the stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize)
        {
            VerifyNotDisposed();
            // The stream is handed on as it is; the wrapper neither reads nor disposes it.
            return InnerRef.CreateSvgDocument(inputXmlStream, viewportSize);
        }

        /// <summary>
        /// No arguments are taken, so the disposed check is the only step before the forward.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgGlyphStyle CreateSvgGlyphStyle()
        {
            VerifyNotDisposed();
            return InnerRef.CreateSvgGlyphStyle();
        }

        /// <summary>
        /// Five of the six parameters are optional. A call with only a bitmap forwards null
        /// destination and source rectangles, opacity 1, Linear interpolation and no perspective
        /// transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            in RectFloat? dstRect = null,
            float opacity = 1,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            in RectFloat? srcRect = null,
            in Matrix4x4Float? perspectiveTransform = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawBitmap(
                bitmap,
                dstRect,
                opacity,
                interpolationMode,
                srcRect,
                perspectiveTransform);
        }

        /// <summary>
        /// The glyph run goes by reference. The formats, origin, measuring mode and snap option are
        /// forwarded as values.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawColorBitmapGlyphRun(
            GlyphImageFormats glyphImageFormats,
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural,
            ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default)
        {
            VerifyNotDisposed();
            InnerRef.DrawColorBitmapGlyphRun(
                glyphImageFormats,
                baselineOrigin,
                glyphRun,
                measuringMode,
                bitmapSnapOption);
        }

        /// <summary>
        /// A call with only an ellipse and a brush forwards a stroke width of 1 and a null stroke
        /// style.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(
            Ellipse ellipse,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawEllipse(
                ellipse,
                brush,
                strokeWidth,
                strokeStyle);
        }

        /// <summary>
        /// The two metafile overloads differ in their second argument. A call with only a metafile,
        /// or with a metafile and a point, binds here, because the other overload requires a
        /// rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGdiMetafile(IGdiMetafile gdiMetafile, Point2Float? targetOffset = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawGdiMetafile(gdiMetafile, targetOffset);
        }

        /// <summary>
        /// The destination is required and the source rectangle defaults to null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawGdiMetafile(gdiMetafile, destinationRectangle, sourceRectangle);
        }

        /// <summary>
        /// The defaults match the other stroked shapes in this class: width 1.0f and no style.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(
            IGeometry geometry,
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawGeometry(
                geometry,
                brush,
                strokeWidth,
                strokeStyle);
        }

        /// <summary>
        /// A realization built by one of the Create methods above is drawn here with the brush
        /// given, with no check that the two belong together.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IDeviceBrush brush)
        {
            VerifyNotDisposed();
            InnerRef.DrawGeometryRealization(geometryRealization, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGlyphRun(
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            in GlyphRunDescription glyphRunDescription,
            IDeviceBrush foregroundBrush,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            VerifyNotDisposed();
            // The glyph run is passed with in, so this large struct goes by reference and is not
            // copied.
            InnerRef.DrawGlyphRun(
                baselineOrigin,
                in glyphRun,
                glyphRunDescription,
                foregroundBrush,
                measuringMode);
        }

        /// <summary>
        /// A mesh from CreateGradientMesh is drawn as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGradientMesh(IGradientMesh gradientMesh)
        {
            VerifyNotDisposed();
            InnerRef.DrawGradientMesh(gradientMesh);
        }

        /// <summary>
        /// If only the image is given, the forwarded values are a null offset, a null rectangle,
        /// Linear and SourceOver.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(
            IDeviceImage image,
            Point2Float? targetOffset = null,
            in RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            VerifyNotDisposed();
            InnerRef.DrawImage(image, targetOffset, imageRect, interpolationMode, compositeMode);
        }

        /// <summary>
        /// All three arguments are required, and none is checked here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle)
        {
            VerifyNotDisposed();
            InnerRef.DrawInk(ink, brush, inkStyle);
        }

        /// <summary>
        /// Worked example: DrawLine(a, b, brush) binds to this declaration and forwards a, b,
        /// brush, 1.0f and null. A caller that wants a thinner line must pass its own width.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(
            Point2Float point0,
            Point2Float point1,
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawLine(
                point0,
                point1,
                brush,
                strokeWidth,
                strokeStyle);
        }

        /// <summary>
        /// The rectangle is taken by value and forwarded with the same stroke defaults as DrawLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(
            RectFloat rect,
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawRectangle(
                rect,
                brush,
                strokeWidth,
                strokeStyle);
        }

        /// <summary>
        /// The rounded rectangle goes by reference, unlike the plain rectangle, which is copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(
            in RoundedRect roundedRect,
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle? strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawRoundedRectangle(
                roundedRect,
                brush,
                strokeWidth,
                strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawSpriteBatch(
            ISpriteBatch spriteBatch,
            int startIndex,
            int spriteCount,
            IDeviceBitmap bitmap,
            InterpolationMode interpolationMode,
            SpriteOptions spriteOptions)
        {
            // Start index and count are not range-checked here; the wrapped object receives them
            // as given.
            VerifyNotDisposed();
            // Worked example: a start index of 4 and a count of 2 are forwarded as 4 and 2.
            // Whether sprites 4 and 5 exist in the batch is checked only by the wrapped object, if
            // at all.
            InnerRef.DrawSpriteBatch(
                spriteBatch,
                startIndex,
                spriteCount,
                bitmap,
                interpolationMode,
                spriteOptions);
        }

        /// <summary>
        /// The document is drawn as given, so one created with CreateSvgDocument above can be
        /// passed straight in.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawSvgDocument(ISvgDocument svgDocument)
        {
            VerifyNotDisposed();
            InnerRef.DrawSvgDocument(svgDocument);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawSvgGlyphRun(
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            IDeviceBrush? defaultFillBrush = null,
            ISvgGlyphStyle? svgGlyphStyle = null,
            int colorPaletteIndex = 0,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            VerifyNotDisposed();
            // Passed with in, as in the plain glyph run call, to avoid copying the run.
            InnerRef.DrawSvgGlyphRun(
                baselineOrigin,
                in glyphRun,
                defaultFillBrush,
                svgGlyphStyle,
                colorPaletteIndex,
                measuringMode);
        }

        /// <summary>
        /// The two DrawText overloads differ in the svgGlyphStyle parameter. A call with text,
        /// format, rectangle and brush only binds here, because the other overload requires a
        /// style.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(
            string text,
            ITextFormat textFormat,
            RectFloat layoutRect,
            IDeviceBrush defaultFillBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            VerifyNotDisposed();
            InnerRef.DrawText(
                text,
                textFormat,
                layoutRect,
                defaultFillBrush,
                options,
                measuringMode);
        }

        /// <summary>
        /// This overload is used once a glyph style is given. The palette index defaults to 0 and
        /// is forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(
            string text,
            ITextFormat textFormat,
            RectFloat layoutRect,
            IDeviceBrush defaultFillBrush,
            ISvgGlyphStyle svgGlyphStyle,
            int colorPaletteIndex = 0,
            DrawTextOptions options = DrawTextOptions.EnableColorFont,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            VerifyNotDisposed();
            InnerRef.DrawText(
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
        /// The same split as DrawText applies: without a glyph style, a call binds to this
        /// overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IDeviceBrush defaultFillBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            VerifyNotDisposed();
            InnerRef.DrawTextLayout(origin, textLayout, defaultFillBrush, options);
        }

        /// <summary>
        /// Reached when a glyph style is supplied. The palette index and the options keep the
        /// defaults written here unless given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IDeviceBrush defaultFillBrush,
            ISvgGlyphStyle svgGlyphStyle,
            int colorPaletteIndex = 0,
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            VerifyNotDisposed();
            InnerRef.DrawTextLayout(origin, textLayout, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, options);
        }

        /// <summary>
        /// The check runs before the end call, so a draw begun before the wrapper was disposed
        /// cannot be ended through it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EndDraw()
        {
            VerifyNotDisposed();
            // No drawing state is kept here, so an unmatched end reaches the wrapped object as it
            // is.
            InnerRef.EndDraw();
        }

        /// <summary>
        /// Both arguments are forwarded as given. The ellipse is copied in as a value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(Ellipse ellipse, IDeviceBrush brush)
        {
            VerifyNotDisposed();
            InnerRef.FillEllipse(ellipse, brush);
        }

        /// <summary>
        /// The opacity brush is optional and defaults to null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(
            IGeometry geometry,
            IDeviceBrush brush,
            IDeviceBrush? opacityBrush = null)
        {
            VerifyNotDisposed();
            InnerRef.FillGeometry(geometry, brush, opacityBrush);
        }

        /// <summary>
        /// The mesh and the brush are both required.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IDeviceMesh mesh, IDeviceBrush brush)
        {
            VerifyNotDisposed();
            InnerRef.FillMesh(mesh, brush);
        }

        /// <summary>
        /// Both rectangles are optional. If they are left out, two nulls reach the wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IDeviceBrush brush,
            in RectFloat? dstRect = null,
            in RectFloat? srcRect = null)
        {
            VerifyNotDisposed();
            InnerRef.FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }

        /// <summary>
        /// The rectangle is copied in and the brush is forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IDeviceBrush brush)
        {
            VerifyNotDisposed();
            InnerRef.FillRectangle(rect, brush);
        }

        /// <summary>
        /// The rounded rectangle goes by reference, as in the stroked version above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
        {
            VerifyNotDisposed();
            InnerRef.FillRoundedRectangle(roundedRect, brush);
        }

        /// <summary>
        /// The call is forwarded at the moment it is made; no batching or ordering is added by the
        /// wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush()
        {
            VerifyNotDisposed();
            // The flush is forwarded directly; the wrapper holds no pending work of its own.
            InnerRef.Flush();
        }

        /// <summary>
        /// The out transform is not touched by the wrapper. Its value is whatever the wrapped call
        /// assigns before returning.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetColorBitmapGlyphImage(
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
            VerifyNotDisposed();
            return InnerRef.GetColorBitmapGlyphImage(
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
        /// The list is returned as the wrapped object builds it. No copy is taken, so the caller
        /// sees exactly that object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<RectFloat> GetEffectInvalidRectangles(IDeviceEffect effect)
        {
            VerifyNotDisposed();
            return InnerRef.GetEffectInvalidRectangles(effect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<RectFloat> GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions)
        {
            VerifyNotDisposed();
            // The input descriptions span and the optional rectangle go through unchanged; a null
            // rectangle is left for the wrapped object to interpret.
            return InnerRef.GetEffectRequiredInputRectangles(renderEffect, renderImageRectangle, inputDescriptions);
        }

        /// <summary>
        /// The glyph run is passed without the in keyword, and C# still passes it by reference,
        /// because the argument is the in parameter itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            VerifyNotDisposed();
            return InnerRef.GetGlyphRunWorldBounds(baselineOrigin, glyphRun, measuringMode);
        }

        /// <summary>
        /// The bounds come back as computed by the wrapped object, with no extra transform applied
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetGradientMeshWorldBounds(IGradientMesh gradientMesh)
        {
            VerifyNotDisposed();
            return InnerRef.GetGradientMeshWorldBounds(gradientMesh);
        }

        /// <summary>
        /// Local and world bounds are both forwarded as separate queries. The wrapper does not
        /// compute one from the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(IDeviceImage image)
        {
            VerifyNotDisposed();
            return InnerRef.GetImageLocalBounds(image);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(IDeviceImage image)
        {
            VerifyNotDisposed();
            return InnerRef.GetImageWorldBounds(image);
        }

        /// <summary>
        /// Like the colour bitmap glyph query above, the out transform is filled only by the
        /// wrapped call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList GetSvgGlyphImage(Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, IDeviceBrush defaultFillBrush, ISvgGlyphStyle svgGlyphStyle, int colorPaletteIndex, out Matrix3x2Float glyphTransform)
        {
            VerifyNotDisposed();
            return InnerRef.GetSvgGlyphImage(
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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetTarget()
        {
            VerifyNotDisposed();
            // Returns whatever the wrapped object reports as its current target, with no wrapping
            // of the result.
            return InnerRef.GetTarget();
        }

        /// <summary>
        /// The parameters object is returned as given, with no wrapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParameters GetTextRenderingParameters()
        {
            VerifyNotDisposed();
            return InnerRef.GetTextRenderingParameters();
        }

        /// <summary>
        /// The input index is a plain int and is not range-checked here. A negative index is
        /// forwarded as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(IDeviceEffect effect, int input, RectFloat inputRect)
        {
            VerifyNotDisposed();
            InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        /// <summary>
        /// The answer can be used before setting EffectBufferPrecision, because that setter does no
        /// such check of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        {
            VerifyNotDisposed();
            // Support queries are asked of the wrapped object each time, not cached.
            return InnerRef.IsBufferPrecisionSupported(bufferPrecision);
        }

        /// <summary>
        /// The format is forwarded as a value, and the result is the wrapped object's answer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(DxgiFormat format)
        {
            VerifyNotDisposed();
            return InnerRef.IsDxgiFormatSupported(format);
        }

        /// <summary>
        /// The properties go by reference to the wrapped call. The explicit interface member
        /// further down reaches this same method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(in DeviceContextProperties deviceContextProperties)
        {
            VerifyNotDisposed();
            return InnerRef.IsSupported(deviceContextProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            VerifyNotDisposed();
            // Pushes and pops are forwarded without a count; keeping clips balanced is the
            // caller's job.
            InnerRef.PopAxisAlignedClip();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            VerifyNotDisposed();
            // As with clips, layer pushes and pops are not counted here.
            InnerRef.PopLayer();
        }

        /// <summary>
        /// Each push forwards the rectangle and the antialias mode; the wrapper keeps no stack to
        /// pair with PopAxisAlignedClip.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            VerifyNotDisposed();
            InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        /// <summary>
        /// The layer parameters go by reference, while the optional layer is forwarded as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer = null)
        {
            VerifyNotDisposed();
            // A null layer is passed on as null.
            InnerRef.PushLayer(layerParameters, layer);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            VerifyNotDisposed();
            // The state block is handed on without any check that it was filled by a matching
            // save.
            InnerRef.RestoreDrawingState(drawingStateBlock);
        }

        /// <summary>
        /// Save and restore both forward the block unchanged. The saved state lives in the block
        /// and on the wrapped object, not in the wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            VerifyNotDisposed();
            InnerRef.SaveDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(IDeviceImage target)
        {
            VerifyNotDisposed();
            // Changing the target is forwarded at once; the wrapper holds no reference to the old
            // or new target.
            InnerRef.SetTarget(target);
        }

        /// <summary>
        /// The parameters replace the wrapped object's current ones. No old value is kept here for
        /// restoring.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParameters(ITextRenderingParameters parameters)
        {
            VerifyNotDisposed();
            InnerRef.SetTextRenderingParameters(parameters);
        }

        //
        // IIsDisposed
        //

        // Inherited from base type

        //
        // IDirect2DResource
        //

        // Inherited from base type

        //
        // IFactoryProperty
        //

        public IDirect2DFactory Factory
        {
            // Like the other getters, the check runs before the wrapped object is read.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The factory is read from the wrapped object; the wrapper does not hold its own
                // factory reference.
                return InnerRef.Factory;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            // Checked before the raw out pointer is handed on, so a disposed wrapper never writes
            // through the caller's pointer.
            VerifyNotDisposed();
            // Returns the wrapped object's HRESULT unchanged; the wrapper does not turn a failure
            // code into an exception, so the caller must check it.
            return InnerRef.GetFactory(ppFactory7);
        }

        //
        // IDeviceEffectFactory
        //

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceEffect CreateEffect(in DeviceEffectID effectID)
        {
            VerifyNotDisposed();
            // Passes the identifier with in, so the wrapped call receives a reference to the
            // caller's value and no copy is made.
            return InnerRef.CreateEffect(in effectID);
        }

        //
        // IDeviceColorContextFactory
        //

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(DeviceColorSpace space)
        {
            // Five CreateColorContext overloads are chosen by the argument's type: a colour space
            // enum, a byte span, a colour context object, a DXGI colour space or a simple profile.
            VerifyNotDisposed();
            // Each colour context overload forwards unchanged, with the disposed check first.
            return InnerRef.CreateColorContext(space);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile)
        {
            // The profile bytes are handed on as a span; an empty span reaches the wrapped object
            // as it is.
            VerifyNotDisposed();
            // An empty span reaches this call unchanged; the wrapper does not count bytes or parse
            // the profile.
            return InnerRef.CreateColorContext(customProfile);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(IColorContext colorContext)
        {
            VerifyNotDisposed();
            // A colour context object is forwarded as given; no conversion happens here.
            return InnerRef.CreateColorContext(colorContext);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(DxgiColorSpace colorSpace)
        {
            VerifyNotDisposed();
            // This overload takes the DXGI colour space type, which is distinct from the
            // DeviceColorSpace overload above.
            return InnerRef.CreateColorContext(colorSpace);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile)
        {
            VerifyNotDisposed();
            // The simple profile is forwarded as a value.
            return InnerRef.CreateColorContext(simpleProfile);
        }

        //
        // ILookupTable3DFactory
        //

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILookupTable3D CreateLookupTable3D(BufferPrecision precision, int extentX, int extentY, int extentZ, ExtentPtr<byte> data, uint rowStride, uint planeStride)
        {
            // Extents, strides and the data span go to the wrapped object unchanged; the wrapper
            // checks none of them against each other.
            VerifyNotDisposed();
            return InnerRef.CreateLookupTable3D(precision, extentX, extentY, extentZ, data, rowStride, planeStride);
        }

        /// <summary>
        /// Marked obsolete with the error flag, so any direct call to this member fails at compile
        /// time. It exists only to satisfy the internal interface and still follows the same
        /// check-then-forward order as the rest.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The wrapped reference is typed as the device context interface, and this member
            // exists only as an explicit implementation. It can therefore be reached only through
            // an IInternalImpl reference, which is why the cast is needed.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// The explicit interface members below route interface calls through the public overloads.
        /// This keeps the disposed check and the forwarding in one place per operation, so a change
        /// to a public overload also covers calls made through the interface.
        /// </summary>
        bool IDeviceContext.IsSupported(in DeviceContextProperties deviceContextProperties)
        {
            // Goes through the public method, so the disposed check runs once, there, and not a
            // second time here.
            return IsSupported(deviceContextProperties);
        }

        void IDeviceContext.PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer)
        {
            // Inside an explicit implementation, the plain name binds to the public method of this
            // class and not back to this member, so there is no recursion.
            PushLayer(layerParameters, layer);
        }

        /// <summary>
        /// The raw source pointer is passed through untouched; the wrapper reads nothing from it,
        /// so the caller's rules for the buffer and its stride are the wrapped object's rules.
        /// </summary>
        unsafe IDeviceBitmap IDeviceContext.CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
        {
            // The pointer is a plain value copy of the caller's address; no memory behind it is
            // touched at this layer.
            return CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        IDeviceBitmap IDeviceContext.CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties)
        {
            // No defaults are declared on this member, so callers through the interface get the
            // interface's defaults. The public overload's defaults play no part on this path.
            return CreateBitmap(bitmapSource, bitmapProperties);
        }

        IDeviceBitmap IDeviceContext.CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
        {
            return CreateBitmapFromDxgiSurface(surface, bitmapProperties);
        }

        IBitmapBrush IDeviceContext.CreateBitmapBrush(
            IDeviceBitmap bitmap,
            in BitmapBrushProperties? bitmapBrushProperties,
            in BrushProperties? brushProperties)
        {
            // Every argument is passed explicitly, so the public overload's null defaults are
            // never used on this path.
            return CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        IImageBrush IDeviceContext.CreateImageBrush(
            IDeviceImage image,
            in ImageBrushProperties imageBrushProperties,
            in BrushProperties? brushProperties)
        {
            // The brush properties are forwarded as received from the interface caller.
            return CreateImageBrush(image, imageBrushProperties, brushProperties);
        }

        IDeviceInkStyle IDeviceContext.CreateInkStyle(in InkStyleProperties? inkStyleProperties)
        {
            // The argument is required at the interface level too, and it is passed on as
            // received.
            return CreateInkStyle(inkStyleProperties);
        }

        ILinearGradientBrush IDeviceContext.CreateLinearGradientBrush(
            in LinearGradientBrushProperties linearGradientBrushProperties,
            in BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            // This member and the radial one below differ only in the property type they forward.
            return CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        IRadialGradientBrush IDeviceContext.CreateRadialGradientBrush(
            in RadialGradientBrushProperties radialGradientBrushProperties,
            in BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        IDeviceBitmap IDeviceContext.CreateSharedBitmap(
            IBitmapLock bitmapLock,
            in SharedBitmapProperties? bitmapProperties)
        {
            // The type of the first argument picks the public overload, exactly as for a direct
            // call.
            return CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        IDeviceBitmap IDeviceContext.CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties)
        {
            // This member goes to the device bitmap overload, not the lock overload.
            return CreateSharedBitmap(bitmap, bitmapProperties);
        }

        ISolidColorBrush IDeviceContext.CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties)
        {
            // The colour is copied and the properties are passed by reference on to the public
            // method.
            return CreateSolidColorBrush(color, brushProperties);
        }

        IDeviceImage IDeviceContext.GetColorBitmapGlyphImage(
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
            // The out transform is assigned by the public method before it returns, which
            // satisfies the definite-assignment rule for this out parameter.
            return GetColorBitmapGlyphImage(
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

        ICommandList IDeviceContext.GetSvgGlyphImage(
            Point2Float glyphOrigin,
            IFontFace fontFace,
            float fontEmSize,
            ushort glyphIndex,
            bool isSideways,
            in Matrix3x2Float? worldTransform,
            IDeviceBrush defaultFillBrush,
            ISvgGlyphStyle svgGlyphStyle,
            int colorPaletteIndex,
            out Matrix3x2Float glyphTransform)
        {
            // Same pattern as the colour bitmap glyph image: the out transform comes straight from
            // the wrapped object through the public method.
            return GetSvgGlyphImage(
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

        void IDeviceContext.Clear(in ColorRgba128Float? clearColor)
        {
            // Passing the in argument without a modifier still hands the same variable on by
            // reference.
            Clear(clearColor);
        }

        void IDeviceContext.BlendImage(
            IDeviceImage image,
            BlendMode blendMode,
            Point2Float? targetOffset,
            in RectFloat? imageRect,
            InterpolationMode interpolationMode)
        {
            // All five values come from the interface caller, so the public defaults for
            // interpolation and offset do not apply here.
            BlendImage(image, blendMode, targetOffset, imageRect, interpolationMode);
        }

        void IDeviceContext.DrawBitmap(
            IDeviceBitmap bitmap,
            in RectFloat? dstRect,
            float opacity,
            InterpolationMode interpolationMode,
            in RectFloat? srcRect,
            in Matrix4x4Float? perspectiveTransform)
        {
            // All six arguments are passed explicitly, so an interface caller that leaves out
            // opacity gets the interface's default, not the 1 declared above.
            DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, perspectiveTransform);
        }

        void IDeviceContext.DrawColorBitmapGlyphRun(
            GlyphImageFormats glyphImageFormats,
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            TextMeasuringMode measuringMode,
            ColorBitmapGlyphSnapOption bitmapSnapOption)
        {
            // The glyph run reaches the public method by reference, with no copy at this layer.
            DrawColorBitmapGlyphRun(
                glyphImageFormats,
                baselineOrigin,
                glyphRun,
                measuringMode,
                bitmapSnapOption);
        }

        void IDeviceContext.DrawGdiMetafile(
            IGdiMetafile gdiMetafile,
            RectFloat destinationRectangle,
            in RectFloat? sourceRectangle)
        {
            // This member is for the rectangle overload only. The destination rectangle stays
            // required, as on the public method.
            DrawGdiMetafile(gdiMetafile, destinationRectangle, sourceRectangle);
        }

        void IDeviceContext.DrawGlyphRun(
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            in GlyphRunDescription glyphRunDescription,
            IDeviceBrush foregroundBrush,
            TextMeasuringMode measuringMode)
        {
            // Reaches the public method, which forwards the run by reference to the wrapped
            // object.
            DrawGlyphRun(
                baselineOrigin,
                glyphRun,
                glyphRunDescription,
                foregroundBrush,
                measuringMode);
        }

        void IDeviceContext.DrawImage(
            IDeviceImage image,
            Point2Float? targetOffset,
            in RectFloat? imageRect,
            InterpolationMode interpolationMode,
            CompositeMode compositeMode)
        {
            // The composite mode comes from the interface caller, so SourceOver applies only if
            // the interface declares it.
            DrawImage(
                image,
                targetOffset,
                imageRect,
                interpolationMode,
                compositeMode);
        }

        void IDeviceContext.DrawRoundedRectangle(
            in RoundedRect roundedRect,
            IDeviceBrush brush,
            float strokeWidth,
            IStrokeStyle? strokeStyle)
        {
            // The rounded rectangle is forwarded by reference through both layers.
            DrawRoundedRectangle(
                roundedRect,
                brush,
                strokeWidth,
                strokeStyle);
        }

        void IDeviceContext.DrawSvgGlyphRun(
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            IDeviceBrush? defaultFillBrush,
            ISvgGlyphStyle? svgGlyphStyle,
            int colorPaletteIndex,
            TextMeasuringMode measuringMode)
        {
            // The null brush and null style that the interface allows are forwarded as received.
            DrawSvgGlyphRun(
                baselineOrigin,
                glyphRun,
                defaultFillBrush,
                svgGlyphStyle,
                colorPaletteIndex,
                measuringMode);
        }

        void IDeviceContext.FillOpacityMask(
            IDeviceBitmap opacityMask,
            IDeviceBrush brush,
            in RectFloat? dstRect,
            in RectFloat? srcRect)
        {
            // Both optional rectangles are passed on even when null, so the public method sees
            // exactly what the interface caller gave.
            FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }

        void IDeviceContext.FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
        {
            // Forwarded like the stroked version, with the rounded rectangle passed by reference.
            FillRoundedRectangle(roundedRect, brush);
        }

        RectFloat IDeviceContext.GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode)
        {
            // The measuring mode comes from the interface caller and is not replaced by the public
            // default.
            return GetGlyphRunWorldBounds(baselineOrigin, glyphRun, measuringMode);
        }

        IReadOnlyList<RectFloat> IDeviceContext.GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions)
        {
            // The span and the optional rectangle pass through both layers unchanged.
            return GetEffectRequiredInputRectangles(renderEffect, renderImageRectangle, inputDescriptions);
        }

        /// <summary>
        /// Calls made through the effect factory interface land on the same public method as direct
        /// calls, so they get the same disposed check.
        /// </summary>
        IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID)
        {
            // The identifier is passed with in, so it goes by reference and is not copied on its
            // way through either layer.
            return CreateEffect(in effectID);
        }
    }
}
