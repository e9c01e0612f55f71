/*
 * Builds a closed triangle in unit coordinates whose top vertex sits at a horizontal position
 * fixed for each subclass, with the base along the bottom edge.
 */
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System.Collections.Generic;

namespace PaintDotNet.Shapes.Basic
{
    internal abstract class TriangleShapeBase
        : PdnGeometryShapeBase
    {
        /// <summary>
        /// Horizontal coordinate of the apex on the top edge: 0.5 centers it over the base, and 0
        /// places it directly above the left base corner.
        /// </summary>
        private readonly double shapeModifier;

        public TriangleShapeBase(string name, double shapeModifier)
            : base(name, ShapeCategory.Basic)
        {
            this.shapeModifier = shapeModifier;
        }

        protected override Geometry OnCreateGuideGeometry(RectDouble bounds, IDictionary<string, object> settingValues)
        {
            PathGeometry pathGeometry = new PathGeometry();
            PathFigure pathFigure = new PathFigure();

            // Closing the figure adds the third edge, from (1,1) back to the apex.
            pathFigure.IsClosed = true;
            pathFigure.StartPoint = new Point2Double(shapeModifier, 0);

            PolyLineSegment pls = new PolyLineSegment();
            pls.IsSmoothJoin = false;
            pls.Points.Add(new Point2Double(0, 1));
            pls.Points.Add(new Point2Double(1, 1));
            pathFigure.Segments.Add(pls);

            pathGeometry.Figures.Add(pathFigure);
            return pathGeometry;
        }
    }
}
