using System;
using System.Windows.Media;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class Direct2DToWpfGeometrySink
    {
        /// <summary>
        /// A run of cubic Béziers, merged like AddLines merges lines: one curve goes through
        /// AddBezier so it can still pair with a pending single Bézier; otherwise the curves join a
        /// pending PolyBezierSegment, or a pending single Bézier and the curves become one, or they
        /// start a new PolyBezierSegment (three points per curve, in order).
        /// </summary>
        public void AddBeziers(ReadOnlySpan<BezierSegment> beziers)
        {
            VerifyIsInFigure();

            if (beziers.Length == 0)
            {
                return;
            }

            if (enableOptimization && beziers.Length == 1)
            {
                AddBezier(in beziers[0]);
                return;
            }

            PolyBezierSegment polyBezierSegment;
            if (enableOptimization && currentSegment is System.Windows.Media.BezierSegment oldBezierSegment)
            {
                polyBezierSegment = CreateSegment<PolyBezierSegment>();
                polyBezierSegment.Points.Add(oldBezierSegment.Point1);
                polyBezierSegment.Points.Add(oldBezierSegment.Point2);
                polyBezierSegment.Points.Add(oldBezierSegment.Point3);

                ReplaceCurrentSegment(polyBezierSegment);
            }
            else if (enableOptimization && currentSegment is PolyBezierSegment oldPolyBezierSegment)
            {
                polyBezierSegment = oldPolyBezierSegment;
            }
            else
            {
                polyBezierSegment = BeginSegment<PolyBezierSegment>();
            }

            foreach (BezierSegment bezier in beziers)
            {
                polyBezierSegment.Points.Add(bezier.Point1);
                polyBezierSegment.Points.Add(bezier.Point2);
                polyBezierSegment.Points.Add(bezier.Point3);
            }
        }
    }
}
