/*
 * Adds typed UpdateSubresource overloads for 2-D textures. The span overload checks that the
 * element count fits, pins the span, describes it as a tightly packed region and passes that to
 * the region overload. The region overload works out the target mip's size from the subresource
 * index and checks the box and the source rows against it. Only then does it call the raw update,
 * using the region's stride as the row pitch.
 */
using PaintDotNet.Dxgi;
using System;

namespace PaintDotNet.Direct3D11;

internal static class D3D11DeviceContextExtensions
{
    /// <summary>
    /// Updates one resource with <b>(<paramref name="sourceWidth"/> * <paramref name="sourceHeight"/>)</b> elements
    /// of data, read as a <b><paramref name="sourceWidth"/> x <paramref name="sourceHeight"/></b> region with
    /// pitch <b>(<paramref name="sourceWidth"/> * <c>sizeof</c>(<typeparamref name="T"/>))</b>.
    /// </summary>
    public static unsafe void UpdateSubresource<T>(
        this ID3D11DeviceContext deviceContext,
        ID3D11Texture2D destinationResource,
        int destinationSubresource,
        in D3D11Box? destinationBox,
        ReadOnlySpan<T> sourceData,
        int sourceWidth,
        int sourceHeight)
        where T : unmanaged
    {
        // The product is taken in long so that large sizes cannot overflow int. For example, 4 x 3
        // elements need a span of at least 12.
        if (sourceWidth < 0 || sourceHeight < 0 || (sourceWidth * (long)sourceHeight) > sourceData.Length)
        {
            throw new ArgumentException($"{sourceWidth}x{sourceHeight} elements do not fit in a source of {sourceData.Length}", nameof(sourceData));
        }

        // An empty span pins as a null pointer, which passes the check above only when the width
        // or height is 0.
        fixed (T* pSourceData = &sourceData.GetPinnableReference())
        {
            deviceContext.UpdateSubresource(
                destinationResource,
                destinationSubresource,
                in destinationBox,
                new RegionPtr<T>(pSourceData, sourceWidth, sourceHeight, sourceWidth * sizeof(T)));
        }
    }

    /// <summary>
    /// Updates one subresource of a 2-D texture from a region of data, after checking the destination box
    /// against the subresource's extent and the region's rows against the destination.
    /// </summary>
    public static unsafe void UpdateSubresource<T>(
        this ID3D11DeviceContext deviceContext,
        ID3D11Texture2D destinationResource,
        int destinationSubresource,
        in D3D11Box? destinationBox,
        RegionPtr<T> sourceData)
        where T : unmanaged
    {
        D3D11Texture2DDesc desc = destinationResource.Description;
        // Subresource indices run mip-first within each array slice, so the remainder is the mip
        // level: with 3 mip levels, index 4 is mip 1 of slice 1. Max(1, ...) stops a MipLevels of
        // 0 from dividing by zero.
        int mip = destinationSubresource % Math.Max(1, desc.MipLevels);
        // Each mip halves the size but never drops below 1, so a 1000 x 1 texture at mip 1 is 500
        // x 1.
        int mipWidth = Math.Max(1, desc.Width >> mip);
        int mipHeight = Math.Max(1, desc.Height >> mip);

        long boxWidth = mipWidth;
        long boxHeight = mipHeight;
        if (destinationBox is D3D11Box box)
        {
            long boxLeft = box.Left;
            long boxTop = box.Top;
            boxWidth = box.Right - (long)box.Left;
            boxHeight = box.Bottom - (long)box.Top;

            // The difference is taken unsigned, so anything other than exactly one slice fails,
            // including Back below Front.
            if ((ulong)box.Back - (ulong)box.Front != 1)
            {
                throw new ArgumentException($"the destination box spans {box.Back - (long)box.Front} slices, but a 2-D texture has one", nameof(destinationBox));
            }

            if (boxWidth < 0 || boxHeight < 0 || boxLeft + boxWidth > mipWidth || boxTop + boxHeight > mipHeight)
            {
                throw new ArgumentException($"the destination box lies outside the subresource's {mipWidth}x{mipHeight} extent", nameof(destinationBox));
            }
        }

        if (boxHeight != sourceData.Height)
        {
            throw new ArgumentException($"the source region has {sourceData.Height} rows but the destination spans {boxHeight}", nameof(sourceData));
        }

        // Rounds the box row up to whole bytes: 3 texels of a 4-bit format need (12 + 7) / 8 = 2
        // bytes.
        long boxRow = (boxWidth * DxgiFormatExtensions.GetBitsPerPixel(desc.Format) + 7) / 8;
        long rowBytes = (long)sourceData.Width * sizeof(T);
        if (rowBytes < boxRow)
        {
            throw new ArgumentException($"the source region's rows hold {rowBytes} bytes but a {boxWidth}-texel row of {desc.Format} is read as {boxRow}", nameof(sourceData));
        }

        deviceContext.UpdateSubresource(
            destinationResource,
            destinationSubresource,
            in destinationBox,
            (nint)sourceData.Ptr,
            sourceData.Stride,
            0);
    }
}
