using PaintDotNet.ComponentModel;
using WindowState = PaintDotNet.Direct2D.WindowState;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Gdi;
using PaintDotNet.Rendering;
using System;
using System.Windows.Forms;
using PresentOptions = PaintDotNet.Direct2D1.PresentOptions;

namespace PaintDotNet.Controls;

/// <summary>
/// The rendering engine behind a Direct2D control. The window draws through a Direct2D window
/// (HWND) render target made by the control's factory, which presents its frame through its own
/// blt-model swap chain at the end of each draw; a control that keeps off the window's device
/// context (the software-only controls, or a window under WS_EX_COMPOSITED when asked) draws
/// through a DC render target bound to the paint's device context instead, and printing always
/// does. The device context is made on the first paint, resized with the window, and dropped (then
/// made again) when the device is lost, a setting changes or the handle goes.
/// </summary>
internal sealed class Direct2DControlImpl
    : IDirect2DControlImpl
{
    private readonly IDirect2DControl control;
    private IDirect2DFactory? d2dFactory;
    private IDeviceContext? deviceContext;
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
    /// The window's render target presents through Direct2D's own blt-model swap chain, so the
    /// controls ask for none of the flip models.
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

    public bool IsPresenting { get; private set; }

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
    /// The control's device context once it has painted (null before, and after it was dropped).
    /// </summary>
    public IDeviceContext DeviceContext => this.deviceContext!;

    /// <summary>
    /// No DXGI swap chain of the program's own stands behind the window's render target.
    /// </summary>
    public DxgiColorSpace? DxgiColorSpace => null;

    public DxgiSwapChainDescription1? HwndSwapChainDescription1 => null;

    public void ReleaseCompositionSwapChain()
    {
        ReleaseDeviceContext();
    }

    public void InvalidateDeviceContext()
    {
        ReleaseDeviceContext();
        if (this.control.IsHandleCreated && !this.control.IsDisposed)
        {
            this.control.Invalidate();
        }
    }

    public void RelaySizeChanged()
    {
        if (this.deviceContext is IHwndDeviceContext hwndDeviceContext)
        {
            System.Drawing.Size size = this.control.ClientSize;
            hwndDeviceContext.Resize(new SizeInt32(Math.Max(1, size.Width), Math.Max(1, size.Height)));
        }

        if (this.control.IsHandleCreated && !this.control.IsDisposed)
        {
            this.control.Invalidate();
        }
    }

    public void RelayAfterHandleCreated() => InvalidateDeviceContext();

    public void RelayHandleDestroyed() => ReleaseDeviceContext();

    /// <summary>
    /// Draws the first frame before the window is shown, so it does not appear blank.
    /// </summary>
    public void PreRenderHwndBeforeVisible(bool withFlushes)
    {
        if (!this.control.IsHandleCreated || this.control.IsDisposed || UsesDCDeviceContext())
        {
            return;
        }

        Render(EnsureDeviceContext(), this.control.ClientRectangle, withFlushes);
    }

    public void RelayBeforeGdiPaint(RectInt32 updateRect, ref bool cancel)
    {
        // An empty window has nothing to draw into.
        System.Drawing.Size size = this.control.ClientSize;
        if (size.Width <= 0 || size.Height <= 0 || updateRect.Width <= 0 || updateRect.Height <= 0)
        {
            cancel = true;
        }
    }

    public void RelayGdiPaint(IGdiPaintContext ctx)
    {
        ArgumentNullException.ThrowIfNull(ctx);

        IDeviceContext deviceContext = EnsureDeviceContext();
        if (deviceContext is IDCDeviceContext dcDeviceContext)
        {
            dcDeviceContext.BindDC(ctx.Hdc, this.control.ClientRectangle);
        }
        else if (deviceContext is IHwndDeviceContext hwndDeviceContext
            && (hwndDeviceContext.CheckWindowState() & WindowState.Occluded) != 0)
        {
            // Nothing of the window is visible, so nothing is drawn or presented.
            return;
        }

        Render(deviceContext, ctx.UpdateRect, false);
    }

    /// <summary>
    /// Printing (WM_PRINT) draws into the device context it is handed, through a DC render target
    /// of the pool.
    /// </summary>
    public void RelayGdiPrint(IGdiPaintContext ctx)
    {
        ArgumentNullException.ThrowIfNull(ctx);

        IDCDeviceContext dcDeviceContext = DCDeviceContextPool.GetOrCreate(this.Direct2DFactory, supportAlpha: false);
        try
        {
            dcDeviceContext.BindDC(ctx.Hdc, this.control.ClientRectangle);
            Render(dcDeviceContext, ctx.UpdateRect, false);
        }
        finally
        {
            DCDeviceContextPool.Return(dcDeviceContext);
        }
    }

    private bool UsesDCDeviceContext()
    {
        return !this.hwndDeviceContextEnabled
            || (this.useDCDeviceContextWhenWsExCompositedFound && this.control.IsCompositedExStyleActive());
    }

    private IDeviceContext EnsureDeviceContext()
    {
        if (this.deviceContext is not null)
        {
            return this.deviceContext;
        }

        IDeviceContext deviceContext;
        if (UsesDCDeviceContext())
        {
            var properties = new DeviceContextProperties(
                DeviceContextType.Software,
                DevicePixelFormats.Bgr32,
                new Vector2Float(96f, 96f),
                DeviceContextUsage.GdiCompatible,
                DeviceFeatureLevel.Default);
            deviceContext = this.Direct2DFactory.CreateDCDeviceContext(in properties);
        }
        else
        {
            DeviceContextType dcType = this.hwndAllowHardwareRendering && this.hwndAllowHardwareRenderingGlobal
                ? this.hwndDeviceContextType
                : DeviceContextType.Software;
            deviceContext = CreateHwndDeviceContext(dcType);
        }

        try
        {
            this.control.OnInitializingDeviceContext(deviceContext);
        }
        catch
        {
            deviceContext.Dispose();
            throw;
        }

        this.deviceContext = deviceContext;
        this.control.OnDeviceContextCreated();
        return deviceContext;
    }

    /// <summary>
    /// A hardware context that fails to be made, or that the control finds unsuitable, gives way to
    /// a software one.
    /// </summary>
    private IHwndDeviceContext CreateHwndDeviceContext(DeviceContextType dcType)
    {
        nint hwnd = ((Control)this.control).Handle;
        System.Drawing.Size size = this.control.ClientSize;
        var hwndProperties = new HwndDeviceContextProperties(
            hwnd,
            new SizeInt32(Math.Max(1, size.Width), Math.Max(1, size.Height)),
            this.hwndPresentOptions);
        var properties = new DeviceContextProperties(
            dcType,
            DevicePixelFormats.Pbgra32,
            new Vector2Float(96f, 96f),
            DeviceContextUsage.None,
            DeviceFeatureLevel.Default);

        IHwndDeviceContext deviceContext;
        try
        {
            deviceContext = this.Direct2DFactory.CreateHwndDeviceContext(in properties, in hwndProperties);
        }
        catch (Exception ex) when (dcType != DeviceContextType.Software)
        {
            this.control.OnCreateHwndDeviceContextUnhandledException(ex, dcType);
            return CreateHwndDeviceContext(DeviceContextType.Software);
        }

        if (dcType != DeviceContextType.Software && !this.control.OnIsHardwareDeviceContextSuitable(deviceContext))
        {
            deviceContext.Dispose();
            return CreateHwndDeviceContext(DeviceContextType.Software);
        }

        return deviceContext;
    }

    private void ReleaseDeviceContext()
    {
        IDeviceContext? deviceContext = this.deviceContext;
        if (deviceContext is null)
        {
            return;
        }

        this.control.OnInvalidateDeviceResources();
        this.deviceContext = null;
        deviceContext.Dispose();
        this.control.OnDeviceContextDestroyed();
    }

    private void Render(IDeviceContext deviceContext, RectInt32 updateRect, bool withFlush)
    {
        if (this.IsRendering)
        {
            return;
        }

        this.IsRendering = true;
        try
        {
            this.control.OnBeforeBeginDraw();
            deviceContext.BeginDraw();
            try
            {
                if (this.autoDrawBackground)
                {
                    DrawBackground(deviceContext, updateRect, DeviceColorSpace.Srgb);
                }

                this.control.OnRender(deviceContext, updateRect);

                if (withFlush)
                {
                    deviceContext.Flush();
                }
            }
            finally
            {
                EndDraw(deviceContext);
            }

            this.control.OnAfterEndDraw();
        }
        finally
        {
            this.IsRendering = false;
        }

        if (deviceContext is IHwndDeviceContext && deviceContext == this.deviceContext)
        {
            this.control.OnAfterHwndPresent();
        }
    }

    /// <summary>
    /// The window's render target presents as the drawing ends. A lost device drops the device
    /// context, to be made again on the next paint.
    /// </summary>
    private void EndDraw(IDeviceContext deviceContext)
    {
        bool isHwnd = deviceContext is IHwndDeviceContext;
        this.IsPresenting = isHwnd;
        try
        {
            deviceContext.EndDraw();
        }
        catch (RecreateTargetException)
        {
            if (deviceContext == this.deviceContext)
            {
                InvalidateDeviceContext();
            }
        }
        catch (OutOfMemoryException ex)
        {
            this.control.OnEndDrawHandlingOutOfVideoMemoryException(ex);
            if (deviceContext == this.deviceContext)
            {
                InvalidateDeviceContext();
            }
        }
        catch (Exception ex)
        {
            this.control.OnEndDrawUnhandledException(ex);
            throw;
        }
        finally
        {
            this.IsPresenting = false;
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
        ReleaseDeviceContext();
        DisposableUtil.Free(ref this.d2dFactory);
    }
}
