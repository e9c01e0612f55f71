/*
 * Holds five read-only values about a point on a path: a position, a tangent vector, two integer
 * indices and a length. Equality goes through operator ==, which compares all five fields.
 */
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1;

public readonly partial struct PathPointDescription
    : IEquatable<PathPointDescription>
{
    private readonly Point2Float point;
    public Point2Float Point => this.point;

    private readonly Point2Float unitTangentVector;
    public Point2Float UnitTangentVector => this.unitTangentVector;

    private readonly int endSegment;
    public int EndSegment => this.endSegment;

    private readonly int endFigure;
    public int EndFigure => this.endFigure;

    private readonly float lengthToEndSegment;
    public float LengthToEndSegment => this.lengthToEndSegment;

    public PathPointDescription(
        Point2Float point,
        Point2Float unitTangentVector,
        int endSegment,
        int endFigure,
        float lengthToEndSegment)
    {
        this.point = point;
        this.unitTangentVector = unitTangentVector;
        this.endSegment = endSegment;
        this.endFigure = endFigure;
        this.lengthToEndSegment = lengthToEndSegment;
    }

    /// <summary>
    /// Forwards to the Equals overload that takes the struct by in reference.
    /// </summary>
    public bool Equals(PathPointDescription other) => Equals(in other);

    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// The length is compared with float ==, so a NaN lengthToEndSegment makes a value unequal even
    /// to itself. The integer indices are compared exactly.
    /// </summary>
    public static bool operator ==(in PathPointDescription a, in PathPointDescription b)
    {
        return a.point == b.point
            && a.unitTangentVector == b.unitTangentVector
            && a.endSegment == b.endSegment
            && a.endFigure == b.endFigure
            && a.lengthToEndSegment == b.lengthToEndSegment
            ;
    }
}
