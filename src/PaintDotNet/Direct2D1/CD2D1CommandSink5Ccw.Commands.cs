/*
 * Every slot follows one order. It validates the required pointers and wraps native COM pointers
 * in managed references, which the using declarations release when the slot returns. It then
 * converts or reinterprets the native structs, calls the sink from GetObject() and returns
 * success. Enums are passed by numeric cast, so their values must match the native ones.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

// The commands of ID2D1CommandSink5 that take rectangles, transforms, bitmaps, images and layers,
// forwarded to the managed ICommandSink like the others: optional native pointers become null
// (nullable) arguments, required ones are checked, and an exception becomes the returned HRESULT.
unsafe partial struct CD2D1CommandSink5Ccw
{
    /// <summary>
    /// Shared by every optional rectangle: a null pointer gives null, otherwise the rectangle goes
    /// through the same __cast used below for required rectangles.
    /// </summary>
    private static RectFloat? ToRectFloatOrNull(D2D_RECT_F* rect)
    {
        return rect != null ? (RectFloat)CastOperators.__cast(in *rect) : null;
    }

    /// <summary>
    /// The bitmap reference made here lives until the slot returns, so it outlasts the sink's
    /// DrawBitmap call.
    /// </summary>
    public HRESULT DrawBitmap(ID2D1Bitmap* bitmap, D2D_RECT_F* destinationRectangle, float opacity, D2D1_INTERPOLATION_MODE interpolationMode, D2D_RECT_F* sourceRectangle, D2D_MATRIX_4X4_F* perspectiveTransform)
    {
        try
        {
            // Only the bitmap is required; the rectangles and the perspective transform may be
            // null and reach the sink as null.
            Validate.IsNotNull((void*)bitmap, nameof(bitmap));
            using IDeviceBitmap bitmapRef = ComObjectRef.CreateRef<IDeviceBitmap>(bitmap).NotNull();
            // The native 4x4 matrix is read through a pointer cast to Matrix4x4Float, which relies
            // on both having the same layout; assigning it to the nullable copies the value.
            Matrix4x4Float? perspective = perspectiveTransform != null ? *(Matrix4x4Float*)perspectiveTransform : null;
            GetObject().DrawBitmap(
                bitmapRef,
                ToRectFloatOrNull(destinationRectangle),
                opacity,
                (InterpolationMode)interpolationMode,
                ToRectFloatOrNull(sourceRectangle),
                perspective);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT DrawImage(ID2D1Image* image, D2D_POINT_2F* targetOffset, D2D_RECT_F* imageRectangle, D2D1_INTERPOLATION_MODE interpolationMode, D2D1_COMPOSITE_MODE compositeMode)
    {
        try
        {
            Validate.IsNotNull((void*)image, nameof(image));
            using IDeviceImage imageRef = ComObjectRef.CreateRef<IDeviceImage>(image).NotNull();
            // The offset is copied out of native memory only when present, so a null offset stays
            // null rather than becoming the origin.
            Point2Float? offset = targetOffset != null ? *(Point2Float*)targetOffset : null;
            GetObject().DrawImage(imageRef, offset, ToRectFloatOrNull(imageRectangle), (InterpolationMode)interpolationMode, (CompositeMode)compositeMode);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT BlendImage(ID2D1Image* image, D2D1_BLEND_MODE blendMode, D2D_POINT_2F* targetOffset, D2D_RECT_F* imageRectangle, D2D1_INTERPOLATION_MODE interpolationMode)
    {
        try
        {
            Validate.IsNotNull((void*)image, nameof(image));
            using IDeviceImage imageRef = ComObjectRef.CreateRef<IDeviceImage>(image).NotNull();
            Point2Float? offset = targetOffset != null ? *(Point2Float*)targetOffset : null;
            // Unlike DrawImage, the blend mode comes before the offset; the managed call keeps the
            // native parameter order.
            GetObject().BlendImage(imageRef, (BlendMode)blendMode, offset, ToRectFloatOrNull(imageRectangle), (InterpolationMode)interpolationMode);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT DrawGdiMetafile(ID2D1GdiMetafile* gdiMetafile, D2D_RECT_F* destinationRectangle, D2D_RECT_F* sourceRectangle)
    {
        try
        {
            // The destination is required here, unlike in DrawBitmap, because it is dereferenced
            // below; the source rectangle stays optional.
            Validate.Begin()
                .IsNotNull(gdiMetafile, nameof(gdiMetafile))
                .IsNotNull(destinationRectangle, nameof(destinationRectangle))
                .Check();
            using IGdiMetafile metafile = ComObjectRef.CreateRef<IGdiMetafile>(gdiMetafile).NotNull();
            GetObject().DrawGdiMetafile(metafile, (RectFloat)CastOperators.__cast(in *destinationRectangle), ToRectFloatOrNull(sourceRectangle));
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT DrawRectangle(D2D_RECT_F* rect, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(rect, nameof(rect))
                .IsNotNull(brush, nameof(brush))
                .Check();
            using IDeviceBrush brushRef = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using IStrokeStyle strokeStyleRef = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);
            // The stroke style reference is made without NotNull, so a null native style becomes a
            // null reference, and the using declaration skips disposing it.
            GetObject().DrawRectangle((RectFloat)CastOperators.__cast(in *rect), brushRef, strokeWidth, strokeStyleRef);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT FillRectangle(D2D_RECT_F* rect, ID2D1Brush* brush)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(rect, nameof(rect))
                .IsNotNull(brush, nameof(brush))
                .Check();
            using IDeviceBrush brushRef = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            // Both pointers are validated before the rectangle is dereferenced, so a null pointer
            // surfaces as the validation exception and its HRESULT.
            GetObject().FillRectangle((RectFloat)CastOperators.__cast(in *rect), brushRef);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT FillOpacityMask(ID2D1Bitmap* opacityMask, ID2D1Brush* brush, D2D_RECT_F* destinationRectangle, D2D_RECT_F* sourceRectangle)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(opacityMask, nameof(opacityMask))
                .IsNotNull(brush, nameof(brush))
                .Check();
            using IDeviceBitmap opacityMaskRef = ComObjectRef.CreateRef<IDeviceBitmap>(opacityMask).NotNull();
            using IDeviceBrush brushRef = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            // The two references are released in reverse order of creation when the slot returns;
            // both rectangles may be null.
            GetObject().FillOpacityMask(opacityMaskRef, brushRef, ToRectFloatOrNull(destinationRectangle), ToRectFloatOrNull(sourceRectangle));
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT PushAxisAlignedClip(D2D_RECT_F* clipRect, D2D1_ANTIALIAS_MODE antialiasMode)
    {
        try
        {
            // The clip rectangle is required because it is dereferenced; the antialias mode is
            // cast numerically to the managed enum.
            Validate.IsNotNull((void*)clipRect, nameof(clipRect));
            GetObject().PushAxisAlignedClip((RectFloat)CastOperators.__cast(in *clipRect), (Direct2D.AntialiasMode)antialiasMode);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// The geometric mask, opacity brush and layer may each be null; they are passed on as null
    /// references.
    /// </summary>
    public HRESULT PushLayer(D2D1_LAYER_PARAMETERS1* layerParameters, ID2D1Layer* layer)
    {
        try
        {
            // The parameters pointer is checked before its fields are read. The three references
            // made next live until the slot returns, so they outlast the PushLayer call that uses
            // them.
            Validate.IsNotNull((void*)layerParameters, nameof(layerParameters));
            using IGeometry geometricMask = ComObjectRef.CreateRef<IGeometry>(layerParameters->geometricMask);
            using IDeviceBrush opacityBrush = ComObjectRef.CreateRef<IDeviceBrush>(layerParameters->opacityBrush);
            using IDeviceLayer layerRef = ComObjectRef.CreateRef<IDeviceLayer>(layer);
            // Content bounds go through __cast, while Unsafe.BitCast reinterprets the mask
            // transform bit for bit, which needs the native and managed matrices to be the same
            // size. Opacity is copied as is.
            var parameters = new LayerParameters(
                (RectFloat)CastOperators.__cast(in layerParameters->contentBounds),
                geometricMask,
                (Direct2D.AntialiasMode)layerParameters->maskAntialiasMode,
                Unsafe.BitCast<D2D_MATRIX_3X2_F, Matrix3x2Float>(layerParameters->maskTransform),
                layerParameters->opacity,
                opacityBrush,
                (LayerOptions)layerParameters->layerOptions);
            GetObject().PushLayer(in parameters, layerRef);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT SetTransform(D2D_MATRIX_3X2_F* transform)
    {
        try
        {
            Validate.IsNotNull((void*)transform, nameof(transform));
            // The native matrix is passed by reference through a pointer cast rather than copied,
            // so the sink reads it in place during the call.
            GetObject().SetTransform(in *(Matrix3x2Float*)transform);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
