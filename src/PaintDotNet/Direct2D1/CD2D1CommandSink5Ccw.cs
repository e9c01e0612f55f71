/*
 * Exposes a managed command-sink handler to native code as an ID2D1CommandSink5 COM callable
 * wrapper, so Direct2D can play its drawing commands into it. Each method turns native arguments
 * into the program's own types, calls the same-named method on the handler that GetObject()
 * returns, and returns S_OK. Native interface pointers are wrapped in disposable references that
 * live only for that one call. Native structs are reinterpreted as managed structs of the same
 * layout, and native enums are cast by number. Any exception is recorded with ExceptionTunnel and
 * its HResult is returned, so no managed exception crosses into native code.
 */
using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

// The attribute binds this struct to both the native ID2D1CommandSink5 vtable and the managed
// ICommandSink type that GetObject() hands back.
[ComCallableWrapperImpl<ID2D1CommandSink5, ICommandSink>]
#pragma warning disable NX002 // Type name should match the file name
internal unsafe partial struct CD2D1CommandSink5Ccw
#pragma warning restore NX002 // Type name should match the file name
{
    public HRESULT BeginDraw()
    {
        // Every entry point uses this try/catch shape, so the native caller only ever sees an
        // HRESULT.
        try
        {
            GetObject().BeginDraw();
            return S.S_OK;
        }
        catch (Exception ex)
        {
            // The exception is stored before its HResult is returned, so the managed error is kept
            // alongside the failing HRESULT that goes back to the native caller.
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// A null color pointer is allowed and becomes a null nullable value rather than an error.
    /// </summary>
    public HRESULT Clear(DXGI_RGBA* color)
    {
        try
        {
            // The pointer cast copies the four DXGI floats straight into ColorRgba128Float, so
            // both structs must keep the same field order and size.
            ColorRgba128Float? colorValue = (color != null) ? *(ColorRgba128Float*)color : null;
            GetObject().Clear(in colorValue);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT DrawGdiMetafile(ID2D1GdiMetafile* gdiMetafile, D2D_POINT_2F* targetOffset)
    {
        try
        {
            // The metafile is required, while targetOffset is optional and becomes null when
            // absent.
            Validate.IsNotNull(gdiMetafile, nameof(gdiMetafile));
            using IGdiMetafile metafile = ComObjectRef.CreateRef<IGdiMetafile>(gdiMetafile).NotNull();
            Point2Float? offset = (targetOffset != null) ? *(Point2Float*)targetOffset : null;
            GetObject().DrawGdiMetafile(metafile, offset);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT DrawGeometry(ID2D1Geometry* geometry, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle)
    {
        try
        {
            // Only geometry and brush are validated. strokeStyle is optional and is wrapped
            // without this check, which is why it has no NotNull call below.
            Validate.Begin()
                .IsNotNull(geometry, nameof(geometry))
                .IsNotNull(brush, nameof(brush))
                .Check();
            using IGeometry geometryRef = ComObjectRef.CreateRef<IGeometry>(geometry).NotNull();
            using IDeviceBrush brushRef = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using IStrokeStyle strokeStyleRef = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);
            // The wrappers come from using declarations, so they are disposed when this method
            // returns, whether the handler succeeds or throws.
            GetObject().DrawGeometry(geometryRef, brushRef, strokeWidth, strokeStyleRef);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Of all the methods here, this one does the most conversion: it builds span-based GlyphRun
    /// and GlyphRunDescription values over native memory instead of wrapping a single COM object.
    /// </summary>
    public HRESULT DrawGlyphRun(D2D_POINT_2F baselineOrigin, DWRITE_GLYPH_RUN* pGlyphRun, DWRITE_GLYPH_RUN_DESCRIPTION* pGlyphRunDescription, ID2D1Brush* foregroundBrush, DWRITE_MEASURING_MODE measuringMode)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(pGlyphRun, nameof(pGlyphRun))
                .IsNotNull(foregroundBrush, nameof(foregroundBrush))
                .Check();
            using IDeviceBrush brushRef = ComObjectRef.CreateRef<IDeviceBrush>(foregroundBrush).NotNull();
            using IFontFace fontFace = ComObjectRef.CreateRef<IFontFace>(pGlyphRun->fontFace).NotNull();

            // The checked conversion turns a glyphCount above int.MaxValue into an
            // OverflowException. For example, 3,000,000,000 fails here and its HResult is
            // returned, so no span is built from a negative length.
            int glyphCount = checked((int)pGlyphRun->glyphCount);
            // These spans read the native arrays in place for the duration of the call, so the
            // handler must copy anything it keeps after DrawGlyphRun returns. All three use
            // glyphCount, so each native array must hold at least that many elements; absent
            // optional offsets become an empty span.
            ReadOnlySpan<ushort> glyphIndices = new ReadOnlySpan<ushort>(pGlyphRun->glyphIndices, glyphCount);
            ReadOnlySpan<float> glyphAdvances = new ReadOnlySpan<float>(pGlyphRun->glyphAdvances, glyphCount);
            // glyphAdvances is always read for glyphCount elements, but glyphOffsets may be
            // absent; the default span has length zero.
            ReadOnlySpan<GlyphOffset> glyphOffsets = (pGlyphRun->glyphOffsets != null) ? new ReadOnlySpan<GlyphOffset>(pGlyphRun->glyphOffsets, glyphCount) : default;
            GlyphRun glyphRun = new GlyphRun(
                fontFace,
                pGlyphRun->fontEmSize,
                glyphIndices,
                glyphAdvances,
                glyphOffsets,
                pGlyphRun->isSideways,
                checked((int)pGlyphRun->bidiLevel));

            // The description is optional. When it is missing, the handler receives a default
            // value rather than a null reference, because the value is passed with in.
            GlyphRunDescription glyphRunDescription;
            if (pGlyphRunDescription == null)
            {
                glyphRunDescription = default;
            }
            else
            {
                // The locale name length is measured at runtime, while the string length comes
                // from the struct itself.
                int localeNameLength = WindowsUtil.GetStringLength(pGlyphRunDescription->localeName);
                // stringLength sizes both the text span and the cluster map span, so the native
                // clusterMap must hold one entry per character of @string.
                int stringLength = checked((int)pGlyphRunDescription->stringLength);
                glyphRunDescription = new GlyphRunDescription(
                    new ReadOnlySpan<char>(pGlyphRunDescription->localeName, localeNameLength),
                    new ReadOnlySpan<char>(pGlyphRunDescription->@string, stringLength),
                    new ReadOnlySpan<ushort>(pGlyphRunDescription->clusterMap, stringLength),
                    checked((int)pGlyphRunDescription->textPosition));
            }

            // baselineOrigin is reinterpreted in place as Point2Float. measuringMode is cast by
            // value, so TextMeasuringMode must use the same numbers as DWRITE_MEASURING_MODE.
            GetObject().DrawGlyphRun(*(Point2Float*)&baselineOrigin, in glyphRun, in glyphRunDescription, brushRef, (TextMeasuringMode)measuringMode);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Only the mesh is passed on, and a null pointer is rejected before any wrapper is created.
    /// </summary>
    public HRESULT DrawGradientMesh(ID2D1GradientMesh* gradientMesh)
    {
        try
        {
            Validate.IsNotNull(gradientMesh, nameof(gradientMesh));
            using IGradientMesh gradientMeshRef = ComObjectRef.CreateRef<IGradientMesh>(gradientMesh).NotNull();
            GetObject().DrawGradientMesh(gradientMeshRef);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// ink and brush are required. inkStyle is optional and is wrapped without validation,
    /// following the same pattern as the stroke style in DrawGeometry.
    /// </summary>
    public HRESULT DrawInk(ID2D1Ink* ink, ID2D1Brush* brush, ID2D1InkStyle* inkStyle)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(ink, nameof(ink))
                .IsNotNull(brush, nameof(brush))
                .Check();
            using IDeviceInk inkRef = ComObjectRef.CreateRef<IDeviceInk>(ink).NotNull();
            using IDeviceBrush brushRef = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using IDeviceInkStyle inkStyleRef = ComObjectRef.CreateRef<IDeviceInkStyle>(inkStyle);
            GetObject().DrawInk(inkRef, brushRef, inkStyleRef);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// The two endpoints are passed by value as native points and reinterpreted by address, so no
    /// null check is needed for them.
    /// </summary>
    public HRESULT DrawLine(D2D_POINT_2F point0, D2D_POINT_2F point1, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle)
    {
        try
        {
            Validate.IsNotNull(brush, nameof(brush));
            using IDeviceBrush brushRef = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using IStrokeStyle strokeStyleRef = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);
            GetObject().DrawLine(*(Point2Float*)&point0, *(Point2Float*)&point1, brushRef, strokeWidth, strokeStyleRef);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// spriteBatch and bitmap are required. The range and the two option values are converted
    /// afterwards.
    /// </summary>
    public HRESULT DrawSpriteBatch(ID2D1SpriteBatch* spriteBatch, uint startIndex, uint spriteCount, ID2D1Bitmap* bitmap, D2D1_BITMAP_INTERPOLATION_MODE interpolationMode, D2D1_SPRITE_OPTIONS spriteOptions)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(spriteBatch, nameof(spriteBatch))
                .IsNotNull(bitmap, nameof(bitmap))
                .Check();
            using ISpriteBatch spriteBatchRef = ComObjectRef.CreateRef<ISpriteBatch>(spriteBatch).NotNull();
            using IDeviceBitmap bitmapRef = ComObjectRef.CreateRef<IDeviceBitmap>(bitmap).NotNull();
            // Both the start index and the sprite count are checked uint-to-int conversions: a
            // value above int.MaxValue throws and becomes the returned HRESULT. The two enums are
            // cast by number, so the managed enums must mirror the native values.
            GetObject().DrawSpriteBatch(spriteBatchRef, checked((int)startIndex), checked((int)spriteCount), bitmapRef, (InterpolationMode)interpolationMode, (SpriteOptions)spriteOptions);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// EndDraw takes no arguments; any exception the handler raises while finishing is reported
    /// through the same catch path as the drawing calls.
    /// </summary>
    public HRESULT EndDraw()
    {
        try
        {
            GetObject().EndDraw();
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// opacityBrush is optional and skips validation, while geometry and brush must both be
    /// non-null.
    /// </summary>
    public HRESULT FillGeometry(ID2D1Geometry* geometry, ID2D1Brush* brush, ID2D1Brush* opacityBrush)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(geometry, nameof(geometry))
                .IsNotNull(brush, nameof(brush))
                .Check();
            using IGeometry geometryRef = ComObjectRef.CreateRef<IGeometry>(geometry).NotNull();
            using IDeviceBrush brushRef = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using IDeviceBrush opacityBrushRef = ComObjectRef.CreateRef<IDeviceBrush>(opacityBrush);
            GetObject().FillGeometry(geometryRef, brushRef, opacityBrushRef);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// The mesh and brush are both required, and both are validated before either one is wrapped.
    /// </summary>
    public HRESULT FillMesh(ID2D1Mesh* mesh, ID2D1Brush* brush)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(mesh, nameof(mesh))
                .IsNotNull(brush, nameof(brush))
                .Check();
            using IDeviceMesh meshRef = ComObjectRef.CreateRef<IDeviceMesh>(mesh).NotNull();
            using IDeviceBrush brushRef = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            GetObject().FillMesh(meshRef, brushRef);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Pop calls carry no arguments; keeping them balanced with earlier pushes is left to the
    /// handler.
    /// </summary>
    public HRESULT PopAxisAlignedClip()
    {
        try
        {
            GetObject().PopAxisAlignedClip();
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT PopLayer()
    {
        try
        {
            GetObject().PopLayer();
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// The native enum is cast by value to the type in the Direct2D namespace.
    /// </summary>
    public HRESULT SetAntialiasMode(D2D1_ANTIALIAS_MODE antialiasMode)
    {
        try
        {
            GetObject().SetAntialiasMode((Direct2D.AntialiasMode)antialiasMode);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// This slot and the two that follow all forward to the single SetPrimitiveBlend on the
    /// handler, so it sees one method no matter which versioned vtable entry native code uses.
    /// </summary>
    public HRESULT SetPrimitiveBlend(D2D1_PRIMITIVE_BLEND primitiveBlend)
    {
        try
        {
            GetObject().SetPrimitiveBlend((PrimitiveBlend)primitiveBlend);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Same forwarding as SetPrimitiveBlend; only the vtable slot differs.
    /// </summary>
    public HRESULT SetPrimitiveBlend1(D2D1_PRIMITIVE_BLEND primitiveBlend)
    {
        try
        {
            GetObject().SetPrimitiveBlend((PrimitiveBlend)primitiveBlend);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT SetPrimitiveBlend2(D2D1_PRIMITIVE_BLEND primitiveBlend)
    {
        try
        {
            GetObject().SetPrimitiveBlend((PrimitiveBlend)primitiveBlend);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// The two tag values are forwarded unchanged, with no conversion or validation.
    /// </summary>
    public HRESULT SetTags(ulong tag1, ulong tag2)
    {
        try
        {
            GetObject().SetTags(tag1, tag2);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Cast by value, so TextAntialiasMode must share numbering with D2D1_TEXT_ANTIALIAS_MODE.
    /// </summary>
    public HRESULT SetTextAntialiasMode(D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode)
    {
        try
        {
            GetObject().SetTextAntialiasMode((TextAntialiasMode)textAntialiasMode);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// No validation is done here, so a null rendering-parameters pointer is passed on as whatever
    /// reference CreateRef produces for it.
    /// </summary>
    public HRESULT SetTextRenderingParams(IDWriteRenderingParams* textRenderingParams)
    {
        try
        {
            using ITextRenderingParameters textRenderingParameters = ComObjectRef.CreateRef<ITextRenderingParameters>(textRenderingParams);
            GetObject().SetTextRenderingParameters(textRenderingParameters);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Cast by value to the Direct2D unit-mode enum, following the same numeric-mirroring rule as
    /// the other setters.
    /// </summary>
    public HRESULT SetUnitMode(D2D1_UNIT_MODE unitMode)
    {
        try
        {
            GetObject().SetUnitMode((Direct2D.UnitMode)unitMode);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
