/*
 * Supplies a circle-shaped handle drawing whose unit geometry is an ellipse at the origin, with a
 * Freezable factory creating fresh instances.
 */
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System.Windows;

namespace PaintDotNet.Tools.Media
{
    internal sealed class CircleHandleDrawing : GeometryHandleDrawing
    {
        public CircleHandleDrawing()
        {
            // A radius of 0.5 gives a diameter of 1.
            this.UnitGeometry = new EllipseGeometry(Point2Double.Zero, 0.5);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new CircleHandleDrawing();
        }
    }
}
