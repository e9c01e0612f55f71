using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Interop;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Contains the drawing state of a render target.
    /// </summary>

    [NativeInterfaceID("28506e39-ebf6-46a1-bb47-fd85565ab957")]
    public interface IDrawingStateBlock
        : IDirect2DResource
    {
        /// <summary>
        /// Gets or sets the <see cref="DrawingStateDescription"/>.
        /// </summary>
        DrawingStateDescription Description { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ITextRenderingParams"/>.
        /// </summary>
        ITextRenderingParams TextRenderingParams { get; [param: Optional] set; }

    }
}
