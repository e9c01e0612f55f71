using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The equality half of <see cref="PathPointDescription"/>: the by-reference Equals that the
/// other half forwards to, the != partner of its == operator, and a hash code over the same fields.
/// </summary>
public readonly partial struct PathPointDescription
{
    public bool Equals(in PathPointDescription other) => this == other;

    public static bool operator !=(in PathPointDescription a, in PathPointDescription b) => !(a == b);

    public override int GetHashCode()
    {
        return HashCode.Combine(
            this.point,
            this.unitTangentVector,
            this.endSegment,
            this.endFigure,
            this.lengthToEndSegment);
    }
}
