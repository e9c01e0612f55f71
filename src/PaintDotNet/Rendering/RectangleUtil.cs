/*
 * GDI+ Rectangle helpers. One shifts a rectangle while keeping its size. The other computes the
 * bounding box of an array range by tracking the smallest left and top and the largest right and
 * bottom.
 */
using PaintDotNet;
using System;
using System.Diagnostics.Contracts;
using System.Drawing;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Rendering
{
    public static class RectangleUtil
    {
        public static Rectangle Offset(Rectangle rect, int dx, int dy)
        {
            return new Rectangle(rect.Left + dx, rect.Top + dy, rect.Width, rect.Height);
        }

        public static Rectangle Bounds(Rectangle[] rects)
        {
            return RectangleUtil.Bounds(rects, 0, rects.Length);
        }

        public static Rectangle Bounds(Rectangle[] rects, int startIndex, int length)
        {
            // The first Check throws on null before IsRangeValid reads rects.Length.
            Validate.Begin()
                .IsNotNull(rects, "rects")
                .Check()
                .IsRangeValid(rects.Length, startIndex, length, "rects")
                .Check();

            // An empty range returns Rectangle.Empty.
            if (length == 0)
            {
                return Rectangle.Empty;
            }

            Rectangle first = rects[startIndex];

            int left = first.Left;
            int top = first.Top;
            int right = first.Right;
            int bottom = first.Bottom;

            for (int i = startIndex + 1; i < startIndex + length; ++i)
            {
                Rectangle rect = rects[i];

                left = Math.Min(left, rect.Left);
                top = Math.Min(top, rect.Top);
                right = Math.Max(right, rect.Right);
                bottom = Math.Max(bottom, rect.Bottom);
            }

            // For example, (0, 0, 2, 2) and (5, 1, 1, 4) give edges 0, 0, 6 and 5, which produce
            // (0, 0, 6, 5).
            Rectangle retRect = Rectangle.FromLTRB(left, top, right, bottom);

            return retRect;
        }
    }
}
