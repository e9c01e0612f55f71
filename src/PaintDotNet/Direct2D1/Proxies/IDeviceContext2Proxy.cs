/*
 * Wraps an IDeviceContext2 object so that every property access and method call first runs
 * VerifyNotDisposed and then passes to InnerRef, the wrapped object held by the ObjectRefProxy
 * base. The proxy keeps no drawing state of its own. Each getter reads the inner object again, and
 * each setter and draw call writes straight through. Results, out values and HRESULTs come back
 * exactly as the inner object produced them. Members reached through the inherited IDeviceContext
 * and IDeviceEffectFactory interfaces are implemented explicitly near the end and call back into
 * the public members, so the check-then-forward path is the same whichever interface type a caller
 * holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies;

/// <summary>
/// Being sealed, the class cannot be subclassed. ObjectRefProxy&lt;IDeviceContext2&gt; supplies the
/// InnerRef and VerifyNotDisposed members used below. Because the class both wraps and implements
/// IDeviceContext2, a proxy can stand wherever the wrapped context is expected.
/// </summary>
internal sealed unsafe class IDeviceContext2Proxy
    : ObjectRefProxy<IDeviceContext2>, IDeviceContext2
{
    /// <summary>
    /// The base constructor runs first with both arguments. Only after that does the wrapped
    /// object's own VerifyNotDisposed run, so construction finishes only for an object that passes
    /// that check at that moment. Later members call the proxy's VerifyNotDisposed, not the wrapped
    /// object's.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceContext2Proxy(
        IDeviceContext2 objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The check runs on objectRef rather than on this, because it concerns the object being
        // wrapped. If the check throws, the constructor fails and the caller receives no proxy.
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// Both accessors reach the inner context on every use. No copy is cached in this class, so a
    /// change made through another reference to the same context shows up here at once.
    /// </summary>
    public BufferPrecision BitmapImagePrecision
    {
        // AggressiveInlining asks the JIT to inline these one-line wrappers, so the proxy adds
        // little beyond the disposal check. Every public member of the class carries the same
        // attribute.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The disposal check always comes before InnerRef is read. If the check stops the
            // call, the wrapped context is never touched.
            VerifyNotDisposed();
            return InnerRef.BitmapImagePrecision;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The value is not validated here. Any range or support check on the precision belongs
            // to the inner context.
            VerifyNotDisposed();
            InnerRef.BitmapImagePrecision = value;
        }
    }

    /// <summary>
    /// Returns whatever object the inner context hands back. The result is not wrapped in a proxy,
    /// so this proxy's disposal check does not cover it. The same holds for every create and get
    /// method below that returns an object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext GetColorContext()
    {
        VerifyNotDisposed();
        return InnerRef.GetColorContext();
    }

    /// <summary>
    /// The argument goes through as given, including a null reference. How null is treated is
    /// decided by the inner context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetColorContext(
        IDeviceColorContext colorContext)
    {
        VerifyNotDisposed();
        InnerRef.SetColorContext(colorContext);
    }

    /// <summary>
    /// The mode is stored only by the inner context. A value set through the proxy is therefore
    /// also seen by code that holds the wrapped reference directly, and the reverse is true as
    /// well.
    /// </summary>
    public AntialiasMode AntialiasMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.AntialiasMode;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.AntialiasMode = value;
        }
    }

    /// <summary>
    /// Read-only. The device object comes straight from InnerRef and is not given a proxy of its
    /// own.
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
    /// Reading and writing both go to the inner context each time. Code that changes Dpi and then
    /// reads Size gets values computed by the inner object; this class computes nothing.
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
    /// This setting is separate from BitmapImagePrecision and works the same way.
    /// IsBufferPrecisionSupported, further down, can be queried before a value is assigned.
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
    /// No bounds on width or height are enforced at this layer. Zero or negative sizes reach the
    /// inner context exactly as given.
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
    /// Reports the inner context's own state. BeginDraw and EndDraw in this class keep no flag, so
    /// this property is the only way the proxy exposes whether a drawing pass is open.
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
    /// Read from the inner context each time. CreateBitmap in this class does not compare requested
    /// sizes against this value.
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
    /// The format comes straight from the inner context. It is not remembered between calls, so it
    /// always reflects the current target.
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
    /// PixelSize is integral, while Size below is floating point. Both are read from the inner
    /// context, which handles any relation between them and Dpi.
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
    /// Getter and setter pass the blend value through with no mapping between enum values.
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
    /// Read-only and recomputed by the inner context on every read, because nothing is stored here.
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
    /// This mode is separate from AntialiasMode and is stored only in the inner context.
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
    /// No coordinate is transformed by this class. The draw and bounds methods below forward their
    /// geometry untouched, and the transform lives only in the inner context.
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
    /// The unit mode is forwarded unchanged. The proxy does not convert any coordinates between
    /// units itself.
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
    /// Starts a drawing pass on the inner context. The proxy does not record it, so any pairing
    /// with EndDraw is enforced, if at all, by the wrapped object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void BeginDraw()
    {
        VerifyNotDisposed();
        InnerRef.BeginDraw();
    }

    /// <summary>
    /// A targetOffset or imageRect left at null is forwarded as null. imageRect travels by in
    /// reference on both sides, so the nullable struct is passed by reference at this hop.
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
        InnerRef.BlendImage(
            image,
            blendMode,
            targetOffset,
            in imageRect,
            interpolationMode);
    }

    /// <summary>
    /// A null clearColor is forwarded as null rather than replaced with a colour at this layer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(
        in ColorRgba128Float? clearColor = null)
    {
        VerifyNotDisposed();
        InnerRef.Clear(
            in clearColor);
    }

    /// <summary>
    /// pSrcData and stride go through untouched. The proxy neither reads the buffer nor checks that
    /// stride and size agree, so the memory has to stay valid until the inner call returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateBitmap(
        SizeInt32 size,
        void* pSrcData,
        int stride,
        in BitmapProperties bitmapProperties)
    {
        VerifyNotDisposed();
        return InnerRef.CreateBitmap(
            size,
            pSrcData,
            stride,
            in bitmapProperties);
    }

    /// <summary>
    /// bitmapProperties defaults to null here. A caller holding an IDeviceContext reference gets
    /// the default declared on that interface instead, because C# takes default values from the
    /// compile-time type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateBitmap(
        IBitmapSource bitmapSource,
        in BitmapProperties? bitmapProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateBitmap(
            bitmapSource,
            in bitmapProperties);
    }

    /// <summary>
    /// Both property structs are optional and forwarded by in reference. A null value for either
    /// reaches the inner call as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapBrush CreateBitmapBrush(
        IDeviceBitmap bitmap,
        in BitmapBrushProperties? bitmapBrushProperties = null,
        in BrushProperties? brushProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateBitmapBrush(
            bitmap,
            in bitmapBrushProperties,
            in brushProperties);
    }

    /// <summary>
    /// Unlike the other bitmap creators, bitmapProperties has no default here. Callers must pass
    /// it, possibly as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateBitmapFromDxgiSurface(
        IDxgiSurface surface,
        in BitmapProperties? bitmapProperties)
    {
        VerifyNotDisposed();
        return InnerRef.CreateBitmapFromDxgiSurface(
            surface,
            in bitmapProperties);
    }

    /// <summary>
    /// The command list is created by the inner context and returned without a wrapper.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICommandList CreateCommandList()
    {
        VerifyNotDisposed();
        return InnerRef.CreateCommandList();
    }

    /// <summary>
    /// The three size and format hints are nullable and default to null, and options defaults to
    /// None. They are passed on in the same order, without being combined or checked against each
    /// other.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompatibleDeviceContext CreateCompatibleDeviceContext(
        SizeFloat? desiredSize = null,
        SizeInt32? desiredPixelSize = null,
        DevicePixelFormat? desiredPixelFormat = null,
        CompatibleDeviceContextOptions options = CompatibleDeviceContextOptions.None)
    {
        VerifyNotDisposed();
        return InnerRef.CreateCompatibleDeviceContext(
            desiredSize,
            desiredPixelSize,
            desiredPixelFormat,
            options);
    }

    /// <summary>
    /// A null flatteningTolerance is forwarded as null. The proxy picks no tolerance of its own.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGeometryRealization CreateFilledGeometryRealization(
        IGeometry geometry,
        float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateFilledGeometryRealization(
            geometry,
            flatteningTolerance);
    }

    /// <summary>
    /// Patches stay in a ReadOnlySpan, so no array is allocated at this step. An empty span reaches
    /// the inner context unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGradientMesh CreateGradientMesh(
        ReadOnlySpan<GradientMeshPatch> patches)
    {
        VerifyNotDisposed();
        return InnerRef.CreateGradientMesh(
            patches);
    }

    /// <summary>
    /// This overload uses gamma-based interpolation and defaults to Gamma22 and Clamp. It differs
    /// from the next overload in the type of its second argument, which is how overload resolution
    /// picks between them.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGradientStopCollection CreateGradientStopCollection(
        ReadOnlySpan<GradientStop> gradientStops,
        GradientStopGamma colorInterpolationGamma = GradientStopGamma.Gamma22,
        ExtendMode extendMode = ExtendMode.Clamp)
    {
        VerifyNotDisposed();
        return InnerRef.CreateGradientStopCollection(
            gradientStops,
            colorInterpolationGamma,
            extendMode);
    }

    /// <summary>
    /// Takes straight-alpha stops plus pre- and post-interpolation colour spaces. Defaults are
    /// Float32 precision, Clamp and Premultiplied interpolation, and all are passed on as given.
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
        return InnerRef.CreateGradientStopCollection(
            straightAlphaGradientStops,
            preInterpolationSpace,
            postInterpolationSpace,
            bufferPrecision,
            extendMode,
            colorInterpolationMode);
    }

    /// <summary>
    /// imageBrushProperties is required and passed by in reference. brushProperties may be null and
    /// is forwarded as such.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IImageBrush CreateImageBrush(
        IDeviceImage image,
        in ImageBrushProperties imageBrushProperties,
        in BrushProperties? brushProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateImageBrush(
            image,
            in imageBrushProperties,
            in brushProperties);
    }

    /// <summary>
    /// startPoint seeds the ink object. That ink is later drawn with DrawInk, which also needs a
    /// brush and a style made by CreateInkStyle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceInk CreateInk(
        InkPoint startPoint)
    {
        VerifyNotDisposed();
        return InnerRef.CreateInk(
            startPoint);
    }

    /// <summary>
    /// The nullable properties argument has no default, so callers must pass it explicitly,
    /// possibly as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceInkStyle CreateInkStyle(
        in InkStyleProperties? inkStyleProperties)
    {
        VerifyNotDisposed();
        return InnerRef.CreateInkStyle(
            in inkStyleProperties);
    }

    /// <summary>
    /// A null size is passed on as null. The layer created here can later be given to PushLayer,
    /// which also accepts null for it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceLayer CreateLayer(
        SizeFloat? size = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateLayer(
            size);
    }

    /// <summary>
    /// gradientStopCollection comes last, after a nullable brushProperties that has no default.
    /// Stops from either CreateGradientStopCollection overload fit this parameter type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ILinearGradientBrush CreateLinearGradientBrush(
        in LinearGradientBrushProperties linearGradientBrushProperties,
        in BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        VerifyNotDisposed();
        return InnerRef.CreateLinearGradientBrush(
            in linearGradientBrushProperties,
            in brushProperties,
            gradientStopCollection);
    }

    /// <summary>
    /// The mesh returned here is the kind FillMesh takes further down.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceMesh CreateMesh()
    {
        VerifyNotDisposed();
        return InnerRef.CreateMesh();
    }

    /// <summary>
    /// Mirrors CreateLinearGradientBrush in argument order and nullability, and differs only in the
    /// properties struct and the inner method it reaches.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IRadialGradientBrush CreateRadialGradientBrush(
        in RadialGradientBrushProperties radialGradientBrushProperties,
        in BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        VerifyNotDisposed();
        return InnerRef.CreateRadialGradientBrush(
            in radialGradientBrushProperties,
            in brushProperties,
            gradientStopCollection);
    }

    /// <summary>
    /// The two CreateSharedBitmap overloads differ in their first parameter, IBitmapLock or
    /// IDeviceBitmap. Each forwards to the matching inner overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateSharedBitmap(
        IBitmapLock bitmapLock,
        in SharedBitmapProperties? bitmapProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSharedBitmap(
            bitmapLock,
            in bitmapProperties);
    }

    /// <summary>
    /// The source bitmap passes through as given. The proxy does not check that it came from the
    /// same device.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateSharedBitmap(
        IDeviceBitmap bitmap,
        in SharedBitmapProperties? bitmapProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSharedBitmap(
            bitmap,
            in bitmapProperties);
    }

    /// <summary>
    /// color is taken by value and brushProperties by in reference. A null brushProperties reaches
    /// the inner call as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISolidColorBrush CreateSolidColorBrush(
        ColorRgba128Float color,
        in BrushProperties? brushProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSolidColorBrush(
            color,
            in brushProperties);
    }

    /// <summary>
    /// The batch returned here is the one DrawSpriteBatch takes, together with a start index and a
    /// count.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISpriteBatch CreateSpriteBatch()
    {
        VerifyNotDisposed();
        return InnerRef.CreateSpriteBatch();
    }

    /// <summary>
    /// strokeWidth defaults to 1, and strokeStyle and flatteningTolerance default to null. None are
    /// adjusted here, so a width of zero or below reaches the inner context unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGeometryRealization CreateStrokedGeometryRealization(
        IGeometry geometry,
        float strokeWidth = 1.0f,
        IStrokeStyle? strokeStyle = null,
        float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateStrokedGeometryRealization(
            geometry,
            strokeWidth,
            strokeStyle,
            flatteningTolerance);
    }

    /// <summary>
    /// The stream is passed as given. The proxy does not read, rewind or dispose it, so the
    /// stream's position and lifetime stay with the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgDocument CreateSvgDocument(
        Stream inputXmlStream,
        SizeFloat viewportSize)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSvgDocument(
            inputXmlStream,
            viewportSize);
    }

    /// <summary>
    /// The style returned here can be passed to DrawSvgGlyphRun, GetSvgGlyphImage or the DrawText
    /// and DrawTextLayout overloads that take one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgGlyphStyle CreateSvgGlyphStyle()
    {
        VerifyNotDisposed();
        return InnerRef.CreateSvgGlyphStyle();
    }

    /// <summary>
    /// Five of the six parameters are optional. dstRect, srcRect and perspectiveTransform are
    /// forwarded by in reference. Opacity defaults to 1 and is not clamped here, so a value such as
    /// 1.5 reaches the inner context as 1.5.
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
        InnerRef.DrawBitmap(
            bitmap,
            in dstRect,
            opacity,
            interpolationMode,
            in srcRect,
            in perspectiveTransform);
    }

    /// <summary>
    /// glyphRun travels by in reference. glyphImageFormats and the snap option pass through without
    /// being checked against the font.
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
            in glyphRun,
            measuringMode,
            bitmapSnapOption);
    }

    /// <summary>
    /// Stroke width and style defaults match those of DrawLine, DrawRectangle and DrawGeometry, and
    /// all four forward their arguments in declared order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawEllipse(
        Ellipse ellipse,
        IDeviceBrush brush,
        float strokeWidth = 1.0f,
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
    /// This overload places the metafile at an optional offset, while the next one fits it into a
    /// destination rectangle with an optional source rectangle. Only the second has an explicit
    /// IDeviceContext implementation below.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGdiMetafile(
        IGdiMetafile gdiMetafile,
        Point2Float? targetOffset = null)
    {
        VerifyNotDisposed();
        InnerRef.DrawGdiMetafile(
            gdiMetafile,
            targetOffset);
    }

    /// <summary>
    /// destinationRectangle is required and passed by value. sourceRectangle is nullable and passed
    /// by in reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGdiMetafile(
        IGdiMetafile gdiMetafile,
        RectFloat destinationRectangle,
        in RectFloat? sourceRectangle = null)
    {
        VerifyNotDisposed();
        InnerRef.DrawGdiMetafile(
            gdiMetafile,
            destinationRectangle,
            in sourceRectangle);
    }

    /// <summary>
    /// The geometry is stroked by the inner context on every call. No realization is cached by the
    /// proxy between draws.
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
    /// Accepts the IGeometryRealization returned by CreateFilledGeometryRealization or
    /// CreateStrokedGeometryRealization, and forwards it with the brush unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGeometryRealization(
        IGeometryRealization geometryRealization,
        IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.DrawGeometryRealization(
            geometryRealization,
            brush);
    }

    /// <summary>
    /// Both glyphRun and glyphRunDescription are passed by in reference. measuringMode defaults to
    /// Natural.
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
        InnerRef.DrawGlyphRun(
            baselineOrigin,
            in glyphRun,
            in glyphRunDescription,
            foregroundBrush,
            measuringMode);
    }

    /// <summary>
    /// Draws a mesh made by CreateGradientMesh. GetGradientMeshWorldBounds below reports the area
    /// it covers.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGradientMesh(
        IGradientMesh gradientMesh)
    {
        VerifyNotDisposed();
        InnerRef.DrawGradientMesh(
            gradientMesh);
    }

    /// <summary>
    /// compositeMode defaults to SourceOver and interpolationMode to Linear. A null targetOffset or
    /// imageRect is forwarded as null.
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
        InnerRef.DrawImage(
            image,
            targetOffset,
            in imageRect,
            interpolationMode,
            compositeMode);
    }

    /// <summary>
    /// Takes all three objects as required arguments and forwards them in the same order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawInk(
        IDeviceInk ink,
        IDeviceBrush brush,
        IDeviceInkStyle inkStyle)
    {
        VerifyNotDisposed();
        InnerRef.DrawInk(
            ink,
            brush,
            inkStyle);
    }

    /// <summary>
    /// The two points are passed by value. strokeWidth defaults to 1 with no lower bound checked
    /// here.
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
    /// rect is taken by value, whereas the rounded variant below takes its RoundedRect as an in
    /// parameter.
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
    /// Shares the stroke defaults of DrawRectangle. roundedRect is declared as an in parameter.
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

    /// <summary>
    /// startIndex and spriteCount pick a range of the batch and are not range-checked here. For
    /// example, startIndex 10 with spriteCount 5 asks the inner context for sprites 10 through 14.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawSpriteBatch(
        ISpriteBatch spriteBatch,
        int startIndex,
        int spriteCount,
        IDeviceBitmap bitmap,
        InterpolationMode interpolationMode,
        SpriteOptions spriteOptions)
    {
        VerifyNotDisposed();
        InnerRef.DrawSpriteBatch(
            spriteBatch,
            startIndex,
            spriteCount,
            bitmap,
            interpolationMode,
            spriteOptions);
    }

    /// <summary>
    /// Renders a document made by CreateSvgDocument. No viewport or transform is applied by the
    /// proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawSvgDocument(
        ISvgDocument svgDocument)
    {
        VerifyNotDisposed();
        InnerRef.DrawSvgDocument(
            svgDocument);
    }

    /// <summary>
    /// defaultFillBrush and svgGlyphStyle may be null, and colorPaletteIndex defaults to 0. All are
    /// forwarded as given.
    /// </summary>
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
        InnerRef.DrawSvgGlyphRun(
            baselineOrigin,
            in glyphRun,
            defaultFillBrush,
            svgGlyphStyle,
            colorPaletteIndex,
            measuringMode);
    }

    /// <summary>
    /// This DrawText has no svgGlyphStyle. The next overload requires one and adds
    /// colorPaletteIndex. Both default to EnableColorFont and Natural measuring.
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
    /// svgGlyphStyle has no default here. That is what lets overload resolution tell this call
    /// apart from the simpler DrawText when only four arguments are given.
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
    /// This DrawTextLayout overload mirrors the first DrawText. It draws an already built layout at
    /// origin instead of laying out a string.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawTextLayout(
        Point2Float origin,
        ITextLayout textLayout,
        IDeviceBrush defaultFillBrush,
        DrawTextOptions options = DrawTextOptions.EnableColorFont)
    {
        VerifyNotDisposed();
        InnerRef.DrawTextLayout(
            origin,
            textLayout,
            defaultFillBrush,
            options);
    }

    /// <summary>
    /// Adds svgGlyphStyle and colorPaletteIndex, which default to 0, to the simpler DrawTextLayout.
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
        InnerRef.DrawTextLayout(
            origin,
            textLayout,
            defaultFillBrush,
            svgGlyphStyle,
            colorPaletteIndex,
            options);
    }

    /// <summary>
    /// Ends the pass on the inner context. The method returns void, so this layer reports no status
    /// of its own.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EndDraw()
    {
        VerifyNotDisposed();
        InnerRef.EndDraw();
    }

    /// <summary>
    /// Takes the ellipse by value and the brush as given.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillEllipse(
        Ellipse ellipse,
        IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillEllipse(
            ellipse,
            brush);
    }

    /// <summary>
    /// opacityBrush is optional and forwarded as null when omitted.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillGeometry(
        IGeometry geometry,
        IDeviceBrush brush,
        IDeviceBrush? opacityBrush = null)
    {
        VerifyNotDisposed();
        InnerRef.FillGeometry(
            geometry,
            brush,
            opacityBrush);
    }

    /// <summary>
    /// Fills a mesh from CreateMesh with the given brush.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillMesh(
        IDeviceMesh mesh,
        IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillMesh(
            mesh,
            brush);
    }

    /// <summary>
    /// dstRect and srcRect are nullable and forwarded by in reference. The proxy does not compare
    /// them with the mask's size.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillOpacityMask(
        IDeviceBitmap opacityMask,
        IDeviceBrush brush,
        in RectFloat? dstRect = null,
        in RectFloat? srcRect = null)
    {
        VerifyNotDisposed();
        InnerRef.FillOpacityMask(
            opacityMask,
            brush,
            in dstRect,
            in srcRect);
    }

    /// <summary>
    /// The fill counterpart to DrawRectangle. It takes no stroke parameters.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillRectangle(
        RectFloat rect,
        IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillRectangle(
            rect,
            brush);
    }

    /// <summary>
    /// roundedRect is an in parameter, as in DrawRoundedRectangle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillRoundedRectangle(
        in RoundedRect roundedRect,
        IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillRoundedRectangle(
            roundedRect,
            brush);
    }

    /// <summary>
    /// Flush is forwarded on its own. Nothing queued in the proxy needs flushing, because the proxy
    /// queues nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Flush()
    {
        VerifyNotDisposed();
        InnerRef.Flush();
    }

    /// <summary>
    /// glyphTransform is an out value assigned by the inner call. Passing it straight through meets
    /// the language rule that out parameters be set before return.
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
    /// The list object returned by the inner context is handed back as is. The proxy neither copies
    /// nor filters it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<RectFloat> GetEffectInvalidRectangles(
        IDeviceEffect effect)
    {
        VerifyNotDisposed();
        return InnerRef.GetEffectInvalidRectangles(
            effect);
    }

    /// <summary>
    /// inputDescriptions stays a span, and renderImageRectangle travels by in reference. The
    /// returned list comes directly from the inner context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<RectFloat> GetEffectRequiredInputRectangles(
        IDeviceEffect renderEffect,
        in RectFloat? renderImageRectangle,
        ReadOnlySpan<EffectInputDescription> inputDescriptions)
    {
        VerifyNotDisposed();
        return InnerRef.GetEffectRequiredInputRectangles(
            renderEffect,
            in renderImageRectangle,
            inputDescriptions);
    }

    /// <summary>
    /// Bounds are computed entirely by the inner context. measuringMode defaults to Natural, as in
    /// DrawGlyphRun.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetGlyphRunWorldBounds(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
    {
        VerifyNotDisposed();
        return InnerRef.GetGlyphRunWorldBounds(
            baselineOrigin,
            in glyphRun,
            measuringMode);
    }

    /// <summary>
    /// Reports the area covered by a mesh from CreateGradientMesh.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetGradientMeshWorldBounds(
        IGradientMesh gradientMesh)
    {
        VerifyNotDisposed();
        return InnerRef.GetGradientMeshWorldBounds(
            gradientMesh);
    }

    /// <summary>
    /// The local and world bounds methods differ only in which inner method they call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetImageLocalBounds(
        IDeviceImage image)
    {
        VerifyNotDisposed();
        return InnerRef.GetImageLocalBounds(
            image);
    }

    /// <summary>
    /// Any transform the bounds depend on lives in the inner context, not in this class.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetImageWorldBounds(
        IDeviceImage image)
    {
        VerifyNotDisposed();
        return InnerRef.GetImageWorldBounds(
            image);
    }

    /// <summary>
    /// Returns a command list, not a bitmap. glyphTransform is set by the inner call through the
    /// out parameter.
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

    /// <summary>
    /// GetTarget and SetTarget both go straight to the inner context. The proxy holds no copy of
    /// the current target.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceImage GetTarget()
    {
        VerifyNotDisposed();
        return InnerRef.GetTarget();
    }

    /// <summary>
    /// Returns the parameters object from the inner context without wrapping it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITextRenderingParameters GetTextRenderingParameters()
    {
        VerifyNotDisposed();
        return InnerRef.GetTextRenderingParameters();
    }

    /// <summary>
    /// input is an index into the effect's inputs and is not range-checked at this layer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InvalidateEffectInputRectangle(
        IDeviceEffect effect,
        int input,
        RectFloat inputRect)
    {
        VerifyNotDisposed();
        InnerRef.InvalidateEffectInputRectangle(
            effect,
            input,
            inputRect);
    }

    /// <summary>
    /// Answers come from the inner context on each call and are not cached. The answer can be
    /// checked before assigning EffectBufferPrecision or BitmapImagePrecision.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsBufferPrecisionSupported(
        BufferPrecision bufferPrecision)
    {
        VerifyNotDisposed();
        return InnerRef.IsBufferPrecisionSupported(
            bufferPrecision);
    }

    /// <summary>
    /// The format is forwarded as given. The result is whatever the inner context reports.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsDxgiFormatSupported(
        DxgiFormat format)
    {
        VerifyNotDisposed();
        return InnerRef.IsDxgiFormatSupported(
            format);
    }

    /// <summary>
    /// deviceContextProperties is passed by in reference. The explicit IDeviceContext.IsSupported
    /// below routes here as well.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsSupported(
        in DeviceContextProperties deviceContextProperties)
    {
        VerifyNotDisposed();
        return InnerRef.IsSupported(
            in deviceContextProperties);
    }

    /// <summary>
    /// No clip stack is kept here. Pushes and pops are matched, if at all, by the inner context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PopAxisAlignedClip()
    {
        VerifyNotDisposed();
        InnerRef.PopAxisAlignedClip();
    }

    /// <summary>
    /// Pops the layer pushed most recently on the inner context. The proxy does not track layers.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PopLayer()
    {
        VerifyNotDisposed();
        InnerRef.PopLayer();
    }

    /// <summary>
    /// clipRect and antialiasMode pass through. antialiasMode here is per clip and independent of
    /// the AntialiasMode property.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushAxisAlignedClip(
        RectFloat clipRect,
        AntialiasMode antialiasMode)
    {
        VerifyNotDisposed();
        InnerRef.PushAxisAlignedClip(
            clipRect,
            antialiasMode);
    }

    /// <summary>
    /// layer may be null. layerParameters travels by in reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushLayer(
        in LayerParameters layerParameters,
        IDeviceLayer? layer = null)
    {
        VerifyNotDisposed();
        InnerRef.PushLayer(
            in layerParameters,
            layer);
    }

    /// <summary>
    /// Restores from a block previously filled by SaveDrawingState. The proxy never reads the
    /// block's contents.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RestoreDrawingState(
        IDrawingStateBlock drawingStateBlock)
    {
        VerifyNotDisposed();
        InnerRef.RestoreDrawingState(
            drawingStateBlock);
    }

    /// <summary>
    /// Fills the given block from the inner context's current state. The block object remains owned
    /// by the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SaveDrawingState(
        IDrawingStateBlock drawingStateBlock)
    {
        VerifyNotDisposed();
        InnerRef.SaveDrawingState(
            drawingStateBlock);
    }

    /// <summary>
    /// target is forwarded as given. Reading GetTarget afterwards asks the inner context again
    /// rather than returning a cached value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTarget(
        IDeviceImage target)
    {
        VerifyNotDisposed();
        InnerRef.SetTarget(
            target);
    }

    /// <summary>
    /// Replaces the parameters on the inner context. GetTextRenderingParameters returns what the
    /// inner context then holds.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTextRenderingParameters(
        ITextRenderingParameters parameters)
    {
        VerifyNotDisposed();
        InnerRef.SetTextRenderingParameters(
            parameters);
    }

    /// <summary>
    /// The factory object comes straight from InnerRef and is not given a proxy of its own.
    /// </summary>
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
    /// Writes a raw ID2D1Factory7 pointer through ppFactory7 and returns the inner HRESULT
    /// unchanged. A failure code is not turned into an exception here, so callers must test it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetFactory(
        ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(
            ppFactory7);
    }

    /// <summary>
    /// effectID travels by in reference. The explicit IDeviceEffectFactory.CreateEffect at the end
    /// routes here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffect CreateEffect(
        in DeviceEffectID effectID)
    {
        VerifyNotDisposed();
        return InnerRef.CreateEffect(
            in effectID);
    }

    /// <summary>
    /// Five CreateColorContext overloads take a colour space value, raw profile bytes, an
    /// IColorContext, a DXGI colour space or a SimpleColorProfile. Each forwards to the inner
    /// overload with the same parameter type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        DeviceColorSpace space)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(
            space);
    }

    /// <summary>
    /// The profile bytes stay in a span and are neither parsed nor copied here. An empty span
    /// reaches the inner context as empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        ReadOnlySpan<byte> customProfile)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(
            customProfile);
    }

    /// <summary>
    /// Builds a device colour context from an existing IColorContext by delegating to the inner
    /// context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        IColorContext colorContext)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(
            colorContext);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        DxgiColorSpace colorSpace)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(
            colorSpace);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        SimpleColorProfile simpleProfile)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(
            simpleProfile);
    }

    /// <summary>
    /// The three extents, the data pointer and both strides pass through unchecked. The inner
    /// context uses rowStride and planeStride to find rows and planes in data, so they have to
    /// agree with the extents and precision given.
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
        return InnerRef.CreateLookupTable3D(
            precision,
            extentX,
            extentY,
            extentZ,
            data,
            rowStride,
            planeStride);
    }

    /// <inheritdoc/>
    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // InnerRef is cast to IInternalImpl after the disposal check. The cast throws
        // InvalidCastException if the inner object does not implement that interface.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// From here on, each explicit IDeviceContext member calls the public member with the same
    /// arguments, so the disposal check and forwarding run once, inside the public member. Default
    /// values written on these explicit implementations are never used, because callers reach them
    /// only through an IDeviceContext reference and get that interface's defaults.
    /// </summary>
    bool IDeviceContext.IsSupported(
        in DeviceContextProperties deviceContextProperties)
    {
        return IsSupported(in deviceContextProperties);
    }

    void IDeviceContext.PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer = null)
    {
        PushLayer(in layerParameters, layer);
    }

    /// <summary>
    /// The pointer and stride are forwarded unchanged to the public CreateBitmap, which performs
    /// the disposal check.
    /// </summary>
    unsafe IDeviceBitmap IDeviceContext.CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
    {
        return CreateBitmap(size, pSrcData, stride, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties = null)
    {
        return CreateBitmap(bitmapSource, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
    {
        return CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
    }

    IBitmapBrush IDeviceContext.CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties = null, in BrushProperties? brushProperties = null)
    {
        return CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
    }

    IImageBrush IDeviceContext.CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties = null)
    {
        return CreateImageBrush(image, in imageBrushProperties, in brushProperties);
    }

    IDeviceInkStyle IDeviceContext.CreateInkStyle(in InkStyleProperties? inkStyleProperties)
    {
        return CreateInkStyle(in inkStyleProperties);
    }

    ILinearGradientBrush IDeviceContext.CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
    {
        return CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);
    }

    IRadialGradientBrush IDeviceContext.CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
    {
        return CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);
    }

    IDeviceBitmap IDeviceContext.CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = null)
    {
        return CreateSharedBitmap(bitmapLock, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = null)
    {
        return CreateSharedBitmap(bitmap, in bitmapProperties);
    }

    ISolidColorBrush IDeviceContext.CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties = null)
    {
        return CreateSolidColorBrush(color, in brushProperties);
    }

    /// <summary>
    /// The out glyphTransform receives the value set by the public GetColorBitmapGlyphImage, which
    /// in turn receives it from the inner context.
    /// </summary>
    IDeviceImage IDeviceContext.GetColorBitmapGlyphImage(GlyphImageFormats glyphImageFormat, Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, Vector2Float dpi, out Matrix3x2Float glyphTransform)
    {
        return GetColorBitmapGlyphImage(glyphImageFormat, glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, dpi, out glyphTransform);
    }

    /// <summary>
    /// Like GetColorBitmapGlyphImage above, the out transform passes through two hops before
    /// reaching the caller.
    /// </summary>
    ICommandList IDeviceContext.GetSvgGlyphImage(Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, IDeviceBrush? defaultFillBrush, ISvgGlyphStyle? svgGlyphStyle, int colorPaletteIndex, out Matrix3x2Float glyphTransform)
    {
        return GetSvgGlyphImage(glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, out glyphTransform);
    }

    void IDeviceContext.Clear(in ColorRgba128Float? clearColor = null)
    {
        Clear(in clearColor);
    }

    void IDeviceContext.BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset = null, in RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
        BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
    }

    void IDeviceContext.DrawBitmap(IDeviceBitmap bitmap, in RectFloat? dstRect = null, float opacity = 1.0f, InterpolationMode interpolationMode = InterpolationMode.Linear, in RectFloat? srcRect = null, in Matrix4x4Float? perspectiveTransform = null)
    {
        DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);
    }

    void IDeviceContext.DrawColorBitmapGlyphRun(GlyphImageFormats glyphImageFormats, Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural, ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default)
    {
        DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);
    }

    void IDeviceContext.DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle = null)
    {
        DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
    }

    void IDeviceContext.DrawGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, in GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
    {
        DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
    }

    void IDeviceContext.DrawImage(IDeviceImage image, Point2Float? targetOffset = null, in RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver)
    {
        DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
    }

    void IDeviceContext.DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth = 1.0f, IStrokeStyle? strokeStyle = null)
    {
        DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
    }

    void IDeviceContext.DrawSvgGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, IDeviceBrush? defaultFillBrush = null, ISvgGlyphStyle? svgGlyphStyle = null, int colorPaletteIndex = 0, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
    {
        DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);
    }

    void IDeviceContext.FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? dstRect = null, in RectFloat? srcRect = null)
    {
        FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
    }

    void IDeviceContext.FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
    {
        FillRoundedRectangle(in roundedRect, brush);
    }

    RectFloat IDeviceContext.GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
    {
        return GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
    }

    /// <summary>
    /// The span and in argument pass on without copying, and the list returned by the inner context
    /// reaches the caller unchanged.
    /// </summary>
    IReadOnlyList<RectFloat> IDeviceContext.GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions)
    {
        return GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
    }

    /// <summary>
    /// Callers holding an IDeviceEffectFactory reference reach CreateEffect through here and so get
    /// the same disposal check as direct callers.
    /// </summary>
    IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID)
    {
        return CreateEffect(in effectID);
    }
}
