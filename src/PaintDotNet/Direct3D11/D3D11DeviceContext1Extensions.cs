/*
 * Copies a rectangle of one resource to a point in another with the 11.1 copy call, either through
 * the managed wrapper interface or on a raw native context. Both overloads use subresource 0 on
 * each side and a z of 0. A null rectangle becomes a null box, which copies the whole source.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

internal static class D3D11DeviceContext1Extensions
{
    public static void CopySubresourceRegion1(
        this ID3D11DeviceContext1 deviceContext,
        ID3D11Resource dstResource,
        Point2Int32 dstPoint,
        ID3D11Resource srcResource,
        RectInt32? srcRect,
        D3D11CopyFlags copyFlags = D3D11CopyFlags.None)
    {
        D3D11Box? srcBox;
        if (srcRect is RectInt32 nonNullSrcRect)
        {
            D3D11Box box = (D3D11Box)CastOperators.__cast(nonNullSrcRect);
            srcBox = box;
        }
        else
        {
            srcBox = null;
        }

        deviceContext.CopySubresourceRegion1(
            dstResource,
            0,
            dstPoint.X,
            dstPoint.Y,
            0,
            srcResource,
            0,
            in srcBox,
            copyFlags);
    }

    /// <summary>
    /// Extends the native vtable struct by reference, so it is called on a dereferenced context
    /// pointer.
    /// </summary>
    public unsafe static void CopySubresourceRegion1(
        this ref TerraFX.Interop.DirectX.ID3D11DeviceContext1 deviceContext,
        TerraFX.Interop.DirectX.ID3D11Resource* dstResource,
        Point2Int32 dstPoint,
        TerraFX.Interop.DirectX.ID3D11Resource* srcResource,
        RectInt32? srcRect,
        D3D11_COPY_FLAGS copyFlags = default)
    {
        D3D11Box? srcBox;
        if (srcRect is RectInt32 nonNullSrcRect)
        {
            D3D11Box box = (D3D11Box)CastOperators.__cast(nonNullSrcRect);
            srcBox = box;
        }
        else
        {
            srcBox = null;
        }

        // The box is a local, so its address is stable without pinning. The helper yields null
        // when srcBox has no value.
        deviceContext.CopySubresourceRegion1(
            dstResource,
            0,
            (uint)(dstPoint.X),
            (uint)(dstPoint.Y),
            0,
            srcResource,
            0,
            (D3D11_BOX*)NullableExtensions.DangerousGetAddressOfValueOrNull(ref srcBox),
            (uint)copyFlags);
    }
}
