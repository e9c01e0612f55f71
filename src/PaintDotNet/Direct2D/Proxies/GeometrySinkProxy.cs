using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Passes each figure and segment call on to the wrapped sink unchanged, in the order it is
    /// made: the simplified sink's calls through SimplifiedGeometrySinkProxy, the single segments
    /// and the quadratic Béziers, which IGeometrySink adds, here; GeometrySinkProxyFactory creates
    /// it.
    /// </summary>
    public class GeometrySinkProxy
        : SimplifiedGeometrySinkProxy,
          IGeometrySink
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometrySinkProxy(IGeometrySink objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        private IGeometrySink Sink => (IGeometrySink)this.innerRefT;

        public void AddArc(ArcFloat arc) => this.Sink.AddArc(arc);

        public void AddBezier(BezierFloat bezier) => this.Sink.AddBezier(bezier);

        public void AddLine(Point2Float point) => this.Sink.AddLine(point);

        public void AddQuadraticBezier(QuadraticBezierFloat bezier) => this.Sink.AddQuadraticBezier(bezier);

        public void AddQuadraticBeziers(IReadOnlyList<QuadraticBezierFloat> beziers, int startIndex, int length)
            => this.Sink.AddQuadraticBeziers(beziers, startIndex, length);
    }
}
