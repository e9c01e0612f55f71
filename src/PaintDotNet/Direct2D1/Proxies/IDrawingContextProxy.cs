/*
 * Wraps an IDrawingContext so that every drawing, query and creation call first runs the proxy's
 * own VerifyNotDisposed check and then passes its arguments unchanged to InnerRef, the wrapped
 * context supplied by the ObjectRefProxy base. The constructor checks the wrapped object once,
 * while each member checks the proxy on every call. Results from the inner context, including
 * newly created brushes, bitmaps, effects and lists, are returned as they are, with no extra
 * wrapping. Explicit IDeviceContext and IDeviceEffectFactory members route back through the public
 * members, so interface calls take the same single-check path as direct calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Dxgi;
using PaintDotNet.DirectWrite;
using PaintDotNet.Rendering;
using PaintDotNet.Imaging;
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Sealed adapter whose behaviour comes entirely from the ObjectRefProxy&lt;IDrawingContext&gt;
    /// base, which supplies InnerRef and VerifyNotDisposed, plus one-line forwarders. It declares
    /// no fields, so every value read here is read live from the inner context at the moment of the
    /// call and nothing is cached between calls.
    /// </summary>
    internal sealed class IDrawingContextProxy : ObjectRefProxy<IDrawingContext>, IDrawingContext
    {
        /// <summary>
        /// Every member carries AggressiveInlining. Each body is only a check plus one forwarded
        /// call, so the hint asks the JIT to fold the wrapper into the caller rather than add an
        /// extra call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDrawingContextProxy(IDrawingContext objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // This checks the wrapped object rather than the proxy. A proxy therefore cannot be
            // built around a context that has already been disposed. It runs after the base
            // constructor, because the base call executes before this body.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Returns the inner context's device context directly. This method adds no proxy around
        /// the result, so later calls on it do not pass through this object's VerifyNotDisposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceContext GetDeviceContext()
        {
            VerifyNotDisposed();
            return InnerRef.GetDeviceContext();
        }

        /// <summary>
        /// Both accessors run the check before touching InnerRef. A read or write is therefore
        /// reflected in the inner context immediately, and any other holder of that inner object
        /// sees the same mode.
        /// </summary>
        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.AntialiasMode;
            }

            // The value is passed on unchanged. Any range or enum validation is left to the inner
            // context.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.AntialiasMode = value;
            }
        }

        /// <summary>
        /// Read-only: there is no setter, so the device cannot be swapped through the proxy. The
        /// device object comes back from the inner context without a new wrapper.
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
        /// The setter forwards the Vector2Float as given. No clamping or positive-value test
        /// happens at this layer.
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
                InnerRef.Dpi = value;
            }
        }

        /// <summary>
        /// The setter forwards the precision without consulting IsBufferPrecisionSupported. A
        /// caller who needs to know in advance can query that method through this same proxy first.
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
        /// The tile size is passed through as a SizeInt32. Any check of zero or negative extents is
        /// up to the inner context.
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
        /// The proxy keeps no drawing flag of its own. The answer reflects BeginDraw and EndDraw
        /// calls made either through this proxy or directly on the inner object.
        /// </summary>
        public bool IsDrawing
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsDrawing;
            }
        }

        /// <summary>
        /// The int limit comes straight from the inner context. Callers can compare bitmap sizes
        /// against it before calling CreateBitmap.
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
        /// Read-only and taken from the inner context on each access. Nothing is stored at the time
        /// the proxy is constructed.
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
        /// The getter and setter mirror the inner context's value directly. A change made here is
        /// visible to any other holder of the same inner object.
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
        /// The float size is fetched on every read. If the inner target changes, for example
        /// through SetTarget, the next read shows the new value.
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
        /// Like AntialiasMode, this value is stored only in the inner context. The proxy adds
        /// nothing but the disposal check.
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
        /// Reads and writes go straight to the inner context's transform. The proxy keeps no copy
        /// of its own, so there is nothing here to get out of step with the inner value.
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
                InnerRef.Transform = value;
            }
        }

        /// <summary>
        /// The unit mode is forwarded both ways unchanged. Methods that take coordinates pass them
        /// on raw, so the inner context alone applies this mode.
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
            VerifyNotDisposed();
            InnerRef.BeginDraw();
        }

        /// <summary>
        /// The nullable targetOffset and imageRect are forwarded even when they are null. The in
        /// modifier hands imageRect on by reference instead of copying it at this layer.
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
            InnerRef.BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
        }

        /// <summary>
        /// A null clearColor is passed through as null, so its meaning is decided by the inner
        /// Clear. The proxy substitutes no default colour.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear(in ColorRgba128Float? clearColor = null)
        {
            VerifyNotDisposed();
            InnerRef.Clear(in clearColor);
        }

        /// <summary>
        /// The raw pointer and stride are handed over untouched, and the proxy neither reads nor
        /// pins the memory. The caller must keep the source buffer valid for as long as the inner
        /// call may read it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmap(size, pSrcData, stride, in bitmapProperties);
        }

        /// <summary>
        /// Converts from an IBitmapSource through the inner context. When bitmapProperties is
        /// omitted, null is forwarded and the inner call chooses the properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmap(bitmapSource, in bitmapProperties);
        }

        /// <summary>
        /// Both property structs are optional nullables passed by in reference. Calling
        /// CreateBitmapBrush(bitmap) forwards null for each of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties = null, in BrushProperties? brushProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
        }

        /// <summary>
        /// Unlike the other bitmap factories, bitmapProperties has no default here. Callers must
        /// pass it explicitly, although null is still allowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList()
        {
            VerifyNotDisposed();
            return InnerRef.CreateCommandList();
        }

        /// <summary>
        /// All four optional arguments are forwarded as given. A call with no arguments passes
        /// three nulls and CompatibleDeviceContextOptions.None.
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
        /// A null flatteningTolerance is forwarded as null rather than replaced with a number at
        /// this layer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        /// <summary>
        /// ReadOnlySpan is a ref struct, so it cannot be stored. The inner call reads the caller's
        /// patch memory directly during this call, and the elements are not copied here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientMesh CreateGradientMesh(ReadOnlySpan<GradientMeshPatch> patches)
        {
            VerifyNotDisposed();
            return InnerRef.CreateGradientMesh(patches);
        }

        /// <summary>
        /// This overload takes stops together with a gamma and an extend mode. The gamma default is
        /// default(GradientStopGamma), and extendMode defaults to Clamp.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            ReadOnlySpan<GradientStop> gradientStops,
            GradientStopGamma colorInterpolationGamma = default,
            ExtendMode extendMode = ExtendMode.Clamp)
        {
            VerifyNotDisposed();
            return InnerRef.CreateGradientStopCollection(gradientStops, colorInterpolationGamma, extendMode);
        }

        /// <summary>
        /// This second overload is chosen whenever two DeviceColorSpace arguments are supplied. It
        /// treats its stops as straight-alpha and defaults to Float32 precision with premultiplied
        /// interpolation.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            ReadOnlySpan<GradientStop> straightAlphaGradientStops,
            DeviceColorSpace preInterpolationSpace,
            DeviceColorSpace postInterpolationSpace,
            BufferPrecision bufferPrecision = BufferPrecision.Float32,
            ExtendMode extendMode = ExtendMode.Clamp,
            ColorInterpolationMode colorInterpolationMode = ColorInterpolationMode.Premultiplied)
        {
            VerifyNotDisposed();
            return InnerRef.CreateGradientStopCollection(straightAlphaGradientStops, preInterpolationSpace, postInterpolationSpace, bufferPrecision, extendMode, colorInterpolationMode);
        }

        /// <summary>
        /// imageBrushProperties is a required in parameter, not a nullable one. Only
        /// brushProperties can be omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateImageBrush(image, in imageBrushProperties, in brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceInk CreateInk(InkPoint startPoint)
        {
            VerifyNotDisposed();
            return InnerRef.CreateInk(startPoint);
        }

        /// <summary>
        /// inkStyleProperties is nullable but has no default, so callers must write null explicitly
        /// to ask for the inner context's default style.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceInkStyle CreateInkStyle(in InkStyleProperties? inkStyleProperties)
        {
            VerifyNotDisposed();
            return InnerRef.CreateInkStyle(in inkStyleProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceLayer CreateLayer(SizeFloat? size = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateLayer(size);
        }

        /// <summary>
        /// brushProperties is nullable but cannot be optional. C# requires optional parameters to
        /// follow required ones, and gradientStopCollection comes after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            VerifyNotDisposed();
            return InnerRef.CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceMesh CreateMesh()
        {
            VerifyNotDisposed();
            return InnerRef.CreateMesh();
        }

        /// <summary>
        /// Mirrors CreateLinearGradientBrush, with the same parameter order and the same rule that
        /// brushProperties must be passed explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            VerifyNotDisposed();
            return InnerRef.CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);
        }

        /// <summary>
        /// Overload resolution picks this version for an IBitmapLock argument. The bitmap lock is
        /// passed on without being opened or released here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateSharedBitmap(bitmapLock, in bitmapProperties);
        }

        /// <summary>
        /// This version takes an existing IDeviceBitmap instead of a lock. In both overloads,
        /// omitted properties are forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateSharedBitmap(bitmap, in bitmapProperties);
        }

        /// <summary>
        /// The colour is taken by value as a ColorRgba128Float, while brushProperties goes by in
        /// reference. Passing only a colour forwards null for the properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateSolidColorBrush(color, in brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISpriteBatch CreateSpriteBatch()
        {
            VerifyNotDisposed();
            return InnerRef.CreateSpriteBatch();
        }

        /// <summary>
        /// The defaults mean CreateStrokedGeometryRealization(g) forwards a stroke width of 1.0f, a
        /// null style and a null tolerance. The realization is drawn with DrawGeometryRealization.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        /// <summary>
        /// The stream is handed over as it is. The proxy does not read it, seek it or dispose it,
        /// so the caller keeps ownership of it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize)
        {
            VerifyNotDisposed();
            return InnerRef.CreateSvgDocument(inputXmlStream, viewportSize);
        }

        /// <summary>
        /// Styles created here feed DrawSvgGlyphRun, the second overloads of DrawText and
        /// DrawTextLayout, and GetSvgGlyphImage.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgGlyphStyle CreateSvgGlyphStyle()
        {
            VerifyNotDisposed();
            return InnerRef.CreateSvgGlyphStyle();
        }

        /// <summary>
        /// Every argument after the bitmap is optional. For example, DrawBitmap(bmp) forwards a
        /// null dstRect, an opacity of 1.0f, Linear interpolation, a null srcRect and a null
        /// perspective transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            in RectFloat? dstRect = null,
            float opacity = 1.0f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            in RectFloat? srcRect = null,
            in Matrix4x4Float? perspectiveTransform = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);
        }

        /// <summary>
        /// The format flags and snap option are forwarded unchanged, and the glyph run travels by
        /// in reference, not by copy.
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
            InnerRef.DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);
        }

        /// <summary>
        /// The stroke width defaults to 1.0f and the stroke style to null, the same defaults used
        /// by DrawLine, DrawRectangle and DrawGeometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(Ellipse ellipse, IDeviceBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// With this overload the metafile is placed at an optional offset. A call with no offset
        /// forwards null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGdiMetafile(IGdiMetafile gdiMetafile, Point2Float? targetOffset = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawGdiMetafile(gdiMetafile, targetOffset);
        }

        /// <summary>
        /// This overload fits the metafile to a destination rectangle instead. Omitting
        /// sourceRectangle forwards null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IDeviceBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws a realization made earlier by CreateFilledGeometryRealization or
        /// CreateStrokedGeometryRealization with the given brush.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IDeviceBrush brush)
        {
            VerifyNotDisposed();
            InnerRef.DrawGeometryRealization(geometryRealization, brush);
        }

        /// <summary>
        /// Both glyph structs go by in reference. foregroundBrush is required, and only
        /// measuringMode has a default.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGlyphRun(
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            in GlyphRunDescription glyphRunDescription,
            IDeviceBrush foregroundBrush,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            VerifyNotDisposed();
            InnerRef.DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGradientMesh(IGradientMesh gradientMesh)
        {
            VerifyNotDisposed();
            InnerRef.DrawGradientMesh(gradientMesh);
        }

        /// <summary>
        /// If targetOffset and imageRect are left out, null is forwarded for both, along with
        /// Linear interpolation and the SourceOver composite mode.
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
            InnerRef.DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
        }

        /// <summary>
        /// All three arguments are required. The ink comes from CreateInk and the style from
        /// CreateInkStyle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle)
        {
            VerifyNotDisposed();
            InnerRef.DrawInk(ink, brush, inkStyle);
        }

        /// <summary>
        /// Forwards the two end points as given. The proxy does not reorder them or skip
        /// zero-length lines.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IDeviceBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IDeviceBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null)
        {
            VerifyNotDisposed();
            InnerRef.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// startIndex and spriteCount reach the inner context without any range check against the
        /// batch. Bounds enforcement, if any, happens there.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawSpriteBatch(ISpriteBatch spriteBatch, int startIndex, int spriteCount, IDeviceBitmap bitmap, InterpolationMode interpolationMode, SpriteOptions spriteOptions)
        {
            VerifyNotDisposed();
            InnerRef.DrawSpriteBatch(spriteBatch, startIndex, spriteCount, bitmap, interpolationMode, spriteOptions);
        }

        /// <summary>
        /// Renders a document made by CreateSvgDocument. The proxy adds nothing beyond the disposal
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawSvgDocument(ISvgDocument svgDocument)
        {
            VerifyNotDisposed();
            InnerRef.DrawSvgDocument(svgDocument);
        }

        /// <summary>
        /// The fill brush and glyph style may both be null, and the palette index defaults to 0.
        /// All of these values are forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawSvgGlyphRun(
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            IDeviceBrush defaultFillBrush = null,
            ISvgGlyphStyle svgGlyphStyle = null,
            int colorPaletteIndex = 0,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            VerifyNotDisposed();
            InnerRef.DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);
        }

        /// <summary>
        /// A call with only text, format, rectangle and brush binds to this overload. The other
        /// overload requires an ISvgGlyphStyle argument and has no default for it.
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
            InnerRef.DrawText(text, textFormat, layoutRect, defaultFillBrush, options, measuringMode);
        }

        /// <summary>
        /// Selected when an ISvgGlyphStyle is supplied. It also carries a colour palette index,
        /// which defaults to 0.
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
            InnerRef.DrawText(text, textFormat, layoutRect, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, options, measuringMode);
        }

        /// <summary>
        /// Draws an already-built layout at an origin. Like DrawText, it defaults to
        /// EnableColorFont.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IDeviceBrush defaultFillBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            VerifyNotDisposed();
            InnerRef.DrawTextLayout(origin, textLayout, defaultFillBrush, options);
        }

        /// <summary>
        /// This overload adds an SVG glyph style and a palette index, and is chosen in the same way
        /// as the second DrawText overload.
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
        /// Closes a drawing pass that was opened with BeginDraw. Whatever the inner EndDraw reports
        /// is raised to the caller without being caught or translated here.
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
            VerifyNotDisposed();
            InnerRef.FillEllipse(ellipse, brush);
        }

        /// <summary>
        /// opacityBrush defaults to null. A two-argument call forwards null for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IDeviceBrush brush, IDeviceBrush opacityBrush = null)
        {
            VerifyNotDisposed();
            InnerRef.FillGeometry(geometry, brush, opacityBrush);
        }

        /// <summary>
        /// The mesh comes from CreateMesh. It is filled with a single brush.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IDeviceMesh mesh, IDeviceBrush brush)
        {
            VerifyNotDisposed();
            InnerRef.FillMesh(mesh, brush);
        }

        /// <summary>
        /// Both rectangles are optional nullables passed by in reference. FillOpacityMask(mask,
        /// brush) forwards null for both.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IDeviceBrush brush,
            in RectFloat? dstRect = null,
            in RectFloat? srcRect = null)
        {
            VerifyNotDisposed();
            InnerRef.FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IDeviceBrush brush)
        {
            VerifyNotDisposed();
            InnerRef.FillRectangle(rect, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
        {
            VerifyNotDisposed();
            InnerRef.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// No batching is done by the proxy, so Flush acts only on whatever the inner context has
        /// queued.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush()
        {
            VerifyNotDisposed();
            InnerRef.Flush();
        }

        /// <summary>
        /// The out glyphTransform is satisfied by passing it straight to the inner call. The proxy
        /// neither reads nor alters the transform it receives.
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
                in worldTransform,
                dpi,
                out glyphTransform);
        }

        /// <summary>
        /// The rectangle list returned by the inner context is handed back as it is, and is not
        /// copied into a new collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<RectFloat> GetEffectInvalidRectangles(IDeviceEffect effect)
        {
            VerifyNotDisposed();
            return InnerRef.GetEffectInvalidRectangles(effect);
        }

        /// <summary>
        /// The input descriptions are read by the inner call through the caller's span. The
        /// nullable render rectangle goes by in reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<RectFloat> GetEffectRequiredInputRectangles(
            IDeviceEffect renderEffect,
            in RectFloat? renderImageRectangle,
            ReadOnlySpan<EffectInputDescription> inputDescriptions)
        {
            VerifyNotDisposed();
            return InnerRef.GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
        }

        /// <summary>
        /// Bounds are computed by the inner context using its current transform and the given
        /// measuring mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            VerifyNotDisposed();
            return InnerRef.GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetGradientMeshWorldBounds(IGradientMesh gradientMesh)
        {
            VerifyNotDisposed();
            return InnerRef.GetGradientMeshWorldBounds(gradientMesh);
        }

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
        /// Returns a command list and sets glyphTransform through the inner call. The brush and
        /// style may be null and are passed through as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList GetSvgGlyphImage(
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
            VerifyNotDisposed();
            return InnerRef.GetSvgGlyphImage(
                glyphOrigin,
                fontFace,
                fontEmSize,
                glyphIndex,
                isSideways,
                in worldTransform,
                defaultFillBrush,
                svgGlyphStyle,
                colorPaletteIndex,
                out glyphTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetTarget()
        {
            VerifyNotDisposed();
            return InnerRef.GetTarget();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParameters GetTextRenderingParameters()
        {
            VerifyNotDisposed();
            return InnerRef.GetTextRenderingParameters();
        }

        /// <summary>
        /// The input index and rectangle are forwarded without any check against the effect's input
        /// count.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(IDeviceEffect effect, int input, RectFloat inputRect)
        {
            VerifyNotDisposed();
            InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        /// <summary>
        /// Lets callers test a precision before setting EffectBufferPrecision, or before passing
        /// that precision to CreateGradientStopCollection or CreateLookupTable3D.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        {
            VerifyNotDisposed();
            return InnerRef.IsBufferPrecisionSupported(bufferPrecision);
        }

        /// <summary>
        /// Answers for a single DxgiFormat, using the inner context's own report of what it
        /// supports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(DxgiFormat format)
        {
            VerifyNotDisposed();
            return InnerRef.IsDxgiFormatSupported(format);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(in DeviceContextProperties deviceContextProperties)
        {
            VerifyNotDisposed();
            return InnerRef.IsSupported(in deviceContextProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            VerifyNotDisposed();
            InnerRef.PopAxisAlignedClip();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            VerifyNotDisposed();
            InnerRef.PopLayer();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            VerifyNotDisposed();
            InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        /// <summary>
        /// layer defaults to null, and a call that omits it forwards null. The parameters struct
        /// goes by in reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(in LayerParameters layerParameters, IDeviceLayer layer = null)
        {
            VerifyNotDisposed();
            InnerRef.PushLayer(in layerParameters, layer);
        }

        /// <summary>
        /// The state block is passed to the inner context as it is. The proxy keeps no saved state
        /// of its own between SaveDrawingState and RestoreDrawingState.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            VerifyNotDisposed();
            InnerRef.RestoreDrawingState(drawingStateBlock);
        }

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
            InnerRef.SetTarget(target);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParameters(ITextRenderingParameters parameters)
        {
            VerifyNotDisposed();
            InnerRef.SetTextRenderingParameters(parameters);
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// Writes through the caller's ID2D1Factory7 pointer-to-pointer by way of the inner call,
        /// and returns the inner HRESULT unchanged. Callers must check that result themselves,
        /// because nothing is thrown here for a failure code.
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
            VerifyNotDisposed();
            return InnerRef.CreateEffect(in effectID);
        }

        /// <summary>
        /// Five CreateColorContext overloads follow, each chosen by argument type: a
        /// DeviceColorSpace, raw profile bytes, an IColorContext, a DxgiColorSpace or a
        /// SimpleColorProfile.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(DeviceColorSpace space)
        {
            VerifyNotDisposed();
            return InnerRef.CreateColorContext(space);
        }

        /// <summary>
        /// The profile bytes are read through the span by the inner call. They are not copied by
        /// the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile)
        {
            VerifyNotDisposed();
            return InnerRef.CreateColorContext(customProfile);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(IColorContext colorContext)
        {
            VerifyNotDisposed();
            return InnerRef.CreateColorContext(colorContext);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(DxgiColorSpace colorSpace)
        {
            VerifyNotDisposed();
            return InnerRef.CreateColorContext(colorSpace);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile)
        {
            VerifyNotDisposed();
            return InnerRef.CreateColorContext(simpleProfile);
        }

        /// <summary>
        /// Extents, strides and the data pointer are all forwarded without validation. Sizing the
        /// data to match the extents and strides is the caller's job.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILookupTable3D CreateLookupTable3D(BufferPrecision precision, int extentX, int extentY, int extentZ, ExtentPtr<byte> data, uint rowStride, uint planeStride)
        {
            VerifyNotDisposed();
            return InnerRef.CreateLookupTable3D(precision, extentX, extentY, extentZ, data, rowStride, planeStride);
        }

        /// <summary>
        /// This explicit IInternalImpl member is marked Obsolete with error set to true. It runs
        /// the disposal check and then casts InnerRef to IInternalImpl to forward the call.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Asks the inner context to create a resource from the provider. There is no caching at
        /// this layer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef CreateResource(IResourceProvider resourceProvider)
        {
            VerifyNotDisposed();
            return InnerRef.CreateResource(resourceProvider);
        }

        /// <summary>
        /// Caching is decided by the inner context, keyed on the provider and interfaceType. The
        /// proxy only forwards the request.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            VerifyNotDisposed();
            return InnerRef.GetCachedOrCreateResource(resourceProvider, interfaceType);
        }

        /// <summary>
        /// Forwards a cache lookup and returns whatever the inner context gives back, including a
        /// null result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetCachedResource(resourceProvider, interfaceType);
        }

        /// <summary>
        /// From here to the end, each explicit interface member calls the matching public member.
        /// Interface callers therefore run VerifyNotDisposed once, through the same path as direct
        /// callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        bool IDeviceContext.IsSupported(in DeviceContextProperties deviceContextProperties)
        {
            return IsSupported(in deviceContextProperties);
        }

        /// <summary>
        /// C# ignores default values declared on an explicit interface implementation. Callers
        /// going through IDeviceContext get the defaults declared on the interface, not the ones
        /// written here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.PushLayer(in LayerParameters layerParameters, IDeviceLayer layer = null)
        {
            PushLayer(in layerParameters, layer);
        }

        /// <summary>
        /// This explicit member stays unsafe because its signature carries the raw source pointer,
        /// which it forwards to the public CreateBitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe IDeviceBitmap IDeviceContext.CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
        {
            return CreateBitmap(size, pSrcData, stride, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDeviceBitmap IDeviceContext.CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties = null)
        {
            return CreateBitmap(bitmapSource, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDeviceBitmap IDeviceContext.CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
        {
            return CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapBrush IDeviceContext.CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties = null, in BrushProperties? brushProperties = null)
        {
            return CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IImageBrush IDeviceContext.CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties = null)
        {
            return CreateImageBrush(image, in imageBrushProperties, in brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDeviceInkStyle IDeviceContext.CreateInkStyle(in InkStyleProperties? inkStyleProperties)
        {
            return CreateInkStyle(in inkStyleProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        ILinearGradientBrush IDeviceContext.CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IRadialGradientBrush IDeviceContext.CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDeviceBitmap IDeviceContext.CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = null)
        {
            return CreateSharedBitmap(bitmapLock, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDeviceBitmap IDeviceContext.CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = null)
        {
            return CreateSharedBitmap(bitmap, in bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        ISolidColorBrush IDeviceContext.CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties = null)
        {
            return CreateSolidColorBrush(color, in brushProperties);
        }

        /// <summary>
        /// The out glyphTransform flows through the public GetColorBitmapGlyphImage to the inner
        /// call, so it is assigned by the time this returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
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
            return GetColorBitmapGlyphImage(
                glyphImageFormat, 
                glyphOrigin,
                fontFace,
                fontEmSize,
                glyphIndex,
                isSideways,
                in worldTransform,
                dpi,
                out glyphTransform);
        }

        /// <summary>
        /// The interface signature marks the brush and style as nullable. They are handed to the
        /// public GetSvgGlyphImage, which accepts null for both.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        ICommandList IDeviceContext.GetSvgGlyphImage(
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
            return GetSvgGlyphImage(
                glyphOrigin,
                fontFace,
                fontEmSize,
                glyphIndex,
                isSideways,
                in worldTransform,
                defaultFillBrush,
                svgGlyphStyle,
                colorPaletteIndex,
                out glyphTransform);
        }

        /// <summary>
        /// A null clearColor passed through IDeviceContext reaches the inner Clear as null, exactly
        /// as it would through the public member.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.Clear(in ColorRgba128Float? clearColor = null)
        {
            Clear(in clearColor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.BlendImage(
            IDeviceImage image, 
            BlendMode blendMode, 
            Point2Float? targetOffset = null, 
            in RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear)
        {
            BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
        }

        /// <summary>
        /// The in-reference arguments stay by reference through both forwarding steps, from this
        /// member to the public DrawBitmap and then on to InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.DrawBitmap(
            IDeviceBitmap bitmap, 
            in RectFloat? dstRect = null,
            float opacity = 1.0f, 
            InterpolationMode interpolationMode = InterpolationMode.Linear, 
            in RectFloat? srcRect = null,
            in Matrix4x4Float? perspectiveTransform = null)
        {
            DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.DrawColorBitmapGlyphRun(
            GlyphImageFormats glyphImageFormats,
            Point2Float baselineOrigin,
            in GlyphRun glyphRun, 
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural,
            ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default)
        {
            DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle = null)
        {
            DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.DrawGlyphRun(
            Point2Float baselineOrigin, 
            in GlyphRun glyphRun, 
            in GlyphRunDescription glyphRunDescription, 
            IDeviceBrush foregroundBrush, 
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.DrawImage(
            IDeviceImage image, 
            Point2Float? targetOffset = null, 
            in RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
        }

        /// <summary>
        /// The stroke-style annotation differs from the public DrawRoundedRectangle, but the value,
        /// including null, passes through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
        {
            DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.DrawSvgGlyphRun(
            Point2Float baselineOrigin, 
            in GlyphRun glyphRun, 
            IDeviceBrush? defaultFillBrush = null, 
            ISvgGlyphStyle? svgGlyphStyle = null, 
            int colorPaletteIndex = 0,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.FillOpacityMask(
            IDeviceBitmap opacityMask, 
            IDeviceBrush brush, 
            in RectFloat? dstRect = null,
            in RectFloat? srcRect = null)
        {
            FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDeviceContext.FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
        {
            FillRoundedRectangle(in roundedRect, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        RectFloat IDeviceContext.GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            return GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IReadOnlyList<RectFloat> IDeviceContext.GetEffectRequiredInputRectangles(
            IDeviceEffect renderEffect, 
            in RectFloat? renderImageRectangle, 
            ReadOnlySpan<EffectInputDescription> inputDescriptions)
        {
            return GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
        }

        /// <summary>
        /// Satisfies IDeviceEffectFactory by calling the public CreateEffect, so effect creation
        /// through either interface takes the same checked path.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID)
        {
            return CreateEffect(in effectID);
        }
    }
}
