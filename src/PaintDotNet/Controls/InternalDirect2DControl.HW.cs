using PaintDotNet.Collections;
using PaintDotNet.Composition;
using PaintDotNet.Direct2D1;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;
using PaintDotNet.Win32;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Controls;

internal abstract class InternalDirect2DControlHW
    : InternalDirect2DControl
{
    /// <summary>
    /// Removes PresentOptions.Immediately, unlike the software control, which adds it.
    /// </summary>
    protected InternalDirect2DControlHW()
    {
        // We're hardware-only: we want to enable hardware rendering, both for
        // the device context (D2D) and the swap chain.
        this.HwndDeviceContextEnabled = true;
        this.HwndAllowHardwareRendering = true;
        this.HwndPresentOptions &= ~PresentOptions.Immediately;
    }

    /// <summary>
    /// Forces the frame latency waitable object on before the base configuration runs, so the base
    /// sees it as true.
    /// </summary>
    private protected override void OnConfigureHwndSwapChain(IDeviceContext deviceContext, ref HwndSwapChainConfigInfo swapChainConfig)
    {
        swapChainConfig.UseFrameLatencyWaitableObject = true;
        base.OnConfigureHwndSwapChain(deviceContext, ref swapChainConfig);
    }
}
