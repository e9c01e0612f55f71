/*
 * An immutable, stack-only view of mapped subresource memory: the byte extent plus RowPitch, the
 * bytes between rows, and DepthPitch, the bytes between depth slices.
 */
namespace PaintDotNet.Direct3D11
{
    // Generally based on D3D11_MAPPED_SUBRESOURCE
    internal readonly ref struct D3D11MappedSubresourceExtent
    {
        public ExtentPtr<byte> Extent { get; }
        public int RowPitch { get; }
        public int DepthPitch { get; }

        public D3D11MappedSubresourceExtent(ExtentPtr<byte> extent, int rowPitch, int depthPitch)
        {
            Extent = extent;
            RowPitch = rowPitch;
            DepthPitch = depthPitch;
        }
    }
}
