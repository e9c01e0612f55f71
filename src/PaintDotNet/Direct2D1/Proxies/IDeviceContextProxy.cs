/*
 * Guards an IDeviceContext behind the disposal check inherited from ObjectRefProxy and otherwise
 * passes every call through unchanged. Each public accessor and method runs VerifyNotDisposed
 * first and only then reads InnerRef, handing over the same arguments and returning the wrapped
 * object's result as is. The explicit interface implementations near the end hold no logic of
 * their own; they call the public members, so interface callers and direct callers follow one
 * path. No fields are declared here, so the only state involved is what the base class holds
 * behind InnerRef and VerifyNotDisposed. Objects returned by factory and getter members come
 * straight from the wrapped context and are not wrapped again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PointerToolkit;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using HResult = TerraFX.Interop.Windows.HRESULT;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies;

/// <summary>
/// Wraps an IDeviceContext and forwards every member to InnerRef. Each forwarder first runs the
/// base class's VerifyNotDisposed check, so no call reaches the wrapped context once that check
/// fails. The proxy keeps no drawing state of its own. Pairing rules such as BeginDraw/EndDraw and
/// Push/Pop are left entirely to the wrapped object.
/// </summary>
internal sealed unsafe class IDeviceContextProxy
    : ObjectRefProxy<IDeviceContext>,
      IDeviceContext
{
    /// <summary>
    /// AggressiveInlining is applied to nearly every forwarder. Each body is just the check plus
    /// one call, so inlining removes the extra call layer the proxy would otherwise add.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceContextProxy(IDeviceContext objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor has already run when this line executes. The wrapped object is
        // therefore stored before it is checked, and a failing check throws out of the constructor
        // so no proxy instance is returned.
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// Marked obsolete with error set to true, so any source that names this member directly fails
    /// to compile. It is still forwarded, with the same check, for callers that reach it through
    /// the interface at run time.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // The check runs before the cast, so a failed check throws before InnerRef is read or
        // cast. The cast makes the call bind to the IInternalImpl member, whether the wrapped type
        // implements it publicly or explicitly.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// This and the other settable properties check on both get and set. A write therefore never
    /// reaches a wrapped object that fails the check.
    /// </summary>
    public AntialiasMode AntialiasMode
    {
        // Every read goes to the wrapped context, so a value set on the wrapped object through
        // another reference shows up here on the next read.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // If this throws, InnerRef is not read, so the getter never returns a stale value from
            // a context that fails the check.
            VerifyNotDisposed();
            return InnerRef.AntialiasMode;
        }

        // The assigned value is not range checked or compared with the current value here.
        // Assigning the same mode twice makes two checks and two inner writes.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // The write goes straight to the wrapped context. The proxy keeps no copy that a later
            // getter could return instead.
            InnerRef.AntialiasMode = value;
        }
    }

    /// <summary>
    /// Read only on the proxy, because no setter is declared. The device returned is the wrapped
    /// context's own object, so calls made on it do not pass through this proxy's check.
    /// </summary>
    public IDevice Device
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The result is returned as is, without checking for null.
            return InnerRef.Device;
        }
    }

    /// <summary>
    /// Vector2Float is a struct returned by value, so changing one axis means reading, editing the
    /// copy and assigning it back. That round trip runs the check twice and calls the wrapped
    /// context twice.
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
            // The new DPI goes straight to the wrapped context. Zero or negative components are
            // not rejected here.
            InnerRef.Dpi = value;
        }
    }

    /// <summary>
    /// The setter does not consult IsBufferPrecisionSupported first. Checking support before
    /// assigning is left to the caller or to the wrapped context.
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
            // Whatever the wrapped context does with an unsupported precision, whether it throws
            // or ignores it, reaches the caller unchanged. There is no try or catch here.
            InnerRef.EffectBufferPrecision = value;
        }
    }

    /// <summary>
    /// The tile size is a SizeInt32 passed through as is. A zero or negative width or height is not
    /// rejected by the proxy.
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
    /// Reflects only what the wrapped context reports. BeginDraw and EndDraw are not tracked here,
    /// so this value is the one source of truth for whether a draw is open.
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
    /// The limit is only reported. The CreateBitmap overloads below do not compare their sizes
    /// against it before forwarding.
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
    /// Each of these read-only size and format getters is a separate forwarded call with its own
    /// check. Reading PixelFormat, PixelSize and Size together therefore makes three checks and
    /// three inner reads.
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
    /// Integer pixel dimensions, read fresh from the wrapped context, for example after SetTarget
    /// has changed the target.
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
    /// Forwarded in both directions without validating the enum value, so an out-of-range cast
    /// value reaches the wrapped context.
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
    /// Float size, kept separate from the integer PixelSize above. Any conversion between the two
    /// happens in the wrapped context.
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
    /// Like AntialiasMode, but for text. The two settings are independent properties, and setting
    /// one does not touch the other here.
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
    /// Matrix3x2Float is returned by value. Composing a new transform onto the current one
    /// therefore reads it, multiplies the copy and assigns the result, which makes two checks and
    /// two inner calls.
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
            // The matrix is passed through as given. A non-invertible matrix is not rejected here.
            InnerRef.Transform = value;
        }
    }

    /// <summary>
    /// Forwarded like the other settable properties. A change applies to the wrapped context
    /// itself, so later calls made directly on it also see the new mode.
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

    /// <summary>
    /// BeginDraw and EndDraw are forwarded one to one. The proxy does not count or match them, so a
    /// missing EndDraw is seen only by the wrapped context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void BeginDraw()
    {
        // If the check throws, BeginDraw never reaches the wrapped context. A caller that then
        // goes on to call EndDraw will also be stopped by that member's own check.
        VerifyNotDisposed();
        InnerRef.BeginDraw();
    }

    /// <summary>
    /// Nullable arguments passed with in are forwarded with in again. The optional struct travels
    /// by reference through the proxy instead of being copied at each layer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset = null, in RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
        // targetOffset is a nullable struct passed by value, while imageRect travels by reference
        // with in. Both are handed over exactly as received, including null.
        VerifyNotDisposed();
        InnerRef.BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(in ColorRgba128Float? clearColor = null)
    {
        VerifyNotDisposed();
        // With the default null, the call forwards a null reference-passed value. Choosing a
        // colour for that case is up to the wrapped context.
        InnerRef.Clear(in clearColor);
    }

    /// <summary>
    /// The raw source pointer and stride are passed through untouched. The proxy neither reads nor
    /// copies the memory, so the caller's buffer only has to stay valid for the duration of this
    /// call into the wrapped object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
    {
        // The stride is an int forwarded without sign or size checks. For example, a stride of
        // minus 400 for a 100 pixel wide row reaches the wrapped context unchanged.
        VerifyNotDisposed();
        return InnerRef.CreateBitmap(size, pSrcData, stride, in bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties = null)
    {
        // Overloads differ by first parameter. A pointer and stride select the raw-memory
        // overload, while an IBitmapSource selects this one, whose properties default to null.
        VerifyNotDisposed();
        return InnerRef.CreateBitmap(bitmapSource, in bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties = null, in BrushProperties? brushProperties = null)
    {
        // Both optional property structs are nullable and forwarded with in. A null for either
        // means the caller gave no value, and the wrapped context decides what that means.
        VerifyNotDisposed();
        return InnerRef.CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
    {
        // bitmapProperties has no default here, so callers must write it out, null included, even
        // though it is nullable.
        VerifyNotDisposed();
        return InnerRef.CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICommandList CreateCommandList()
    {
        // The command list returned belongs to the wrapped context and is not proxied. Its own
        // lifetime rules apply, not this proxy's check.
        VerifyNotDisposed();
        return InnerRef.CreateCommandList();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompatibleDeviceContext CreateCompatibleDeviceContext(
        SizeFloat? desiredSize = null,
        SizeInt32? desiredPixelSize = null,
        DevicePixelFormat? desiredPixelFormat = null,
        CompatibleDeviceContextOptions options = CompatibleDeviceContextOptions.None)
    {
        VerifyNotDisposed();
        // All four optional arguments are forwarded as given. The returned context is not wrapped
        // in another IDeviceContextProxy, so calls on it skip this proxy's disposal check.
        return InnerRef.CreateCompatibleDeviceContext(desiredSize, desiredPixelSize, desiredPixelFormat, options);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        // A null tolerance is forwarded as null rather than replaced with a number here.
        return InnerRef.CreateFilledGeometryRealization(geometry, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGradientMesh CreateGradientMesh(ReadOnlySpan<GradientMeshPatch> patches)
    {
        VerifyNotDisposed();
        // ReadOnlySpan is a ref struct and cannot be stored in a field of a class, so the proxy
        // cannot keep the patches past this call. An empty span is forwarded as is.
        return InnerRef.CreateGradientMesh(patches);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGradientStopCollection CreateGradientStopCollection(
        ReadOnlySpan<GradientStop> gradientStops,
        GradientStopGamma colorInterpolationGamma = GradientStopGamma.Srgb,
        ExtendMode extendMode = ExtendMode.Clamp)
    {
        VerifyNotDisposed();
        // When called directly with only the stops, the Srgb gamma and Clamp extend mode defaults
        // come from this signature.
        return InnerRef.CreateGradientStopCollection(gradientStops, colorInterpolationGamma, extendMode);
    }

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
        // This overload is chosen once two DeviceColorSpace arguments follow the stops. Its
        // defaults are Float32 precision, Clamp and Premultiplied interpolation, all passed
        // through along with the spaces.
        return InnerRef.CreateGradientStopCollection(
            straightAlphaGradientStops,
            preInterpolationSpace,
            postInterpolationSpace,
            bufferPrecision,
            extendMode,
            colorInterpolationMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IImageBrush CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties = null)
    {
        // imageBrushProperties is required and non-nullable, but brushProperties is nullable and
        // defaults to null. Only the second may be left out.
        VerifyNotDisposed();
        return InnerRef.CreateImageBrush(image, in imageBrushProperties, in brushProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceInk CreateInk(InkPoint startPoint)
    {
        VerifyNotDisposed();
        // The start point is a struct passed by value. Points added to the returned ink later go
        // to the wrapped context's object, not through this proxy.
        return InnerRef.CreateInk(startPoint);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceInkStyle CreateInkStyle(in InkStyleProperties? inkStyleProperties)
    {
        VerifyNotDisposed();
        // No default is given, so callers pass null explicitly to leave the style properties
        // unset.
        return InnerRef.CreateInkStyle(in inkStyleProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceLayer CreateLayer(SizeFloat? size = null)
    {
        VerifyNotDisposed();
        // A null size is forwarded as null. Choosing a size for that case happens in the wrapped
        // context.
        return InnerRef.CreateLayer(size);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ILinearGradientBrush CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
    {
        // brushProperties has no default and comes before the stop collection, so callers must
        // pass it, null included, in that position. The stop collection is forwarded without
        // checking whether it is null.
        VerifyNotDisposed();
        return InnerRef.CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceMesh CreateMesh()
    {
        // Returns the wrapped context's mesh directly. Filling it later goes through FillMesh,
        // which runs its own check.
        VerifyNotDisposed();
        return InnerRef.CreateMesh();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IRadialGradientBrush CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
    {
        // Mirrors the linear gradient member. The properties struct is required, brushProperties
        // must be passed even when null, and the stop collection follows.
        VerifyNotDisposed();
        return InnerRef.CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = null)
    {
        // Picked when the source is an IBitmapLock. The lock object is passed along without being
        // read or released here.
        VerifyNotDisposed();
        return InnerRef.CreateSharedBitmap(bitmapLock, in bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = null)
    {
        // Picked when the source is an existing IDeviceBitmap. The proxy returns the wrapped
        // context's result as is.
        VerifyNotDisposed();
        return InnerRef.CreateSharedBitmap(bitmap, in bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties = null)
    {
        // The colour is a struct passed by value and is not clamped. Components outside zero to
        // one reach the wrapped context unchanged.
        VerifyNotDisposed();
        return InnerRef.CreateSolidColorBrush(color, in brushProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISpriteBatch CreateSpriteBatch()
    {
        // The batch is created empty by the wrapped context. Its sprites are later drawn through
        // DrawSpriteBatch, whose index range the proxy does not check.
        VerifyNotDisposed();
        return InnerRef.CreateSpriteBatch();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null, float? flatteningTolerance = null)
    {
        // With the defaults, the stroke is 1 unit wide with no style and no tolerance override.
        // Each value is forwarded as is, including a zero or negative width.
        VerifyNotDisposed();
        return InnerRef.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize)
    {
        // The stream is neither read, repositioned nor disposed by the proxy. Its position before
        // the call and its disposal afterward remain the caller's concern.
        VerifyNotDisposed();
        return InnerRef.CreateSvgDocument(inputXmlStream, viewportSize);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgGlyphStyle CreateSvgGlyphStyle()
    {
        // Takes no arguments, so the only thing the proxy adds is the check before creation.
        VerifyNotDisposed();
        return InnerRef.CreateSvgGlyphStyle();
    }

    /// <summary>
    /// All optional arguments are forwarded exactly as received, including null ones. Any
    /// defaulting for a null rectangle or transform happens in the wrapped object, not here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawBitmap(
        IDeviceBitmap bitmap,
        in RectFloat? dstRect = null,
        float opacity = 1f,
        InterpolationMode interpolationMode = InterpolationMode.Linear,
        in RectFloat? srcRect = null,
        in Matrix4x4Float? perspectiveTransform = null)
    {
        // Opacity is not clamped here. For example, a value of 1.5 or minus 0.2 is forwarded
        // unchanged, with the three nullable rectangles and matrix passed by reference.
        VerifyNotDisposed();
        InnerRef.DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawColorBitmapGlyphRun(
        GlyphImageFormats glyphImageFormats,
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        TextMeasuringMode measuringMode = TextMeasuringMode.Natural,
        ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default)
    {
        VerifyNotDisposed();
        // The glyph run is passed by reference with in. Measuring mode and snap option default to
        // Natural and Default when called directly.
        InnerRef.DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawEllipse(Ellipse ellipse, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        // Same stroke defaults as the other outline draws: width 1 and no style unless the caller
        // gives them.
        InnerRef.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGdiMetafile(IGdiMetafile gdiMetafile, Point2Float? targetOffset = null)
    {
        VerifyNotDisposed();
        // Chosen when no destination rectangle is given. A call with only the metafile binds here,
        // with a null offset.
        InnerRef.DrawGdiMetafile(gdiMetafile, targetOffset);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle = null)
    {
        VerifyNotDisposed();
        // Chosen when a destination rectangle is given. The rectangle is required and passed by
        // value, and the optional source rectangle is passed by reference.
        InnerRef.DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGeometry(IGeometry geometry, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        // The brush is not checked for null here. Whether a null brush fails is decided by the
        // wrapped context.
        InnerRef.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGeometryRealization(IGeometryRealization geometryRealization, IDeviceBrush brush)
    {
        VerifyNotDisposed();
        // Draws a realization made earlier by one of the Create...GeometryRealization members,
        // which run their own checks.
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
        // Both glyph structs are passed by reference with in. The description is required, and no
        // default is supplied for it.
        InnerRef.DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGradientMesh(IGradientMesh gradientMesh)
    {
        VerifyNotDisposed();
        // Forwarded with the single mesh argument. Its bounds can be queried with
        // GetGradientMeshWorldBounds, which is also forwarded.
        InnerRef.DrawGradientMesh(gradientMesh);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawImage(
        IDeviceImage image,
        Point2Float? targetOffset = null,
        in RectFloat? imageRect = null,
        InterpolationMode interpolationMode = InterpolationMode.Linear,
        CompositeMode compositeMode = CompositeMode.SourceOver)
    {
        VerifyNotDisposed();
        // Defaults to SourceOver composition and Linear interpolation when those arguments are
        // omitted on a direct call.
        InnerRef.DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle)
    {
        VerifyNotDisposed();
        // All three arguments are required and passed through without null checks.
        InnerRef.DrawInk(ink, brush, inkStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawLine(Point2Float point0, Point2Float point1, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        // The two points are forwarded in the order given, with the same stroke defaults as the
        // other outline draws.
        InnerRef.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawRectangle(RectFloat rect, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        // The rectangle is passed by value and is not normalised, so a negative width reaches the
        // wrapped context unchanged.
        InnerRef.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        // Takes the rounded rectangle by reference with in, unlike DrawRectangle, which copies its
        // RectFloat.
        InnerRef.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawSpriteBatch(ISpriteBatch spriteBatch, int startIndex, int spriteCount, IDeviceBitmap bitmap, InterpolationMode interpolationMode, SpriteOptions spriteOptions)
    {
        VerifyNotDisposed();
        // startIndex and spriteCount have no defaults and are not range checked here. For example,
        // start 10 and count 5 on a batch of 12 sprites is forwarded unchanged.
        InnerRef.DrawSpriteBatch(spriteBatch, startIndex, spriteCount, bitmap, interpolationMode, spriteOptions);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawSvgDocument(ISvgDocument svgDocument)
    {
        VerifyNotDisposed();
        // Only the document is passed. Its viewport size was fixed when CreateSvgDocument was
        // called.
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
        // The palette index defaults to 0, and both the brush and the glyph style may be null. All
        // are forwarded without checks.
        InnerRef.DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);
    }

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
        // Used when no ISvgGlyphStyle is given. The text string is not checked for null or
        // emptiness before forwarding.
        InnerRef.DrawText(text, textFormat, layoutRect, defaultFillBrush, options, measuringMode);
    }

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
        // Chosen once an ISvgGlyphStyle is the fifth argument. Here that style has no default,
        // while the palette index defaults to 0.
        InnerRef.DrawText(text, textFormat, layoutRect, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, options, measuringMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IDeviceBrush defaultFillBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
    {
        VerifyNotDisposed();
        // Used when no SVG glyph style is given. EnableColorFont is the default option on direct
        // calls.
        InnerRef.DrawTextLayout(origin, textLayout, defaultFillBrush, options);
    }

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
        // Adds the glyph style and palette index to the plain overload. The style is required and
        // has no default.
        InnerRef.DrawTextLayout(origin, textLayout, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, options);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EndDraw()
    {
        VerifyNotDisposed();
        // Any error the wrapped context raises while ending the draw propagates out unchanged,
        // because there is no try or catch here.
        InnerRef.EndDraw();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillEllipse(Ellipse ellipse, IDeviceBrush brush)
    {
        VerifyNotDisposed();
        // The ellipse struct is passed by value, the brush by reference, and neither is checked.
        InnerRef.FillEllipse(ellipse, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillGeometry(IGeometry geometry, IDeviceBrush brush, IDeviceBrush? opacityBrush = null)
    {
        VerifyNotDisposed();
        // opacityBrush is optional and forwarded as null when omitted.
        InnerRef.FillGeometry(geometry, brush, opacityBrush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillMesh(IDeviceMesh mesh, IDeviceBrush brush)
    {
        VerifyNotDisposed();
        // Fills a mesh from CreateMesh. The brush and mesh go through as given.
        InnerRef.FillMesh(mesh, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? dstRect = null, in RectFloat? srcRect = null)
    {
        VerifyNotDisposed();
        // Both rectangles are nullable and passed by reference. A null for either is forwarded as
        // null.
        InnerRef.FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillRectangle(RectFloat rect, IDeviceBrush brush)
    {
        VerifyNotDisposed();
        // The rectangle is passed by value and is not normalised, in line with DrawRectangle.
        InnerRef.FillRectangle(rect, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
    {
        VerifyNotDisposed();
        // The struct is passed by reference, as in DrawRoundedRectangle.
        InnerRef.FillRoundedRectangle(in roundedRect, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Flush()
    {
        VerifyNotDisposed();
        // The flush runs only after the check passes. Errors from it surface from the wrapped
        // context as is.
        InnerRef.Flush();
    }

    /// <summary>
    /// The out parameter is assigned only by the forwarded call. If the check or the inner call
    /// throws, the caller's glyphTransform is never written.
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
        // All nine arguments keep their order and passing mode. The nullable world transform goes
        // by reference and the transform result goes out.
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<RectFloat> GetEffectInvalidRectangles(IDeviceEffect effect)
    {
        VerifyNotDisposed();
        // The list returned is the wrapped context's own instance. The proxy does not copy or
        // snapshot it.
        return InnerRef.GetEffectInvalidRectangles(effect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<RectFloat> GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions)
    {
        VerifyNotDisposed();
        // The input descriptions span cannot outlive this call. The nullable rectangle is passed
        // by reference as received.
        return InnerRef.GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
    {
        VerifyNotDisposed();
        // Measuring mode defaults to Natural on direct calls. The glyph run is passed by
        // reference.
        return InnerRef.GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetGradientMeshWorldBounds(IGradientMesh gradientMesh)
    {
        VerifyNotDisposed();
        // Returns the rectangle computed by the wrapped context for the mesh.
        return InnerRef.GetGradientMeshWorldBounds(gradientMesh);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetImageLocalBounds(IDeviceImage image)
    {
        VerifyNotDisposed();
        // Local and world bounds are separate forwarded calls. Each runs its own check and neither
        // reuses the other's result.
        return InnerRef.GetImageLocalBounds(image);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetImageWorldBounds(IDeviceImage image)
    {
        VerifyNotDisposed();
        // Computed by the wrapped context on each call. Nothing is cached between calls.
        return InnerRef.GetImageWorldBounds(image);
    }

    /// <summary>
    /// Like GetColorBitmapGlyphImage, this fills glyphTransform solely from the inner call. Nothing
    /// is written to it if an exception propagates.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICommandList GetSvgGlyphImage(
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
        // The same ten arguments are passed through in the same order, including the nullable
        // brush and style and the out transform.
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
        // Returns whatever target the wrapped context holds. Null is not treated as a special case
        // here.
        VerifyNotDisposed();
        return InnerRef.GetTarget();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITextRenderingParameters GetTextRenderingParameters()
    {
        // The parameters object returned comes from the wrapped context and is not wrapped.
        VerifyNotDisposed();
        return InnerRef.GetTextRenderingParameters();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InvalidateEffectInputRectangle(IDeviceEffect effect, int input, RectFloat inputRect)
    {
        VerifyNotDisposed();
        // The input index is an int forwarded without bounds checks. For example, an index of 3 on
        // an effect with two inputs reaches the wrapped context unchanged.
        InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
    {
        // These support queries only report. No member here calls them before forwarding a setting
        // or a creation.
        VerifyNotDisposed();
        return InnerRef.IsBufferPrecisionSupported(bufferPrecision);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsDxgiFormatSupported(DxgiFormat format)
    {
        // The format is forwarded as is. The answer comes wholly from the wrapped context.
        VerifyNotDisposed();
        return InnerRef.IsDxgiFormatSupported(format);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsSupported(in DeviceContextProperties deviceContextProperties)
    {
        VerifyNotDisposed();
        // The properties are passed by reference, and the answer comes from the wrapped context.
        return InnerRef.IsSupported(in deviceContextProperties);
    }

    /// <summary>
    /// Push and pop calls for clips and layers are forwarded without any bookkeeping. Nesting order
    /// is enforced, if at all, by the wrapped context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PopAxisAlignedClip()
    {
        // A pop with no matching push reaches the wrapped context just like a balanced one.
        VerifyNotDisposed();
        InnerRef.PopAxisAlignedClip();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PopLayer()
    {
        // Forwarded without checking that a layer was pushed first.
        VerifyNotDisposed();
        InnerRef.PopLayer();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
    {
        VerifyNotDisposed();
        // The clip's antialias mode is passed separately from the context's AntialiasMode property
        // and does not change it.
        InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer = null)
    {
        VerifyNotDisposed();
        // The layer is optional and forwarded as null when omitted. The parameters struct is
        // passed by reference.
        InnerRef.PushLayer(in layerParameters, layer);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
    {
        VerifyNotDisposed();
        // The state block is supplied by the caller. The proxy holds no block of its own, so
        // restoring depends only on what the block holds.
        InnerRef.RestoreDrawingState(drawingStateBlock);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
    {
        VerifyNotDisposed();
        // Saves into the caller's block. Pairing this with RestoreDrawingState is left to the
        // caller.
        InnerRef.SaveDrawingState(drawingStateBlock);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTarget(IDeviceImage target)
    {
        VerifyNotDisposed();
        // After this, PixelSize and Size are read fresh from the wrapped context, so they reflect
        // the new target.
        InnerRef.SetTarget(target);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTextRenderingParameters(ITextRenderingParameters parameters)
    {
        VerifyNotDisposed();
        // Forwarded without a null check. GetTextRenderingParameters reads back whatever the
        // wrapped context then holds.
        InnerRef.SetTextRenderingParameters(parameters);
    }

    /// <summary>
    /// This member and the factory members below reach InnerRef through a cast to another
    /// interface. If the wrapped object does not implement that interface, the cast throws
    /// InvalidCastException after the disposal check has already passed.
    /// </summary>
    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Returns the wrapped context's factory object without wrapping it.
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }

    /// <summary>
    /// Returns the HResult from the wrapped object as is instead of throwing. The factory pointer
    /// is written straight into the caller's storage.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HResult GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        // Both the managed Factory property and this raw pointer form reach the same wrapped
        // context. This one reports failure through the returned code rather than an exception.
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <summary>
    /// Cast to IDeviceEffectFactory so the call binds to that interface's member, including any
    /// explicit implementation of it on the wrapped object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffect CreateEffect(in DeviceEffectID effectID)
    {
        VerifyNotDisposed();
        // The effect ID is passed by reference with in. The created effect belongs to the wrapped
        // context and is not proxied.
        return InnerRef.CreateEffect(in effectID);
    }

    /// <summary>
    /// Each CreateColorContext overload casts to IDeviceColorContextFactory. Overload resolution
    /// therefore happens against that interface, not against IDeviceContext.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(DeviceColorSpace space)
    {
        VerifyNotDisposed();
        // Chosen for a DeviceColorSpace argument. Other overloads take a profile span, an
        // IColorContext, a DxgiColorSpace or a SimpleColorProfile.
        return InnerRef.CreateColorContext(space);
    }

    /// <summary>
    /// The profile bytes are forwarded as a span. The proxy takes no copy, so the caller's memory
    /// only needs to stay valid for the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile)
    {
        VerifyNotDisposed();
        // An empty span is forwarded as is rather than rejected here.
        return InnerRef.CreateColorContext(customProfile);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(IColorContext colorContext)
    {
        VerifyNotDisposed();
        // Takes an existing IColorContext, forwarded without a null check.
        return InnerRef.CreateColorContext(colorContext);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(DxgiColorSpace colorSpace)
    {
        VerifyNotDisposed();
        // Chosen for a DxgiColorSpace, a type distinct from DeviceColorSpace, so the two cannot be
        // confused at the call site.
        return InnerRef.CreateColorContext(colorSpace);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile)
    {
        VerifyNotDisposed();
        // Chosen for a SimpleColorProfile, passed as given.
        return InnerRef.CreateColorContext(simpleProfile);
    }

    /// <summary>
    /// The extents, strides and data pointer reach the wrapped factory unchanged. Any checks on
    /// their sizes or consistency happen there, not in the proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ILookupTable3D CreateLookupTable3D(
        BufferPrecision precision,
        int extentX,
        int extentY,
        int extentZ,
        ExtentPtr<byte> data,
        uint rowStride,
        uint planeStride)
    {
        VerifyNotDisposed();
        // For example, extents of 16, 16 and 16 with a row stride of 256 and a plane stride of
        // 4096 are forwarded exactly. The proxy does not compare them with the data's length.
        return InnerRef.CreateLookupTable3D(precision, extentX, extentY, extentZ, data, rowStride, planeStride);
    }

    /// <summary>
    /// The explicit interface implementations from here on only delegate to the public members. An
    /// interface call therefore runs the same single disposal check as a direct call, and it is
    /// never checked twice.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    bool IDeviceContext.IsSupported(in DeviceContextProperties deviceContextProperties)
        => IsSupported(in deviceContextProperties);

    /// <summary>
    /// When a call is made through the interface, the default argument values come from the
    /// interface declaration, not from the public member. The two sets of defaults can differ
    /// without either call site noticing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer)
        => PushLayer(in layerParameters, layer);

    /// <summary>
    /// Kept separate from the public overload so that a call made through IDeviceContext resolves
    /// to the matching pointer-based overload and not to the IBitmapSource overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IDeviceBitmap IDeviceContext.CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
        => CreateBitmap(size, pSrcData, stride, in bitmapProperties);

    /// <summary>
    /// Calls the public overload with the same arguments, so the bitmap source path runs one check.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IDeviceBitmap IDeviceContext.CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties)
        => CreateBitmap(bitmapSource, in bitmapProperties);

    /// <summary>
    /// Delegates to the public member. The in argument is passed on by reference without a copy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IDeviceBitmap IDeviceContext.CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
        => CreateBitmapFromDxgiSurface(surface, in bitmapProperties);

    /// <summary>
    /// Both optional property structs go on by reference to the public member.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IBitmapBrush IDeviceContext.CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties, in BrushProperties? brushProperties)
        => CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);

    /// <summary>
    /// Routes interface calls to the public CreateImageBrush, keeping one check per call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IImageBrush IDeviceContext.CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties)
        => CreateImageBrush(image, in imageBrushProperties, in brushProperties);

    /// <summary>
    /// Delegates with the nullable properties passed by reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IDeviceInkStyle IDeviceContext.CreateInkStyle(in InkStyleProperties? inkStyleProperties)
        => CreateInkStyle(in inkStyleProperties);

    /// <summary>
    /// Forwards to the public member in the same argument order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    ILinearGradientBrush IDeviceContext.CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        => CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);

    /// <summary>
    /// Same delegation as the linear gradient member above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IRadialGradientBrush IDeviceContext.CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        => CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);

    /// <summary>
    /// Calls the IBitmapLock overload explicitly through its parameter type, so the other shared
    /// bitmap overload is never picked by mistake.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IDeviceBitmap IDeviceContext.CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties)
        => CreateSharedBitmap(bitmapLock, in bitmapProperties);

    /// <summary>
    /// Calls the IDeviceBitmap overload, selected by the parameter's static type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IDeviceBitmap IDeviceContext.CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties)
        => CreateSharedBitmap(bitmap, in bitmapProperties);

    /// <summary>
    /// Delegates with the colour by value and the properties by reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    ISolidColorBrush IDeviceContext.CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties)
        => CreateSolidColorBrush(color, in brushProperties);

    /// <summary>
    /// The out value is passed straight through to the public member. It is assigned only when that
    /// member returns normally.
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
        => GetColorBitmapGlyphImage(
            glyphImageFormat,
            glyphOrigin,
            fontFace,
            fontEmSize,
            glyphIndex,
            isSideways,
            in worldTransform,
            dpi,
            out glyphTransform);

    /// <summary>
    /// Passes the out transform on to the public member, so it is written only if that member
    /// returns normally.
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
        => GetSvgGlyphImage(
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

    /// <summary>
    /// A null clear colour is passed through unchanged. Its meaning is decided by the wrapped
    /// context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.Clear(in ColorRgba128Float? clearColor)
        => Clear(in clearColor);

    /// <summary>
    /// Forwards all five arguments to the public BlendImage, keeping imageRect by reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset, in RectFloat? imageRect, InterpolationMode interpolationMode)
        => BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);

    /// <summary>
    /// The three nullable structs keep their passing by reference through both layers.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.DrawBitmap(IDeviceBitmap bitmap, in RectFloat? dstRect, float opacity, InterpolationMode interpolationMode, in RectFloat? srcRect, in Matrix4x4Float? perspectiveTransform)
        => DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);

    /// <summary>
    /// Delegates to the public member, which performs the only check.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.DrawColorBitmapGlyphRun(GlyphImageFormats glyphImageFormats, Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode, ColorBitmapGlyphSnapOption bitmapSnapOption)
        => DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);

    /// <summary>
    /// Only the rectangle overload of DrawGdiMetafile has an explicit implementation here.
    /// Interface calls to the offset overload bind to the public member directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle)
        => DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);

    /// <summary>
    /// Both glyph structs keep their passing by reference on the way through.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.DrawGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, in GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, TextMeasuringMode measuringMode)
        => DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);

    /// <summary>
    /// Forwards to the public DrawImage with the arguments unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.DrawImage(IDeviceImage image, Point2Float? targetOffset, in RectFloat? imageRect, InterpolationMode interpolationMode, CompositeMode compositeMode)
        => DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);

    /// <summary>
    /// Delegates with the rounded rectangle still passed by reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth, IStrokeStyle? strokeStyle)
        => DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);

    /// <summary>
    /// All six arguments reach the public member unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.DrawSvgGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, IDeviceBrush? defaultFillBrush, ISvgGlyphStyle? svgGlyphStyle, int colorPaletteIndex, TextMeasuringMode measuringMode)
        => DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);

    /// <summary>
    /// Both nullable rectangles stay passed by reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? dstRect, in RectFloat? srcRect)
        => FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);

    /// <summary>
    /// Delegates to the public fill member.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IDeviceContext.FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
        => FillRoundedRectangle(in roundedRect, brush);

    /// <summary>
    /// Returns the public member's result unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    RectFloat IDeviceContext.GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode)
        => GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);

    /// <summary>
    /// The span and the nullable rectangle go straight on to the public member.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IReadOnlyList<RectFloat> IDeviceContext.GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions)
        => GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);

    /// <summary>
    /// Calls made through IDeviceEffectFactory also land on the public CreateEffect. That means
    /// they go through the disposal check and the cast on InnerRef like every other call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID)
        => CreateEffect(in effectID);
}
