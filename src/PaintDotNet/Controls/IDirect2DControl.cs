using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// What the Direct2D rendering behind a control (its device context, swap chain and drawing loop)
/// needs of the control: the Control members it reads, the protected ones it must reach (handle
/// recreation, styles, painting), and the hooks it calls at each step of creating a device context
/// and drawing a frame. <see cref="Direct2DControl"/> implements it explicitly, so none of this
/// widens the control's own surface.
/// </summary>
internal interface IDirect2DControl
{
    Type GetControlType();

    T? FindUIService<T>()
        where T : class;

    bool IsCompositedExStyleActive();

    bool IsDisposed { get; }

    bool IsHandleCreated { get; }

    string Name { get; }

    bool Visible { get; }

    Size ClientSize { get; }

    Rectangle ClientRectangle { get; }

    int Width { get; }

    int Height { get; }

    int Left { get; }

    int Top { get; }

    Control Parent { get; }

    void Invalidate();

    void Invalidate(bool invalidateChildren);

    void Invalidate(Rectangle updateRect);

    Form? FindForm();

    void DestroyHandle();

    void RecreateHandle();

    bool GetStyle(ControlStyles style);

    void InvokePaint(Control c, PaintEventArgs e);

    void InvokePaintBackground(Control c, PaintEventArgs e);

    /// <summary>
    /// False makes the rendering fall back to a software device context.
    /// </summary>
    bool OnIsHardwareDeviceContextSuitable(IDeviceContext deviceContext);

    void OnConfigureHwndSwapChain(IDeviceContext deviceContext, ref HwndSwapChainConfigInfo swapChainConfig);

    void OnInitializingDeviceContext(IDeviceContext deviceContext);

    void OnDeviceContextCreated();

    void OnDeviceContextDestroyed();

    void OnInvalidateDeviceResources();

    void OnBeforeBeginDraw();

    /// <summary>
    /// Draws the frame; <paramref name="clipRect"/> is the area to be redrawn.
    /// </summary>
    void OnRender(IDeviceContext deviceContext, RectFloat clipRect);

    void OnAfterEndDraw();

    void OnAfterHwndPresent();

    void OnCreateHwndDeviceContextUnhandledException(Exception ex, DeviceContextType dcType);

    void OnEndDrawUnhandledException(Exception ex);

    void OnEndDrawHandlingOutOfVideoMemoryException(Exception ex);
}
