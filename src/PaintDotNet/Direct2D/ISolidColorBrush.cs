using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// An <see cref="IBrush">IBrush</see> that paints an area with a solid color.
    /// </summary>
    [NativeInterfaceID("2cd906a9-12e2-11dc-9fed-001143a055f9")]
    public interface ISolidColorBrush
        : IBrush
    {
        /// <summary>
        /// Gets or sets the color of the SolidColorBrush.
        /// </summary>
        ColorRgba128Float Color { get; set; }
    }
}
