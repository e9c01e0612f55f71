using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Gdi;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Controls;

/// <summary>
/// The rendering engine behind a <see cref="Direct2DControl"/>: the device context, the window's
/// swap chain and the relays of the control's handle, size and GDI paint/print events into them.
/// The control forwards its Direct2D members here; <see cref="Direct2DControlImpl"/> implements it.
/// </summary>
internal interface IDirect2DControlImpl
    : IDisposable
{
    bool IsRendering { get; }

    bool IsPresenting { get; }

    bool UseBackColor { get; set; }

    bool AutoDrawBackground { get; set; }

    void DrawBackground(IDeviceContext deviceContext, RectInt32 clipRect, DeviceColorSpace colorSpace);

    HwndSwapChainType HwndSwapChainType { get; set; }

    PresentOptions HwndPresentOptions { get; set; }

    DeviceContextType HwndDeviceContextType { get; set; }

    bool HwndDeviceContextEnabled { get; set; }

    string HwndDeviceCacheIsolationTag { get; set; }

    string HwndPresentThreadConsolidationTag { get; set; }

    bool HwndAllowHardwareRendering { get; set; }

    /// <summary>
    /// The global hardware-rendering switch as last delivered to this control; hardware rendering
    /// is used only when both this and <see cref="HwndAllowHardwareRendering"/> allow it.
    /// </summary>
    bool HwndAllowHardwareRenderingGlobal { get; set; }

    bool HwndUseGpuOfDisplayWithWindow { get; set; }

    bool UseDCDeviceContextWhenWsExCompositedFound { get; set; }

    IDirect2DFactory Direct2DFactory { get; }

    IDeviceContext DeviceContext { get; }

    DxgiColorSpace? DxgiColorSpace { get; }

    DxgiSwapChainDescription1? HwndSwapChainDescription1 { get; }

    void ReleaseCompositionSwapChain();

    void InvalidateDeviceContext();

    void RelaySizeChanged();

    void RelayAfterHandleCreated();

    void RelayHandleDestroyed();

    void PreRenderHwndBeforeVisible(bool withFlushes);

    void RelayBeforeGdiPaint(RectInt32 updateRect, ref bool cancel);

    void RelayGdiPaint(IGdiPaintContext ctx);

    void RelayGdiPrint(IGdiPaintContext ctx);
}
