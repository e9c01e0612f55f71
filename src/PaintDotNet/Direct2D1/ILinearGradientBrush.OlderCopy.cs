/*
 * Declares a gradient brush whose colors run along the line from StartPoint to EndPoint; both
 * points can be set after creation.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906ab-12e2-11dc-9fed-001143a055f9")]
    public interface ILinearGradientBrush
        : IGradientBrush
    {
        Point2Float EndPoint { get; set; }

        Point2Float StartPoint { get; set; }
    }
}
