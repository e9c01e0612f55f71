using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// This is a mutable value type. The instance methods Inflate, Intersect, Offset, Scale and Union
/// change it in place, while the static methods of the same names return a changed copy.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<RectInt64>))]
[ValueSerializer(typeof(ParsableValueSerializer<RectInt64>))]
[DebuggerDisplay("{x},{y},{width},{height}")]
public struct RectInt64
    : IEquatable<RectInt64>,
      IFormattable,
      IParsable<RectInt64>,
      IRect<RectInt64, long>
{
    /// <summary>
    /// No invariant ties these fields together. A negative width or height is how an empty
    /// rectangle is encoded, and the setters accept any value.
    /// </summary>
    internal long x;
    internal long y;
    internal long width;
    internal long height;

    /// <summary>
    /// A box that contains a <see cref="Zero"/> rectangle.
    /// </summary>
    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero;
    }

    /// <summary>
    /// A rectangle that is <b>logically infinite</b>. This is different than the
    /// normal C# concept of the Int64.MaxValue, because it is easy to go beyond that
    /// limit when you include negative numbers. This is a rectangle that starts at
    /// Int64.MinValue / 2 and has a width and height of Int64.MaxValue, so that there
    /// is still roughly a quarter of the Int64 range as padding on each side of it.
    /// </summary>
    public static RectInt64 LogicallyInfinite => new RectInt64(
        long.MinValue >> 1,
        long.MinValue >> 1,
        long.MaxValue,
        long.MaxValue);

    /// <summary>
    /// A rectangle that is empty. This is a rectangle that is considered <see
    /// cref="IsEmpty"/>.
    /// </summary>
    public static RectInt64 Empty
    {
        // Empty is encoded by a negative size, here the most negative one, with the location at
        // long.MaxValue. It is not the default value: default(RectInt64) is Zero, which has zero
        // size and is not empty.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new RectInt64
        {
            x = long.MaxValue,
            y = long.MaxValue,
            width = long.MinValue,
            height = long.MinValue
        };
    }

    /// <summary>
    /// A rectangle that has no width or height. It has a non-empty Point location < 0, 0 > .
    /// </summary>
    public static RectInt64 Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    /// <summary>
    /// An empty RectInt32 becomes the single Empty value rather than a copy of its fields, so the
    /// result compares equal to Empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RectInt64(RectInt32 rect) =>
        !rect.IsEmpty
            ? new RectInt64(rect.x, rect.y, rect.width, rect.height)
            : Empty;

    /// <summary>
    /// The fields are copied with no empty mapping. A negative width or height stays negative and
    /// still reads as IsEmpty.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RectInt64(Rectangle rect) => new RectInt64(rect.X, rect.Y, rect.Width, rect.Height);

    /// <summary>
    /// Each field is narrowed with an (int) cast, so the caller must keep all four values within
    /// the int range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Rectangle(RectInt64 rect) => new Rectangle((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator RectInt64(RectDouble rect)
    {
        // Empty maps to Empty, and a source whose IsInfinite is true maps to LogicallyInfinite, so
        // neither reaches the integer casts below.
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                // A plain cast truncates each edge toward zero. Edges are converted rather than
                // the size, so the width comes from the converted edges: Left 0.4 and Right 10.6
                // give 0 and 10, width 10.
                return FromEdges(
                    (long)rect.Left,
                    (long)rect.Top,
                    (long)rect.Right,
                    (long)rect.Bottom);
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Ceiling(RectDouble rect)
    {
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                // Every edge is rounded up, including left and top, so the rectangle shifts rather
                // than growing outward: Left 0.4 and Right 10.6 give 1 and 11, width 10.
                return FromEdges(
                    (long)Math.Ceiling(rect.Left),
                    (long)Math.Ceiling(rect.Top),
                    (long)Math.Ceiling(rect.Right),
                    (long)Math.Ceiling(rect.Bottom));
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Floor(RectDouble rect)
    {
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                // Every edge is rounded down: Left 0.4 and Right 10.6 give 0 and 10, width 10.
                return FromEdges(
                    (long)Math.Floor(rect.Left),
                    (long)Math.Floor(rect.Top),
                    (long)Math.Floor(rect.Right),
                    (long)Math.Floor(rect.Bottom));
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    /// <summary>
    /// The default MidpointRounding.AwayFromZero differs from Math.Round's own default of ToEven,
    /// so an edge at 2.5 becomes 3, not 2. Edges 0.4 and 10.6 give 0 and 11, width 11.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Round(RectDouble rect, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                return FromEdges(
                    (long)Math.Round(rect.Left, mode),
                    (long)Math.Round(rect.Top, mode),
                    (long)Math.Round(rect.Right, mode),
                    (long)Math.Round(rect.Bottom, mode));
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    /// <summary>
    /// Truncation rounds toward zero, so it matches Floor for positive edges and Ceiling for
    /// negative ones: -1.5 becomes -1, where Floor gives -2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Truncate(RectDouble rect)
    {
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                return FromEdges(
                    (long)Math.Truncate(rect.Left),
                    (long)Math.Truncate(rect.Top),
                    (long)Math.Truncate(rect.Right),
                    (long)Math.Truncate(rect.Bottom));
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    /// <summary>
    /// The RectFloat overloads follow the same rules as the RectDouble ones, using MathF for
    /// rounding.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator RectInt64(RectFloat rect)
    {
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                return FromEdges(
                    (long)rect.Left,
                    (long)rect.Top,
                    (long)rect.Right,
                    (long)rect.Bottom);
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Ceiling(RectFloat rect)
    {
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                return FromEdges(
                    (long)MathF.Ceiling(rect.Left),
                    (long)MathF.Ceiling(rect.Top),
                    (long)MathF.Ceiling(rect.Right),
                    (long)MathF.Ceiling(rect.Bottom));
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Floor(RectFloat rect)
    {
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                return FromEdges(
                    (long)MathF.Floor(rect.Left),
                    (long)MathF.Floor(rect.Top),
                    (long)MathF.Floor(rect.Right),
                    (long)MathF.Floor(rect.Bottom));
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Round(RectFloat rect, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                return FromEdges(
                    (long)MathF.Round(rect.Left, mode),
                    (long)MathF.Round(rect.Top, mode),
                    (long)MathF.Round(rect.Right, mode),
                    (long)MathF.Round(rect.Bottom, mode));
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Truncate(RectFloat rect)
    {
        if (!rect.IsEmpty)
        {
            if (!rect.IsInfinite)
            {
                return FromEdges(
                    (long)MathF.Truncate(rect.Left),
                    (long)MathF.Truncate(rect.Top),
                    (long)MathF.Truncate(rect.Right),
                    (long)MathF.Truncate(rect.Bottom));
            }
            else
            {
                return LogicallyInfinite;
            }
        }
        else
        {
            return Empty;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 FromCorners(Point2Int64 corner1, Point2Int64 corner2) => FromEdges(
        corner1.x,
        corner1.y,
        corner2.x,
        corner2.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 FromEdges(long leftOrRight, long topOrBottom, long rightOrLeft, long bottomOrTop)
    {
        // Each axis is sorted with Min and Max, so the edges may be passed in either order and
        // width and height are never negative. FromEdges(10, 5, 2, 1) gives x 2, y 1, width 8,
        // height 4. This is why FromCorners accepts any two opposite corners.
        long left = Math.Min(leftOrRight, rightOrLeft);
        long top = Math.Min(topOrBottom, bottomOrTop);
        long right = Math.Max(leftOrRight, rightOrLeft);
        long bottom = Math.Max(topOrBottom, bottomOrTop);
        // The subtraction is checked so that edges further apart than a long can span throw
        // OverflowException instead of wrapping to a negative width, which would read as empty.
        // For example, left = long.MinValue with right = long.MaxValue throws.
        checked
        {
            long width = right - left;
            long height = bottom - top;
            return new RectInt64(left, top, width, height);
        }
    }

    /// <summary>
    /// Inflates the rectangle by a specified amount.
    /// The inflate operation works outward, so a rectangle that is 10 wide will be 20 wide
    /// after inflating it by 5 on each side horizontally.
    /// </summary>
    /// <param name="rect">The rectangle to inflate.</param>
    /// <param name="dx">
    ///  The amount by which to expand the rectangle horizontally.
    /// </param>
    /// <param name="dy">
    ///  The amount by which to expand the rectangle vertically.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Inflate(RectInt64 rect, long dx, long dy)
    {
        // The copy is inflated in place and returned. The argument was already passed by value.
        RectInt64 result = rect;
        result.Inflate(dx, dy);
        return result;
    }

    /// <summary>
    /// Inflates the rectangle by a specified amount, which may not be the same on all sides.
    /// The inflate operation works outward, so a rectangle that is 10 wide will be 20 wide
    /// after inflating it by 5 on each side horizontally.
    /// </summary>
    /// <param name="rect">The rectangle to inflate.</param>
    /// <param name="left">How much to inflate the rectangle to the left.</param>
    /// <param name="top">How much to inflate the rectangle upward.</param>
    /// <param name="right">How much to inflate the rectangle to the right.</param>
    /// <param name="bottom">How much to inflate the rectangle downward.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Inflate(RectInt64 rect, long left, long top, long right, long bottom) => FromEdges(
        rect.Left - left,
        rect.Top - top,
        rect.Right + right,
        rect.Bottom + bottom);

    /// <summary>
    /// Calculates the intersection of two rectangles. Returns an empty rectangle if the two
    /// rectangles do not intersect.
    /// </summary>
    /// <param name="a">The first rectangle to consider.</param>
    /// <param name="b">The second rectangle to consider.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Intersect(RectInt64 a, RectInt64 b)
    {
        RectInt64 result = a;
        result.Intersect(b);
        return result;
    }

    /// <summary>
    /// Offsets the rectangle by a specified amount.
    /// </summary>
    /// <param name="rect">The rectangle to offset.</param>
    /// <param name="offset">
    ///  The amount by which to offset the rectangle horizontally and vertically.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Offset(RectInt64 rect, Point2Int64 offset) => Offset(rect, offset.x, offset.y);

    /// <summary>
    /// Offsets the rectangle by a specified amount.
    /// </summary>
    /// <param name="rect">The rectangle to offset.</param>
    /// <param name="offset">
    ///  The amount by which to offset the rectangle horizontally and vertically.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Offset(RectInt64 rect, Vector2Int64 offset) => Offset(rect, offset.x, offset.y);

    /// <summary>
    /// Offsets the rectangle by a specified amount.
    /// </summary>
    /// <param name="rect">The rectangle to offset.</param>
    /// <param name="dx">The amount by which to offset the rectangle horizontally.</param>
    /// <param name="dy">The amount by which to offset the rectangle vertically.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Offset(RectInt64 rect, long dx, long dy) => new RectInt64(rect.x + dx, rect.y + dy, rect.width, rect.height);

    /// <summary>
    /// Returns a rectangle that has been scaled by the specified amount.
    /// </summary>
    /// <param name="rect">The rectangle to scale.</param>
    /// <param name="scale">The amount by which to scale the rectangle (both X and Y).</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Scale(RectInt64 rect, long scale) => Scale(rect, scale, scale);

    /// <summary>
    /// Returns a rectangle that has been scaled by the specified amounts.
    /// </summary>
    /// <param name="rect">The rectangle to scale.</param>
    /// <param name="scaleX">The amount by which to scale the rectangle on the X (horizontal) axis.</param>
    /// <param name="scaleY">The amount by which to scale the rectangle on the Y (vertical) axis.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Scale(RectInt64 rect, long scaleX, long scaleY)
    {
        // rect is passed by value, so scaling it in place leaves the caller's value unchanged.
        rect.Scale(scaleX, scaleY);
        return rect;
    }

    /// <summary>
    /// Creates a rectangle that is the bounding box of both specified rectangles.
    /// </summary>
    /// <param name="a">The first rectangle.</param>
    /// <param name="b">The second rectangle.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt64 Union(RectInt64 a, RectInt64 b)
    {
        RectInt64 result = a;
        result.Union(b);
        return result;
    }

    /// <summary>
    /// Gets the X value of the top-left corner of this rectangle.
    /// </summary>
    public long X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => x;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => x = value;
    }

    /// <summary>
    /// Gets the Y value of the top-left corner of this rectangle.
    /// </summary>
    public long Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => y = value;
    }

    /// <summary>
    /// Gets the width of this rectangle.
    /// </summary>
    public long Width
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => width;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => width = value;
    }

    /// <summary>
    /// Gets the height of this rectangle.
    /// </summary>
    public long Height
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => height;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => height = value;
    }

    /// <summary>
    /// Gets a value that represents the X value of the left edge of the rectangle.
    /// This is the same as <see cref="X"/>.
    /// </summary>
    public readonly long Left
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x;
    }

    /// <summary>
    /// Gets a value that represents the Y value of the top edge of the rectangle.
    /// This is the same as <see cref="Y"/>.
    /// </summary>
    public readonly long Top
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => y;
    }

    /// <summary>
    /// Gets a value that represents the X value of the right edge of the rectangle.
    /// This is the same as <c>X + Width</c>.
    /// </summary>
    public readonly long Right
    {
        // For LogicallyInfinite, x is long.MinValue >> 1 = -4611686018427387904 (an arithmetic
        // shift) and Right is 4611686018427387903, so its edges still fit in a long.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x + width;
    }

    /// <summary>
    /// Gets a value that represents the Y value of the bottom edge of the rectangle.
    /// This is the same as <c>Y + Height</c>.
    /// </summary>
    public readonly long Bottom
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => y + height;
    }

    public readonly Point2Int64 TopLeft
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Point2Int64(x, y);
    }

    public readonly Point2Int64 TopRight
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Point2Int64(x + width, y);
    }

    public readonly Point2Int64 BottomLeft
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Point2Int64(x, y + height);
    }

    public readonly Point2Int64 BottomRight
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Point2Int64(x + width, y + height);
    }

    /// <summary>
    /// Gets or sets the location of the rectangle.
    /// </summary>
    public Point2Int64 Location
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new Point2Int64(x, y);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            this.x = value.x;
            this.y = value.y;
        }
    }

    /// <summary>
    /// Gets or sets the size of this rectangle.
    /// </summary>
    public SizeInt64 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new SizeInt64
        {
            width = width,
            height = height
        };

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            this.width = value.width;
            this.height = value.height;
        }
    }

    /// <summary>
    /// <b>True</b> to indicate if this rectangle is empty.
    /// <b>False</b> to indicate not.
    /// </summary>
    /// <remarks>
    /// An Empty rectangle has no area at all, and contains nothing. The definition of
    /// Empty is that the width or height is negative.
    /// </remarks>
    public readonly bool IsEmpty
    {
        // Only a negative size marks a rectangle empty. A zero width or height does not, so Zero
        // is not empty.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width < 0 || height < 0;
    }

    /// <summary>
    /// <b>True</b> to indicate if this rectangle is "logically infinite." This is defined
    /// by <see cref="LogicallyInfinite" />, which uses long.MinValue / 2 for
    /// its starting coordinates, and uses long.MaxValue for its size.
    /// </summary>
    public readonly bool IsLogicallyInfinite
    {
        // Only these exact four values count. Offsetting, inflating or intersecting the infinite
        // rectangle yields an ordinary rectangle that reads false here.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x == long.MinValue >> 1 &&
               y == long.MinValue >> 1 &&
               width == long.MaxValue &&
               height == long.MaxValue;
    }

    /// <summary>
    /// <b>True</b> if this rectangle is <see cref="Zero"/>.
    /// </summary>
    public readonly bool IsZero
    {
        // All four fields are compared with default, so a zero-size rectangle at any other
        // location is not Zero.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this == Zero;
    }

    /// <summary>
    /// Gets the area of this rectangle. <see cref="HasArea"/> describes an effective way
    /// of determining if this rectangle has any area. This property will return
    /// zero if <see cref="HasArea"/> is <b>false</b>.
    /// </summary>
    public readonly Int128 Area
    {
        // Area is Int128 because the product of two long sizes can need up to 126 bits: (2^63 -
        // 1)² is below 2^126. HasArea guards the product so zero or negative sizes, including
        // Empty, report 0.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => HasArea
            ? Int64Util.BigMul(width, height)
            : 0;
    }

    /// <summary>
    /// <b>True</b> to indicate this rectangle has area.
    /// <b>False</b> otherwise.
    /// </summary>
    public readonly bool HasArea
    {
        // A rectangle whose side is exactly 0 is neither empty nor has area.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width > 0 && height > 0;
    }

    /// <summary>
    /// Tests if this rectangle has an intersection with a Point2Int64.
    /// </summary>
    /// <param name="x">The x-value for the point.</param>
    /// <param name="y">The y-value for the point.</param>
    /// <remarks>
    /// This is different from <see cref="IntersectsWith(RectInt64)"/> because width/height values must include
    /// one more payload item before intersection, whereas a point's width/height as 0 intersects as true/false to ok/(not ok).
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Contains(long x, long y)
    {
        // The sums are widened to Int128 so x + width cannot wrap, even for LogicallyInfinite or
        // coordinates near long.MaxValue. Left and top are inclusive, right and bottom exclusive:
        // for (0, 0, 10, 10), the point (9, 9) is inside and (10, 0) is not. A rectangle with zero
        // or negative width or height contains no point.
        return this.x <= x &&
               x < unchecked((Int128)this.x + width) &&
               this.y <= y &&
               y < unchecked((Int128)this.y + height);
    }

    /// <summary>
    /// Tests if this rectangle has an intersection with a Point2Int64.
    /// </summary>
    /// <param name="pt">The value to test.</param>
    /// <remarks>
    /// This is different from <see cref="IntersectsWith(RectInt64)"/> because width/height values must include
    /// one more payload item before intersection, whereas a point's width/height as 0 intersects as true/false to ok/(not ok).
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Contains(Point2Int64 pt) => Contains(pt.X, pt.Y);

    /// <summary>
    /// Tests if the rectangle specified is entirely contained within this rectangle. 
    /// </summary>
    /// <param name="rect">The rectangle to test.</param>
    /// <remarks>
    /// This is different from <see cref="IntersectsWith(RectInt64)"/> because width/height values must include
    /// one more payload item before intersection, whereas a rectangle's width/height as 0 intersects as true/false to ok/(not ok).
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Contains(RectInt64 rect)
    {
        // An empty rect is never contained. A zero-size rect that is not empty is contained when
        // it lies within the bounds, including on the right or bottom edge: (0, 0, 10, 10)
        // contains (10, 10, 0, 0). If this rectangle is empty it contains nothing, because its
        // right edge lies left of its x.
        return !rect.IsEmpty &&
            this.x <= rect.x &&
            unchecked(rect.x + (Int128)rect.width) <= unchecked(this.x + (Int128)width) &&
            this.y <= rect.y &&
            unchecked(rect.y + (Int128)rect.height) <= unchecked(this.y + (Int128)height);
    }

    /// <summary>
    /// Tests if the rectangle specified is entirely contained within this rectangle. 
    /// </summary>
    /// <param name="rect">The rectangle to test.</param>
    /// <remarks>
    /// This is different from <see cref="IntersectsWith(RectInt64)"/> because width/height values must include
    /// one more payload item before intersection, whereas a rectangle's width/height as 0 intersects as true/false to ok/(not ok).
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Contains(RectDouble rect) => ((RectDouble)this).Contains(rect);

    /// <summary>
    /// Inflates this rectangle by a specified amount.
    /// The inflate operation works outward, so a rectangle that is 10 wide will be 20 wide
    /// after inflating it by 5 on each side horizontally.
    /// </summary>
    /// <param name="dx">The amount by which to inflate the rectangle horizontally.</param>
    /// <param name="dy">The amount by which to inflate the rectangle vertically.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Inflate(long dx, long dy)
    {
        x -= dx;
        y -= dy;
        // Both sides move by dx, so width grows by 2 * dx. A negative dx shrinks the rectangle,
        // and shrinking past half the width leaves a negative width, which reads as IsEmpty: width
        // 10 with dx = -6 gives -2.
        width += 2 * dx;
        height += 2 * dy;
    }

    /// <summary>
    /// Intersects this rectangle with a specified rectangle.
    /// The current rectangle is modified in-place.
    /// </summary>
    /// <param name="rect">The rectangle with which this one will find an intersection.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Intersect(RectInt64 rect)
    {
        // When there is no overlap the result is Empty, not Zero, so callers can test it with
        // IsEmpty.
        if (!IntersectsWith(rect))
        {
            this = Empty;
            return;
        }

        // The overlap starts at the larger left and top edges and ends at the smaller right and
        // bottom edges. (0, 0, 10, 10) with (5, 2, 10, 3) gives x 5, y 2, width 5, height 3.
        long leftNew = Math.Max(x, rect.x);
        long topNew = Math.Max(y, rect.y);

        // Despite the names, rightNew and bottomNew hold the new width and height, not edges. Each
        // is clamped at 0.
        long rightNew = Math.Max(Math.Min(Right, rect.Right) - leftNew, 0);
        long bottomNew = Math.Max(Math.Min(Bottom, rect.Bottom) - topNew, 0);

        this.x = leftNew;
        this.y = topNew;
        this.width = rightNew;
        this.height = bottomNew;
    }

    /// <summary>
    /// Tests if this rectangle has an intersection with a rectangle.
    /// </summary>
    /// <param name="rect">The value to test.</param>
    /// <returns>True if the rectangles intersect, false otherwise.</returns>
    /// <remarks>
    /// This is different from <see cref="Contains(RectInt64)"/> because width/height values, when non-zero, must
    /// include an edge/border/payload before they can intersect, whereas <see cref="Contains(RectInt64)"/> has
    /// width/height being inclusive.  This distinction means a rectangle's width/height as 0 will definitely
    /// <b>not</b> intersect with other rectangles, which <see cref="Contains(RectInt64)"/> would report as
    /// intersecting.
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool IntersectsWith(RectInt64 rect)
    {
        // This early return is needed because a negative size could still pass the four
        // comparisons below.
        if (IsEmpty || rect.IsEmpty)
        {
            return false;
        }

        // Strict comparisons mean rectangles that only share an edge do not intersect: (0, 0, 10,
        // 10) and (10, 0, 5, 5) fail at 10 < 10. Int128 widening keeps the sums from wrapping.
        return
            x < unchecked(rect.x + (Int128)rect.width) &&
            rect.x < unchecked(x + (Int128)width) &&
            y < unchecked(rect.y + (Int128)rect.height) &&
            rect.y < unchecked(y + (Int128)height);
    }

    /// <summary>
    /// Offsets the location by a specified amount.
    /// The current rectangle is modified in-place.
    /// </summary>
    /// <param name="delta">The amount by which to offset the rectangle horizontally and vertically.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Offset(Point2Int64 delta)
    {
        x += delta.X;
        y += delta.Y;
    }

    /// <summary>
    /// Offsets the location by a specified amount.
    /// The current rectangle is modified in-place.
    /// </summary>
    /// <param name="dx">The amount by which to offset the rectangle horizontally.</param>
    /// <param name="dy">The amount by which to offset the rectangle vertically.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Offset(long dx, long dy)
    {
        x += dx;
        y += dy;
    }

    /// <summary>
    /// Scales this rectangle by a specified amount. The operation is done in-place.
    /// </summary>
    /// <param name="scaleX">The amount by which to scale the rectangle on the X (horizontal) axis.</param>
    /// <param name="scaleY">The amount by which to scale the rectangle on the Y (vertical) axis.</param>
    /// <remarks>
    /// <para>
    /// In-place means the current rectangle is modified. This method does not return
    /// a new rectangle.
    /// </para>
    /// <para>
    /// If a scale is negative, the rectangle will appear to be mirrored about that axis.
    /// It will still have an effective location at the top-left, and will still have a
    /// non-negative width and height.
    /// <example>
    /// A rectangle with a location of £(-1,-2) and a starting size of £(4,6) which is
    /// scaled by a horizontal scale of -1 and a vertical scale of 2.
    /// <code>
    /// RectInt64 r = new RectInt64(-1, -2, 4, 6);
    /// r.Scale(-1, 2);
    /// Console.WriteLine(r);
    /// </code>
    /// will output the rectangle £(-3,-4,4,12). It originally spans £(-1,-2)-£(3,4), and
    /// is scaled to £(-3,-4)-£(1,8).
    /// </example>
    /// </para>
    /// </remarks>
    public void Scale(long scaleX, long scaleY)
    {
        // Every field is multiplied, so the location scales about the origin, not about the
        // rectangle's own corner: (2, 3, 4, 5) scaled by 2 becomes (4, 6, 8, 10). A scale of 0
        // gives a zero-size rectangle at 0, which is not empty.
        x *= scaleX;
        y *= scaleY;
        width *= scaleX;
        height *= scaleY;

        // After multiplying by a negative scale, width is negative and x sits on the far edge.
        // Adding width moves x to the near edge, and negating restores a non-negative width. With
        // x 2, width 3 and scaleX -2: x = -4 and width = -6, then x = -10 and width = 6.
        if (scaleX < 0)
        {
            x += width;
            width = -width;
        }

        if (scaleY < 0)
        {
            y += height;
            height = -height;
        }
    }

    /// <summary>
    /// Unions this rectangle with a specified rectangle.
    /// This converts this rectangle into a bounding box containing both rectangles.
    /// </summary>
    /// <param name="rect">The rectangle to be unioned with this one.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Union(RectInt64 rect)
    {
        // An empty input contributes nothing. Otherwise both inputs contribute through their edges,
        // and the result spans the outermost ones: (0, 0, 2, 2) with (5, 5, 1, 1) gives (0, 0, 6, 6).
        if (rect.IsEmpty)
        {
            return;
        }

        if (IsEmpty)
        {
            this = rect;
            return;
        }

        long left = Math.Min(Left, rect.Left);
        long top = Math.Min(Top, rect.Top);
        long right = Math.Max(Right, rect.Right);
        long bottom = Math.Max(Bottom, rect.Bottom);
        x = left;
        y = top;
        width = right - left;
        height = bottom - top;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RectInt64"/> struct.
    /// </summary>
    /// <param name="x">The x coordinate of the location of the upper-left corner.</param>
    /// <param name="y">The y coordinate of the location of the upper-left corner.</param>
    /// <param name="width">The width of the rectangle.</param>
    /// <param name="height">The height of the rectangle.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectInt64(long x, long y, long width, long height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RectInt64"/> struct.
    /// </summary>
    /// <param name="location">The upper-left corner of the rectangle.</param>
    /// <param name="width">The width of the rectangle.</param>
    /// <param name="height">The height of the rectangle.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectInt64(Point2Int64 location, long width, long height)
        : this(location.x, location.y, width, height)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RectInt64"/> struct.
    /// </summary>
    /// <param name="x">The x coordinate of the location of the upper-left corner.</param>
    /// <param name="y">The y coordinate of the location of the upper-left corner.</param>
    /// <param name="size">The size of the rectangle.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectInt64(long x, long y, SizeInt64 size)
        : this(x, y, size.width, size.height)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RectInt64"/> struct.
    /// </summary>
    /// <param name="location">The upper-left corner of the rectangle.</param>
    /// <param name="size">The size of the rectangle.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectInt64(Point2Int64 location, SizeInt64 size)
        : this(location.x, location.y, size.width, size.height)
    {
    }

    /// <summary>
    /// This is an explicit interface implementation, so generic code constrained on IRect can
    /// construct a RectInt64 without Create appearing on the struct's public surface.
    /// </summary>
    static RectInt64 IRect<RectInt64, long>.Create(long x, long y, long width, long height) => new RectInt64(x, y, width, height);

    /// <summary>
    /// Tests whether <paramref name="other"/> is equal to this instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(RectInt64 other) => this == other;

    /// <summary>
    /// Checks if <paramref name="obj"/> is a <see cref="RectInt64"/> equal to this instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Checks if <paramref name="a"/> is equal to <paramref name="b"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(RectInt64 a, RectInt64 b) =>
        a.x == b.x &&
        a.y == b.y &&
        a.width == b.width &&
        a.height == b.height;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(RectInt64 a, RectInt64 b) => !(a == b);

    /// <summary>
    /// All four fields are hashed, the same ones == compares, so equal rectangles hash alike.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(
        x.GetHashCode(),
        y.GetHashCode(),
        width.GetHashCode(),
        height.GetHashCode());

    /// <summary>
    /// Parsing and formatting go through the shared generic RectImpl, so text round-trips in the
    /// same layout as the other rectangle types that use it.
    /// </summary>
    public static RectInt64 Parse(string source) => RectImpl<RectInt64, long>.Parse(source);

    public static RectInt64 Parse(string source, IFormatProvider? provider) => RectImpl<RectInt64, long>.Parse(source, provider);

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out RectInt64 result) =>
        RectImpl<RectInt64, long>.TryParse(s, out result);

    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out RectInt64 result) =>
        RectImpl<RectInt64, long>.TryParse(s, provider, out result);

    public override readonly string ToString() => RectImpl<RectInt64, long>.ToString(in this);

    public readonly string ToString(IFormatProvider? provider) => RectImpl<RectInt64, long>.ToString(in this, provider);

    public readonly string ToString(string? format, IFormatProvider? provider) => RectImpl<RectInt64, long>.ToString(in this, format, provider);

    /// <summary>
    /// The value is boxed once, when the type initializes, so code that needs Zero as an object can
    /// share this box instead of allocating each time.
    /// </summary>
    private static readonly object boxedZero = default(RectInt64);
}
