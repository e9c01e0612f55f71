/*
 * Wraps a native Direct2D command sink (ID2D1CommandSink5) so managed code can send drawing and
 * state commands to it through ICommandSink. Each command method first takes a SelfHandle, which
 * checks that the wrapper is not disposed and keeps it reachable until the method returns. The
 * method then turns managed arguments (device interfaces, nullable structs, spans) into native
 * pointers and calls the matching native method while an ExceptionTunnel is open. The returned
 * HRESULT is checked through that tunnel. Static factories build the wrapper, or a proxy, from a
 * raw pointer, querying IUnknown for ID2D1CommandSink5 in the Try variants. Interface members that
 * take in parameters are implemented explicitly and forward to the public methods.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Holds one ID2D1CommandSink5 pointer in the ComObjectRef base. Every command method here reaches
/// that pointer only through SelfHandle, never by reading the base directly.
/// </summary>
[ComObjectRefImpl<ID2D1CommandSink5>]
internal class D2D1CommandSink
    : ComObjectRef,
      ICommandSink
{
    /// <summary>
    /// The pointer is stored by the base as IUnknown*. SelfHandle later casts it back to
    /// ID2D1CommandSink5*, so the caller must pass a real ID2D1CommandSink5 pointer; no
    /// QueryInterface is done here.
    /// </summary>
    public unsafe D2D1CommandSink(ID2D1CommandSink5* pObject)
        : base((IUnknown*)(PID2D1CommandSink5)pObject)
    {
    }

    /// <summary>
    /// Using declarations are disposed in reverse order, so the tunnel is disposed first and the
    /// SelfHandle last. This keeps the wrapper alive until after the tunnel has finished. The same
    /// order appears in every command method below.
    /// </summary>
    public unsafe void BeginDraw()
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();
        HRESULT hr = selfHandle.pD2D1CommandSink5->BeginDraw();
        tunnel.ThrowOnError(hr);
    }

    public unsafe void EndDraw()
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();
        HRESULT hr = selfHandle.pD2D1CommandSink5->EndDraw();
        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// The managed enum is cast straight to D2D1_ANTIALIAS_MODE with no range check, so its numeric
    /// values must match the native ones. An out-of-range value reaches the native sink unchanged.
    /// </summary>
    public unsafe void SetAntialiasMode(AntialiasMode antialiasMode)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();
        HRESULT hr = selfHandle.pD2D1CommandSink5->SetAntialiasMode((D2D1_ANTIALIAS_MODE)antialiasMode);
        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// Both 64-bit tags are passed through unchanged.
    /// </summary>
    public unsafe void SetTags(ulong tag1, ulong tag2)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();
        HRESULT hr = selfHandle.pD2D1CommandSink5->SetTags(tag1, tag2);
        tunnel.ThrowOnError(hr);
    }

    public unsafe void SetTextAntialiasMode(TextAntialiasMode textAntialiasMode)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();
        HRESULT hr = selfHandle.pD2D1CommandSink5->SetTextAntialiasMode((D2D1_TEXT_ANTIALIAS_MODE)textAntialiasMode);
        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// The DirectWrite rendering-params pointer is fetched before the tunnel is opened. A failed
    /// conversion therefore throws from hr.ThrowOnError directly and the sink is never called. The
    /// ComPtr is disposed when the method returns, after the native call.
    /// </summary>
    public unsafe void SetTextRenderingParameters(ITextRenderingParameters textRenderingParameters)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<IDWriteRenderingParams> pD2DRenderingParams = default;

        HRESULT hr = ComObject.GetIUnknown<IDWriteRenderingParams>(textRenderingParameters, &pD2DRenderingParams);
        hr.ThrowOnError();

        using (ExceptionTunnel tunnel = new())
        {
            hr = selfHandle.pD2D1CommandSink5->SetTextRenderingParams(pD2DRenderingParams);
            tunnel.ThrowOnError(hr);
        }
    }

    /// <summary>
    /// The in parameter is pinned so its address can be passed. The native side reads it as
    /// D2D_MATRIX_3X2_F, so Matrix3x2Float must keep the same field layout.
    /// </summary>
    public unsafe void SetTransform(in Matrix3x2Float transform)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        fixed (Matrix3x2Float* pTransform = &transform)
        {
            using (ExceptionTunnel tunnel = new())
            {
                HRESULT hr = selfHandle.pD2D1CommandSink5->SetTransform((D2D_MATRIX_3X2_F*)pTransform);
                tunnel.ThrowOnError(hr);
            }
        }
    }

    public unsafe void SetPrimitiveBlend(PrimitiveBlend primitiveBlend)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();

        HRESULT hr;
        // The native overload is chosen by the enum value. Values from Min through Add go to
        // SetPrimitiveBlend1, Max goes to SetPrimitiveBlend2, and everything else goes to
        // SetPrimitiveBlend. This test depends on the numeric order of PrimitiveBlend's members,
        // so reordering them would send values to a different overload. For example,
        // PrimitiveBlend.Max always takes the SetPrimitiveBlend2 branch.
        if (primitiveBlend is >= PrimitiveBlend.Min and <= PrimitiveBlend.Add)
        {
            hr = selfHandle.pD2D1CommandSink5->SetPrimitiveBlend1((D2D1_PRIMITIVE_BLEND)primitiveBlend);
        }
        else if (primitiveBlend == PrimitiveBlend.Max)
        {
            hr = selfHandle.pD2D1CommandSink5->SetPrimitiveBlend2((D2D1_PRIMITIVE_BLEND)primitiveBlend);
        }
        else
        {
            hr = selfHandle.pD2D1CommandSink5->SetPrimitiveBlend((D2D1_PRIMITIVE_BLEND)primitiveBlend);
        }

        tunnel.ThrowOnError(hr);
    }

    public unsafe void SetUnitMode(UnitMode unitMode)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();
        HRESULT hr = selfHandle.pD2D1CommandSink5->SetUnitMode((D2D1_UNIT_MODE)unitMode);
        tunnel.ThrowOnError(hr);
    }

    public unsafe void Clear(in ColorRgba128Float? color)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        // The in nullable is copied into a local so that there is a stack slot whose address can
        // be taken. That address lives until the method returns, which covers the native call.
        ColorRgba128Float? color2 = color;

        using ExceptionTunnel tunnel = new();
        // When color has no value the native Clear receives a null pointer. Otherwise it gets the
        // local's address, read as DXGI_RGBA, so the two colour layouts must match.
        HRESULT hr = selfHandle.pD2D1CommandSink5->Clear((DXGI_RGBA*)color2.DangerousGetAddressOfValueOrNull());
        tunnel.ThrowOnError(hr);
    }

    public unsafe void DrawGlyphRun(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        [Optional] in GlyphRunDescription glyphRunDescription,
        IDeviceBrush foregroundBrush,
        TextMeasuringMode measuringMode)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        // Both validations run before any COM pointer is fetched or memory pinned. The run is
        // checked against the description first, then the description on its own, so invalid input
        // throws before the sink is touched.
        glyphRun.Validate(glyphRunDescription);
        glyphRunDescription.Validate();

        using ComPtr<IDWriteFontFace> p_DWriteFontFace = default;

        HRESULT hr = ComObject.GetIUnknown<IDWriteFontFace>(glyphRun.FontFace, &p_DWriteFontFace);
        hr.ThrowOnError();

        using ComPtr<ID2D1Brush> p_ForegroundBush = default;

        hr = ComObject.GetIUnknown<ID2D1Brush>(foregroundBrush, &p_ForegroundBush);
        hr.ThrowOnError();

        // For a span, GetPinnableReference returns a null reference when empty, so fixed yields a
        // null pointer. An empty index list is therefore passed as null with a glyphCount of 0.
        ReadOnlySpan<ushort> s_glyphIndices = glyphRun.GlyphIndices;

        // The nested fixed blocks all enclose the native call, so every pinned pointer stored in
        // glyphRun2 and glyphRunDescription2 stays valid while the sink reads them.
        fixed (ushort* p_glyphIndices = &s_glyphIndices.GetPinnableReference())
        {
            // Empty advance or offset data pins to a null pointer, which the native run then
            // receives for that field.
            fixed (float* p_glyphAdvances = glyphRun.GlyphAdvances)
            {
                fixed (GlyphOffset* p_glyphOffsets = glyphRun.GlyphOffsets)
                {
                    ReadOnlySpan<char> s_localeName = glyphRunDescription.LocaleName;

                    fixed (char* p_localName = &s_localeName.GetPinnableReference())
                    {
                        fixed (char* p_string = &glyphRunDescription.String.GetPinnableReference())
                        {
                            ReadOnlySpan<ushort> s_clusterMap = glyphRunDescription.ClusterMap;

                            fixed (ushort* p_clusterMap = &s_clusterMap.GetPinnableReference())
                            {
                                // The glyph count comes from GlyphIndices alone. Advances and
                                // offsets are passed as raw pointers with no length of their own,
                                // so their lengths are not checked against it here.
                                DWRITE_GLYPH_RUN glyphRun2 = new()
                                {
                                    fontFace = p_DWriteFontFace.Get(),
                                    fontEmSize = glyphRun.FontEmSize,
                                    glyphCount = checked((uint)glyphRun.GlyphIndices.Length),
                                    glyphIndices = p_glyphIndices,
                                    glyphAdvances = p_glyphAdvances,
                                    glyphOffsets = (DWRITE_GLYPH_OFFSET*)p_glyphOffsets,
                                    isSideways = glyphRun.IsSideways,
                                    bidiLevel = checked((uint)glyphRun.BidiLevel),
                                };

                                // Declared outside the branch so that its address, taken below,
                                // stays valid when DrawGlyphRun reads it.
                                DWRITE_GLYPH_RUN_DESCRIPTION glyphRunDescription2 = new();
                                DWRITE_GLYPH_RUN_DESCRIPTION* p_glyphRunDescription2;

                                // An empty String means no description at all. A null pointer is
                                // passed, and the locale name, cluster map and text position are
                                // ignored even if they were set.
                                if (glyphRunDescription.String.IsEmpty)
                                {
                                    p_glyphRunDescription2 = null;
                                }
                                else
                                {
                                    glyphRunDescription2.localeName = p_localName;
                                    glyphRunDescription2.@string = p_string;
                                    glyphRunDescription2.stringLength = checked((uint)glyphRunDescription.String.Length);
                                    glyphRunDescription2.clusterMap = p_clusterMap;
                                    // A negative TextPosition throws OverflowException here, as
                                    // BidiLevel does above.
                                    glyphRunDescription2.textPosition = checked((uint)glyphRunDescription.TextPosition);
                                    p_glyphRunDescription2 = &glyphRunDescription2;
                                }

                                using ExceptionTunnel tunnel = new();

                                // Unsafe.BitCast needs Point2Float and D2D_POINT_2F to have the
                                // same size. The baseline origin is passed by value, so it is not
                                // pinned.
                                hr = selfHandle.pD2D1CommandSink5->DrawGlyphRun(
                                    Unsafe.BitCast<Point2Float, D2D_POINT_2F>(baselineOrigin),
                                    &glyphRun2,
                                    p_glyphRunDescription2,
                                    p_ForegroundBush,
                                    (DWRITE_MEASURING_MODE)measuringMode);

                                tunnel.ThrowOnError(hr);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The brush and stroke style are each converted to their native interface before the tunnel
    /// opens. A failed conversion throws from hr.ThrowOnError without drawing anything.
    /// </summary>
    public unsafe void DrawLine(
        Point2Float point0,
        Point2Float point1,
        IDeviceBrush brush,
        float strokeWidth,
        IStrokeStyle strokeStyle)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Brush> p_Brush = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Brush>(brush, &p_Brush);
        hr.ThrowOnError();

        using ComPtr<ID2D1StrokeStyle> p_StrokeStyle = default;

        hr = ComObject.GetIUnknown<ID2D1StrokeStyle>(strokeStyle, &p_StrokeStyle);
        hr.ThrowOnError();

        using (ExceptionTunnel tunnel = new())
        {
            hr = selfHandle.pD2D1CommandSink5->DrawLine(
                Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point0),
                Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point1),
                p_Brush,
                strokeWidth,
                p_StrokeStyle);

            tunnel.ThrowOnError(hr);
        }
    }

    /// <summary>
    /// Three conversions run in order: geometry, brush, then stroke style. The first one that fails
    /// throws, and any ComPtr already filled is released when the method unwinds.
    /// </summary>
    public unsafe void DrawGeometry(
        IGeometry geometry,
        IDeviceBrush brush,
        float strokeWidth,
        IStrokeStyle strokeStyle)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Geometry> p_Geometry = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Geometry>(geometry, &p_Geometry);
        hr.ThrowOnError();

        using ComPtr<ID2D1Brush> p_Brush = default;

        hr = ComObject.GetIUnknown<ID2D1Brush>(brush, &p_Brush);
        hr.ThrowOnError();

        using ComPtr<ID2D1StrokeStyle> p_StrokeStyle = default;

        hr = ComObject.GetIUnknown<ID2D1StrokeStyle>(strokeStyle, &p_StrokeStyle);
        hr.ThrowOnError();

        using (ExceptionTunnel tunnel = new())
        {
            hr = selfHandle.pD2D1CommandSink5->DrawGeometry(p_Geometry, p_Brush, strokeWidth, p_StrokeStyle);
            tunnel.ThrowOnError(hr);
        }
    }

    /// <summary>
    /// The rectangle is converted through CastOperators.__cast into a local so its address can be
    /// passed. That local lives until the method returns.
    /// </summary>
    public unsafe void DrawRectangle(RectFloat rect, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Brush> p_Brush = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Brush>(brush, &p_Brush);
        hr.ThrowOnError();

        using ComPtr<ID2D1StrokeStyle> p_StrokeStyle = default;

        hr = ComObject.GetIUnknown<ID2D1StrokeStyle>(strokeStyle, &p_StrokeStyle);
        hr.ThrowOnError();

        D2D_RECT_F rect2 = (D2D_RECT_F)CastOperators.__cast(in rect);
        using ExceptionTunnel tunnel = new();
        hr = selfHandle.pD2D1CommandSink5->DrawRectangle(&rect2, p_Brush, strokeWidth, p_StrokeStyle);
        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// Each optional argument becomes either a pointer to a local copy or a null pointer. For
    /// example, a null destinationRectangle sends null for that argument, while a given one sends
    /// the address of rect.
    /// </summary>
    public unsafe void DrawBitmap(
        IDeviceBitmap bitmap,
        in RectFloat? destinationRectangle,
        float opacity,
        InterpolationMode interpolationMode,
        in RectFloat? sourceRectangle,
        in Matrix4x4Float? perspectiveTransform)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Bitmap> p_Bitmap = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Bitmap>(bitmap, &p_Bitmap);
        hr.ThrowOnError();

        D2D_RECT_F? rect = (D2D_RECT_F?)CastOperators.__cast(in destinationRectangle);
        D2D_RECT_F? sourceRectangle2 = (D2D_RECT_F?)CastOperators.__cast(in sourceRectangle);
        // Copied into a local for the same reason as in Clear. The in parameter itself is not used
        // as an address.
        Matrix4x4Float? perspectiveTransform2 = perspectiveTransform;

        using ExceptionTunnel tunnel = new();

        hr = selfHandle.pD2D1CommandSink5->DrawBitmap(
            p_Bitmap,
            rect.DangerousGetAddressOfValueOrNull(),
            opacity,
            (D2D1_INTERPOLATION_MODE)interpolationMode,
            sourceRectangle2.DangerousGetAddressOfValueOrNull(),
            (D2D_MATRIX_4X4_F*)perspectiveTransform2.DangerousGetAddressOfValueOrNull());

        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// targetOffset is a by-value nullable parameter, so it already has its own slot and its
    /// address is taken directly. The in rectangle is converted into a local first.
    /// </summary>
    public unsafe void DrawImage(
        IDeviceImage image,
        Point2Float? targetOffset,
        in RectFloat? imageRectangle,
        InterpolationMode interpolationMode,
        CompositeMode compositeMode)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Image> p_Image = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Image>(image, &p_Image);
        hr.ThrowOnError();

        D2D_RECT_F? imageRectangle2 = (D2D_RECT_F?)CastOperators.__cast(in imageRectangle);
        using ExceptionTunnel tunnel = new();
        hr = selfHandle.pD2D1CommandSink5->DrawImage(
            p_Image,
            (D2D_POINT_2F*)targetOffset.DangerousGetAddressOfValueOrNull(),
            imageRectangle2.DangerousGetAddressOfValueOrNull(),
            (D2D1_INTERPOLATION_MODE)interpolationMode,
            (D2D1_COMPOSITE_MODE)compositeMode);

        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// This overload passes only an optional offset, which is null when targetOffset has no value.
    /// </summary>
    public unsafe void DrawGdiMetafile(IGdiMetafile gdiMetafile, Point2Float? targetOffset)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1GdiMetafile> p_GdiMetafile = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1GdiMetafile>(gdiMetafile, &p_GdiMetafile);
        hr.ThrowOnError();

        using (ExceptionTunnel tunnel = new())
        {
            hr = selfHandle.pD2D1CommandSink5->DrawGdiMetafile(
                p_GdiMetafile,
                (D2D_POINT_2F*)targetOffset.DangerousGetAddressOfValueOrNull());

            tunnel.ThrowOnError(hr);
        }
    }

    /// <summary>
    /// Here the destination rectangle is required and always passed by address. The source
    /// rectangle may be null.
    /// </summary>
    public unsafe void DrawGdiMetafile(
        IGdiMetafile gdiMetafile,
        RectFloat destinationRectangle,
        in RectFloat? sourceRectangle)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1GdiMetafile> p_GdiMetafile = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1GdiMetafile>(gdiMetafile, &p_GdiMetafile);
        hr.ThrowOnError();

        D2D_RECT_F destinationRectangle2 = (D2D_RECT_F)CastOperators.__cast(in destinationRectangle);
        D2D_RECT_F? sourceRectangle2 = (D2D_RECT_F?)CastOperators.__cast(in sourceRectangle);

        using ExceptionTunnel tunnel = new();

        hr = selfHandle.pD2D1CommandSink5->DrawGdiMetafile(
            p_GdiMetafile,
            &destinationRectangle2,
            sourceRectangle2.DangerousGetAddressOfValueOrNull());

        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// Mesh and brush are converted in that order. Either failure throws before the tunnel is
    /// opened.
    /// </summary>
    public unsafe void FillMesh(IDeviceMesh mesh, IDeviceBrush brush)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Mesh> p_D2D1Mesh = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Mesh>(mesh, &p_D2D1Mesh);
        hr.ThrowOnError();

        using ComPtr<ID2D1Brush> p_Brush = default;

        hr = ComObject.GetIUnknown<ID2D1Brush>(brush, &p_Brush);
        hr.ThrowOnError();

        using (ExceptionTunnel tunnel = new())
        {
            hr = selfHandle.pD2D1CommandSink5->FillMesh(p_D2D1Mesh, p_Brush);
            tunnel.ThrowOnError(hr);
        }
    }

    /// <summary>
    /// Both rectangles are optional and are handled the same way as in DrawBitmap.
    /// </summary>
    public unsafe void FillOpacityMask(
        IDeviceBitmap opacityMask,
        IDeviceBrush brush,
        in RectFloat? destinationRectangle,
        in RectFloat? sourceRectangle)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Bitmap> p_Bitmap = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Bitmap>(opacityMask, &p_Bitmap);
        hr.ThrowOnError();

        using ComPtr<ID2D1Brush> p_Brush = default;

        hr = ComObject.GetIUnknown<ID2D1Brush>(brush, &p_Brush);
        hr.ThrowOnError();

        D2D_RECT_F? destinationRectangle2 = (D2D_RECT_F?)CastOperators.__cast(in destinationRectangle);
        D2D_RECT_F? sourceRectangle2 = (D2D_RECT_F?)CastOperators.__cast(in sourceRectangle);

        using ExceptionTunnel tunnel = new();

        hr = selfHandle.pD2D1CommandSink5->FillOpacityMask(
            p_Bitmap,
            p_Brush,
            destinationRectangle2.DangerousGetAddressOfValueOrNull(),
            sourceRectangle2.DangerousGetAddressOfValueOrNull());

        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// The opacity brush goes through the same ID2D1Brush conversion as the main brush, and its
    /// result is checked the same way.
    /// </summary>
    public unsafe void FillGeometry(IGeometry geometry, IDeviceBrush brush, IDeviceBrush opacityBrush)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Geometry> p_D2D1Geometry = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Geometry>(geometry, &p_D2D1Geometry);
        hr.ThrowOnError();

        using ComPtr<ID2D1Brush> p_Brush = default;

        hr = ComObject.GetIUnknown<ID2D1Brush>(brush, &p_Brush);
        hr.ThrowOnError();

        using ComPtr<ID2D1Brush> p_OpacityBrush = default;

        hr = ComObject.GetIUnknown<ID2D1Brush>(opacityBrush, &p_OpacityBrush);
        hr.ThrowOnError();

        using (ExceptionTunnel tunnel = new())
        {
            hr = selfHandle.pD2D1CommandSink5->FillGeometry(p_D2D1Geometry, p_Brush, p_OpacityBrush);
            tunnel.ThrowOnError(hr);
        }
    }

    public unsafe void FillRectangle(RectFloat rect, IDeviceBrush brush)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Brush> p_Brush = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Brush>(brush, &p_Brush);
        hr.ThrowOnError();

        D2D_RECT_F rect2 = (D2D_RECT_F)CastOperators.__cast(in rect);
        using ExceptionTunnel tunnel = new();
        hr = selfHandle.pD2D1CommandSink5->FillRectangle(&rect2, p_Brush);
        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// The clip rectangle is copied into a local so it can be passed by address. Each push is
    /// normally balanced by PopAxisAlignedClip below.
    /// </summary>
    public unsafe void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        D2D_RECT_F clipRect2 = (D2D_RECT_F)CastOperators.__cast(in clipRect);
        using ExceptionTunnel tunnel = new();
        HRESULT hr = selfHandle.pD2D1CommandSink5->PushAxisAlignedClip(&clipRect2, (D2D1_ANTIALIAS_MODE)antialiasMode);
        tunnel.ThrowOnError(hr);
    }

    public unsafe void PushLayer(in LayerParameters layerParameters, IDeviceLayer layer)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Geometry> p_Mask = default;

        // The mask, opacity brush and layer are fetched before the native struct is built. The
        // struct stores their raw pointers, which stay valid because the ComPtrs are only released
        // when the method returns.
        HRESULT hr = ComObject.GetIUnknown<ID2D1Geometry>(layerParameters.GeometricMask, &p_Mask);
        hr.ThrowOnError();

        using ComPtr<ID2D1Brush> p_OpacityBrush = default;

        hr = ComObject.GetIUnknown<ID2D1Brush>(layerParameters.OpacityBrush, &p_OpacityBrush);
        hr.ThrowOnError();

        using ComPtr<ID2D1Layer> p_Layer = default;

        hr = ComObject.GetIUnknown<ID2D1Layer>(layer, &p_Layer);
        hr.ThrowOnError();

        // ContentBounds and MaskTransform are copied into locals because CastOperators.__cast and
        // Safe.As take their argument by reference.
        RectFloat contentBounds = layerParameters.ContentBounds;
        Matrix3x2Float maskTransform = layerParameters.MaskTransform;

        D2D1_LAYER_PARAMETERS1 layerParameters2 = new()
        {
            contentBounds = (D2D_RECT_F)CastOperators.__cast(in contentBounds),
            geometricMask = p_Mask,
            maskAntialiasMode = (D2D1_ANTIALIAS_MODE)layerParameters.MaskAntialiasMode,
            maskTransform = Safe.As<Matrix3x2Float, D2D_MATRIX_3X2_F>(ref maskTransform),
            opacity = layerParameters.Opacity,
            opacityBrush = p_OpacityBrush,
            layerOptions = (D2D1_LAYER_OPTIONS1)layerParameters.LayerOptions,
        };

        using ExceptionTunnel tunnel = new();
        hr = selfHandle.pD2D1CommandSink5->PushLayer(&layerParameters2, p_Layer);
        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// Takes no arguments, so only the handle and tunnel steps apply.
    /// </summary>
    public unsafe void PopAxisAlignedClip()
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();
        HRESULT hr = selfHandle.pD2D1CommandSink5->PopAxisAlignedClip();
        tunnel.ThrowOnError(hr);
    }

    public unsafe void PopLayer()
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();
        HRESULT hr = selfHandle.pD2D1CommandSink5->PopLayer();
        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// Ink, brush and ink style are converted in that order. Each result is checked before the next
    /// conversion runs.
    /// </summary>
    public unsafe void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Ink> p_Ink = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Ink>(ink, &p_Ink);
        hr.ThrowOnError();

        using ComPtr<ID2D1Brush> p_Brush = default;

        hr = ComObject.GetIUnknown<ID2D1Brush>(brush, &p_Brush);
        hr.ThrowOnError();

        using ComPtr<ID2D1InkStyle> p_InkStyle = default;

        hr = ComObject.GetIUnknown<ID2D1InkStyle>(inkStyle, &p_InkStyle);
        hr.ThrowOnError();

        using (ExceptionTunnel tunnel = new())
        {
            hr = selfHandle.pD2D1CommandSink5->DrawInk(p_Ink, p_Brush, p_InkStyle);
            tunnel.ThrowOnError(hr);
        }
    }

    /// <summary>
    /// Only the gradient mesh is converted; the native call takes no other arguments.
    /// </summary>
    public unsafe void DrawGradientMesh(IGradientMesh gradientMesh)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1GradientMesh> p_GradientMesh = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1GradientMesh>(gradientMesh, &p_GradientMesh);
        hr.ThrowOnError();

        using (ExceptionTunnel tunnel = new())
        {
            hr = selfHandle.pD2D1CommandSink5->DrawGradientMesh(p_GradientMesh);
            tunnel.ThrowOnError(hr);
        }
    }

    public unsafe void DrawSpriteBatch(
        ISpriteBatch spriteBatch,
        int startIndex,
        int spriteCount,
        IDeviceBitmap bitmap,
        InterpolationMode interpolationMode,
        SpriteOptions spriteOptions)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1SpriteBatch> p_SpriteBatch = default;

        // Both the sprite batch and the bitmap are converted before the tunnel opens.
        HRESULT hr = ComObject.GetIUnknown<ID2D1SpriteBatch>(spriteBatch, &p_SpriteBatch);
        hr.ThrowOnError();

        using ComPtr<ID2D1Bitmap> p_Bitmap = default;

        hr = ComObject.GetIUnknown<ID2D1Bitmap>(bitmap, &p_Bitmap);
        hr.ThrowOnError();

        using (ExceptionTunnel tunnel = new())
        {
            hr = selfHandle.pD2D1CommandSink5->DrawSpriteBatch(
                p_SpriteBatch,
                checked((uint)startIndex),
                checked((uint)spriteCount),
                p_Bitmap,
                (D2D1_BITMAP_INTERPOLATION_MODE)interpolationMode,
                (D2D1_SPRITE_OPTIONS)spriteOptions);

            tunnel.ThrowOnError(hr);
        }
    }

    /// <summary>
    /// Has the same argument handling as DrawImage, with a blend mode passed in place of the
    /// composite mode.
    /// </summary>
    public unsafe void BlendImage(
        IDeviceImage image,
        BlendMode blendMode,
        Point2Float? targetOffset,
        in RectFloat? imageRectangle,
        InterpolationMode interpolationMode)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();

        using ComPtr<ID2D1Image> p_Image = default;

        HRESULT hr = ComObject.GetIUnknown<ID2D1Image>(image, &p_Image);
        hr.ThrowOnError();

        D2D_RECT_F? imageRectangle2 = (D2D_RECT_F?)CastOperators.__cast(in imageRectangle);

        using ExceptionTunnel tunnel = new();

        hr = selfHandle.pD2D1CommandSink5->BlendImage(
            p_Image,
            (D2D1_BLEND_MODE)blendMode,
            (D2D_POINT_2F*)targetOffset.DangerousGetAddressOfValueOrNull(),
            imageRectangle2.DangerousGetAddressOfValueOrNull(),
            (D2D1_INTERPOLATION_MODE)interpolationMode);

        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// Every command method calls this first. It is inlined, so the disposal check adds no call
    /// overhead.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// Performs no interface query, so the caller must already hold an ID2D1CommandSink5 pointer.
    /// </summary>
    internal static unsafe D2D1CommandSink Create(ID2D1CommandSink5* pObject)
    {
        return new(pObject);
    }

    internal static unsafe D2D1CommandSink? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1CommandSink5> pCommandSink5 = default;
        // If the object does not support ID2D1CommandSink5, the query fails and null is returned
        // rather than throwing. The temporary ComPtr is disposed on return either way.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1CommandSink5>(), (void**)pCommandSink5.GetAddressOf());

        return hr.SUCCEEDED ? Create(pCommandSink5.Get()) : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        ID2D1CommandSink5* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        // Builds a D2D1CommandSinkProxy around innerRef instead of a plain wrapper, passing the
        // options through unchanged.
        return new D2D1CommandSinkProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1CommandSink5> pCommandSink5 = default;
        // Uses the same query-then-null pattern as TryCreate, but the result is a proxy.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1CommandSink5>(), (void**)pCommandSink5.GetAddressOf());

        return hr.SUCCEEDED ? CreateProxy(innerRef, pCommandSink5.Get(), proxyOptions) : null;
    }

    /// <summary>
    /// The explicit interface members below exist for members with in parameters. Each one forwards
    /// to the public method of the same name and adds no logic of its own.
    /// </summary>
    void ICommandSink.BlendImage(
        IDeviceImage image,
        BlendMode blendMode,
        Point2Float? targetOffset,
        in RectFloat? imageRectangle,
        InterpolationMode interpolationMode)
    {
        BlendImage(
            image,
            blendMode,
            targetOffset,
            in imageRectangle,
            interpolationMode);
    }

    void ICommandSink.Clear(in ColorRgba128Float? color)
    {
        Clear(in color);
    }

    void ICommandSink.DrawBitmap(
        IDeviceBitmap bitmap,
        in RectFloat? destinationRectangle,
        float opacity,
        InterpolationMode interpolationMode,
        in RectFloat? sourceRectangle,
        in Matrix4x4Float? perspectiveTransform)
    {
        DrawBitmap(
            bitmap,
            in destinationRectangle,
            opacity,
            interpolationMode,
            in sourceRectangle,
            in perspectiveTransform);
    }

    void ICommandSink.DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle)
    {
        DrawGdiMetafile(
            gdiMetafile,
            destinationRectangle,
            in sourceRectangle);
    }

    /// <summary>
    /// The interface signature has no [Optional] attribute. The public method adds it, so the two
    /// are kept as separate members.
    /// </summary>
    void ICommandSink.DrawGlyphRun(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        in GlyphRunDescription glyphRunDescription,
        IDeviceBrush foregroundBrush,
        TextMeasuringMode measuringMode)
    {
        DrawGlyphRun(
            baselineOrigin,
            in glyphRun,
            in glyphRunDescription,
            foregroundBrush,
            measuringMode);
    }

    void ICommandSink.DrawImage(
        IDeviceImage image,
        Point2Float? targetOffset,
        in RectFloat? imageRectangle,
        InterpolationMode interpolationMode,
        CompositeMode compositeMode)
    {
        DrawImage(
            image,
            targetOffset,
            in imageRectangle,
            interpolationMode,
            compositeMode);
    }

    void ICommandSink.FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? destinationRectangle, in RectFloat? sourceRectangle)
    {
        FillOpacityMask(
            opacityMask,
            brush,
            in destinationRectangle,
            in sourceRectangle);
    }

    void ICommandSink.PushLayer(in LayerParameters layerParameters, IDeviceLayer layer)
    {
        PushLayer(in layerParameters, layer);
    }

    void ICommandSink.SetTransform(in Matrix3x2Float transform)
    {
        SetTransform(in transform);
    }

    /// <summary>
    /// Being a ref struct, the handle can only live on the stack and cannot outlast the method that
    /// acquired it. That matches its use inside using declarations.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1CommandSink self;

        /// <summary>
        /// The pointer is read without AddRef. It is valid only while the wrapper stays reachable
        /// and undisposed, which the handle ensures for its own lifetime.
        /// </summary>
        public unsafe ID2D1CommandSink5* pD2D1CommandSink5
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1CommandSink5*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1CommandSink self)
        {
            // A disposed wrapper throws here, before any argument conversion or native call.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable up to this point, so it cannot be collected while a raw
            // pointer taken from it is still being used in the native call.
            GC.KeepAlive(self);
        }
    }
}
