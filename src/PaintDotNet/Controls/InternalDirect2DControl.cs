/*
 * Base class for the app's Direct2D controls. It picks the swap chain type at construction. It
 * also turns the device-context render callback into an IDrawingContext callback for subclasses to
 * override. The parameterless constructor reuses one Direct2D factory per thread.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

internal abstract class InternalDirect2DControl
    : Direct2DControl
{
    /// <summary>
    /// Wraps this thread's shared factory in a RefHandle, passing false as the flag.
    /// </summary>
    protected InternalDirect2DControl()
        : this(new RefHandle<IDirect2DFactory>(perThreadFactory.Value, false))
    {
    }

    protected InternalDirect2DControl(RefHandle<IDirect2DFactory> d2dFactory)
        : base(d2dFactory)
    {
        // Flip swap chains are used only when allowed: sequential when the compositor is enabled,
        // discard otherwise. Otherwise Bitblt is used.
        HwndSwapChainType = Direct2DControlImpl.AllowFlipSwapChains
            ? Composition.PdnCompositor.IsEnabled
                ? HwndSwapChainType.FlipSequential
                : HwndSwapChainType.FlipDiscard
            : HwndSwapChainType.Bitblt;
    }

    protected sealed override void OnRender(IDeviceContext deviceContext, RectFloat clipRect)
    {
        // The wrapper is disposed right after the subclass draws, before the base class render
        // runs.
        using (var wrappedDC = DrawingContext.Wrap(deviceContext))
        {
            this.OnRender(wrappedDC, clipRect);
        }

        base.OnRender(deviceContext, clipRect);
    }

    protected virtual void OnRender(IDrawingContext dc, RectFloat clipRect)
    {
    }

    /// <summary>
    /// Created lazily, once per thread, on first use of Value.
    /// </summary>
    private static readonly PdnThreadLocal<IDirect2DFactory> perThreadFactory
        = new("InternalDirect2DControl.perThreadFactory", () => PaintDotNet.Direct2D1.Direct2DFactory.Create());
}
