using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    public static partial class Direct2DFactoryExtensions
    {
        /// <summary>
        /// One figure from startPoint through the Bézier segments, in the same order of sink calls
        /// as the arc, curve and polyline figures: fill mode, BeginFigure, segment options, the
        /// segments, EndFigure, Close.
        /// </summary>
        private static IPathGeometry CreateBeziersPathGeometry(
            this IDirect2DFactory factory,
            Point2Float startPoint,
            ReadOnlySpan<BezierSegment> beziers,
            FigureBegin figureBegin,
            PathSegmentOptions segmentOptions,
            FigureEnd figureEnd,
            FillMode fillMode)
        {
            IPathGeometry result = factory.CreatePathGeometry();
            using IGeometrySink geometrySink = result.Open();

            geometrySink.SetFillMode(fillMode);

            geometrySink.BeginFigure(startPoint, figureBegin);
            geometrySink.SetSegmentOptions(segmentOptions);
            geometrySink.AddBeziers(beziers);
            geometrySink.EndFigure(figureEnd);

            geometrySink.Close();

            return result;
        }
    }
}
