using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

public partial struct Point3Int64
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Point3Int64"/> struct.
    /// </summary>
    /// <param name="x">The horizontal position of the point.</param>
    /// <param name="y">The vertical position of the point.</param>
    /// <param name="z">The depth-wise position of the point.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Point3Int64(long x, long y, long z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// This lets generic code such as Point3Impl construct the type through the interface without
    /// knowing the concrete struct.
    /// </summary>
    static Point3Int64 IPoint3<Point3Int64, long>.Create(long x, long y, long z) => new(x, y, z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Point3Int64 other) => this == other;

    /// <summary>
    /// Any non-Point3Int64 object, including null, compares unequal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Point3Int64 lhs, Point3Int64 rhs) => lhs.x == rhs.x && lhs.y == rhs.y && lhs.z == rhs.z;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Point3Int64 lhs, Point3Int64 rhs) => !(lhs == rhs);

    /// <summary>
    /// All three components feed the hash, so points equal under == always hash identically.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode(), z.GetHashCode());
}
