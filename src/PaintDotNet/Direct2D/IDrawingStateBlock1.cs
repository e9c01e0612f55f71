using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Contains the drawing state of a render target.
    /// </summary>
    [NativeInterfaceID("689f1f85-c72e-4e33-8f19-85754efd5ace")]
    public interface IDrawingStateBlock1
        : IDrawingStateBlock
    {
        /// <summary>
        /// Gets or sets the <see cref="DrawingStateDescription1"/>.
        /// </summary>
        new DrawingStateDescription1 Description { get; set; }

    }
}
