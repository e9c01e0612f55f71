/*
 * Mirrors the native DXGI compute and graphics preemption granularity enumerations. Each member
 * holds its native value, so a cast converts directly between the wrapper and the interop type.
 */
using static TerraFX.Interop.DirectX.DXGI_COMPUTE_PREEMPTION_GRANULARITY;
using static TerraFX.Interop.DirectX.DXGI_GRAPHICS_PREEMPTION_GRANULARITY;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Granularity ranges from coarsest, at the DMA buffer boundary, to finest, per instruction.
/// </summary>
internal enum DxgiComputePreemptionGranularity
{
    DmaBufferBoundary = DXGI_COMPUTE_PREEMPTION_DMA_BUFFER_BOUNDARY,
    DispatchBoundary = DXGI_COMPUTE_PREEMPTION_DISPATCH_BOUNDARY,
    ThreadGroupBoundary = DXGI_COMPUTE_PREEMPTION_THREAD_GROUP_BOUNDARY,
    ThreadBoundary = DXGI_COMPUTE_PREEMPTION_THREAD_BOUNDARY,
    InstructionBoundary = DXGI_COMPUTE_PREEMPTION_INSTRUCTION_BOUNDARY
};

/// <summary>
/// Graphics granularity runs through the same kind of coarse-to-fine steps. Its middle steps are
/// primitive, triangle and pixel boundaries, in place of the dispatch, thread group and thread
/// boundaries used for compute.
/// </summary>
internal enum DxgiGraphicsPreemptionGranularity
{
    DmaBufferBoundary = DXGI_GRAPHICS_PREEMPTION_DMA_BUFFER_BOUNDARY,
    PrimitiveBoundary = DXGI_GRAPHICS_PREEMPTION_PRIMITIVE_BOUNDARY,
    TriangleBoundary = DXGI_GRAPHICS_PREEMPTION_TRIANGLE_BOUNDARY,
    PixelBoundary = DXGI_GRAPHICS_PREEMPTION_PIXEL_BOUNDARY,
    InstructionBoundary = DXGI_GRAPHICS_PREEMPTION_INSTRUCTION_BOUNDARY
};
