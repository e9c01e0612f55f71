/*
 * Implements the copy slots for a native ID2D1Bitmap1 by calling the managed bitmap from
 * GetObject(). Each slot validates its required pointer and turns optional native points and
 * rectangles into nullable managed values. It wraps a native source in a managed reference that is
 * released when the slot returns. On any exception it keeps the exception through ExceptionTunnel
 * and returns its HResult.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

internal unsafe partial struct CD2D1Bitmap1Ccw
{
    // A null point or rectangle means the origin or the whole bitmap, as in the native calls.
    private static Point2Int32? ToPoint(D2D_POINT_2U* point)
        => point is null ? null : new Point2Int32(checked((int)point->x), checked((int)point->y));

    /// <summary>
    /// FromEdges takes the four edges as given. Each unsigned edge is narrowed with checked, so a
    /// value above int.MaxValue throws OverflowException, which the calling slot turns into a
    /// failing HRESULT instead of a negative coordinate.
    /// </summary>
    private static RectInt32? ToRect(D2D_RECT_U* rect)
        => rect is null
            ? null
            : RectInt32.FromEdges(checked((int)rect->left), checked((int)rect->top), checked((int)rect->right), checked((int)rect->bottom));

    public HRESULT CopyFromBitmap(D2D_POINT_2U* destPoint, ID2D1Bitmap* bitmap, D2D_RECT_U* srcRect)
    {
        try
        {
            Validate.IsNotNull(bitmap);

            using IDeviceBitmap source = ComObjectRef.CreateRef<IDeviceBitmap>(bitmap).NotNull();
            GetObject().CopyFromBitmap(ToPoint(destPoint), source, ToRect(srcRect));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT CopyFromRenderTarget(D2D_POINT_2U* destPoint, ID2D1RenderTarget* renderTarget, D2D_RECT_U* srcRect)
    {
        try
        {
            Validate.IsNotNull(renderTarget);

            using IDeviceContext source = ComObjectRef.CreateRef<IDeviceContext>(renderTarget).NotNull();
            GetObject().CopyFromDeviceContext(ToPoint(destPoint), source, ToRect(srcRect));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT CopyFromMemory(D2D_RECT_U* dstRect, void* srcData, uint pitch)
    {
        try
        {
            Validate.IsNotNull(srcData);

            // The pitch is narrowed the same way, so a pitch above int.MaxValue throws before any
            // memory is read; the managed CopyFromMemory reads the rows of srcData.
            GetObject().CopyFromMemory(ToRect(dstRect), srcData, checked((int)pitch));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
