/*
 * Gives Point2Int32 value equality, hashing and parsing. Equality compares x and y memberwise;
 * Equals(Point2Int32) and != are built on ==. Mixed comparisons with System.Drawing.Point first
 * convert the Point through the implicit operator. Parsing forwards to the generic Point2Impl
 * helper.
 */
using CommunityToolkit.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

partial struct Point2Int32
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Point2Int32 other) =>
        this == other;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) =>
        EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Both coordinates must match; &amp;&amp; stops after x, so y is compared only when the x
    /// values are equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Point2Int32 lhs, Point2Int32 rhs) =>
        lhs.x == rhs.x &&
        lhs.y == rhs.y;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Point2Int32 lhs, Point2Int32 rhs) =>
        !(lhs == rhs);

    /// <summary>
    /// The Point converts implicitly by copying X and Y, so new Point2Int32(3, 4) == new Point(3,
    /// 4) is true without a cast at the call site.
    /// </summary>
    public static bool operator ==(Point2Int32 a, Point b) => a == (Point2Int32)b;
    public static bool operator !=(Point2Int32 a, Point b) => a != (Point2Int32)b;
    public static bool operator ==(Point a, Point2Int32 b) => (Point2Int32)a == b;
    public static bool operator !=(Point a, Point2Int32 b) => (Point2Int32)a != b;

    /// <summary>
    /// Both int coordinates feed the combiner directly, so points that are equal under == give
    /// equal hashes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(this.x, this.y);

    public static Point2Int32 Parse(string source) =>
        Point2Impl<Point2Int32, int>.Parse(source);

    public static Point2Int32 Parse(string source, IFormatProvider provider) =>
        Point2Impl<Point2Int32, int>.Parse(source, provider);

    /// <summary>
    /// The attributes state that a true result implies s was not null, and that result has no
    /// meaning when false is returned.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Point2Int32 result) =>
        Point2Impl<Point2Int32, int>.TryParse(s, out result);

    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider provider, [MaybeNullWhen(false)] out Point2Int32 result) =>
        Point2Impl<Point2Int32, int>.TryParse(s, provider, out result);
}
