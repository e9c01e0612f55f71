/*
 * Gives Point2Int64 value equality, hashing and parsing. Equality compares the long x and y
 * memberwise, and Equals(Point2Int64) and != are built on ==. Parsing forwards to the generic
 * Point2Impl helper.
 */
using CommunityToolkit.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

partial struct Point2Int64
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Point2Int64 other) =>
        this == other;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) =>
        EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Both coordinates must match; &amp;&amp; stops after x, so y is compared only when the x
    /// values are equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Point2Int64 lhs, Point2Int64 rhs) =>
        lhs.x == rhs.x &&
        lhs.y == rhs.y;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Point2Int64 lhs, Point2Int64 rhs) =>
        !(lhs == rhs);

    /// <summary>
    /// Each long coordinate is reduced to its own GetHashCode result before combining, so points
    /// that are equal under == give equal hashes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(this.x.GetHashCode(), this.y.GetHashCode());

    public static Point2Int64 Parse(string source) =>
        Point2Impl<Point2Int64, long>.Parse(source);

    public static Point2Int64 Parse(string source, IFormatProvider provider) =>
        Point2Impl<Point2Int64, long>.Parse(source, provider);

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Point2Int64 result) =>
        Point2Impl<Point2Int64, long>.TryParse(s, out result);

    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider provider, [MaybeNullWhen(false)] out Point2Int64 result) =>
        Point2Impl<Point2Int64, long>.TryParse(s, provider, out result);
}
