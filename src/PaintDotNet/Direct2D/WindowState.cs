using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Current status of the window, as used by <see cref="IHwndRenderTarget"/>.
    /// </summary>
    public enum WindowState
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// The window is occluded and not visible to the user; therefore the render target should
        /// render only when necessary and it should call Present with DXGIPresentTest.
        /// </summary>
        Occluded = 0x00000001,
    }
}
