using static TerraFX.Interop.DirectX.DXGI_COMPUTE_PREEMPTION_GRANULARITY;
using static TerraFX.Interop.DirectX.DXGI_GRAPHICS_PREEMPTION_GRANULARITY;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Granularity ranges from coarsest, at the DMA buffer boundary, to finest, per instruction.
/// </summary>
internal enum DxgiComputePreemptionGranularity
{
    DmaBufferBoundary = (int)DXGI_COMPUTE_PREEMPTION_DMA_BUFFER_BOUNDARY,
    DispatchBoundary = (int)DXGI_COMPUTE_PREEMPTION_DISPATCH_BOUNDARY,
    ThreadGroupBoundary = (int)DXGI_COMPUTE_PREEMPTION_THREAD_GROUP_BOUNDARY,
    ThreadBoundary = (int)DXGI_COMPUTE_PREEMPTION_THREAD_BOUNDARY,
    InstructionBoundary = (int)DXGI_COMPUTE_PREEMPTION_INSTRUCTION_BOUNDARY
};

internal enum DxgiGraphicsPreemptionGranularity
{
    DmaBufferBoundary = (int)DXGI_GRAPHICS_PREEMPTION_DMA_BUFFER_BOUNDARY,
    PrimitiveBoundary = (int)DXGI_GRAPHICS_PREEMPTION_PRIMITIVE_BOUNDARY,
    TriangleBoundary = (int)DXGI_GRAPHICS_PREEMPTION_TRIANGLE_BOUNDARY,
    PixelBoundary = (int)DXGI_GRAPHICS_PREEMPTION_PIXEL_BOUNDARY,
    InstructionBoundary = (int)DXGI_GRAPHICS_PREEMPTION_INSTRUCTION_BOUNDARY
};
