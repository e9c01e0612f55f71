using PaintDotNet.Markup;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// Represents a rectangle consisting of an <see cref="X"/> location, a <see cref="Y"/> location,
/// a <see cref="Width"/>, and a <see cref="Height"/>.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<RectDouble>))]
[ValueSerializer(typeof(ParsableValueSerializer<RectDouble>))]
[System.Diagnostics.DebuggerDisplay("{x},{y},{width},{height}")]
public struct RectDouble
    : IEquatable<RectDouble>
    , IFormattable
    , IParsable<RectDouble>
    , IRect<RectDouble, double>
{
    internal double x;
    internal double y;
    internal double width;
    internal double height;

    /// <summary>
    /// Gets a boxed, empty instance of <see cref="RectDouble"/>.
    /// </summary>
    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero ?? default(RectDouble);
    }

    /// <summary>
    /// One shared boxed default saves an allocation per read. The ?? in BoxedZero only boxes a
    /// fresh value while this field is still null.
    /// </summary>
    private static readonly object boxedZero = default(RectDouble);

    /// <summary>
    /// Creates an empty rectangle.
    /// </summary>
    /// <remarks>
    /// Empty rectangles have infinite edge coordinates, ensuring that empty rectangles do not
    /// <see cref="Contains(RectDouble)"/> anything, and are unioned away via <see cref="Union(RectDouble)"/>.
    /// </remarks>
    public static RectDouble Empty
    {
        // IsEmpty only tests for a negative width or height, so other values also count as empty.
        // Equals and == still compare all four fields, so only this exact value equals Empty.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new()
        {
            x = double.PositiveInfinity,
            y = double.PositiveInfinity,
            width = double.NegativeInfinity,
            height = double.NegativeInfinity,
        };
    }

    /// <summary>
    /// Gets an infinite rectangle.
    /// </summary>
    public static RectDouble Infinite
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new()
        {
            x = double.NegativeInfinity,
            y = double.NegativeInfinity,
            width = double.PositiveInfinity,
            height = double.PositiveInfinity,
        };
    }

    /// <summary>
    /// Gets a zero-sized rectangle at the origin of <c>(0, 0)</c>.
    /// </summary>
    public static RectDouble Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    #region Casts

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RectDouble(Rectangle rect)
    {
        // No empty check here. A negative width is kept, and the result then reads as empty
        // through IsEmpty.
        return new RectDouble(rect.X, rect.Y, rect.Width, rect.Height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RectDouble(RectangleF rect)
    {
        return new RectDouble(rect.X, rect.Y, rect.Width, rect.Height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator RectangleF(RectDouble rect)
    {
        // Narrows each field to float, so large or finely fractional values lose precision.
        // Empty's infinities carry over unchanged.
        return new RectangleF(
            (float)rect.x,
            (float)rect.y,
            (float)rect.width,
            (float)rect.height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RectDouble(System.Windows.Rect rect)
    {
        // Rect.Empty maps to this type's Empty rather than having its fields copied.
        return rect.IsEmpty ? Empty : new RectDouble(rect.X, rect.Y, rect.Width, rect.Height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator System.Windows.Rect(RectDouble rect)
    {
        // Any rect with a negative width or height maps to Rect.Empty, because the WPF Rect
        // constructor throws on negative sizes.
        return rect.IsEmpty ? System.Windows.Rect.Empty : new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RectDouble(RectFloat rect)
    {
        // An empty source maps to this type's Empty sentinel instead of having its fields copied.
        // The two integer casts below do the same.
        return rect.IsEmpty ? Empty : new RectDouble(rect.x, rect.y, rect.width, rect.height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RectDouble(RectInt32 rect)
    {
        return rect.IsEmpty ? Empty : new(rect.x, rect.y, rect.width, rect.height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RectDouble(RectInt64 rect)
    {
        return rect.IsEmpty ? Empty : new RectDouble(rect.x, rect.y, rect.width, rect.height);
    }
    #endregion

    #region Static Creators

    /// <summary>
    /// Creates a centered rectangle based on the specified <paramref name="size"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble FromCenter(Point2Double center, SizeDouble size)
    {
        return FromCenter(center.x, center.y, size.width, size.height);
    }

    /// <summary>
    /// Creates a centered rectangle based on the specified <paramref name="edgeLength"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble FromCenter(Point2Double center, double edgeLength)
    {
        return FromCenter(center.x, center.y, edgeLength, edgeLength);
    }

    /// <summary>
    /// Creates a centered rectangle based on the specified <paramref name="width"/>
    /// and <paramref name="height"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble FromCenter(Point2Double center, double width, double height)
    {
        return FromCenter(center.x, center.y, width, height);
    }

    /// <summary>
    /// Creates a centered rectangle based on the specified <paramref name="edgeLength"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble FromCenter(double centerX, double centerY, double edgeLength)
    {
        return FromCenter(centerX, centerY, edgeLength, edgeLength);
    }

    /// <summary>
    /// Creates a centered rectangle based on the specified <paramref name="width"/>
    /// and <paramref name="height"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble FromCenter(double centerX, double centerY, double width, double height)
    {
        // Center minus half the size: center (10,5) with size 4 by 2 gives (8,4,4,2). Sizes are
        // not normalized, so a negative size yields an empty rect.
        return new RectDouble(
            centerX - (width / 2.0),
            centerY - (height / 2.0),
            width,
            height);
    }

    /// <summary>
    /// Creates a rectangle given any two of its corners.
    /// </summary>
    /// <remarks>
    /// The result will have a non-negative width and height. This function is equivalent to:
    /// <code>FromEdges(corner1.X, corner1.Y, corner2.X, corner2.Y);</code>
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble FromCorners(Point2Double corner1, Point2Double corner2)
    {
        return FromEdges(corner1.X, corner1.Y, corner2.X, corner2.Y);
    }

    /// <summary>
    /// Creates a <see cref="RectDouble"/> from the 4 edge coordinates.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble FromEdges(double leftOrRight, double topOrBottom, double rightOrLeft, double bottomOrTop)
    {
        // Edges may come in any order, because min and max sort each pair. FromEdges(5,1,2,3)
        // gives (2,1,3,2).
        var left = Math.Min(leftOrRight, rightOrLeft);
        var top = Math.Min(topOrBottom, bottomOrTop);
        var right = Math.Max(leftOrRight, rightOrLeft);
        var bottom = Math.Max(topOrBottom, bottomOrTop);

        return new RectDouble(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// Returns a rectangle inflated from another rectangle by the specified amounts.
    /// </summary>
    /// <param name="rect">The original rectangle.</param>
    /// <param name="dx">The amount to be added (or subtracted) in the horizontal direction.</param>
    /// <param name="dy">The amount to be added (or subtracted) in the vertical direction.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble Inflate(
        RectDouble rect,
        double dx,
        double dy)
    {
        RectDouble result = rect;
        result.Inflate(dx, dy);
        return result;
    }


    /// <summary>
    /// Returns a rectangle inflated from another rectangle by the specified amounts.
    /// </summary>
    /// <param name="rect">The original rectangle.</param>
    /// <param name="left">The amount to be subtracted on the left side.</param>
    /// <param name="top">The amount to be subtracted on the top side.</param>
    /// <param name="right">The amount to be added on the right side.</param>
    /// <param name="bottom">The amount to be added on the bottom side.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble Inflate(
        RectDouble rect,
        double left,
        double top,
        double right,
        double bottom)
    {
        // Unlike the two-amount form, this goes through FromEdges, so over-shrinking swaps the
        // edges instead of leaving an empty rect. Horizontal edges 0..4 with left and right of -3
        // become 1..3.
        return FromEdges(
            rect.Left - left,
            rect.Top - top,
            rect.Right + right,
            rect.Bottom + bottom);
    }

    /// <summary>
    /// Returns the intersection of two rectangles.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble Intersect(RectDouble a, RectDouble b)
    {
        // Empty inputs, and rectangles that only share an edge, return Empty here because
        // IntersectsWith uses strict comparisons.
        if (!a.IntersectsWith(b))
        {
            return Empty;
        }

        double left = Math.Max(a.X, b.X);
        double right = Math.Min(a.Right, b.Right);
        double top = Math.Max(a.Y, b.Y);
        double bottom = Math.Min(a.Bottom, b.Bottom);

        // (0,0,4,4) with (2,1,4,4) gives left 2, right 4, top 1, bottom 4, so the result is
        // (2,1,2,3).
        if (right >= left && bottom >= top)
        {
            return new RectDouble(left, top, right - left, bottom - top);
        }
        else
        {
            return Empty;
        }
    }

    /// <summary>
    /// Returns a rectangle offset from the specified rectangle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble Offset(
        RectDouble rect,
        Point2Double offset)
    {
        return Offset(rect, offset.x, offset.y);
    }

    /// <summary>
    /// Returns a rectangle offset from the specified rectangle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble Offset(
        RectDouble rect,
        Vector2Double offset)
    {
        return Offset(rect, offset.x, offset.y);
    }

    /// <summary>
    /// Returns a rectangle offset from the specified rectangle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble Offset(
        RectDouble rect,
        double dx,
        double dy)
    {
        RectDouble result = rect;
        result.Offset(dx, dy);
        return result;
    }

    /// <summary>
    /// Returns a rectangle scaled from the specified rectangle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble Scale(RectDouble rect, double scale)
    {
        // Scales each edge about the origin, and FromEdges reorders them, so a negative scale
        // still yields a non-negative size. Horizontal edges 1..3 scaled by -2 become -6..-2.
        return FromEdges(
            rect.Left * scale,
            rect.Top * scale,
            rect.Right * scale,
            rect.Bottom * scale);
    }

    /// <summary>
    /// Returns a rectangle scaled from the specified rectangle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble Scale(RectDouble rect, double scaleX, double scaleY)
    {
        rect.Scale(scaleX, scaleY);
        return rect;
    }

    /// <summary>
    /// Returns the union of two rectangles.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectDouble Union(RectDouble a, RectDouble b)
    {
        RectDouble result = a;
        result.Union(b);
        return result;
    }
    #endregion Static Creators

    #region Public Properties

    /// <summary>
    /// Gets or sets the X location of the rectangle.
    /// </summary>
    public double X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => x;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => x = value;
    }

    /// <summary>
    /// Gets or sets the Y location of the rectangle.
    /// </summary>
    public double Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => y = value;
    }

    /// <summary>
    /// Gets or sets the width of the rectangle.
    /// </summary>
    public double Width
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => width;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => width = value;
    }

    /// <summary>
    /// Gets or sets the height of the rectangle.
    /// </summary>
    public double Height
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => height;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => height = value;
    }

    /// <summary>
    /// Gets the Left edge of the rectangle. This is conceptually equal to <see cref="X"/>.
    /// </summary>
    public readonly double Left
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x;
    }

    /// <summary>
    /// Gets the Top edge of the rectangle. This is conceptually equal to <see cref="Y"/>.
    /// </summary>
    public readonly double Top
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => y;
    }

    /// <summary>
    /// Gets the Right edge of the rectangle. This is conceptually equal to <see cref="X"/> + <see cref="Width"/>.
    /// </summary>
    public readonly double Right
    {
        // Guarded so Infinite (x = -inf, width = +inf) reports +inf instead of -inf + +inf, which
        // is NaN.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => double.IsPositiveInfinity(width) ? double.PositiveInfinity : (x + width);
    }

    /// <summary>
    /// Gets the Bottom edge of the rectangle. This is conceptually equal to <see cref="Y"/> + <see cref="Height"/>.
    /// </summary>
    public readonly double Bottom
    {
        // Same guard as Right, for a +inf height.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => double.IsPositiveInfinity(height) ? double.PositiveInfinity : (y + height);
    }

    /// <summary>
    /// Gets the top-left corner of the rectangle. This is equivalent to <c><see cref="X"/>, <see cref="Y"/></c>.
    /// </summary>
    public readonly Point2Double TopLeft
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(x, y);
    }


    /// <summary>
    /// Gets the top-right corner of the rectangle. This is equivalent to
    /// <c><see cref="X"/> + <see cref="Width"/>, <see cref="Y"/></c>.
    /// </summary>
    public readonly Point2Double TopRight
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(x + width, y);
    }

    /// <summary>
    /// Gets the bottom-left corner of the rectangle. This is equivalent to
    /// <c><see cref="X"/>, <see cref="Y"/> + <see cref="Height"/></c>.
    /// </summary>
    public readonly Point2Double BottomLeft
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(x, y + height);
    }

    /// <summary>
    /// Gets the bottom-right corner of the rectangle. This is equivalent to
    /// <c><see cref="X"/> + <see cref="Width"/>, <see cref="Y"/> + <see cref="Height"/></c>.
    /// </summary>
    public readonly Point2Double BottomRight
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(x + width, y + height);
    }

    /// <summary>
    /// Gets the center of the rectangle. This is equivalent to
    /// <c>(<see cref="Left"/> + <see cref="Right"/>) / 2, (<see cref="Top"/> + <see cref="Bottom"/>) / 2</c>.
    /// </summary>
    public readonly Point2Double Center
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new((Left + Right) / 2.0, (Top + Bottom) / 2.0);
    }

    public Point2Double Location
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(x, y);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            x = value.x;
            y = value.y;
        }
    }

    public SizeDouble Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new()
        {
            width = width,
            height = height
        };

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // A negative width or height set here makes the rect read as empty.
            width = value.width;
            height = value.height;
        }
    }

    /// <summary>
    /// Gets whether the rectangle is representative of the <see cref="Empty"/> instance.
    /// </summary>
    public readonly bool IsEmpty
    {
        // Checks size only, so any rect built with a negative size, or shrunk past zero by
        // Inflate, is treated as empty. NaN sizes are not empty, since NaN < 0 is false.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width < 0 || height < 0;
    }

    /// <summary>
    /// Gets whether the rectangle is finite.  That means all edge coordinates are not infinite.
    /// </summary>
    /// <remarks>
    /// Subtlety: <see cref="Empty"/> is not finite.
    /// </remarks>
    public readonly bool IsFinite
    {
        // Tests stored fields rather than edges, so both Empty (+inf location) and Infinite fail.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => double.IsFinite(x) && double.IsFinite(y) && double.IsFinite(width) && double.IsFinite(height);
    }

    /// <summary>
    /// Gets whether the rectangle is infinite. That means at least one edge coordinate is infinite.
    /// </summary>
    /// <remarks>
    /// Subtlety: <see cref="Empty"/> is not infinite.
    /// </remarks>
    public readonly bool IsInfinite
    {
        // Needs a +inf width or height and a nonzero other side. Empty has -inf sizes, so it never
        // qualifies, and neither does (0,0,+inf,0).
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (double.IsPositiveInfinity(width) && height != 0) || (double.IsPositiveInfinity(height) && width != 0);
    }

    public readonly bool IsInteger
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => double.IsInteger(x) && double.IsInteger(y) && double.IsInteger(width) && double.IsInteger(height);
    }

    /// <summary>
    /// Gets whether the rectangle is encompassing the origin <c>(0, 0)</c> with a size of <c>0, 0</c>.
    /// This is equivalent to <see cref="Zero"/>.
    /// </summary>
    public readonly bool IsZero
    {
        // Compares with ==, so a rect whose fields are -0.0 also counts as zero.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this == Zero;
    }

    /// <summary>
    /// Gets the area of the rectangle.
    /// </summary>
    /// <returns>
    /// The area of the rectangle, if it has area (see <see cref="HasArea"/>).
    /// Otherwise, 0 is returned.
    /// </returns>
    public readonly double Area
    {
        // The HasArea guard matters for Empty: its -inf width times -inf height would otherwise
        // give +inf.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get =>
            HasArea ? width * height : 0;
    }

    /// <summary>
    /// Gets whether the rectangle has a valid area.
    /// </summary>
    /// <remarks>
    /// This will be <see langword="true"/> only if the width and height are both non-zero and positive.
    /// </remarks>
    public readonly bool HasArea
    {
        // Zero-width and zero-height rects, Empty, and NaN sizes all fail these comparisons.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width > 0 && height > 0;
    }

    /// <summary>
    /// Gets an integer-coordinate rectangle that encompasses this <see cref="RectDouble"/>.
    /// </summary>
    /// <returns>
    /// <para>If the rectangle is empty, returns <see cref="RectInt32.Empty"/>.</para>
    /// <para>If the rectangle is infinite, returns <see cref="RectInt32.LogicallyInfinite"/>.</para>
    /// <para>Otherwise, returns <see cref="GetFiniteInt32Bound(double)"/> with <c>epsilon = 0</c>.</para>
    /// </returns>
    public readonly RectInt32 Int32Bound
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => GetInt32Bound(0);
    }

    /// <summary>
    /// Gets an integer-coordinate rectangle that encompasses this <see cref="RectDouble"/>.
    /// </summary>
    /// <returns>
    /// <para>If the rectangle is empty, returns <see cref="RectInt64.Empty"/>.</para>
    /// <para>If the rectangle is infinite, returns <see cref="RectInt64.LogicallyInfinite"/>.</para>
    /// <para>Otherwise, returns <see cref="GetFiniteInt64Bound(double)"/> with <c>epsilon = 0</c>.</para>
    /// </returns>
    public readonly RectInt64 Int64Bound
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => GetInt64Bound(0);
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Gets whether the <see cref="RectDouble"/> contains the specified coordinates.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Contains(double x, double y)
    {
        // Half-open: the left and top edges are inside, the right and bottom edges are not.
        // (0,0,2,2) contains (0,0) but not (2,0). Empty contains no finite point because its x is
        // +inf.
        return this.x <= x && x < this.x + width && this.y <= y && y < this.y + height;
    }

    /// <summary>
    /// Gets whether the <see cref="RectDouble"/> contains the specified <see cref="Point2Double"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Contains(Point2Double pt)
    {
        return Contains(pt.x, pt.y);
    }

    /// <summary>
    /// Gets whether the <see cref="RectDouble"/> contains the specified <see cref="RectDouble"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Contains(RectDouble rect)
    {
        // An empty rect is never contained. Edges compare inclusively, so every non-empty rect
        // contains itself.
        return !rect.IsEmpty
            && x <= rect.x
            && (rect.x + rect.width) <= (x + width)
            && y <= rect.y
            && (rect.y + rect.height) <= (y + height);
    }

    /// <summary>
    /// Gets an integer-coordinate rectangle that encompasses this <see cref="RectDouble"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly RectInt32 GetFiniteInt32Bound(double epsilon)
    {
        // Left and top round down and right and bottom round up, so every touched pixel is
        // covered. Epsilon pulls both edges inward before rounding. x 0.95 and right 3.05 give
        // 0..4 with epsilon 0, but 1..3 with epsilon 0.1.
        var res = RectInt32.FromEdges(
            (int)Math.Floor(x + epsilon),
            (int)Math.Floor(y + epsilon),
            (int)Math.Ceiling(x + width - epsilon),
            (int)Math.Ceiling(y + height - epsilon));

        return res;
    }

    /// <summary>
    /// Gets an integer-coordinate rectangle that encompasses this <see cref="RectDouble"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly RectInt32 GetInt32Bound(double epsilon)
    {
        // A rect that is neither finite nor infinite maps to RectInt32.Empty. This covers Empty,
        // and also a rect with an infinite x but a finite width.
        return this.IsFinite
            ? GetFiniteInt32Bound(epsilon)
            : (this.IsInfinite
                ? RectInt32.LogicallyInfinite
                : RectInt32.Empty);
    }

    /// <summary>
    /// Gets an integer-coordinate rectangle that encompasses this <see cref="RectDouble"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly RectInt64 GetFiniteInt64Bound(double epsilon)
    {
        // Same rounding and epsilon rule as GetFiniteInt32Bound. GetInt64Bound only calls this for
        // finite rects.
        var res = RectInt64.FromEdges(
            (long)Math.Floor(x + epsilon),
            (long)Math.Floor(y + epsilon),
            (long)Math.Ceiling(x + width - epsilon),
            (long)Math.Ceiling(y + height - epsilon));

        return res;
    }

    /// <summary>
    /// Gets an integer-coordinate rectangle that encompasses this <see cref="RectDouble"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly RectInt64 GetInt64Bound(double epsilon)
    {
        // Same three-way choice as GetInt32Bound, with 64-bit results.
        return this.IsFinite
            ? GetFiniteInt64Bound(epsilon)
            : (this.IsInfinite
                ? RectInt64.LogicallyInfinite
                : RectInt64.Empty);
    }

    /// <summary>
    /// Modifies the the width and height of this <see cref="RectDouble"/>.
    /// </summary>
    /// <param name="dx">
    /// The amount to resize horizontally. The width of the rectangle is increased by dx times two.
    /// </param>
    /// <param name="dy">
    /// The amount to resize vertically. The height of the rectangle is increased by dy times two.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Inflate(double dx, double dy)
    {
        // Moves each edge outward: (2,2,4,4) inflated by 1 gives (1,1,6,6). A negative amount
        // larger than half the size leaves a negative width, which IsEmpty then reports.
        x -= dx;
        y -= dy;
        width += 2 * dx;
        height += 2 * dy;
    }

    /// <summary>
    /// Modifies this rectangle to include only the area in common with another.
    /// </summary>
    /// <param name="rect">The object to intersect with this rectangle.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Intersect(RectDouble rect)
    {
        // A disjoint or empty argument leaves this equal to Empty.
        var values = Intersect(rect, this);
        x = values.x;
        y = values.y;
        width = values.width;
        height = values.height;
    }

    /// <summary>
    /// Gets whether a rectangle if it will overlap another.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool IntersectsWith(RectDouble rect)
    {
        // Empty on either side never intersects, not even with Infinite.
        if (IsEmpty || rect.IsEmpty)
        {
            return false;
        }

        // Strict comparisons, so (0,0,1,1) and (1,0,1,1) share an edge but do not intersect.
        return (rect.x < Right)
            && (x < rect.Right)
            && (rect.y < Bottom)
            && (y < rect.Bottom);
    }

    /// <summary>
    /// Moves the rectangle some distance from its current location.
    /// </summary>
    /// <param name="dx">The x-coordinate offset.</param>
    /// <param name="dy">The y-coordinate offset.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Offset(double dx, double dy)
    {
        // Size is untouched. Empty and Infinite keep their form because their infinite x and y
        // absorb any finite offset.
        x += dx;
        y += dy;
    }

    /// <summary>
    /// Moves the rectangle by the specified offset from its current location.
    /// </summary>
    /// <param name="dpt">The offset.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Offset(Point2Double dpt)
    {
        Offset(dpt.x, dpt.y);
    }

    /// <summary>
    /// Modifies the location and size of this <see cref="RectDouble"/> by the specified amounts.
    /// </summary>
    public void Scale(double scaleX, double scaleY)
    {
        // A negative factor first produces a negative width or height, which the two blocks below
        // flip back.
        x *= scaleX;
        y *= scaleY;
        width *= scaleX;
        height *= scaleY;

        if (scaleX < 0)
        {
            // x + width is the opposite edge. (1,0,2,1) scaled by -1 gives x -1 and width -2, then
            // x -3 and width 2, spanning -3..-1, the mirror of 1..3.
            x += width;
            width *= -1;
        }

        if (scaleY < 0)
        {
            y += height;
            height *= -1;
        }
    }

    /// <summary>
    /// Modifies this <see cref="RectDouble"/> so that it merges with another.
    /// </summary>
    public void Union(RectDouble rect)
    {
        // An empty side contributes nothing. If this is empty the result is rect, even when rect
        // is also empty. An empty rect leaves this unchanged.
        if (IsEmpty)
        {
            this = rect;
        }
        else if (!rect.IsEmpty)
        {
            double resultLeft = Math.Min(this.Left, rect.Left);
            double resultTop = Math.Min(this.Top, rect.Top);

            //To avoid overflow, these have to be calculated seperately.
            if (rect.width == double.PositiveInfinity || this.width == double.PositiveInfinity)
            {
                this.width = double.PositiveInfinity;
            }
            else
            {
                // Right already guards a +inf width, and the clamp keeps width non-negative.
                // (0,0,2,2) with (5,1,1,1) gives left 0, right 6, width 6.
                double rightAndLeft = Math.Max(this.Right, rect.Right);
                this.width = Math.Max(rightAndLeft - resultLeft, 0);
            }

            if (rect.height == double.PositiveInfinity || this.height == double.PositiveInfinity)
            {
                this.height = double.PositiveInfinity;
            }
            else
            {
                // Same rule as the width. (0,0,2,2) with (5,1,1,1) gives top 0, bottom 2, height
                // 2.
                double bottomAndTop = Math.Max(this.Bottom, rect.Bottom);
                this.height = Math.Max(bottomAndTop - resultTop, 0);
            }

            // x and y are written last because this.Right and this.Bottom above must still read
            // the old location.
            this.x = resultLeft;
            this.y = resultTop;
        }
    }
    #endregion Public Methods

    #region Constructors
    /// <summary>
    /// Creates a <see cref="RectDouble"/> with location and size.
    /// </summary>
    /// <param name="x">The X location.</param>
    /// <param name="y">The Y location.</param>
    /// <param name="width">The width size.</param>
    /// <param name="height">The height size.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectDouble(
        double x,
        double y,
        double width,
        double height)
    : this()
    {
        // No validation: negative or NaN sizes are stored as given.
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Creates a <see cref="RectDouble"/> with location and size.
    /// </summary>
    /// <param name="location">The X and Y location.</param>
    /// <param name="width">The width size.</param>
    /// <param name="height">The height size.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectDouble(
        Point2Double location,
        double width,
        double height)
    : this(
        location.x,
        location.y,
        width,
        height)
    {
    }

    /// <summary>
    /// Creates a <see cref="RectDouble"/> with location and size.
    /// </summary>
    /// <param name="x">The X location.</param>
    /// <param name="y">The Y location.</param>
    /// <param name="size">The X and Y size.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectDouble(
        double x,
        double y,
        SizeDouble size)
    : this(
        x,
        y,
        size.width,
        size.height)
    {
    }

    /// <summary>
    /// Creates a <see cref="RectDouble"/> with location and size.
    /// </summary>
    /// <param name="location">The X and Y location.</param>
    /// <param name="size">The X and Y size.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectDouble(
        Point2Double location,
        SizeDouble size)
    : this(
        location.x,
        location.y,
        size.width,
        size.height)
    {
    }
    #endregion Constructors

    #region IRect<RectDouble>
    /// <summary>
    /// Stores the values as given, without the edge sorting that FromEdges does.
    /// </summary>
    static RectDouble IRect<RectDouble, double>.Create(double x, double y, double width, double height) => new(x, y, width, height);
    #endregion

    #region Equals, ==, !=, IEquatable<RectDouble>, IFormattable, ToString()

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(RectDouble other)
    {
        // double.Equals treats NaN as equal to NaN, so a rect with a NaN field equals itself here
        // while == reports it unequal.
        return x.Equals(other.x) &&
               y.Equals(other.y) &&
               width.Equals(other.width) &&
               height.Equals(other.height);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals(
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] object? obj)
    {
        return obj is RectDouble rect && Equals(rect);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator==(RectDouble lhs, RectDouble rhs)
    {
        // Per-field ==, so NaN never matches and 0.0 matches -0.0.
        return lhs.x == rhs.x &&
               lhs.y == rhs.y &&
               lhs.width == rhs.width &&
               lhs.height == rhs.height;
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(RectDouble lhs, RectDouble rhs)
    {
        return !(lhs == rhs);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            x.GetHashCode(),
            y.GetHashCode(),
            width.GetHashCode(),
            height.GetHashCode());
    }

    /// <inheritdoc/>
    public static RectDouble Parse(string source) => RectImpl<RectDouble, double>.Parse(source);
    /// <inheritdoc/>
    public static RectDouble Parse(string source, IFormatProvider? provider) => RectImpl<RectDouble, double>.Parse(source, provider);
    /// <inheritdoc/>
    public static bool TryParse(
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] string? s,
        [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out RectDouble result)
    {
        return RectImpl<RectDouble, double>.TryParse(s, out result);
    }

    /// <inheritdoc/>
    public static bool TryParse(
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] string? s,
        IFormatProvider? provider,
        [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out RectDouble result)
    {
        return RectImpl<RectDouble, double>.TryParse(s, provider, out result);
    }

    /// <inheritdoc/>
    public override readonly string ToString() => RectImpl<RectDouble, double>.ToString(in this);

    /// <inheritdoc/>
    public readonly string ToString(IFormatProvider? provider) => RectImpl<RectDouble, double>.ToString(in this, provider);

    /// <inheritdoc/>
    public readonly string ToString(string? format, IFormatProvider? provider) => RectImpl<RectDouble, double>.ToString(in this, format, provider);
    #endregion
}
