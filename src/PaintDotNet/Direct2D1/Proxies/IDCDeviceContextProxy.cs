/*
 * Wraps one IDCDeviceContext so that each drawing, resource-creation, state and factory call made
 * on this object first runs the proxy's disposal check and then goes straight to the wrapped
 * context held in InnerRef. Control takes the same path every time: caller, check, inner call, and
 * the inner result handed back unchanged. The only state is what the ObjectRefProxy base keeps,
 * namely the inner reference and the options given at construction. Drawing state such as
 * Transform, clips, layers and the BeginDraw and EndDraw pairing lives only in the inner context.
 * A block of explicit interface members at the end routes interface-typed calls through the public
 * forwarders, so both paths share one check.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.DirectWrite;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Proxy over an IDCDeviceContext. Every member first checks that this proxy has not been
    /// disposed, then forwards to InnerRef with the same arguments and returns the inner result
    /// unchanged. Arguments are not validated and results are not wrapped here, so null, empty-span
    /// and range rules are whatever the inner object enforces. Any new member added to the
    /// implemented interfaces has to follow the same check-then-forward shape, or it would reach a
    /// released inner object without an error.
    /// </summary>
    internal sealed class IDCDeviceContextProxy
        : ObjectRefProxy<IDCDeviceContext>,
          IDCDeviceContext,
          IDeviceContext,
          IDirect2DResource,
          IObjectRef,
          IDisposable,
          IIsDisposed,
          IFactoryProperty,
          IInternalImpl,
          IDeviceEffectFactory,
          IDeviceColorContextFactory,
          ILookupTable3DFactory
    {
        /// <summary>
        /// AggressiveInlining is applied to every forwarder so the check and the forward can be
        /// folded into the caller. The attribute is only a hint to the JIT, and behaviour is the
        /// same without it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDCDeviceContextProxy(IDCDeviceContext objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped object is checked as well as the proxy, and only after the base
            // constructor has stored it. An already-disposed object therefore throws at
            // construction instead of yielding a proxy that only fails on first use.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The sub-rectangle is a RectInt32, so the bound area is given in integer coordinates,
        /// unlike the float rectangles used by the drawing methods below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BindDC(nint hdc, RectInt32 subRect)
        {
            // The check comes before the handle is handed on, so a disposed proxy does not pass
            // hdc to the inner context.
            VerifyNotDisposed();
            // BindDC is declared on IDCDeviceContext itself, so no cast is needed. The handle and
            // sub-rectangle pass through unchecked, and the handle must stay valid for as long as
            // the inner context uses it.
            InnerRef.BindDC(hdc, subRect);
        }

        /// <summary>
        /// Property getters and setters each perform their own disposal check. Reading and then
        /// writing a property is two separate checks, and the proxy can be disposed in between.
        /// </summary>
        public AntialiasMode AntialiasMode
        {
            // The inlining attribute sits on each accessor because MethodImplAttribute can target
            // methods and constructors but not a property declaration.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The getter reports whatever mode the inner context holds at the moment of the
                // read, since nothing is remembered between calls.
                VerifyNotDisposed();
                // The cast binds the call to the IDeviceContext declaration, the same way every
                // other forwarded member is bound to the interface that declares it. This keeps
                // each forward unambiguous when several implemented interfaces expose a member
                // with the same name.
                return InnerRef.AntialiasMode;
            }

            // The setter carries its own attribute and its own check, independent of the getter
            // above.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The check comes before the assignment, so a disposed proxy leaves the inner mode
                // as it was.
                VerifyNotDisposed();
                // The enum value is passed through as given, and any value outside the defined
                // members is left to the inner setter to accept or reject.
                InnerRef.AntialiasMode = value;
            }
        }

        /// <summary>
        /// There is only a getter, so the device a context belongs to cannot be changed through
        /// this proxy.
        /// </summary>
        public IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Each read runs the check again, so repeated reads of Device each cost one
                // disposal check plus one inner read.
                VerifyNotDisposed();
                // The device object is returned as the inner context gives it; the proxy does not
                // wrap it in a proxy of its own.
                return InnerRef.Device;
            }
        }

        /// <summary>
        /// Dpi, Transform and UnitMode are stored only on the inner context. Every read goes back
        /// to it, so values set through another reference to the same inner object are visible
        /// here.
        /// </summary>
        public Vector2Float Dpi
        {
            // Dpi is a Vector2Float, so the horizontal and vertical values travel together as one
            // pair in both directions.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // No unit conversion happens here; the pair comes back exactly as the inner
                // context reports it.
                return InnerRef.Dpi;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Assigning a new pair changes the inner context directly, because the proxy has
                // no copy of its own to update.
                InnerRef.Dpi = value;
            }
        }

        /// <summary>
        /// IsBufferPrecisionSupported further down lets callers ask whether a precision is
        /// available before assigning it here, because this setter performs no such query itself.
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
                // The precision is forwarded without comparison to IsBufferPrecisionSupported, so
                // an unsupported value reaches the inner setter.
                InnerRef.EffectBufferPrecision = value;
            }
        }

        /// <summary>
        /// Tile size is an integer SizeInt32, and zero or negative sizes are not filtered by the
        /// proxy.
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
                // The size is forwarded unchanged, and the inner setter decides what tile sizes it
                // accepts.
                InnerRef.EffectTileSize = value;
            }
        }

        /// <summary>
        /// Read-only, and answered by the inner context, because the proxy keeps no flag that
        /// BeginDraw or EndDraw would update.
        /// </summary>
        public bool IsDrawing
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The check runs before the inner flag is read, so a disposed proxy does not
                // report a drawing state.
                VerifyNotDisposed();
                return InnerRef.IsDrawing;
            }
        }

        /// <summary>
        /// A single int limit from the inner context, which callers can compare with the size they
        /// intend to pass to CreateBitmap before making that call.
        /// </summary>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The limit is not cached, so each read goes back to the inner context.
                return InnerRef.MaximumBitmapSize;
            }
        }

        /// <summary>
        /// PixelFormat has only a getter, so the proxy gives no way to change the format of the
        /// context.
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
        /// Integer size, in contrast to the float Size property below; both come from the inner
        /// context, and the proxy does not derive one from the other.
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
        /// PrimitiveBlend has a getter and a setter, each going to the inner context on its own.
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
                // The blend value is forwarded unchanged after the check.
                InnerRef.PrimitiveBlend = value;
            }
        }

        /// <summary>
        /// Floating-point size, read straight from the inner context; any relation to PixelSize and
        /// Dpi is worked out there, not here.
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
        /// Separate from AntialiasMode above, and like it stored only on the inner context.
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
                // The text antialias value is forwarded as given, after the check.
                InnerRef.TextAntialiasMode = value;
            }
        }

        /// <summary>
        /// Transform is a 3x2 matrix, which holds only affine transforms; the perspective case is
        /// carried by the Matrix4x4Float argument of DrawBitmap instead.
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
                // The matrix replaces the inner context's transform as given; nothing in the proxy
                // composes it with an earlier value.
                InnerRef.Transform = value;
            }
        }

        /// <summary>
        /// The unit mode is kept by the inner context, and the proxy does not rescale any
        /// coordinates it forwards when the mode changes.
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
                // Forwarded after the check, with no record kept of the previous mode.
                InnerRef.UnitMode = value;
            }
        }

        /// <summary>
        /// The proxy keeps no record of whether a draw is in progress. Pairing BeginDraw with
        /// EndDraw, and any error from misordering them, is left entirely to the inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            // A disposed proxy does not start a draw on the inner context, because the check comes
            // before the call.
            VerifyNotDisposed();
            InnerRef.BeginDraw();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset = default, in RectFloat? imageRect = default, InterpolationMode interpolationMode = InterpolationMode.Linear)
        {
            // targetOffset and imageRect are nullable; a null value means the caller supplied none
            // and is passed on as null, leaving placement to the inner context.
            VerifyNotDisposed();
            InnerRef.BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear(in ColorRgba128Float? clearColor = default)
        {
            // A null clearColor is forwarded as null, not replaced with a colour here, so what an
            // omitted colour means is decided by the inner Clear.
            VerifyNotDisposed();
            InnerRef.Clear(in clearColor);
        }

        /// <summary>
        /// pSrcData is forwarded as a raw pointer. It must point to memory covering size.Height
        /// rows of stride bytes each for the duration of the call, because nothing here checks
        /// that.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
        {
            // The check comes before the pointer is handed on, so a disposed proxy passes no raw
            // memory to the inner context.
            VerifyNotDisposed();
            return InnerRef.CreateBitmap(size, pSrcData, stride, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties = default)
        {
            // bitmapProperties defaults to null, and that null reaches the inner context, which
            // then decides the properties of the new bitmap.
            VerifyNotDisposed();
            return InnerRef.CreateBitmap(bitmapSource, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties = default, in BrushProperties? brushProperties = default)
        {
            // Both property arguments are nullable and forwarded as given; the brush returned is
            // the inner object, not wrapped by this proxy.
            VerifyNotDisposed();
            return InnerRef.CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
        {
            // bitmapProperties has no default here, so callers must pass either a value or an
            // explicit null.
            VerifyNotDisposed();
            return InnerRef.CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList()
        {
            // The method takes no arguments, so the disposal check is the only step before the
            // inner call.
            VerifyNotDisposed();
            return InnerRef.CreateCommandList();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompatibleDeviceContext CreateCompatibleDeviceContext(SizeFloat? desiredSize = default, SizeInt32? desiredPixelSize = default, DevicePixelFormat? desiredPixelFormat = default, CompatibleDeviceContextOptions options = CompatibleDeviceContextOptions.None)
        {
            // Each of the three desired values may be null; all four arguments go through
            // together, so the inner context sees which ones the caller left out. With every
            // default the inner call is CreateCompatibleDeviceContext(null, null, null,
            // CompatibleDeviceContextOptions.None).
            VerifyNotDisposed();
            return InnerRef.CreateCompatibleDeviceContext(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = default)
        {
            // A null flatteningTolerance is forwarded as null; the proxy picks no tolerance of its
            // own.
            VerifyNotDisposed();
            return InnerRef.CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientMesh CreateGradientMesh(ReadOnlySpan<GradientMeshPatch> patches)
        {
            // An empty span of patches is forwarded as is; whether a mesh with zero patches is
            // allowed is up to the inner context.
            VerifyNotDisposed();
            return InnerRef.CreateGradientMesh(patches);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(ReadOnlySpan<GradientStop> gradientStops, GradientStopGamma colorInterpolationGamma = GradientStopGamma.Srgb, ExtendMode extendMode = ExtendMode.Clamp)
        {
            // One of two overloads with this name; this one takes a gamma, the next takes pre- and
            // post-interpolation colour spaces, and overload resolution at the call site picks
            // between them.
            VerifyNotDisposed();
            return InnerRef.CreateGradientStopCollection(gradientStops, colorInterpolationGamma, extendMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(ReadOnlySpan<GradientStop> straightAlphaGradientStops, DeviceColorSpace preInterpolationSpace, DeviceColorSpace postInterpolationSpace, BufferPrecision bufferPrecision = BufferPrecision.Float32, ExtendMode extendMode = ExtendMode.Clamp, ColorInterpolationMode colorInterpolationMode = ColorInterpolationMode.Premultiplied)
        {
            // The span and all five settings are forwarded untouched, so any form the inner method
            // expects for the stops must already be met by the caller.
            VerifyNotDisposed();
            return InnerRef.CreateGradientStopCollection(straightAlphaGradientStops, preInterpolationSpace, postInterpolationSpace, bufferPrecision, extendMode, colorInterpolationMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties = default)
        {
            // imageBrushProperties is required and passed by in; only brushProperties may be
            // omitted, and it defaults to null.
            VerifyNotDisposed();
            return InnerRef.CreateImageBrush(image, in imageBrushProperties, in brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceInk CreateInk(InkPoint startPoint)
        {
            // The start point is passed by value, and the ink object returned comes from the inner
            // context unchanged.
            VerifyNotDisposed();
            return InnerRef.CreateInk(startPoint);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceInkStyle CreateInkStyle(in InkStyleProperties? inkStyleProperties)
        {
            // inkStyleProperties is nullable but has no default, so callers who want to omit it
            // must write null explicitly.
            VerifyNotDisposed();
            return InnerRef.CreateInkStyle(in inkStyleProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceLayer CreateLayer(System.Nullable<SizeFloat> size = default)
        {
            // System.Nullable<SizeFloat> is the same type as SizeFloat?, and a null size is
            // forwarded as null rather than replaced with a size here.
            VerifyNotDisposed();
            return InnerRef.CreateLayer(size);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            // The stop collection comes last and has no default; the collections returned by
            // CreateGradientStopCollection above have the type it takes.
            VerifyNotDisposed();
            return InnerRef.CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceMesh CreateMesh()
        {
            // The mesh returned is what FillMesh below expects; the proxy keeps no list of the
            // meshes it created.
            VerifyNotDisposed();
            return InnerRef.CreateMesh();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            // Same argument shape as the linear gradient brush above, with radial properties in
            // place of linear ones.
            VerifyNotDisposed();
            return InnerRef.CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = default)
        {
            // One of two overloads; this one shares from an IBitmapLock, the next from an existing
            // IDeviceBitmap, and both default bitmapProperties to null.
            VerifyNotDisposed();
            return InnerRef.CreateSharedBitmap(bitmapLock, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = default)
        {
            // The source bitmap and the optional properties are forwarded as is.
            VerifyNotDisposed();
            return InnerRef.CreateSharedBitmap(bitmap, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties = default)
        {
            // The colour is a ColorRgba128Float passed by value, and brushProperties defaults to
            // null.
            VerifyNotDisposed();
            return InnerRef.CreateSolidColorBrush(color, in brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISpriteBatch CreateSpriteBatch()
        {
            // The batch returned is what DrawSpriteBatch below takes.
            VerifyNotDisposed();
            return InnerRef.CreateSpriteBatch();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1, IStrokeStyle strokeStyle = default, float? flatteningTolerance = default)
        {
            // strokeWidth defaults to 1 and strokeStyle to null, and both are forwarded even when
            // the caller relied on those defaults.
            VerifyNotDisposed();
            return InnerRef.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize)
        {
            // The stream is handed on without being read, positioned or closed by the proxy, so
            // its state after the call is whatever the inner context leaves.
            VerifyNotDisposed();
            return InnerRef.CreateSvgDocument(inputXmlStream, viewportSize);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgGlyphStyle CreateSvgGlyphStyle()
        {
            // The style returned can be passed to the DrawSvgGlyphRun, DrawText, DrawTextLayout
            // and GetSvgGlyphImage members that take an ISvgGlyphStyle.
            VerifyNotDisposed();
            return InnerRef.CreateSvgGlyphStyle();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, in RectFloat? dstRect = default, float opacity = 1, InterpolationMode interpolationMode = InterpolationMode.Linear, in RectFloat? srcRect = default, in Matrix4x4Float? perspectiveTransform = default)
        {
            // All six arguments are forwarded in order; with every default the inner call is
            // DrawBitmap(bitmap, null, 1, InterpolationMode.Linear, null, null).
            VerifyNotDisposed();
            InnerRef.DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawColorBitmapGlyphRun(GlyphImageFormats glyphImageFormats, Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural, ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default)
        {
            // glyphRun is passed by in to this method and by in again to the inner one.
            VerifyNotDisposed();
            InnerRef.DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(Ellipse ellipse, IDeviceBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            // Stroke width 1 and a null stroke style are the defaults, matching DrawGeometry,
            // DrawLine and DrawRectangle below.
            VerifyNotDisposed();
            InnerRef.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGdiMetafile(IGdiMetafile gdiMetafile, System.Nullable<Point2Float> targetOffset = default)
        {
            // One of two overloads; this one places the metafile at an optional offset, the next
            // fits it into a destination rectangle with an optional source rectangle.
            VerifyNotDisposed();
            InnerRef.DrawGdiMetafile(gdiMetafile, targetOffset);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle = default)
        {
            // destinationRectangle is required here, while sourceRectangle may be null.
            VerifyNotDisposed();
            InnerRef.DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IDeviceBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            // Strokes the outline of a geometry; FillGeometry below paints its interior instead.
            VerifyNotDisposed();
            InnerRef.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IDeviceBrush brush)
        {
            // Takes the realizations made by CreateFilledGeometryRealization or
            // CreateStrokedGeometryRealization above.
            VerifyNotDisposed();
            InnerRef.DrawGeometryRealization(geometryRealization, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, in GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            // glyphRun and glyphRunDescription both go by in, and measuringMode defaults to
            // Natural.
            VerifyNotDisposed();
            InnerRef.DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGradientMesh(IGradientMesh gradientMesh)
        {
            // The mesh comes from CreateGradientMesh, and GetGradientMeshWorldBounds below
            // measures the same kind of object.
            VerifyNotDisposed();
            InnerRef.DrawGradientMesh(gradientMesh);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(IDeviceImage image, System.Nullable<Point2Float> targetOffset = default, in RectFloat? imageRect = default, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            // compositeMode defaults to SourceOver; BlendImage above takes a BlendMode instead of
            // a CompositeMode.
            VerifyNotDisposed();
            InnerRef.DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle)
        {
            // All three arguments are required: ink from CreateInk and style from CreateInkStyle
            // above.
            VerifyNotDisposed();
            InnerRef.DrawInk(ink, brush, inkStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IDeviceBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            // Both end points are passed by value, with the usual stroke width 1 and null style
            // defaults.
            VerifyNotDisposed();
            InnerRef.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IDeviceBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            // Outlines the rectangle; FillRectangle below paints its interior with the same brush
            // type.
            VerifyNotDisposed();
            InnerRef.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            // roundedRect goes by in, and the stroke defaults match DrawRectangle.
            VerifyNotDisposed();
            InnerRef.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawSpriteBatch(ISpriteBatch spriteBatch, int startIndex, int spriteCount, IDeviceBitmap bitmap, InterpolationMode interpolationMode, SpriteOptions spriteOptions)
        {
            // startIndex and spriteCount are not compared with the batch here; for example
            // startIndex 10 with spriteCount 5 on a batch of 12 sprites still reaches the inner
            // context unchanged.
            VerifyNotDisposed();
            InnerRef.DrawSpriteBatch(spriteBatch, startIndex, spriteCount, bitmap, interpolationMode, spriteOptions);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawSvgDocument(ISvgDocument svgDocument)
        {
            // The document comes from CreateSvgDocument above and is drawn by the inner context as
            // it stands.
            VerifyNotDisposed();
            InnerRef.DrawSvgDocument(svgDocument);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawSvgGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, IDeviceBrush defaultFillBrush = default, ISvgGlyphStyle svgGlyphStyle = default, int colorPaletteIndex = default, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            // colorPaletteIndex is written as default, which for an int is 0; the brush and glyph
            // style default to null.
            VerifyNotDisposed();
            InnerRef.DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IDeviceBrush defaultFillBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            // One of two overloads; this one has no svgGlyphStyle, the next adds it along with
            // colorPaletteIndex. The text string is forwarded as given, null or empty included.
            VerifyNotDisposed();
            InnerRef.DrawText(text, textFormat, layoutRect, defaultFillBrush, options, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IDeviceBrush defaultFillBrush, ISvgGlyphStyle svgGlyphStyle, int colorPaletteIndex = default, DrawTextOptions options = DrawTextOptions.EnableColorFont, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            // Same as the overload above with the SVG glyph style and palette index placed before
            // options and measuringMode.
            VerifyNotDisposed();
            InnerRef.DrawText(text, textFormat, layoutRect, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, options, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IDeviceBrush defaultFillBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            // The layout object is drawn at origin; unlike DrawText there is no layout rectangle,
            // since the layout carries its own size.
            VerifyNotDisposed();
            InnerRef.DrawTextLayout(origin, textLayout, defaultFillBrush, options);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IDeviceBrush defaultFillBrush, ISvgGlyphStyle svgGlyphStyle, int colorPaletteIndex = default, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            // Adds svgGlyphStyle and colorPaletteIndex to the overload above, keeping options
            // last.
            VerifyNotDisposed();
            InnerRef.DrawTextLayout(origin, textLayout, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, options);
        }

        /// <summary>
        /// If the proxy is disposed between BeginDraw and EndDraw, this check throws, and EndDraw
        /// never reaches the inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EndDraw()
        {
            VerifyNotDisposed();
            InnerRef.EndDraw();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(Ellipse ellipse, IDeviceBrush brush)
        {
            // The ellipse is passed by value and no stroke arguments apply, unlike DrawEllipse
            // above.
            VerifyNotDisposed();
            InnerRef.FillEllipse(ellipse, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IDeviceBrush brush, IDeviceBrush opacityBrush = default)
        {
            // opacityBrush defaults to null, and that null is forwarded rather than replaced with
            // a brush here.
            VerifyNotDisposed();
            InnerRef.FillGeometry(geometry, brush, opacityBrush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IDeviceMesh mesh, IDeviceBrush brush)
        {
            // Mesh and brush are both required; the mesh is the kind returned by CreateMesh above.
            VerifyNotDisposed();
            InnerRef.FillMesh(mesh, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? dstRect = default, in RectFloat? srcRect = default)
        {
            // Both rectangles are optional and default to null; the inner context decides what an
            // omitted rectangle covers.
            VerifyNotDisposed();
            InnerRef.FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IDeviceBrush brush)
        {
            // The rectangle is passed by value; only the brush is needed, with no stroke settings.
            VerifyNotDisposed();
            InnerRef.FillRectangle(rect, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
        {
            // roundedRect goes by in, as in DrawRoundedRectangle above.
            VerifyNotDisposed();
            InnerRef.FillRoundedRectangle(in roundedRect, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush()
        {
            // Flush has no pairing with BeginDraw in the proxy, so it is forwarded whenever
            // called.
            VerifyNotDisposed();
            InnerRef.Flush();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetColorBitmapGlyphImage(GlyphImageFormats glyphImageFormat, Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, Vector2Float dpi, out Matrix3x2Float glyphTransform)
        {
            // glyphTransform is assigned by the inner call, and the value the caller receives is
            // the one the inner context wrote.
            VerifyNotDisposed();
            return InnerRef.GetColorBitmapGlyphImage(glyphImageFormat, glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, dpi, out glyphTransform);
        }

        /// <summary>
        /// The returned list comes straight from the inner context. Whether it is a fresh copy is
        /// not determined here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<RectFloat> GetEffectInvalidRectangles(IDeviceEffect effect)
        {
            // The effect is forwarded as given, and the list returned is the inner result.
            VerifyNotDisposed();
            return InnerRef.GetEffectInvalidRectangles(effect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<RectFloat> GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions)
        {
            // renderImageRectangle may be null and inputDescriptions may be empty; both reach the
            // inner context unchanged.
            VerifyNotDisposed();
            return InnerRef.GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            // measuringMode defaults to Natural, matching DrawGlyphRun, so bounds and drawing
            // agree when both rely on the default.
            VerifyNotDisposed();
            return InnerRef.GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetGradientMeshWorldBounds(IGradientMesh gradientMesh)
        {
            // Measures a mesh of the kind DrawGradientMesh draws.
            VerifyNotDisposed();
            return InnerRef.GetGradientMeshWorldBounds(gradientMesh);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(IDeviceImage image)
        {
            // Local and world bounds are separate queries; the proxy does no transform math
            // between them.
            VerifyNotDisposed();
            return InnerRef.GetImageLocalBounds(image);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(IDeviceImage image)
        {
            // Like the local query above, the answer comes wholly from the inner context.
            VerifyNotDisposed();
            return InnerRef.GetImageWorldBounds(image);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList GetSvgGlyphImage(Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, IDeviceBrush defaultFillBrush, ISvgGlyphStyle svgGlyphStyle, int colorPaletteIndex, out Matrix3x2Float glyphTransform)
        {
            VerifyNotDisposed();
            // The command list returned and the glyphTransform written through out both come from
            // the inner call; the ten arguments are forwarded in the same order.
            return InnerRef.GetSvgGlyphImage(glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, out glyphTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetTarget()
        {
            VerifyNotDisposed();
            // Reads the current target of the inner context; SetTarget below replaces it.
            return InnerRef.GetTarget();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParameters GetTextRenderingParameters()
        {
            VerifyNotDisposed();
            // The parameters object returned comes straight from the inner context.
            return InnerRef.GetTextRenderingParameters();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(IDeviceEffect effect, int input, RectFloat inputRect)
        {
            VerifyNotDisposed();
            // input is an int index and is not range-checked here; for example input 3 on an
            // effect with two inputs is still forwarded.
            InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        {
            VerifyNotDisposed();
            // The answer comes from the inner context, and nothing here caches it.
            return InnerRef.IsBufferPrecisionSupported(bufferPrecision);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(DxgiFormat format)
        {
            VerifyNotDisposed();
            // The format is forwarded as given, and the result is the inner context's answer.
            return InnerRef.IsDxgiFormatSupported(format);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(in DeviceContextProperties deviceContextProperties)
        {
            VerifyNotDisposed();
            // The properties go by in, and this public method also serves the explicit
            // IDeviceContext.IsSupported member at the end of the class.
            return InnerRef.IsSupported(in deviceContextProperties);
        }

        /// <summary>
        /// Push and pop calls are forwarded one to one. The proxy does not track clip or layer
        /// depth, so unbalanced pops are reported by the inner context, if at all.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            // Each pop is forwarded whenever called, with no count kept by the proxy.
            VerifyNotDisposed();
            InnerRef.PopAxisAlignedClip();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            VerifyNotDisposed();
            // Forwarded in the same one-to-one way as PopAxisAlignedClip.
            InnerRef.PopLayer();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            VerifyNotDisposed();
            // clipRect and antialiasMode are forwarded as given.
            InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(in LayerParameters layerParameters, IDeviceLayer layer = default)
        {
            VerifyNotDisposed();
            // layer defaults to null, and a null layer is forwarded rather than created here.
            InnerRef.PushLayer(in layerParameters, layer);
        }

        /// <summary>
        /// The state block is passed through unchanged. Saving and restoring state only affect the
        /// inner context's state, because the proxy caches none of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            VerifyNotDisposed();
            // The block is forwarded as given.
            InnerRef.RestoreDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            VerifyNotDisposed();
            // Saving writes into the block passed in, which the caller later hands to
            // RestoreDrawingState.
            InnerRef.SaveDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(IDeviceImage target)
        {
            VerifyNotDisposed();
            // Replaces the target that GetTarget above reports; the proxy keeps no reference to
            // the old one.
            InnerRef.SetTarget(target);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParameters(ITextRenderingParameters parameters)
        {
            VerifyNotDisposed();
            // Pairs with GetTextRenderingParameters above; the parameters object is forwarded
            // unchanged.
            InnerRef.SetTextRenderingParameters(parameters);
        }

        /// <summary>
        /// Factory and GetFactory are reached through IFactoryProperty instead of IDeviceContext,
        /// because that interface is the one that declares them.
        /// </summary>
        public IDirect2DFactory Factory
        {
            // Factory has only a getter, so the factory cannot be replaced through this proxy.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The factory object is returned as the inner context gives it, not wrapped.
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// Returns the inner HRESULT unchanged instead of throwing. The caller has to check it and
        /// owns any reference written through ppFactory7. The disposal check still throws before
        /// the pointer is touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceEffect CreateEffect(in DeviceEffectID effectID)
        {
            // effectID goes by in; this public method also serves
            // IDeviceEffectFactory.CreateEffect at the end of the class.
            VerifyNotDisposed();
            return InnerRef.CreateEffect(in effectID);
        }

        /// <summary>
        /// The CreateColorContext overloads differ only in how the colour space is described. Each
        /// is forwarded through IDeviceColorContextFactory and chosen by overload resolution at the
        /// call site.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(DeviceColorSpace space)
        {
            VerifyNotDisposed();
            // The colour space value is forwarded as given.
            return InnerRef.CreateColorContext(space);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile)
        {
            VerifyNotDisposed();
            // The profile bytes are forwarded as a span, so the proxy neither reads nor parses
            // them, and an empty span reaches the inner context too.
            return InnerRef.CreateColorContext(customProfile);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(IColorContext colorContext)
        {
            VerifyNotDisposed();
            // An existing colour context is handed on, and the device colour context returned is
            // created by the inner context.
            return InnerRef.CreateColorContext(colorContext);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(DxgiColorSpace colorSpace)
        {
            VerifyNotDisposed();
            // Takes a DxgiColorSpace, unlike the DeviceColorSpace overload above.
            return InnerRef.CreateColorContext(colorSpace);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile)
        {
            VerifyNotDisposed();
            // The simple profile is forwarded unchanged.
            return InnerRef.CreateColorContext(simpleProfile);
        }

        /// <summary>
        /// The strides and the extents are forwarded unchanged. The data behind the ExtentPtr must
        /// cover extentZ planes of planeStride bytes, with rows spaced rowStride bytes apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILookupTable3D CreateLookupTable3D(BufferPrecision precision, int extentX, int extentY, int extentZ, ExtentPtr<byte> data, uint rowStride, uint planeStride)
        {
            VerifyNotDisposed();
            // The extents are int while the strides are uint, so a negative extent is not rejected
            // here and goes to the inner context as given.
            return InnerRef.CreateLookupTable3D(precision, extentX, extentY, extentZ, data, rowStride, planeStride);
        }

        /// <summary>
        /// Marked obsolete with error set to true, so code holding this proxy type cannot call this
        /// member directly. It is still reachable through IInternalImpl, and in that case it is
        /// checked and forwarded like every other member.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The next line casts InnerRef to IInternalImpl, which throws InvalidCastException if
            // the inner object does not implement that interface.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// These explicit interface members route calls made through IDeviceContext or
        /// IDeviceEffectFactory to the public methods above, so the disposal check lives in one
        /// place. Calls made through the interface use the interface's default argument values (for
        /// example null for layer) rather than the ones declared on the public methods. Keep the
        /// two sets of defaults equal, or results will depend on the static type of the caller's
        /// reference.
        /// </summary>
        bool IDeviceContext.IsSupported(in DeviceContextProperties deviceContextProperties) => IsSupported(in deviceContextProperties);
        /// <summary>
        /// Calling PushLayer unqualified inside the class binds to the public instance method, not
        /// to this explicit member, so the route does not loop back on itself.
        /// </summary>
        void IDeviceContext.PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer = null) => PushLayer(in layerParameters, layer);
        /// <summary>
        /// The unsafe modifier is needed here as well, because the signature carries a void*
        /// parameter.
        /// </summary>
        unsafe IDeviceBitmap IDeviceContext.CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties) => CreateBitmap(size, pSrcData, stride, in bitmapProperties);
        /// <summary>
        /// Default values written on explicit implementations have no effect, because such members
        /// can only be called through the interface, whose own declaration supplies the defaults.
        /// </summary>
        IDeviceBitmap IDeviceContext.CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties = null) => CreateBitmap(bitmapSource, in bitmapProperties);
        IDeviceBitmap IDeviceContext.CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties) => CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
        IBitmapBrush IDeviceContext.CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties = null, in BrushProperties? brushProperties = null) => CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
        IImageBrush IDeviceContext.CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties = null) => CreateImageBrush(image, in imageBrushProperties, in brushProperties);
        /// <summary>
        /// Forwards to the public CreateInkStyle, which runs the check before the inner call.
        /// </summary>
        IDeviceInkStyle IDeviceContext.CreateInkStyle(in InkStyleProperties? inkStyleProperties) => CreateInkStyle(in inkStyleProperties);
        ILinearGradientBrush IDeviceContext.CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection) => CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);
        IRadialGradientBrush IDeviceContext.CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection) => CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);
        IDeviceBitmap IDeviceContext.CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = null) => CreateSharedBitmap(bitmapLock, in bitmapProperties);
        IDeviceBitmap IDeviceContext.CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = null) => CreateSharedBitmap(bitmap, in bitmapProperties);
        ISolidColorBrush IDeviceContext.CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties = null) => CreateSolidColorBrush(color, in brushProperties);
        /// <summary>
        /// The out argument is passed straight through, so the public method's assignment lands
        /// directly in the caller's variable.
        /// </summary>
        IDeviceImage IDeviceContext.GetColorBitmapGlyphImage(GlyphImageFormats glyphImageFormat, Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, Vector2Float dpi, out Matrix3x2Float glyphTransform) => GetColorBitmapGlyphImage(glyphImageFormat, glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, dpi, out glyphTransform);
        /// <summary>
        /// As with the glyph image above, glyphTransform is written through the public method into
        /// the caller's variable.
        /// </summary>
        ICommandList IDeviceContext.GetSvgGlyphImage(Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, IDeviceBrush defaultFillBrush, ISvgGlyphStyle svgGlyphStyle, int colorPaletteIndex, out Matrix3x2Float glyphTransform) => GetSvgGlyphImage(glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, out glyphTransform);
        /// <summary>
        /// Forwards to the public Clear, where the disposal check runs once.
        /// </summary>
        void IDeviceContext.Clear(in ColorRgba128Float? clearColor = null) => Clear(in clearColor);
        void IDeviceContext.BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset = null, in RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear) => BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
        /// <summary>
        /// The defaults written here match the public method: 1 for opacity and Linear for
        /// interpolation.
        /// </summary>
        void IDeviceContext.DrawBitmap(IDeviceBitmap bitmap, in RectFloat? dstRect = null, float opacity = 1F, InterpolationMode interpolationMode = InterpolationMode.Linear, in RectFloat? srcRect = null, in Matrix4x4Float? perspectiveTransform = null) => DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);
        void IDeviceContext.DrawColorBitmapGlyphRun(GlyphImageFormats glyphImageFormats, Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural, ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default) => DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);
        void IDeviceContext.DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle = null) => DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
        void IDeviceContext.DrawGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, in GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, TextMeasuringMode measuringMode = TextMeasuringMode.Natural) => DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
        void IDeviceContext.DrawImage(IDeviceImage image, Point2Float? targetOffset = null, in RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver) => DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
        /// <summary>
        /// IStrokeStyle? and IStrokeStyle differ only in nullable annotation, which does not change
        /// the runtime type, so a null style passes through.
        /// </summary>
        void IDeviceContext.DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null) => DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        void IDeviceContext.DrawSvgGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, IDeviceBrush? defaultFillBrush = null, ISvgGlyphStyle? svgGlyphStyle = null, int colorPaletteIndex = 0, TextMeasuringMode measuringMode = TextMeasuringMode.Natural) => DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);
        void IDeviceContext.FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? dstRect = null, in RectFloat? srcRect = null) => FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
        void IDeviceContext.FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush) => FillRoundedRectangle(in roundedRect, brush);
        RectFloat IDeviceContext.GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural) => GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
        /// <summary>
        /// The span and the nullable rectangle are forwarded to the public method unchanged.
        /// </summary>
        IReadOnlyList<RectFloat> IDeviceContext.GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions) => GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
        /// <summary>
        /// The only explicit member for IDeviceEffectFactory; interface calls reach the public
        /// CreateEffect above and so pass the same check.
        /// </summary>
        IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID) => CreateEffect(in effectID);

    }
}
