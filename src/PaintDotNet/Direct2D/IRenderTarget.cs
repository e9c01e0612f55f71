using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Represents an object capable of creating off-screen bitmaps, bitmap or other brushes, and
    /// rendering primitives.
    /// </summary>
    [NativeInterfaceID("2cd90694-12e2-11dc-9fed-001143a055f9")]
    public interface IRenderTarget
        : IDrawingContext
    {
        /// <summary>
        /// Gets or sets the DPI of the render target, which is used both for conversion by the
        /// rendering operations and for returning the size of the render target in DIPs.
        /// </summary>
        VectorFloat Dpi { get; set; }

        /// <summary>
        /// Sets this render target as the render target to be drawn into.
        /// </summary>
        void BeginDraw();

        /// <summary>
        /// Ends drawing operations on the render target.
        /// </summary>
        void EndDraw(
            out Tag tag1,
            out Tag tag2);
    }
}
