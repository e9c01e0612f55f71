/*
 * Provides an abstract base for Windows Forms controls that draw with Direct2D. Nearly all
 * rendering work is handed to an IDirect2DControlImpl, created as a Direct2DControlImpl in the
 * constructor, and most properties simply pass through to it. The impl calls back through the
 * explicit IDirect2DControl members, which forward to the virtual hooks subclasses override, such
 * as OnRender and the device-context lifecycle methods. Size changes, handle creation and
 * destruction, and GDI paint and print are relayed to the impl, and exceptions from those relays
 * are amended and rethrown. Static state guarded by one lock holds process-wide defaults plus weak
 * references to the instances registered at construction, so a change to the global
 * hardware-rendering flag reaches each live control.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Functional;
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Point = System.Drawing.Point;
using PSize = System.Drawing.Size;
using Range = System.Range;
using Rectangle = System.Drawing.Rectangle;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;
using System.Threading;

namespace PaintDotNet.Controls;

public abstract class Direct2DControl
    : GdiControl,
      IDirect2DControl,
      IAppModelElement
{
    /// <summary>
    /// Guards every static field below, including reads: a getter evaluates its lazy default while
    /// holding this lock.
    /// </summary>
    private static readonly Lock staticSync = new Lock();
    /// <summary>
    /// Weak references keep the registry from holding controls alive. Dead or disposed entries are
    /// pruned both when the global flag changes and after each gen-2 collection.
    /// </summary>
    private static List<WeakReference<Direct2DControl>> weakInstances = new List<WeakReference<Direct2DControl>>();
    /// <summary>
    /// An explicit value set through the property wins over the lazy default in the next field, and
    /// the lazy default wins over the built-in value.
    /// </summary>
    private static bool? allowHardwareRenderingGlobal;
    private static LazyResult<bool> allowHardwareRenderingGlobalLazy;
    private static bool? hwndUseGpuOfDisplayWithWindowDefault;
    private static LazyResult<bool> hwndUseGpuOfDisplayWithWindowDefaultLazy;

    private IDirect2DControlImpl d2dControlImpl;
    private IDirectWriteFactory directWriteFactory;
    private IImagingFactory imagingFactory;

    internal static bool AllowHardwareRenderingGlobal
    {
        get
        {
            using var guard = staticSync.EnterScope();
            // Resolution example: with nothing set and no lazy factory, the result is true; with
            // only a lazy factory returning false, it is false.
            return allowHardwareRenderingGlobal ?? allowHardwareRenderingGlobalLazy?.Value ?? true;
        }

        set
        {
            using var guard = staticSync.EnterScope();

            // The old value is read through the getter, so it includes the lazy default. If the
            // lazy default gave false and true is now set, this counts as a change and every live
            // control is notified.
            var oldValue = AllowHardwareRenderingGlobal;
            allowHardwareRenderingGlobal = value;

            if (value != oldValue)
            {
                // The loop walks backwards so that RemoveAt does not shift entries that have not
                // been visited yet. Notifications run while the lock is held; off the UI thread
                // they only post work.
                for (var i = weakInstances.Count - 1; i >= 0; --i)
                {
                    var weakRef = weakInstances[i];

                    if (weakRef.TryGetTarget(out var c) && !c.IsDisposed)
                    {
                        c.OnAllowHardwareRenderingGlobalChanged(value);
                    }
                    else
                    {
                        weakInstances.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only consulted while no explicit value has been set. ExecutionAndPublication runs the
    /// factory at most once, even with concurrent readers.
    /// </summary>
    internal static void SetAllowHardwareRenderingGlobalDefault(Func<bool> lazyValue)
    {
        using var guard = staticSync.EnterScope();
        allowHardwareRenderingGlobalLazy = LazyResult.New(lazyValue, LazyThreadSafetyMode.ExecutionAndPublication);
    }

    internal static bool HwndUseGpuOfDisplayWithWindowDefault
    {
        get
        {
            using var guard = staticSync.EnterScope();
            // Falls back to false, unlike the hardware-rendering default, which falls back to
            // true.
            return hwndUseGpuOfDisplayWithWindowDefault
                ?? hwndUseGpuOfDisplayWithWindowDefaultLazy?.Value
                ?? false;
        }
        // Unlike the hardware flag, setting this does not touch existing controls: the constructor
        // reads it once, so only controls created afterwards see the new value.
        set
        {
            using var guard = staticSync.EnterScope();
            hwndUseGpuOfDisplayWithWindowDefault = value;
        }
    }

    internal static void SetHwndUseGpuOfDisplayWithWindowDefault(Func<bool> lazyValue)
    {
        using var guard = staticSync.EnterScope();
        hwndUseGpuOfDisplayWithWindowDefaultLazy = LazyResult.New(lazyValue, LazyThreadSafetyMode.ExecutionAndPublication);
    }

    /// <summary>
    /// Registers a gen-2 GC callback that prunes collected or disposed instances. This keeps the
    /// list from growing when the global flag rarely changes.
    /// </summary>
    static Direct2DControl()
    {
        Gen2GCCallback.Register(() =>
        {
            using var guard = staticSync.EnterScope();

            for (int i = weakInstances.Count - 1; i >= 0; --i)
            {
                if (!weakInstances[i].TryGetTarget(out var c) || c.IsDisposed)
                {
                    weakInstances.RemoveAt(i);
                }
            }

            return true;
        });
    }

    /// <summary>
    /// Reports false rather than throwing once disposal has freed the impl and set the field to
    /// null.
    /// </summary>
    internal bool IsRendering => d2dControlImpl != null && d2dControlImpl.IsRendering;

    internal bool IsPresenting => d2dControlImpl != null && d2dControlImpl.IsPresenting;

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool UseBackColor
    {
        get => d2dControlImpl.UseBackColor;
        set => d2dControlImpl.UseBackColor = value;
    }

    private protected bool AutoDrawBackground
    {
        get => d2dControlImpl.AutoDrawBackground;
        set => d2dControlImpl.AutoDrawBackground = value;
    }

    private protected void DrawBackground(IDeviceContext deviceContext, RectInt32 clipRect, DeviceColorSpace colorSpace)
    {
        d2dControlImpl.DrawBackground(deviceContext, clipRect, colorSpace);
    }

    internal HwndSwapChainType HwndSwapChainType
    {
        get => d2dControlImpl.HwndSwapChainType;
        set => d2dControlImpl.HwndSwapChainType = value;
    }

    internal PresentOptions HwndPresentOptions
    {
        get => d2dControlImpl.HwndPresentOptions;
        set => d2dControlImpl.HwndPresentOptions = value;
    }

    internal DeviceContextType HwndDeviceContextType
    {
        get => d2dControlImpl.HwndDeviceContextType;
        set => d2dControlImpl.HwndDeviceContextType = value;
    }

    internal bool HwndDeviceContextEnabled
    {
        get => d2dControlImpl.HwndDeviceContextEnabled;
        set => d2dControlImpl.HwndDeviceContextEnabled = value;
    }

    internal string HwndDeviceCacheIsolationTag
    {
        get => d2dControlImpl.HwndDeviceCacheIsolationTag;
        set => d2dControlImpl.HwndDeviceCacheIsolationTag = value;
    }

    internal string HwndPresentThreadConsolidationTag
    {
        get => d2dControlImpl.HwndPresentThreadConsolidationTag;
        set => d2dControlImpl.HwndPresentThreadConsolidationTag = value;
    }

    internal bool HwndAllowHardwareRendering
    {
        get => d2dControlImpl.HwndAllowHardwareRendering;
        set => d2dControlImpl.HwndAllowHardwareRendering = value;
    }

    internal bool HwndUseGpuOfDisplayWithWindow
    {
        get => d2dControlImpl.HwndUseGpuOfDisplayWithWindow;
        set => d2dControlImpl.HwndUseGpuOfDisplayWithWindow = value;
    }

    internal bool UseDCDeviceContextWhenWsExCompositedFound
    {
        get => d2dControlImpl.UseDCDeviceContextWhenWsExCompositedFound;
        set => d2dControlImpl.UseDCDeviceContextWhenWsExCompositedFound = value;
    }

    /// <summary>
    /// Public alias of the per-control hardware flag. The process-wide flag is passed to the impl
    /// separately as HwndAllowHardwareRenderingGlobal.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(true)]
    public bool AllowHardwareRendering
    {
        get => HwndAllowHardwareRendering;
        set => HwndAllowHardwareRendering = value;
    }

    /// <summary>
    /// Applies the global flag on the control's own thread. From another thread it re-posts itself
    /// with BeginInvoke; if posting fails with a non-critical exception, this control does not get
    /// the change.
    /// </summary>
    private void OnAllowHardwareRenderingGlobalChanged(bool newValue)
    {
        if (IsDisposed)
        {
            return;
        }

        if (this.InvokeRequired2())
        {
            try
            {
                BeginInvoke(() => OnAllowHardwareRenderingGlobalChanged(newValue));
            }
            catch (Exception ex) when (!ex.IsCriticalException())
            {
            }
        }
        else
        {
            d2dControlImpl.HwndAllowHardwareRenderingGlobal = newValue;
        }
    }

    protected IDirect2DFactory Direct2DFactory => d2dControlImpl.Direct2DFactory;
    /// <summary>
    /// Created on first access and freed in DisposeInternal; the same holds for ImagingFactory on
    /// the next line.
    /// </summary>
    protected IDirectWriteFactory DirectWriteFactory => directWriteFactory ??= PaintDotNet.DirectWrite.DirectWriteFactory.CreateRef();
    protected IImagingFactory ImagingFactory => imagingFactory ??= PaintDotNet.Imaging.ImagingFactory.CreateRef();

    protected IDeviceContext DeviceContext => d2dControlImpl.DeviceContext;

    private protected DxgiColorSpace? DxgiColorSpace => d2dControlImpl.DxgiColorSpace;

    private protected DxgiSwapChainDescription1? HwndSwapChainDescription1 => d2dControlImpl.HwndSwapChainDescription1;

    protected Direct2DControl()
        : this(new RefHandle<IDirect2DFactory>(PaintDotNet.Direct2D1.Direct2DFactory.Create(), true))
    {
    }

    protected Direct2DControl(IDirect2DFactory d2dFactory)
        : this (new RefHandle<IDirect2DFactory>(d2dFactory, false))
    {
    }

    /// <summary>
    /// The impl must exist first, because every pass-through property dereferences it. The factory
    /// handle is disposed once the impl has taken its Ref. Next the GPU-selection default is copied
    /// once and the current global hardware flag is applied. Only then is the control registered
    /// for later global changes.
    /// </summary>
    private protected Direct2DControl(RefHandle<IDirect2DFactory> d2dFactory)
    {
        this.d2dControlImpl = new Direct2DControlImpl(this, d2dFactory.Ref);
        d2dFactory.Dispose();
        d2dControlImpl.HwndUseGpuOfDisplayWithWindow = HwndUseGpuOfDisplayWithWindowDefault;
        OnAllowHardwareRenderingGlobalChanged(AllowHardwareRenderingGlobal);

        using (staticSync.EnterScope())
        {
            weakInstances.Add(new WeakReference<Direct2DControl>(this));
        }
    }

    /// <summary>
    /// The impl is freed only on an explicit dispose. The factories are freed on both paths, with
    /// the disposing flag passed along.
    /// </summary>
    private protected override void DisposeInternal(bool disposing)
    {
        base.DisposeInternal(disposing);

        if (disposing)
        {
            DisposableUtil.Free(ref d2dControlImpl);
        }

        DisposableUtil.Free(ref directWriteFactory, disposing);
        DisposableUtil.Free(ref imagingFactory, disposing);
    }

    /// <summary>
    /// These explicit members let the impl, which sees the control only through IDirect2DControl,
    /// reach protected base-class members.
    /// </summary>
    void IDirect2DControl.DestroyHandle() => this.DestroyHandle();
    void IDirect2DControl.RecreateHandle() => base.RecreateHandle();
    bool IDirect2DControl.GetStyle(ControlStyles style) => base.GetStyle(style);

    private protected void ReleaseCompositionSwapChain() => d2dControlImpl?.ReleaseCompositionSwapChain();

    /// <summary>
    /// Default test for whether a hardware device context is usable. A subclass can override it to
    /// reject hardware contexts that lack features it needs.
    /// </summary>
    private protected virtual bool OnIsHardwareDeviceContextSuitable(IDeviceContext deviceContext)
    {
        return deviceContext.IsAdvancedEnough();
    }

    bool IDirect2DControl.OnIsHardwareDeviceContextSuitable(IDeviceContext deviceContext)
        => OnIsHardwareDeviceContextSuitable(deviceContext);

    private protected virtual void OnConfigureHwndSwapChain(IDeviceContext deviceContext, ref HwndSwapChainConfigInfo swapChainConfig)
    {
    }
    void IDirect2DControl.OnConfigureHwndSwapChain(IDeviceContext deviceContext, ref HwndSwapChainConfigInfo swapChainConfig)
        => OnConfigureHwndSwapChain(deviceContext, ref swapChainConfig);

    private protected void InvalidateDeviceContext() => d2dControlImpl?.InvalidateDeviceContext();

    private protected virtual void OnInitializingDeviceContext(IDeviceContext deviceContext)
    {
    }
    void IDirect2DControl.OnInitializingDeviceContext(IDeviceContext deviceContext) => OnInitializingDeviceContext(deviceContext);

    protected virtual void OnDeviceContextCreated()
    {
    }
    void IDirect2DControl.OnDeviceContextCreated()
        => OnDeviceContextCreated();

    protected virtual void OnDeviceContextDestroyed()
    {
    }
    void IDirect2DControl.OnDeviceContextDestroyed()
        => OnDeviceContextDestroyed();

    protected virtual void OnInvalidateDeviceResources()
    {
    }
    void IDirect2DControl.OnInvalidateDeviceResources()
        => OnInvalidateDeviceResources();

    void IDirect2DControl.InvokePaint(Control c, PaintEventArgs e) { base.InvokePaint(c, e); }
    void IDirect2DControl.InvokePaintBackground(Control c, PaintEventArgs e) { base.InvokePaintBackground(c, e); }

    /// <summary>
    /// Sealed so that the order is fixed: first the subclass's parameterless hook, then the impl's
    /// resize, then the base method, which raises SizeChanged. If the impl throws, the exception is
    /// passed to AmendExceptionMessage and rethrown with its stack intact, and SizeChanged is not
    /// raised.
    /// </summary>
    protected sealed override void OnSizeChanged(EventArgs e)
    {
        OnSizeChanged();
        try
        {
            d2dControlImpl.RelaySizeChanged();
        }
        catch (Exception ex)
        {
            this.AmendExceptionMessage(ex);
            throw;
        }
        base.OnSizeChanged(e);
    }

    protected virtual void OnSizeChanged()
    {
    }

    /// <summary>
    /// The impl reacts to the new handle before the base class runs its own handle-created logic.
    /// </summary>
    private protected override void OnHandleCreatedInternal()
    {
        try
        {
            d2dControlImpl.RelayAfterHandleCreated();
        }
        catch (Exception ex)
        {
            this.AmendExceptionMessage(ex);
            throw;
        }
        base.OnHandleCreatedInternal();
    }

    /// <summary>
    /// This runs in the reverse order of handle creation: base first, then the impl. The null check
    /// covers a handle destroyed after disposal has already freed the impl.
    /// </summary>
    private protected override void OnHandleDestroyedInternal()
    {
        base.OnHandleDestroyedInternal();

        if (d2dControlImpl != null)
        {
            try
            {
                d2dControlImpl.RelayHandleDestroyed();
            }
            catch (Exception ex)
            {
                this.AmendExceptionMessage(ex);
                throw;
            }
        }
    }

    /// <summary>
    /// Hooks called by the impl around a draw: before BeginDraw, the render itself with its clip
    /// rectangle, after EndDraw, and after presenting to the window.
    /// </summary>
    void IDirect2DControl.OnBeforeBeginDraw() => OnBeforeBeginDraw();
    private protected virtual void OnBeforeBeginDraw()
    {
    }

    void IDirect2DControl.OnRender(IDeviceContext deviceContext, RectFloat clipRect) => OnRender(deviceContext, clipRect);
    protected virtual void OnRender(IDeviceContext deviceContext, RectFloat clipRect)
    {
    }

    void IDirect2DControl.OnAfterEndDraw() => OnAfterEndDraw();
    private protected virtual void OnAfterEndDraw()
    {
    }

    void IDirect2DControl.OnAfterHwndPresent() => OnAfterHwndPresent();
    private protected virtual void OnAfterHwndPresent()
    {
    }

    /// <summary>
    /// Error hooks the impl raises when creating a window device context or ending a draw fails; by
    /// default they do nothing.
    /// </summary>
    void IDirect2DControl.OnCreateHwndDeviceContextUnhandledException(Exception ex, DeviceContextType dcType) => OnCreateHwndDeviceContextUnhandledException(ex, dcType);
    private protected virtual void OnCreateHwndDeviceContextUnhandledException(Exception ex, DeviceContextType dcType)
    {
    }

    void IDirect2DControl.OnEndDrawUnhandledException(Exception ex) => OnEndDrawUnhandledException(ex);
    private protected virtual void OnEndDrawUnhandledException(Exception ex)
    {
    }

    void IDirect2DControl.OnEndDrawHandlingOutOfVideoMemoryException(Exception ex)
    {
    }

    private protected virtual void OnEndDrawHandlingOutOfVideoMemoryException(Exception ex)
    {
    }

    /// <summary>
    /// Hides the base property, and the error-level Obsolete attribute turns any use of it into a
    /// compile error.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("This property is not applicable to Direct2DControl.", true)]
    protected new bool DoubleBufferedGdiPaint
    {
        get => base.DoubleBufferedGdiPaint;
        set => base.DoubleBufferedGdiPaint = value;
    }

    /// <summary>
    /// Batches pre-rendering for several controls. Null entries, controls without a handle and
    /// controls whose impl has been freed are skipped. Example: with targets [a with handle, null,
    /// b without handle], i ends at 1 and only a's impl is passed.
    /// </summary>
    internal static void PreRenderHwndBeforeVisibleMany(params ReadOnlySpan<Direct2DControl?> targets)
    {
        // The pooled array may be longer than requested, so the span is cut to targets.Length. On
        // return the array is cleared so the pool does not keep impls reachable.
        var d2dControlImpls = ArrayPool<IDirect2DControlImpl>.Shared.Rent(targets.Length);
        var d2dControlImplsSpan = d2dControlImpls.AsSpan(0, targets.Length);

        int i = 0;

        for (int ti = 0; ti < targets.Length; ++ti)
        {
            if (targets[ti] is { IsHandleCreated: true } target
                && target.d2dControlImpl is { } d2dControlImpl)
            {
                d2dControlImplsSpan[i] = d2dControlImpl;
                ++i;
            }
        }

        if (i > 0)
        {
            Direct2DControlImpl.PreRenderHwndBeforeVisibleMany(d2dControlImplsSpan[..i]);
        }

        ArrayPool<IDirect2DControlImpl>.Shared.Return(d2dControlImpls, clearArray: true);
    }

    /// <summary>
    /// Must be called on the control's thread. It does nothing while no handle exists.
    /// </summary>
    internal void PreRenderHwndBeforeVisible(bool withFlushes)
    {
        VerifyAccess();

        if (IsHandleCreated)
        {
            d2dControlImpl?.PreRenderHwndBeforeVisible(withFlushes);
        }
    }

    /// <summary>
    /// The impl may set cancel first. OnBeforeRender runs only if nothing has cancelled yet, and
    /// the base class always runs and sees the final value.
    /// </summary>
    protected sealed override void OnBeforeGdiPaint(RectInt32 updateRect, ref bool cancel)
    {
        if (d2dControlImpl != null)
        {
            try
            {
                d2dControlImpl.RelayBeforeGdiPaint(updateRect, ref cancel);
            }
            catch (Exception ex)
            {
                this.AmendExceptionMessage(ex);
                throw;
            }
        }

        if (!cancel)
        {
            OnBeforeRender(ref cancel);
        }

        base.OnBeforeGdiPaint(updateRect, ref cancel);
    }

    protected virtual void OnBeforeRender(ref bool cancel)
    {
    }

    /// <summary>
    /// Sealed: subclasses draw in OnRender, which the impl calls while it handles this relayed
    /// paint, not by overriding paint.
    /// </summary>
    protected sealed override void OnGdiPaint(IGdiPaintContext ctx)
    {
        if (d2dControlImpl != null)
        {
            try
            {
                d2dControlImpl.RelayGdiPaint(ctx);
            }
            catch (Exception ex)
            {
                this.AmendExceptionMessage(ex);
                throw;
            }
        }

        base.OnGdiPaint(ctx);
    }

    /// <summary>
    /// Printing follows the same path as painting but uses the impl's print relay.
    /// </summary>
    private protected sealed override void OnGdiPrint(IGdiPaintContext ctx)
    {
        if (d2dControlImpl != null)
        {
            try
            {
                d2dControlImpl.RelayGdiPrint(ctx);
            }
            catch (Exception ex)
            {
                this.AmendExceptionMessage(ex);
                throw;
            }
        }

        base.OnGdiPrint(ctx);
    }

    /// <summary>
    /// Exposes the impl as this control's only app-model child, unless a subclass overrides the
    /// virtual that follows.
    /// </summary>
    IEnumerable<object> IAppModelElement.GetAppModelChildren() => OnGetLogicalUIChildren();

    private protected virtual IEnumerable<object> OnGetLogicalUIChildren()
    {
        if (d2dControlImpl != null)
        {
            yield return d2dControlImpl;
        }
    }

    /// <summary>
    /// Read-only views and calls into base-class state, used by the impl through the interface.
    /// </summary>
    System.Type IDirect2DControl.GetControlType() => GetType();
    T? IDirect2DControl.FindUIService<T>() where T : class => this.FindUIService<T>();
    bool IDirect2DControl.IsCompositedExStyleActive() => ControlUtil.IsCompositedExStyleActive(this);
    bool IDirect2DControl.IsDisposed => base.IsDisposed;
    bool IDirect2DControl.IsHandleCreated => base.IsHandleCreated;
    string IDirect2DControl.Name => base.Name;
    bool IDirect2DControl.Visible => base.Visible;
    PSize IDirect2DControl.ClientSize => base.ClientSize;
    Rectangle IDirect2DControl.ClientRectangle => base.ClientRectangle;
    int IDirect2DControl.Width => base.Width;
    int IDirect2DControl.Height => base.Height;
    int IDirect2DControl.Left => base.Left;
    int IDirect2DControl.Top => base.Top;
    Control IDirect2DControl.Parent => base.Parent;
    void IDirect2DControl.Invalidate() => base.Invalidate();
    void IDirect2DControl.Invalidate(bool invalidateChildren) => base.Invalidate(invalidateChildren);
    void IDirect2DControl.Invalidate(Rectangle updateRect) => base.Invalidate(updateRect);
    Form? IDirect2DControl.FindForm() => base.FindForm();
}
