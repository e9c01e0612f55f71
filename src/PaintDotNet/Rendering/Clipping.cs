/*
 * Clips a polygon to an axis-aligned rectangle with the Sutherland–Hodgman method, one rectangle
 * edge at a time. Each pass walks the polygon as a closed loop, keeps vertices on the inside of
 * that edge, and inserts crossing points where a side of the polygon enters or leaves. The output
 * of each pass feeds the next, with pooled lists for the intermediate results, and only the last
 * pass writes into the caller's list type.
 */
using PaintDotNet.Collections;
using System;
using System.Collections.Generic;
using System.Numerics;

namespace PaintDotNet.Rendering
{
    internal static class Clipping
    {
        /// <summary>
        /// Passes run Left, Right, Top, Bottom; each intermediate list is disposed right after the
        /// next pass has read it, so it must not be used afterward.
        /// </summary>
        public static TListOut SutherlandHodgman<TListIn, TListOut>(RectDouble bounds, TListIn v)
            where TListIn : IReadOnlyList<Point2Double>
            where TListOut : IList<Point2Double>, new()
        {
            var list1 = SutherlandHodgmanOneAxisImpl<TListIn, PooledNativeList<Point2Double>>(bounds, RectEdge.Left, v);
            var list2 = SutherlandHodgmanOneAxis<PooledNativeListStruct<Point2Double>, PooledNativeList<Point2Double>>(bounds, RectEdge.Right, list1.AsStruct());
            list1.Dispose();
            var list3 = SutherlandHodgmanOneAxis<PooledNativeListStruct<Point2Double>, PooledNativeList<Point2Double>>(bounds, RectEdge.Top, list2.AsStruct());
            list2.Dispose();
            var result = SutherlandHodgmanOneAxis<PooledNativeListStruct<Point2Double>, TListOut>(bounds, RectEdge.Bottom, list3.AsStruct());
            list3.Dispose();
            return result;
        }

        private static TListOut SutherlandHodgmanOneAxis<TListIn, TListOut>(RectDouble bounds, RectEdge edge, TListIn v)
            where TListIn : IList<Point2Double>
            where TListOut : IList<Point2Double>, new()
        {
            // Wraps the mutable list so it satisfies the read-only constraint of the shared
            // implementation.
            return SutherlandHodgmanOneAxisImpl<ReadOnlyListAdapter<Point2Double, TListIn>, TListOut>(bounds, edge, new ReadOnlyListAdapter<Point2Double, TListIn>(v));
        }

        private static TListOut SutherlandHodgmanOneAxisImpl<TListIn, TListOut>(RectDouble bounds, RectEdge edge, TListIn v)
            where TListIn : IReadOnlyList<Point2Double>
            where TListOut : IList<Point2Double>, new()
        {
            var result = ListUtil.NewHelperUnmanaged<Point2Double, TListOut>();
            var vCount = v.Count;

            if (vCount == 0)
            {
                return result;
            }

            // Starting from the last vertex makes the first iteration handle the closing side,
            // from the last vertex back to the first.
            Point2Double vPrev = v[vCount - 1];

            for (int i = 0; i < vCount; ++i)
            {
                Point2Double vCurr = v[i];
                bool currInside = IsInside(bounds, edge, vCurr);
                bool prevInside;

                prevInside = IsInside(bounds, edge, vPrev);

                // Inside to inside keeps the current vertex; inside to outside keeps only the exit
                // point; outside to outside adds nothing; outside to inside adds the entry point
                // and then the current vertex.
                if (currInside && prevInside)
                {
                    result.Add(vCurr);
                }
                else if (prevInside && !currInside)
                {
                    Point2Double intercept = LineIntercept(bounds, edge, vPrev, vCurr);
                    result.Add(intercept);
                }
                else if (!prevInside && !currInside)
                {
                    // Nothing.
                }
                else if (!prevInside && currInside)
                {
                    Point2Double intercept = LineIntercept(bounds, edge, vPrev, vCurr);
                    result.Add(intercept);
                    result.Add(vCurr);
                }

                vPrev = vCurr;
            }

            return result;
        }

        /// <summary>
        /// Left and Top are inclusive while Right and Bottom are exclusive, so a point exactly on
        /// the Right edge counts as outside; the negated comparisons also count NaN coordinates as
        /// inside.
        /// </summary>
        private static bool IsInside(RectDouble bounds, RectEdge edge, Point2Double p)
        {
            switch (edge)
            {
                case RectEdge.Left:
                    return !(p.X < bounds.Left);

                case RectEdge.Right:
                    return !(p.X >= bounds.Right);

                case RectEdge.Top:
                    return !(p.Y < bounds.Top);

                case RectEdge.Bottom:
                    return !(p.Y >= bounds.Bottom);

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(edge, nameof(edge));
            }
        }

        /// <summary>
        /// Finds where the line through a and b crosses the given edge by linear interpolation
        /// along the other axis, throwing ArgumentException when that line runs parallel to the
        /// edge.
        /// </summary>
        private static Point2Double LineIntercept(RectDouble bounds, RectEdge edge, Point2Double a, Point2Double b)
        {
            // Special case: if point A equals point B then just return either point A (or B).
            if (a == b)
            {
                return a;
            }

            switch (edge)
            {
                case RectEdge.Bottom:
                    if (b.Y == a.Y)
                    {
                        throw new ArgumentException("no intercept found");
                    }
                    else
                    {
                        // For example, a = (0, 0), b = (10, 20) and Bottom = 10 give x = 0 + 10 *
                        // (10 - 0) / 20 = 5, so the point is (5, 10).
                        double x = a.X + (b.X - a.X) * (bounds.Bottom - a.Y) / (b.Y - a.Y);
                        return new Point2Double(x, bounds.Bottom);
                    }
                case RectEdge.Left:
                    if (b.X == a.X)
                    {
                        throw new ArgumentException("no intercept found");
                    }
                    else
                    {
                        // The same idea across x: a = (0, 0), b = (10, 20) and Left = 5 give y =
                        // 20 * 5 / 10 = 10.
                        double y = a.Y + (b.Y - a.Y) * (bounds.Left - a.X) / (b.X - a.X);
                        return new Point2Double(bounds.Left, y);
                    }
                case RectEdge.Right:
                    if (b.X == a.X)
                    {
                        throw new ArgumentException("no intercept found");
                    }
                    else
                    {
                        double y = a.Y + (b.Y - a.Y) * (bounds.Right - a.X) / (b.X - a.X);
                        return new Point2Double(bounds.Right, y);
                    }
                case RectEdge.Top:
                    if (b.Y == a.Y)
                    {
                        throw new ArgumentException("no intercept found");
                    }
                    else
                    {
                        double x = a.X + (b.X - a.X) * (bounds.Top - a.Y) / (b.Y - a.Y);
                        return new Point2Double(x, bounds.Top);
                    }
                default:
                    throw new ArgumentException("no intercept found");
            }
        }
    }
}
