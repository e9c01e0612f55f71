/*
 * Local is the adapter's own memory, and NonLocal is system memory the GPU reaches over the bus.
 */
using static TerraFX.Interop.DirectX.DXGI_MEMORY_SEGMENT_GROUP;

namespace PaintDotNet.Dxgi;

internal enum DxgiMemorySegmentGroup
{
    Local = DXGI_MEMORY_SEGMENT_GROUP_LOCAL,
    NonLocal = DXGI_MEMORY_SEGMENT_GROUP_NON_LOCAL
};
