using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System.Windows;

namespace PaintDotNet.Tools.Media
{
    /// <summary>
    /// The handle that moves what it is attached to (the text tool's text): four arrow heads on a
    /// cross, pointing to the compass directions, drawn as a black line over a white outline so it
    /// shows over any pixels. It is drawn in device-independent units about the origin; its
    /// diameter is fixed (twice <see cref="Radius"/>).
    /// </summary>
    internal sealed class CompassHandleDrawing : GeometryHandleDrawing
    {
        private const double DefaultRadius = 10;

        public CompassHandleDrawing()
        {
            this.UnitGeometry = CreateUnitGeometry();
            this.EffectiveDiameter = DefaultRadius * 2;
            this.Thickness = 1;
            this.Foreground = new SolidColorBrush(ColorBgr24.FromBgr(0, 0, 0));
            this.Background = new SolidColorBrush(ColorBgr24.FromBgr(255, 255, 255));
        }

        /// <summary>
        /// Half of the diameter: how far the arrow tips reach from the centre.
        /// </summary>
        public double Radius => this.EffectiveDiameter / 2;

        /// <summary>
        /// The cross and its four arrow heads in a unit square centred on the origin (tips at
        /// ±0.5); the heads reach 0.15 back from each tip and 0.15 to either side.
        /// </summary>
        private static Geometry CreateUnitGeometry()
        {
            const double tip = 0.5;
            const double head = 0.15;

            PathGeometry pathGeometry = new PathGeometry();

            // The cross.
            pathGeometry.Figures.Add(new PathFigure(new Point2Double(-tip, 0), new LineSegment(new Point2Double(tip, 0), true)));
            pathGeometry.Figures.Add(new PathFigure(new Point2Double(0, -tip), new LineSegment(new Point2Double(0, tip), true)));

            // The arrow heads, each an open V at one tip.
            AddArrowHead(pathGeometry, new Point2Double(tip - head, -head), new Point2Double(tip, 0), new Point2Double(tip - head, head));
            AddArrowHead(pathGeometry, new Point2Double(-tip + head, -head), new Point2Double(-tip, 0), new Point2Double(-tip + head, head));
            AddArrowHead(pathGeometry, new Point2Double(-head, tip - head), new Point2Double(0, tip), new Point2Double(head, tip - head));
            AddArrowHead(pathGeometry, new Point2Double(-head, -tip + head), new Point2Double(0, -tip), new Point2Double(head, -tip + head));

            return pathGeometry;
        }

        private static void AddArrowHead(PathGeometry pathGeometry, Point2Double start, Point2Double tip, Point2Double end)
        {
            PolyLineSegment segment = new PolyLineSegment([tip, end], true);
            pathGeometry.Figures.Add(new PathFigure(start, segment));
        }

        /// <summary>
        /// Freezable cloning needs a new instance of this exact type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new CompassHandleDrawing();
        }
    }
}
