/*
 * Extension helpers for WPF Vector and Int32Rect and for GDI+ SizeF and RectangleF. The right and
 * bottom edges are computed as X + Width and Y + Height, and point containment is half-open: left
 * and top are inside, right and bottom are outside. Every Int32Rect Bounds overload folds its
 * rectangles through UnionCopy, which delegates to Int32RectUtil.Union. An empty input returns
 * Int32RectUtil.Zero.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Drawing;

namespace PaintDotNet.Rendering
{
    public static class VectorUtil
    {
        public static Vector Zero
        {
            get
            {
                return new Vector(0, 0);
            }
        }

        public static bool IsZero(this Vector vec)
        {
            return vec.X == 0 && vec.Y == 0;
        }

        public static bool IsFinite(this Vector vec)
        {
            return vec.X.IsFinite() && vec.Y.IsFinite();
        }
    }

    public static class Int32RectExtensions
    {
        public static Int32Point Location(this System.Windows.Int32Rect rect)
        {
            return new Int32Point(rect.X, rect.Y);
        }

        public static Int32Size Size(this System.Windows.Int32Rect rect)
        {
            return new Int32Size(rect.Width, rect.Height);
        }

        public static int Left(this System.Windows.Int32Rect rect)
        {
            return rect.X;
        }

        public static int Top(this System.Windows.Int32Rect rect)
        {
            return rect.Y;
        }

        /// <summary>
        /// Exclusive edge. For example, X = 10 and Width = 5 gives 15, which Contains treats as
        /// outside.
        /// </summary>
        public static int Right(this System.Windows.Int32Rect rect)
        {
            return rect.X + rect.Width;
        }

        public static int Bottom(this System.Windows.Int32Rect rect)
        {
            return rect.Y + rect.Height;
        }

        public static int Area(this Int32Rect rect)
        {
            // Width times height. A 3 by 4 rectangle gives 12.
            return rect.Width * rect.Height;
        }

        public static bool HasZeroArea(this Int32Rect rect)
        {
            return rect.Width == 0 || rect.Height == 0;
        }

        /// <summary>
        /// Maps any rectangle with a zero width or height to the single value Int32RectUtil.Zero.
        /// For example, (5, 5, 0, 10) becomes Zero. Otherwise the rectangle is returned unchanged.
        /// </summary>
        public static Int32Rect CoalesceCopy(this Int32Rect rect)
        {
            if (rect.HasZeroArea())
            {
                return Int32RectUtil.Zero;
            }

            return rect;
        }

        public static bool HasPositiveArea(this Int32Rect rect)
        {
            return rect.Width > 0 && rect.Height > 0;
        }

        /// <summary>
        /// Half-open test: (0, 0, 10, 10) contains (9, 9) but not (10, 10).
        /// </summary>
        public static bool Contains(this Int32Rect rect, int x, int y)
        {
            return
                x >= rect.X &&
                y >= rect.Y &&
                x < rect.X + rect.Width &&
                y < rect.Y + rect.Height;
        }

        /// <summary>
        /// Compares double coordinates against integer edges, so (9.5, 0) lies inside a 10-wide
        /// rectangle at the origin, while (10.0, 0) does not.
        /// </summary>
        public static bool Contains(this Int32Rect rect, System.Windows.Point pt)
        {
            return
                pt.X >= rect.X &&
                pt.Y >= rect.Y &&
                pt.X < rect.X + rect.Width &&
                pt.Y < rect.Y + rect.Height;
        }

        public static bool Contains(this Int32Rect rect, Int32Point pt)
        {
            return rect.Contains(pt.X, pt.Y);
        }

        /// <summary>
        /// Treats subRect as contained when the union with it leaves rect unchanged.
        /// </summary>
        public static bool Contains(this Int32Rect rect, Int32Rect subRect)
        {
            Int32Rect unioned = rect.UnionCopy(subRect);
            return (unioned == rect);
        }

        public static bool Contains(this Int32Rect rect, Rect subRect)
        {
            // Converts rect to a WPF Rect and uses that type's Contains(Rect).
            return rect.ToRect().Contains(subRect);
        }

        /// <summary>
        /// Moves each edge outward by w or h, so the size grows by twice those amounts. For
        /// example, (10, 10, 4, 4) with w = 1 and h = 2 gives (9, 8, 6, 8).
        /// </summary>
        public static Int32Rect InflateCopy(this Int32Rect rect, int w, int h)
        {
            return new Int32Rect(
                rect.X - w,
                rect.Y - h,
                rect.Width + (w * 2),
                rect.Height + (h * 2));
        }

        /// <summary>
        /// The strict comparisons mean that rectangles which only share an edge do not intersect.
        /// For example, (0, 0, 10, 10) and (10, 0, 5, 5) fail on 10 &lt; 10.
        /// </summary>
        public static bool IntersectsWith(this Int32Rect rect1, Int32Rect rect2)
        {
            return
                (rect1.X < rect2.X + rect2.Width) &&
                (rect2.X < rect1.X + rect1.Width) &&
                (rect1.Y < rect2.Y + rect2.Height) &&
                (rect2.Y < rect1.Y + rect1.Height);
        }

        /// <summary>
        /// Overlap is the larger left and top with the smaller right and bottom. Width and height
        /// are clamped to zero, so disjoint inputs give an empty rectangle rather than a negative
        /// size. (0, 0, 10, 10) and (5, 5, 10, 10) give (5, 5, 5, 5). (0, 0, 4, 4) and (10, 0, 4,
        /// 4) give (10, 0, 0, 4).
        /// </summary>
        public static Int32Rect IntersectCopy(this Int32Rect rect1, Int32Rect rect2)
        {
            int left = Math.Max(rect1.X, rect2.X);
            int top = Math.Max(rect1.Y, rect2.Y);
            int width = Math.Max(Math.Min(rect1.Right(), rect2.Right()) - left, 0);
            int height = Math.Max(Math.Min(rect1.Bottom(), rect2.Bottom()) - top, 0);

            int x = left;
            int y = top;

            return new System.Windows.Int32Rect(x, y, width, height);
        }

        public static Int32Rect Bounds(this Int32Rect[] rects)
        {
            return rects.Bounds(0, rects.Length);
        }

        /// <summary>
        /// The second index check rejects a range running past the end. When length is 0 the index
        /// checks are skipped and Zero is returned.
        /// </summary>
        public static Int32Rect Bounds(this Int32Rect[] rects, int startIndex, int length)
        {
            // Null is rejected before the length test, so a null array fails even when length is
            // 0.
            Validate.Begin()
                .IsNotNull(rects, "rects")
                .Check();

            if (length == 0)
            {
                return Int32RectUtil.Zero;
            }

            Validate.Begin()
                .IsIndexInBounds(rects, startIndex, "startIndex")
                .IsIndexInBounds(rects, startIndex + length - 1, "startIndex + length")
                .Check();

            // The fold starts from the first element rather than Zero, so the result depends only
            // on the given rectangles.
            Int32Rect bounds = rects[startIndex];

            for (int i = startIndex + 1; i < startIndex + length; ++i)
            {
                bounds = bounds.UnionCopy(rects[i]);
            }

            return bounds;
        }

        public static Int32Rect Bounds(this IList<Int32Rect> rects)
        {
            return rects.Bounds(0, rects.Count);
        }

        /// <summary>
        /// Same rules as the array overload, with bounds checked against the list's Count.
        /// </summary>
        public static Int32Rect Bounds(this IList<Int32Rect> rects, int startIndex, int length)
        {
            Validate.Begin()
                .IsNotNull(rects, "rects")
                .Check();

            if (length == 0)
            {
                return Int32RectUtil.Zero;
            }

            Validate.Begin()
                .IsIndexInBounds(rects, startIndex, "startIndex")
                .IsIndexInBounds(rects, startIndex + length - 1, "startIndex + length")
                .Check();

            Int32Rect bounds = rects[startIndex];

            for (int i = startIndex + 1; i < startIndex + length; ++i)
            {
                bounds = bounds.UnionCopy(rects[i]);
            }

            return bounds;
        }

        /// <summary>
        /// Enumerates the sequence once. The first item seeds the fold, and an empty sequence
        /// returns Zero.
        /// </summary>
        public static Int32Rect Bounds(this IEnumerable<Int32Rect> rects)
        {
            Int32Rect bounds = Int32RectUtil.Zero;
            bool first = true;

            foreach (Int32Rect subBounds in rects)
            {
                if (first)
                {
                    bounds = subBounds;
                    first = false;
                }
                else
                {
                    bounds = bounds.UnionCopy(subBounds);
                }
            }

            return bounds;
        }

        public static Int32Rect UnionCopy(this Int32Rect rect1, Int32Rect rect2)
        {
            return Int32RectUtil.Union(rect1, rect2);
        }

        public static System.Drawing.Rectangle ToGdipRectangle(this Int32Rect rect)
        {
            return new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static Rect ToRect(this Int32Rect rect)
        {
            return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }

    public static class SizeFExtensions
    {
        public static System.Windows.Size ToWpfSize(this SizeF size)
        {
            return new System.Windows.Size(size.Width, size.Height);
        }
    }

    public static class RectangleFExtensions
    {
        public static Rect ToWpfRect(this RectangleF gdipRectF)
        {
            return new Rect(gdipRectF.X, gdipRectF.Y, gdipRectF.Width, gdipRectF.Height);
        }

        public static float Area(this RectangleF rect)
        {
            return rect.Width * rect.Height;
        }

        /// <summary>
        /// Rounds outward to whole numbers: floor for left and top, ceiling for right and bottom.
        /// Truncate then only converts values that are already whole. For example, (0.5, 1.2, 2.0,
        /// 3.0) has edges 0, 1, 3 and 5 and becomes Rectangle(0, 1, 3, 4).
        /// </summary>
        public static Rectangle Int32Bound(this RectangleF rectF)
        {
            float volatileLeft = (float)Math.Floor(rectF.Left);
            float volatileTop = (float)Math.Floor(rectF.Top);
            float volatileRight = (float)Math.Ceiling(rectF.Right);
            float volatileBottom = (float)Math.Ceiling(rectF.Bottom);

            RectangleF volatileRectF = RectangleF.FromLTRB(volatileLeft, volatileTop, volatileRight, volatileBottom);
            return Rectangle.Truncate(volatileRectF);
        }

        /// <summary>
        /// Marked as an error, so any call fails at compile time. The body only forwards to
        /// Int32Bound.
        /// </summary>
        [Obsolete("Use Int32Bound() instead", true)]
        public static Rectangle RoundBound(this RectangleF rectF)
        {
            return rectF.Int32Bound();
        }
    }

}
