using System.Collections.Generic;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Receives a geometry as figures of lines and cubic beziers (ID2D1SimplifiedGeometrySink):
    /// what a geometry's outline, simplification, widening and combination write out. A figure
    /// runs from <see cref="BeginFigure"/> to <see cref="EndFigure"/>; <see cref="Close"/> ends the
    /// sink, after which it takes no more input.
    /// </summary>
    [NativeInterfaceID("2cd9069e-12e2-11dc-9fed-001143a055f9")]
    [CustomImplementationAllowed]
    public interface ISimplifiedGeometrySink
        : IDirect2DObject
    {
        /// <summary>
        /// Adds <paramref name="length"/> beziers of <paramref name="beziers"/>, starting at
        /// <paramref name="startIndex"/>, to the current figure.
        /// </summary>
        void AddBeziers(IReadOnlyList<BezierFloat> beziers, int startIndex, int length);

        /// <summary>
        /// Adds lines to <paramref name="length"/> points of <paramref name="points"/>, starting at
        /// <paramref name="startIndex"/>, to the current figure.
        /// </summary>
        void AddLines(IReadOnlyList<Point2Float> points, int startIndex, int length);

        void BeginFigure(Point2Float startPoint, FigureBegin figureBegin);

        void Close();

        void EndFigure(FigureEnd figureEnd);

        void SetFillMode(FillMode fillMode);

        void SetSegmentOptions(PathSegmentOptions options);
    }
}
