using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// An <see cref="IBrush">brush</see> which paints an area with a linear gradient. A linear
    /// gradient is defined by a line. The colors along the line specified by the linear gradient
    /// brush`s start and end points are linearly interpolated. When drawing with this brush, all
    /// point, size, and rect parameters are given in local space.
    /// </summary>
    [NativeInterfaceID("2cd906ab-12e2-11dc-9fed-001143a055f9")]
    public interface ILinearGradientBrush
        : IGradientBrush
    {
        /// <summary>
        /// Gets or sets the end of the gradient in local coordinates.
        /// </summary>
        Point2Float EndPoint { get; set; }

        /// <summary>
        /// Gets or sets the start of the gradient in local coordinates.
        /// </summary>
        Point2Float StartPoint { get; set; }
    }
}
