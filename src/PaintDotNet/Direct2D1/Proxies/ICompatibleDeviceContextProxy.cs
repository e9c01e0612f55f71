/*
 * Wraps an ICompatibleDeviceContext so that every property access and method call first runs
 * VerifyNotDisposed. The call then goes, with its arguments unchanged, to InnerRef, the wrapped
 * object kept by the ObjectRefProxy base. The class declares no fields of its own, so every
 * setting these members read or change lives in the inner context, and changing it here is the
 * same as changing it there. Objects returned by the factory-style methods, including new
 * compatible device contexts, come straight from InnerRef and are not wrapped again by this class.
 * Each member is marked for aggressive inlining, which asks the JIT to remove the extra forwarding
 * call where it can.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed unsafe partial class ICompatibleDeviceContextProxy
    : ObjectRefProxy<ICompatibleDeviceContext>,
      ICompatibleDeviceContext
{
    /// <summary>
    /// The proxyOptions value is handed only to the base constructor; this class never reads it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompatibleDeviceContextProxy(
        ICompatibleDeviceContext objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor has already run and stored objectRef by this point. This line
        // checks the wrapped object, not the proxy, so an already-disposed context is checked at
        // construction rather than only at first use.
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// The bitmap is fetched from InnerRef on every access, so it reflects the inner context at
    /// that moment. The result is neither cached nor wrapped here.
    /// </summary>
    public IDeviceBitmap Bitmap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Bitmap;
        }
    }

    /// <summary>
    /// Both accessors check disposal. The setter writes straight into the inner context, so the new
    /// mode governs every later draw on that context, whether it comes through this proxy or
    /// through another reference to the same object.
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
    /// Both get and set pass the Vector2Float through unaltered. This layer does no arithmetic
    /// linking Dpi, Size and PixelSize; each one is read from the inner context independently.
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
    /// The flag is reported by the inner context. The proxy keeps no flag of its own for BeginDraw
    /// and EndDraw, so this value never depends on calls counted here.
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

    public int MaximumBitmapSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.MaximumBitmapSize;
        }
    }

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
    /// The inner context answers Size and PixelSize separately. Any conversion between them is done
    /// there and not in this class.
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
    /// The setter assigns InnerRef.Transform directly and does not combine the value with the
    /// current transform at this layer. Reading and then writing back therefore round-trips the
    /// same value through the proxy.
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
    /// No begin/end bookkeeping happens here. Ordering and pairing with EndDraw are left to the
    /// inner context, and calls made between them are forwarded one by one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void BeginDraw()
    {
        VerifyNotDisposed();
        InnerRef.BeginDraw();
    }

    /// <summary>
    /// The defaults (a null offset, a null rectangle and Linear interpolation) apply only when the
    /// method is called on the proxy type. Null values are forwarded unchanged rather than
    /// replaced.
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(in ColorRgba128Float? clearColor = null)
    {
        VerifyNotDisposed();
        InnerRef.Clear(in clearColor);
    }

    /// <summary>
    /// The pointer and stride are forwarded untouched. The proxy neither reads the buffer nor
    /// compares the stride with the size, so validation, if any, happens in InnerRef.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateBitmap(
        SizeInt32 size,
        void* pSrcData,
        int stride,
        in BitmapProperties bitmapProperties)
    {
        VerifyNotDisposed();
        return InnerRef.CreateBitmap(size, pSrcData, stride, in bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateBitmap(
        IBitmapSource bitmapSource,
        in BitmapProperties? bitmapProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateBitmap(bitmapSource, in bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapBrush CreateBitmapBrush(
        IDeviceBitmap bitmap,
        in BitmapBrushProperties? bitmapBrushProperties = null,
        in BrushProperties? brushProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateBitmapFromDxgiSurface(
        IDxgiSurface surface,
        in BitmapProperties? bitmapProperties)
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
    /// The new context is returned exactly as InnerRef produces it and is not placed in another
    /// ICompatibleDeviceContextProxy. Its disposal checks are therefore whatever that object itself
    /// provides. All four arguments default to null or None and are forwarded as given.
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
    /// A null flatteningTolerance is passed on as null; no tolerance value is chosen here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGeometryRealization CreateFilledGeometryRealization(
        IGeometry geometry,
        float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateFilledGeometryRealization(geometry, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGradientMesh CreateGradientMesh(
        ReadOnlySpan<GradientMeshPatch> patches)
    {
        VerifyNotDisposed();
        return InnerRef.CreateGradientMesh(patches);
    }

    /// <summary>
    /// Overload resolution uses the second argument. A GradientStopGamma, or no second argument at
    /// all, picks this overload, while two DeviceColorSpace values pick the next one. For example,
    /// CreateGradientStopCollection(stops) resolves here with Srgb gamma and Clamp extend.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGradientStopCollection CreateGradientStopCollection(
        ReadOnlySpan<GradientStop> gradientStops,
        GradientStopGamma colorInterpolationGamma = GradientStopGamma.Srgb,
        ExtendMode extendMode = ExtendMode.Clamp)
    {
        VerifyNotDisposed();
        return InnerRef.CreateGradientStopCollection(
            gradientStops,
            colorInterpolationGamma,
            extendMode);
    }

    /// <summary>
    /// The stops parameter is named as straight alpha, and the defaults are Float32 precision,
    /// Clamp extend and Premultiplied interpolation. All six values go to InnerRef unchanged, so no
    /// alpha conversion takes place at this layer.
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IImageBrush CreateImageBrush(
        IDeviceImage image,
        in ImageBrushProperties imageBrushProperties,
        in BrushProperties? brushProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateImageBrush(image, in imageBrushProperties, in brushProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceInk CreateInk(
        InkPoint startPoint)
    {
        VerifyNotDisposed();
        return InnerRef.CreateInk(startPoint);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceInkStyle CreateInkStyle(
        in InkStyleProperties? inkStyleProperties)
    {
        VerifyNotDisposed();
        return InnerRef.CreateInkStyle(in inkStyleProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceLayer CreateLayer(
        SizeFloat? size = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateLayer(size);
    }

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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceMesh CreateMesh()
    {
        VerifyNotDisposed();
        return InnerRef.CreateMesh();
    }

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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateSharedBitmap(
        IBitmapLock bitmapLock,
        in SharedBitmapProperties? bitmapProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSharedBitmap(bitmapLock, in bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateSharedBitmap(
        IDeviceBitmap bitmap,
        in SharedBitmapProperties? bitmapProperties = null)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSharedBitmap(bitmap, in bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISolidColorBrush CreateSolidColorBrush(
        ColorRgba128Float color,
        in BrushProperties? brushProperties = null)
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
    /// The stroke width defaults to 1 and the style to null, the same as DrawLine, DrawRectangle,
    /// DrawEllipse and DrawGeometry. The realization is built by InnerRef and returned as is.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGeometryRealization CreateStrokedGeometryRealization(
        IGeometry geometry,
        float strokeWidth = 1,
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
    /// The stream goes to InnerRef as given. This method does not dispose it, rewind it or read it
    /// itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSvgDocument(inputXmlStream, viewportSize);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgGlyphStyle CreateSvgGlyphStyle()
    {
        VerifyNotDisposed();
        return InnerRef.CreateSvgGlyphStyle();
    }

    /// <summary>
    /// The defaults are null rectangles, opacity 1, Linear interpolation and a null perspective
    /// transform. The three nullable structs are passed by reference, so this wrapper makes no
    /// copies of them.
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
            in dstRect,
            opacity,
            interpolationMode,
            in srcRect,
            in perspectiveTransform);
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
        InnerRef.DrawColorBitmapGlyphRun(
            glyphImageFormats,
            baselineOrigin,
            in glyphRun,
            measuringMode,
            bitmapSnapOption);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawEllipse(
        Ellipse ellipse,
        IDeviceBrush brush,
        float strokeWidth = 1,
        IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        InnerRef.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
    }

    /// <summary>
    /// The two DrawGdiMetafile overloads are split by their second argument. A Point2Float?, or
    /// nothing, selects this offset form. A RectFloat selects the rectangle form below, whose
    /// source rectangle defaults to null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGdiMetafile(
        IGdiMetafile gdiMetafile,
        Point2Float? targetOffset = null)
    {
        VerifyNotDisposed();
        InnerRef.DrawGdiMetafile(gdiMetafile, targetOffset);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGdiMetafile(
        IGdiMetafile gdiMetafile,
        RectFloat destinationRectangle,
        in RectFloat? sourceRectangle = null)
    {
        VerifyNotDisposed();
        InnerRef.DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGeometry(
        IGeometry geometry,
        IDeviceBrush brush,
        float strokeWidth = 1,
        IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        InnerRef.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGeometryRealization(
        IGeometryRealization geometryRealization,
        IDeviceBrush brush)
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
        InnerRef.DrawGlyphRun(
            baselineOrigin,
            in glyphRun,
            in glyphRunDescription,
            foregroundBrush,
            measuringMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGradientMesh(IGradientMesh gradientMesh)
    {
        VerifyNotDisposed();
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
        InnerRef.DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawInk(
        IDeviceInk ink,
        IDeviceBrush brush,
        IDeviceInkStyle inkStyle)
    {
        VerifyNotDisposed();
        InnerRef.DrawInk(ink, brush, inkStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawLine(
        Point2Float point0,
        Point2Float point1,
        IDeviceBrush brush,
        float strokeWidth = 1,
        IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        InnerRef.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawRectangle(
        RectFloat rect,
        IDeviceBrush brush,
        float strokeWidth = 1,
        IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        InnerRef.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawRoundedRectangle(
        in RoundedRect roundedRect,
        IDeviceBrush brush,
        float strokeWidth = 1,
        IStrokeStyle? strokeStyle = null)
    {
        VerifyNotDisposed();
        InnerRef.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
    }

    /// <summary>
    /// None of the parameters has a default, and there is no range check at this layer. InnerRef
    /// receives startIndex and spriteCount exactly as the caller gave them.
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
        InnerRef.DrawSpriteBatch(spriteBatch, startIndex, spriteCount, bitmap, interpolationMode, spriteOptions);
    }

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
        InnerRef.DrawSvgGlyphRun(
            baselineOrigin,
            in glyphRun,
            defaultFillBrush,
            svgGlyphStyle,
            colorPaletteIndex,
            measuringMode);
    }

    /// <summary>
    /// Passing an ISvgGlyphStyle as the fifth argument selects the next DrawText overload;
    /// otherwise this one runs. Both overloads default options to EnableColorFont and measuringMode
    /// to Natural.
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
    /// In this overload svgGlyphStyle is declared non-nullable, unlike in DrawSvgGlyphRun, and
    /// colorPaletteIndex defaults to 0. All eight arguments reach InnerRef in the same order.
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
    /// As with DrawText, supplying an ISvgGlyphStyle as the fourth argument selects this
    /// DrawTextLayout overload over the one above. The palette index defaults to 0.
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
    /// EndDraw returns void here, so no result of ending the draw can be handed back through this
    /// method. Failures can surface only from the inner call itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EndDraw()
    {
        VerifyNotDisposed();
        InnerRef.EndDraw();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillEllipse(
        Ellipse ellipse,
        IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillEllipse(ellipse, brush);
    }

    /// <summary>
    /// A null opacityBrush, the default, is forwarded as null; no brush is substituted at this
    /// layer.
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillMesh(
        IDeviceMesh mesh,
        IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillMesh(mesh, brush);
    }

    /// <summary>
    /// Both rectangles default to null and travel by reference to InnerRef unchanged.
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
    public void FillRectangle(
        RectFloat rect,
        IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillRectangle(rect, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillRoundedRectangle(
        in RoundedRect roundedRect,
        IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillRoundedRectangle(in roundedRect, brush);
    }

    /// <summary>
    /// Like EndDraw, this returns nothing, so whatever the inner flush does is not reported back
    /// through the proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Flush()
    {
        VerifyNotDisposed();
        InnerRef.Flush();
    }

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
    /// The list is returned directly from InnerRef, without copying or filtering.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<RectFloat> GetEffectInvalidRectangles(IDeviceEffect effect)
    {
        VerifyNotDisposed();
        return InnerRef.GetEffectInvalidRectangles(effect);
    }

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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetGlyphRunWorldBounds(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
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

    /// <summary>
    /// Local and world bounds are both computed by InnerRef. The proxy applies no transform of its
    /// own between them.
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
    /// The input value is handed on as given, and no range check against the effect's inputs
    /// happens here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InvalidateEffectInputRectangle(IDeviceEffect effect, int input, RectFloat inputRect)
    {
        VerifyNotDisposed();
        InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
    {
        VerifyNotDisposed();
        return InnerRef.IsBufferPrecisionSupported(bufferPrecision);
    }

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

    /// <summary>
    /// The proxy keeps no clip stack. Each Pop goes straight to InnerRef, so balancing
    /// PushAxisAlignedClip and PopAxisAlignedClip, like PushLayer and PopLayer, is a matter between
    /// the caller and the inner context.
    /// </summary>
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
    public void PushAxisAlignedClip(
        RectFloat clipRect,
        AntialiasMode antialiasMode)
    {
        VerifyNotDisposed();
        InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushLayer(
        in LayerParameters layerParameters,
        IDeviceLayer? layer = null)
    {
        VerifyNotDisposed();
        InnerRef.PushLayer(in layerParameters, layer);
    }

    /// <summary>
    /// The proxy holds nothing between SaveDrawingState and RestoreDrawingState. The caller's
    /// IDrawingStateBlock is the only thing carried between the two calls, and it is handed to
    /// InnerRef both times.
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

    /// <summary>
    /// The target is nullable, and null is forwarded unchanged. A later GetTarget returns whatever
    /// InnerRef then reports.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTarget(IDeviceImage? target)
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
    /// The HRESULT from InnerRef is returned as is and is not turned into an exception at this
    /// layer. The caller must check it before using anything written through ppFactory7.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffect CreateEffect(
        in DeviceEffectID effectID)
    {
        VerifyNotDisposed();
        return InnerRef.CreateEffect(in effectID);
    }

    /// <summary>
    /// Five CreateColorContext overloads follow, and the compiler chooses among them purely by
    /// argument type: DeviceColorSpace, a byte span, IColorContext, DxgiColorSpace or
    /// SimpleColorProfile. Each one forwards to the matching InnerRef overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        DeviceColorSpace space)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(space);
    }

    /// <summary>
    /// The profile bytes are passed as a span over the caller's memory. The proxy neither copies
    /// nor inspects them.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        ReadOnlySpan<byte> customProfile)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(customProfile);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        IColorContext colorContext)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(colorContext);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        DxgiColorSpace colorSpace)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(colorSpace);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(
        SimpleColorProfile simpleProfile)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(simpleProfile);
    }

    /// <summary>
    /// The extents and strides are forwarded as given. The proxy does not check that data is large
    /// enough for extentX, extentY, extentZ and the two strides, so any such check belongs to
    /// InnerRef.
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

    /// <summary>
    /// With the error flag set to true, compiling a direct reference to this member fails. The body
    /// still checks disposal and then casts InnerRef to IInternalImpl, because the member is
    /// reached only through that interface.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
