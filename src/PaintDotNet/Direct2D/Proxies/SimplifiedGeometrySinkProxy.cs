/*
 * Implements ISimplifiedGeometrySink by calling the same member on innerRefT, the typed reference
 * held by the ObjectRefProxy base. Each call therefore does exactly what the wrapped sink does,
 * including its own checks and exceptions. The proxy keeps no state of its own between calls.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Passes each figure call on to the wrapped sink unchanged, in the order it is made;
    /// SimplifiedGeometrySinkProxyFactory creates it.
    /// </summary>
    public class SimplifiedGeometrySinkProxy
        : ObjectRefProxy<ISimplifiedGeometrySink>,
          ISimplifiedGeometrySink
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SimplifiedGeometrySinkProxy(ISimplifiedGeometrySink objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The start index and length are not checked here. The wrapped sink receives the same list
        /// and range, so that sink decides whether an out-of-range pair fails.
        /// </summary>
        public void AddBeziers(IReadOnlyList<BezierFloat> beziers, int startIndex, int length)
            => this.innerRefT.AddBeziers(beziers, startIndex, length);

        public void AddLines(IReadOnlyList<Point2Float> points, int startIndex, int length)
            => this.innerRefT.AddLines(points, startIndex, length);

        public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
            => this.innerRefT.BeginFigure(startPoint, figureBegin);

        public void Close() => this.innerRefT.Close();

        public void EndFigure(FigureEnd figureEnd) => this.innerRefT.EndFigure(figureEnd);

        public void SetFillMode(FillMode fillMode) => this.innerRefT.SetFillMode(fillMode);

        public void SetSegmentOptions(PathSegmentOptions options) => this.innerRefT.SetSegmentOptions(options);
    }
}
