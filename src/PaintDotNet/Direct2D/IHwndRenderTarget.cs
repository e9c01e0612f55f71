using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A render target that is initialized with an HWND (a window).
    /// </summary>
    /// <remarks>
    /// An IHwndRenderTarget supports presenting (<see cref="IRenderTarget.EndDraw"/>)
    /// and resizing (<see cref="Resize"/>).
    /// </remarks>
    [NativeInterfaceID("2cd90698-12e2-11dc-9fed-001143a055f9")]
    public interface IHwndRenderTarget
        : IRenderTarget
    {
        /// <summary>
        /// Current window state, expressed as zero or more
        /// <see cref="Direct2D.WindowState"/> enumeration members.
        /// </summary>
        WindowState WindowState { get; }

        /// <summary>
        /// Gets the HWND (window) associated with this render target.
        /// </summary>
        nint Hwnd { get; }

        /// <summary>
        /// Resizes with internal render target buffer to the specified pixel size.
        /// </summary>
        /// <remarks>
        /// Resize operations cause a loss of the current back buffer. Calling Resize at any time
        /// other than after calling <see cref="IRenderTarget.EndDraw"/> will result in losing that
        /// frame.
        /// </remarks>
        void Resize(SizeInt32 pixelSize);
    }
}
