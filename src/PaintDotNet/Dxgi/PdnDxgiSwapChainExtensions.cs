/*
 * Convenience helpers over IPdnDxgiSwapChain that turn rectangles into regions, resolve the
 * current back buffer index, and supply default arguments before calling the swap chain's region
 * and wait methods.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Dxgi;

internal static class PdnDxgiSwapChainExtensions
{
    /// <summary>
    /// Only the region's overall bounds are kept, so a non-rectangular region reports its enclosing
    /// rectangle; the double rectangle is converted with Int32Bound.
    /// </summary>
    public static RectInt32 GetBufferInvalidRect(this IPdnDxgiSwapChain swapChain, int buffer) =>
        ((RectDouble)swapChain.GetBufferInvalidRegion(buffer).Bounds).Int32Bound;

    public static RectInt32 GetCurrentBackBufferInvalidRect(this IPdnDxgiSwapChain swapChain)
    {
        // The index is read from the swap chain at call time, so the result follows whichever
        // buffer is current before the next present.
        int buffer = swapChain.CurrentBackBufferIndex;
        return swapChain.GetBufferInvalidRect(buffer);
    }

    public static BooleanRegion GetCurrentBackBufferInvalidRegion(this IPdnDxgiSwapChain swapChain)
    {
        int buffer = swapChain.CurrentBackBufferIndex;
        return swapChain.GetBufferInvalidRegion(buffer);
    }

    public static void InvalidateBuffers(this IPdnDxgiSwapChain swapChain)
    {
        // Marks the whole swap chain area dirty in every buffer; InvalidateBuffersRegion still
        // clips it to the bounds.
        var rect = swapChain.Description1.Bounds;
        swapChain.InvalidateBuffersRect(rect);
    }

    public static void InvalidateBuffersRect(this IPdnDxgiSwapChain swapChain, RectInt32 rect)
    {
        var region = BooleanRegion.Create(rect);
        swapChain.InvalidateBuffersRegion(region);
    }

    public static void ValidateCurrentBackBufferRect(this IPdnDxgiSwapChain swapChain, RectInt32 rect)
    {
        int buffer = swapChain.CurrentBackBufferIndex;
        swapChain.ValidateBufferRect(buffer, rect);
    }

    public static void ValidateCurrentBackBufferRegion(this IPdnDxgiSwapChain swapChain, BooleanRegion region)
    {
        int buffer = swapChain.CurrentBackBufferIndex;
        swapChain.ValidateBufferRegion(buffer, region);
    }

    public static void ValidateBufferRect(this IPdnDxgiSwapChain swapChain, int buffer, RectInt32 rect)
    {
        var region = BooleanRegion.Create(rect);
        swapChain.ValidateBufferRegion(buffer, region);
    }

    public static NativeWaitResult? WaitForFrameLatencyHandle(this IPdnDxgiSwapChain swapChain) =>
        swapChain.WaitForFrameLatencyHandle(-1, false);
}
