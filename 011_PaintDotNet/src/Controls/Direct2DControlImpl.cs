// STAND-IN for the Windows rendering engine of a Direct2D control (the window's swap chain, the
// hardware/software device contexts, the present thread and the GDI paint/print relays into
// Direct2D). That engine needs Direct2D, DXGI and Direct3D, which exist only on Windows. This
// stand-in keeps the control's settings, follows the handle and paint relays, and lets the
// controls be created, laid out and disposed; it creates no device context (DeviceContext is
// null) and so draws nothing.
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Gdi;
using PaintDotNet.Rendering;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

internal sealed class Direct2DControlImpl
    : IDirect2DControlImpl
{
    private readonly IDirect2DControl control;
    private IDirect2DFactory? d2dFactory;
    private HwndSwapChainType hwndSwapChainType = HwndSwapChainType.LegacyBlt;
    private PresentOptions hwndPresentOptions;
    private DeviceContextType hwndDeviceContextType = DeviceContextType.Default;
    private bool hwndDeviceContextEnabled = true;
    private string hwndDeviceCacheIsolationTag = string.Empty;
    private string hwndPresentThreadConsolidationTag = string.Empty;
    private bool hwndAllowHardwareRendering = true;
    private bool hwndAllowHardwareRenderingGlobal = true;
    private bool hwndUseGpuOfDisplayWithWindow;
    private bool useDCDeviceContextWhenWsExCompositedFound;
    private bool useBackColor = true;
    private bool autoDrawBackground = true;

    /// <summary>
    /// Flip-model swap chains need DXGI, which the stand-in does not have.
    /// </summary>
    public static bool AllowFlipSwapChains => false;

    public static void PreRenderHwndBeforeVisibleMany(ReadOnlySpan<IDirect2DControlImpl> impls)
    {
        foreach (IDirect2DControlImpl impl in impls)
        {
            impl.PreRenderHwndBeforeVisible(false);
        }
    }

    public Direct2DControlImpl(IDirect2DControl control, IDirect2DFactory d2dFactory)
    {
        ArgumentNullException.ThrowIfNull(control);
        ArgumentNullException.ThrowIfNull(d2dFactory);
        this.control = control;
        // The control disposes its handle to the factory after this call, so a reference of our
        // own is kept.
        this.d2dFactory = d2dFactory.CreateRef<IDirect2DFactory>();
    }

    public bool IsRendering { get; private set; }

    public bool IsPresenting => false;

    public bool UseBackColor
    {
        get => this.useBackColor;
        set => SetAndInvalidate(ref this.useBackColor, value);
    }

    public bool AutoDrawBackground
    {
        get => this.autoDrawBackground;
        set => SetAndInvalidate(ref this.autoDrawBackground, value);
    }

    public void DrawBackground(IDeviceContext deviceContext, RectInt32 clipRect, DeviceColorSpace colorSpace)
    {
        ArgumentNullException.ThrowIfNull(deviceContext);
        if (this.useBackColor && this.control is Control c)
        {
            deviceContext.Clear(c.BackColor);
        }
        else
        {
            deviceContext.Clear();
        }
    }

    public HwndSwapChainType HwndSwapChainType
    {
        get => this.hwndSwapChainType;
        set => SetAndInvalidateDeviceContext(ref this.hwndSwapChainType, value);
    }

    public PresentOptions HwndPresentOptions
    {
        get => this.hwndPresentOptions;
        set => SetAndInvalidateDeviceContext(ref this.hwndPresentOptions, value);
    }

    public DeviceContextType HwndDeviceContextType
    {
        get => this.hwndDeviceContextType;
        set => SetAndInvalidateDeviceContext(ref this.hwndDeviceContextType, value);
    }

    public bool HwndDeviceContextEnabled
    {
        get => this.hwndDeviceContextEnabled;
        set => SetAndInvalidateDeviceContext(ref this.hwndDeviceContextEnabled, value);
    }

    public string HwndDeviceCacheIsolationTag
    {
        get => this.hwndDeviceCacheIsolationTag;
        set => SetAndInvalidateDeviceContext(ref this.hwndDeviceCacheIsolationTag, value ?? string.Empty);
    }

    public string HwndPresentThreadConsolidationTag
    {
        get => this.hwndPresentThreadConsolidationTag;
        set => SetAndInvalidateDeviceContext(ref this.hwndPresentThreadConsolidationTag, value ?? string.Empty);
    }

    public bool HwndAllowHardwareRendering
    {
        get => this.hwndAllowHardwareRendering;
        set => SetAndInvalidateDeviceContext(ref this.hwndAllowHardwareRendering, value);
    }

    public bool HwndAllowHardwareRenderingGlobal
    {
        get => this.hwndAllowHardwareRenderingGlobal;
        set => SetAndInvalidateDeviceContext(ref this.hwndAllowHardwareRenderingGlobal, value);
    }

    public bool HwndUseGpuOfDisplayWithWindow
    {
        get => this.hwndUseGpuOfDisplayWithWindow;
        set => SetAndInvalidateDeviceContext(ref this.hwndUseGpuOfDisplayWithWindow, value);
    }

    public bool UseDCDeviceContextWhenWsExCompositedFound
    {
        get => this.useDCDeviceContextWhenWsExCompositedFound;
        set => SetAndInvalidateDeviceContext(ref this.useDCDeviceContextWhenWsExCompositedFound, value);
    }

    public IDirect2DFactory Direct2DFactory => this.d2dFactory ?? throw new ObjectDisposedException(nameof(Direct2DControlImpl));

    /// <summary>
    /// The stand-in creates no device context.
    /// </summary>
    public IDeviceContext DeviceContext => null!;

    public DxgiColorSpace? DxgiColorSpace => null;

    public DxgiSwapChainDescription1? HwndSwapChainDescription1 => null;

    public void ReleaseCompositionSwapChain()
    {
    }

    public void InvalidateDeviceContext()
    {
        if (this.control.IsHandleCreated && !this.control.IsDisposed)
        {
            this.control.Invalidate();
        }
    }

    public void RelaySizeChanged() => InvalidateDeviceContext();

    public void RelayAfterHandleCreated() => InvalidateDeviceContext();

    public void RelayHandleDestroyed()
    {
    }

    public void PreRenderHwndBeforeVisible(bool withFlushes)
    {
    }

    public void RelayBeforeGdiPaint(RectInt32 updateRect, ref bool cancel)
    {
        // Without a device context there is nothing to render into.
        if (!this.hwndDeviceContextEnabled || this.DeviceContext is null)
        {
            cancel = true;
        }
    }

    public void RelayGdiPaint(IGdiPaintContext ctx)
    {
        ArgumentNullException.ThrowIfNull(ctx);
        Render(ctx.UpdateRect);
    }

    public void RelayGdiPrint(IGdiPaintContext ctx)
    {
        ArgumentNullException.ThrowIfNull(ctx);
        Render(ctx.UpdateRect);
    }

    private void Render(RectInt32 updateRect)
    {
        IDeviceContext deviceContext = this.DeviceContext;
        if (deviceContext is null || this.IsRendering)
        {
            return;
        }

        this.IsRendering = true;
        try
        {
            this.control.OnBeforeBeginDraw();
            if (this.autoDrawBackground)
            {
                DrawBackground(deviceContext, updateRect, DeviceColorSpace.Srgb);
            }
            this.control.OnRender(deviceContext, updateRect);
            this.control.OnAfterEndDraw();
        }
        finally
        {
            this.IsRendering = false;
        }
    }

    private void SetAndInvalidate<T>(ref T field, T value)
    {
        if (!Equals(field, value))
        {
            field = value;
            if (this.control.IsHandleCreated && !this.control.IsDisposed)
            {
                this.control.Invalidate();
            }
        }
    }

    private void SetAndInvalidateDeviceContext<T>(ref T field, T value)
    {
        if (!Equals(field, value))
        {
            field = value;
            InvalidateDeviceContext();
        }
    }

    public void Dispose()
    {
        DisposableUtil.Free(ref this.d2dFactory);
    }
}
