/*
 * Serves as the base for Direct2D controls that can render with advanced color. It tracks the
 * hosting form's display information, chooses the swap chain format from the display, the render
 * format and the allow switches, and caches color contexts that are released when device resources
 * are invalidated. A process-wide allow switch, with an optional lazily computed default, reaches
 * every live instance through a weak list guarded by one lock. Changing that switch invalidates
 * each instance's device context, marshaled to its UI thread. Display changes follow a similar
 * path: entering or leaving advanced color rebuilds the device context, while other changes only
 * repaint. Subclasses draw by overriding OnRenderAdvanced, which runs after the background is
 * drawn.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Display;
using PaintDotNet.Dxgi;
using PaintDotNet.Functional;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;

namespace PaintDotNet.Controls;

internal abstract class AdvancedDirect2DControl
    : Direct2DPointerControl,
      IOnDisplayInformationChanged
{
    /// <summary>
    /// Guards the static fields below, and the AllowAdvancedColorGlobal setter notifies instances
    /// while holding it.
    /// </summary>
    private static readonly Lock staticSync = new Lock();
    /// <summary>
    /// Weak references so registration does not keep controls alive; dead or disposed entries are
    /// pruned by the setter and after gen-2 collections.
    /// </summary>
    private static List<WeakReference<AdvancedDirect2DControl>> weakInstances = new List<WeakReference<AdvancedDirect2DControl>>();
    /// <summary>
    /// Explicit override of the global switch; when null, the lazy default applies, and true
    /// applies when neither is set.
    /// </summary>
    private static bool? allowAdvancedColorGlobal = null;
    private static LazyResult<bool> allowAdvancedColorGlobalLazy = null;

    private IDisplayInformation displayInformation;
    private IDeviceColorContext srgbColorContext;
    private IDeviceColorContext scRgbColorContext;
    private AdvancedColorOutputEffect outputEffect;
    private ICompatibleDeviceContext bufferDeviceContext;
    private IDeviceContext2 bufferDeviceContext2;

    internal static bool AllowAdvancedColorGlobal
    {
        get
        {
            lock (staticSync)
            {
                // Precedence is the explicit value, then the lazy default, then true.
                return allowAdvancedColorGlobal ?? allowAdvancedColorGlobalLazy?.Value ?? true;
            }
        }

        set
        {
            lock (staticSync)
            {
                // Read through the getter so the comparison uses the effective value. Example:
                // with a lazy default of false, setting false notifies nobody.
                bool oldValue = AllowAdvancedColorGlobal;
                allowAdvancedColorGlobal = value;

                if (value != oldValue)
                {
                    // Walks backwards so RemoveAt does not skip the next entry.
                    for (int i = weakInstances.Count - 1; i >= 0; i--)
                    {
                        if (weakInstances[i].TryGetTarget(out AdvancedDirect2DControl instance) && !instance.IsDisposed)
                        {
                            instance.OnAllowAdvancedColorGlobalChanged(value);
                        }
                        else
                        {
                            weakInstances.RemoveAt(i);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces any earlier lazy default and notifies no instances. ExecutionAndPublication runs
    /// the function at most once, and the function is ignored while an explicit value is set.
    /// </summary>
    internal static void SetAllowAdvancedColorGlobalDefault(Func<bool> lazyValue)
    {
        lock (staticSync)
        {
            allowAdvancedColorGlobalLazy = LazyResult.New(lazyValue, LazyThreadSafetyMode.ExecutionAndPublication);
        }
    }

    static AdvancedDirect2DControl()
    {
        // Prunes collected or disposed instances after gen-2 collections, returning true to stay
        // registered.
        Gen2GCCallback.Register(() =>
        {
            lock (staticSync)
            {
                for (int i = weakInstances.Count - 1; i >= 0; i--)
                {
                    if (!weakInstances[i].TryGetTarget(out AdvancedDirect2DControl instance) || instance.IsDisposed)
                    {
                        weakInstances.RemoveAt(i);
                    }
                }
            }

            return true;
        });
    }

    private bool allowAdvancedColor = true;
    /// <summary>
    /// By default, content is rendered as 16-bit float in scRGB.
    /// </summary>
    private DxgiFormat renderFormat = DxgiFormat.R16G16B16A16_Float;
    private DeviceColorSpace renderColorSpace = DeviceColorSpace.ScRgb;
    /// <summary>
    /// Named region that reports an error if re-entered on the same thread while already inside.
    /// </summary>
    private readonly ProtectedRegion onRenderRegion = new ProtectedRegion("AdvancedDirect2DControl::OnRender", ProtectedRegionOptions.ErrorOnPerThreadReentrancy);

    protected AdvancedDirect2DControl()
    {
        this.AutoDrawBackground = false;

        lock (staticSync)
        {
            weakInstances.Add(new WeakReference<AdvancedDirect2DControl>(this));
        }
    }

    private protected override void DisposeInternal(bool disposing)
    {
        if (disposing)
        {
            // Unsubscribe before freeing so the display information no longer holds a callback
            // into this control.
            if (this.displayInformation != null)
            {
                this.displayInformation.AdvancedColorInfoChanged -= OnDisplayInformationAdvancedColorInfoChanged;
            }

            DisposableUtil.Free(ref this.displayInformation);
        }

        base.DisposeInternal(disposing);
    }

    private protected override void OnHandleCreatedInternal()
    {
        base.OnHandleCreatedInternal();
        // The control may now belong to a different form, so display information is fetched again;
        // parent changes do the same.
        RefreshDisplayInformation();
    }

    protected override void OnParentChanged(EventArgs e)
    {
        RefreshDisplayInformation();
        base.OnParentChanged(e);
    }

    protected override void OnInvalidateDeviceResources()
    {
        // Color contexts, the output effect and buffer contexts belong to the old device; the
        // color contexts are recreated lazily by GetColorSpaceColorContextNoAddRef.
        DisposableUtil.Free(ref this.srgbColorContext);
        DisposableUtil.Free(ref this.scRgbColorContext);
        DisposableUtil.Free(ref this.outputEffect);
        DisposableUtil.Free(ref this.bufferDeviceContext);
        DisposableUtil.Free(ref this.bufferDeviceContext2);
        base.OnInvalidateDeviceResources();
    }

    protected void SleepDeviceResources()
    {
        VerifyAccess();
        OnSleepDeviceResources();
    }

    /// <summary>
    /// Lighter than full invalidation: it drops the output effect's input and the buffer contexts
    /// but keeps the effect and the color contexts.
    /// </summary>
    protected virtual void OnSleepDeviceResources()
    {
        if (this.outputEffect != null)
        {
            this.outputEffect.Properties.Input.Set(null, true);
        }

        DisposableUtil.Free(ref this.bufferDeviceContext);
        DisposableUtil.Free(ref this.bufferDeviceContext2);
    }

    protected bool AllowAdvancedColor
    {
        get => this.allowAdvancedColor;

        set
        {
            VerifyAccess();
            if (value != this.allowAdvancedColor)
            {
                this.allowAdvancedColor = value;
                // The allow switch feeds the swap chain format choice, so the device context is
                // rebuilt instead of just repainting.
                InvalidateDeviceContext();
            }
        }
    }

    protected bool AllowAdvancedColorEffective => this.AllowAdvancedColor && AllowAdvancedColorGlobal;

    /// <summary>
    /// Can be called from any thread by the global setter while staticSync is held. Off the UI
    /// thread it re-posts itself with BeginInvoke, and non-critical exceptions from posting are
    /// swallowed.
    /// </summary>
    private void OnAllowAdvancedColorGlobalChanged(bool newValue)
    {
        if (this.IsDisposed)
        {
            return;
        }

        if (this.InvokeRequired2())
        {
            try
            {
                BeginInvoke(new Action(() => OnAllowAdvancedColorGlobalChanged(newValue)));
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
            {
            }
        }
        else
        {
            InvalidateDeviceContext();
        }
    }

    /// <summary>
    /// Requires a device context; returns true only when both allow switches permit it and the swap
    /// chain and display qualify.
    /// </summary>
    protected bool IsAdvancedColorEnabled()
    {
        VerifyAccess();
        if (this.DeviceContext == null)
        {
            throw new InvalidOperationException();
        }

        if (!this.AllowAdvancedColorEffective)
        {
            return false;
        }

        return IsAdvancedColorEnabledAccordingToWindows();
    }

    private bool IsAdvancedColorEnabledAccordingToWindows()
    {
        VerifyAccess();
        if (this.DeviceContext == null)
        {
            throw new InvalidOperationException();
        }

        if (!this.HwndSwapChainDescription1.HasValue)
        {
            return false;
        }

        bool isAdvanced = this.displayInformation?.AdvancedColorInfo?.CurrentAdvancedColorKind.IsAdvanced() ?? false;
        if (!isAdvanced)
        {
            return false;
        }

        DxgiSwapChainDescription1 swapChainDesc = this.HwndSwapChainDescription1.Value;
        // Only a flip-model swap chain in R16G16B16A16_Float counts, which is the format
        // OnConfigureHwndSwapChain picks whenever it enables advanced color.
        return swapChainDesc.SwapEffect.IsFlipMode() && swapChainDesc.Format == DxgiFormat.R16G16B16A16_Float;
    }

    protected DxgiFormat RenderFormat
    {
        get => this.renderFormat;

        set
        {
            VerifyAccess();
            if (value != this.renderFormat)
            {
                this.renderFormat = value;
                // Only repaints; unlike AllowAdvancedColor, this setter does not invalidate the
                // device context.
                Invalidate();
            }
        }
    }

    protected DeviceColorSpace RenderColorSpace
    {
        get => this.renderColorSpace;

        set
        {
            VerifyAccess();
            if (value != this.renderColorSpace)
            {
                this.renderColorSpace = value;
                Invalidate();
            }
        }
    }

    protected IDeviceColorContext GetColorSpaceColorContext(DeviceColorSpace colorSpace)
    {
        // Returns an added reference that the caller must dispose, whereas the NoAddRef variant
        // hands out the cached instance still owned by this control.
        return GetColorSpaceColorContextNoAddRef(colorSpace).CreateRef();
    }

    private protected IDeviceColorContext GetColorSpaceColorContextNoAddRef(DeviceColorSpace colorSpace)
    {
        VerifyAccess();
        if (this.DeviceContext == null)
        {
            throw new InvalidOperationException();
        }

        // Only Srgb and ScRgb are supported and any other value throws; each context is created
        // once per device and cached until OnInvalidateDeviceResources.
        switch (colorSpace)
        {
            case DeviceColorSpace.Srgb:
                this.srgbColorContext ??= this.DeviceContext.CreateColorContext(DeviceColorSpace.Srgb);
                return this.srgbColorContext;

            case DeviceColorSpace.ScRgb:
                this.scRgbColorContext ??= this.DeviceContext.CreateColorContext(DeviceColorSpace.ScRgb);
                return this.scRgbColorContext;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(colorSpace, nameof(colorSpace));
        }
    }

    protected IDisplayInformation DisplayInformation => this.displayInformation;

    void IOnDisplayInformationChanged.OnDisplayInformationChanged()
    {
        VerifyAccess();
        RefreshDisplayInformation();
    }

    private void RefreshDisplayInformation()
    {
        using (Systrace.BeginEvent("AdvancedDirect2DControl::RefreshDisplayInformation"))
        {
            VerifyAccess();

            // Unsubscribe from the old object before it is replaced so it cannot call back into
            // this control.
            if (this.displayInformation != null)
            {
                this.displayInformation.AdvancedColorInfoChanged -= OnDisplayInformationAdvancedColorInfoChanged;
            }

            AdvancedColorInfo oldAdvancedColorInfo = this.displayInformation?.AdvancedColorInfo;
            IFormGetDisplayInformation formGetDisplayInfo = FindForm() as IFormGetDisplayInformation;
            // Takes the form's current display information, or null when the form does not
            // implement IFormGetDisplayInformation.
            this.displayInformation = this.displayInformation.ReplaceRef(formGetDisplayInfo?.GetDisplayInformation());
            AdvancedColorInfo newAdvancedColorInfo = this.displayInformation?.AdvancedColorInfo;

            // A different info object is handled like a live change event, so the invalidation
            // logic runs in one place.
            if (oldAdvancedColorInfo != newAdvancedColorInfo)
            {
                using (ValueChangedEventArgs<AdvancedColorInfo> e = ValueChangedEventArgs<AdvancedColorInfo>.Get(oldAdvancedColorInfo, newAdvancedColorInfo))
                {
                    OnDisplayInformationAdvancedColorInfoChanged(null, e);
                }
            }

            if (this.displayInformation != null)
            {
                this.displayInformation.AdvancedColorInfoChanged += OnDisplayInformationAdvancedColorInfoChanged;
            }
        }
    }

    private void OnDisplayInformationAdvancedColorInfoChanged(object sender, ValueChangedEventArgs<AdvancedColorInfo> e)
    {
        if (CheckAccess())
        {
            // Nothing to invalidate before a handle and device context exist.
            if (this.IsDisposed || !this.IsHandleCreated || this.DeviceContext == null)
            {
                return;
            }

            bool oldIsAdvanced = e.OldValue?.CurrentAdvancedColorKind.IsAdvanced() ?? false;
            // A null new value counts as the opposite of the old one, which forces invalidation.
            // Example: old advanced and new null gives true versus false; old null and new null
            // gives false versus true; both rebuild the device context.
            bool newIsAdvanced = e.NewValue?.CurrentAdvancedColorKind.IsAdvanced() ?? !oldIsAdvanced;

            if (oldIsAdvanced != newIsAdvanced)
            {
                // Entering or leaving advanced color needs a different swap chain format; any
                // other change only needs a repaint.
                InvalidateDeviceContext();
                return;
            }

            Invalidate();
            return;
        }

        try
        {
            // The args are cloned because the caller may dispose e before the posted call runs, as
            // RefreshDisplayInformation does.
            BeginInvoke(new Action(() => OnDisplayInformationAdvancedColorInfoChanged(sender, e.Clone())));
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
        }
    }

    private protected override void OnConfigureHwndSwapChain(IDeviceContext deviceContext, ref HwndSwapChainConfigInfo swapChainConfig)
    {
        AdvancedColorKind advancedColorKind = this.DisplayInformation?.AdvancedColorInfo?.CurrentAdvancedColorKind ?? default;
        bool renderFormatBenefits = DoesRenderFormatBenefitFromAdvancedColor(this.RenderFormat);
        bool renderFormatNativelySupports = DoesRenderFormatNativelySupportAdvancedColor(this.RenderFormat);

        // Advanced output needs the effective switch, a render format that benefits, an advanced
        // display and a flip-model swap chain. Example: RenderFormat R32G32B32A32_Float on an
        // advanced display gets R16G16B16A16_Float, and any unmet condition gives B8G8R8A8_UNorm.
        if (this.AllowAdvancedColorEffective
            && renderFormatBenefits
            && advancedColorKind.IsAdvanced()
            && swapChainConfig.SwapChainType.IsFlipMode())
        {
            if (renderFormatNativelySupports)
            {
                swapChainConfig.Format = this.RenderFormat;
            }
            else
            {
                swapChainConfig.Format = DxgiFormat.R16G16B16A16_Float;
            }
        }
        else
        {
            swapChainConfig.Format = DxgiFormat.B8G8R8A8_UNorm;
        }

        base.OnConfigureHwndSwapChain(deviceContext, ref swapChainConfig);
    }

    /// <summary>
    /// The float formats and 16-bit UNorm hold more than 8 bits per channel, so they gain from a
    /// 16-bit float swap chain even though only R16G16B16A16_Float is used as the swap chain format
    /// directly.
    /// </summary>
    private static bool DoesRenderFormatBenefitFromAdvancedColor(DxgiFormat format)
    {
        if (DoesRenderFormatNativelySupportAdvancedColor(format))
        {
            return true;
        }

        return format switch
        {
            DxgiFormat.R32G32B32A32_Float => true,
            DxgiFormat.R16G16B16A16_Float => true,
            DxgiFormat.R16G16B16A16_UNorm => true,
            _ => false
        };
    }

    private static bool DoesRenderFormatNativelySupportAdvancedColor(DxgiFormat format)
    {
        return format == DxgiFormat.R16G16B16A16_Float;
    }

    private void RenderToDrawingContext(IDrawingContext dc, RectInt32 clipRect)
    {
        // The background is drawn in the render color space before the subclass draws over it.
        DrawBackground(dc, clipRect, this.RenderColorSpace);

        using (Systrace.BeginEvent("OnRenderAdvanced"))
        {
            OnRenderAdvanced(dc, (RectFloat)clipRect);
        }
    }

    /// <summary>
    /// Override to draw content; clipRect is the integer clip rectangle converted to float.
    /// </summary>
    protected virtual void OnRenderAdvanced(IDrawingContext dc, RectFloat clipRect)
    {
    }
}
