/*
 * Swap chain that is itself an IDxgiSwapChain4 but also exposes its inner chain, counts presents,
 * and tracks invalid regions per buffer. InvalidateBuffersRegion marks a region,
 * ValidateBufferRegion clears it for one buffer, and GetBufferInvalidRegion reads it.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Interop;

namespace PaintDotNet.Dxgi
{
    internal interface IPdnDxgiSwapChain
        : IDxgiSwapChain4,
          IInternalImpl
    {
        long CurrentPresentCount { get; }
        long TotalPresentCount { get; }
        IDxgiSwapChain4 DxgiSwapChain { get; }
        bool HasFrameLatencyHandle { get; }
        BooleanRegion GetBufferInvalidRegion(int buffer);
        void InvalidateBuffersRegion(BooleanRegion region);
        void ValidateBufferRegion(int buffer, BooleanRegion region);
        NativeWaitResult? WaitForFrameLatencyHandle(int waitTimeoutMs, bool alertable);
    }
}
