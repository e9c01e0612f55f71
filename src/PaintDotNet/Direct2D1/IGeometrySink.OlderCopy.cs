/*
 * Full geometry sink: adds arcs, single lines and single Beziers on top of the simplified sink,
 * and carries CustomImplementationAllowed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd9069f-12e2-11dc-9fed-001143a055f9")]
    [CustomImplementationAllowed]
    public interface IGeometrySink
        : ISimplifiedGeometrySink
    {
        void AddArc(ArcFloat arc);
        void AddBezier(BezierFloat bezier);
        void AddLine(Point2Float point);
        void AddQuadraticBezier(QuadraticBezierFloat bezier);
        /// <summary>
        /// Count is the number of Beziers that pBeziers points to, not a byte size.
        /// </summary>
        unsafe void AddQuadraticBeziers(QuadraticBezierFloat* pBeziers, int count);
    }
}
