/*
 * Holds the settings for creating a window swap chain: pixel format, swap chain type, tearing,
 * frame latency waitable object, topmost composition and extra buffers. The parameterless
 * constructor picks the type from whether flip swap chains are allowed and whether the compositor
 * is enabled. BufferCount adds ExtraBufferCount to a base of two for flip types and one for
 * LegacyBlt.
 */
using PaintDotNet.Collections;
using PaintDotNet.Composition;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;
using PaintDotNet.Win32;
using TerraFX.Interop.Windows;
namespace PaintDotNet.Controls;

internal struct HwndSwapChainConfigInfo
{
    public DxgiFormat Format { get; set; }

    public HwndSwapChainType SwapChainType { get; init; }

    public bool AllowFlipModeTearing { get; set; }

    public bool UseFrameLatencyWaitableObject { get; set; }

    public bool IsCompositionTopmost { get; set; }

    public int ExtraBufferCount { get; set; }

    /// <summary>
    /// Example: Flip with ExtraBufferCount 1 gives 2 + 1 = 3 buffers; LegacyBlt with 0 gives 1. An
    /// undefined SwapChainType makes IsFlipMode throw here.
    /// </summary>
    public int BaseBufferCount => this.SwapChainType.IsFlipMode() ? 2 : 1;

    public int BufferCount => this.BaseBufferCount + this.ExtraBufferCount;

    /// <summary>
    /// Defaults are B8G8R8A8_UNorm, no tearing, no waitable object, topmost, and no extra buffers.
    /// </summary>
    public HwndSwapChainConfigInfo()
        : this(DxgiFormat.B8G8R8A8_UNorm, GetDefaultSwapChainType(), false, false, true, 0)
    {
    }

    public HwndSwapChainConfigInfo(
        DxgiFormat swapChainFormat,
        HwndSwapChainType swapChainType,
        bool allowFlipModeTearing,
        bool useFrameLatencyWaitableObject,
        bool isTopmost,
        int extraBufferCount)
    {
        this.Format = swapChainFormat;
        this.SwapChainType = swapChainType;
        this.AllowFlipModeTearing = allowFlipModeTearing;
        this.UseFrameLatencyWaitableObject = useFrameLatencyWaitableObject;
        this.IsCompositionTopmost = isTopmost;
        this.ExtraBufferCount = extraBufferCount;
    }

    /// <summary>
    /// CompositionFlip needs both flip chains allowed and the compositor enabled; without flip
    /// chains the result is LegacyBlt whatever the compositor state.
    /// </summary>
    private static HwndSwapChainType GetDefaultSwapChainType()
    {
        if (Direct2DControlImpl.AllowFlipSwapChains)
        {
            return PdnCompositor.IsEnabled ? HwndSwapChainType.CompositionFlip : HwndSwapChainType.Flip;
        }
        else
        {
            return HwndSwapChainType.LegacyBlt;
        }
    }
}
