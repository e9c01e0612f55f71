using PaintDotNet.Direct2D;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1HwndRenderTarget"/>.
/// </summary>
[NativeInterface<ID2D1HwndRenderTarget>]
public interface IHwndDeviceContext
    : IDeviceContext
{
    /// <summary>
    /// Gets the window associated with this context.
    /// </summary>
    nint Hwnd { get; }

    /// <summary>
    /// Indicates whether the window associated with this context is occluded.
    /// </summary>
    WindowState CheckWindowState();

    /// <summary>
    /// Changes the dimensions of the render target.
    /// </summary>
    void Resize(SizeInt32 pixelSize);
}
