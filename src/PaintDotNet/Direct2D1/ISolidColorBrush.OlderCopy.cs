/*
 * Declares a brush that paints one color, held as four float channels and changeable after
 * creation.
 */
using System.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906a9-12e2-11dc-9fed-001143a055f9")]
    public interface ISolidColorBrush
        : IBrush
    {
        ColorRgba128Float Color { get; set; }
    }
}
