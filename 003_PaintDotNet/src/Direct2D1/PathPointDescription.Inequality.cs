namespace PaintDotNet.Direct2D1;

public readonly partial struct PathPointDescription
{
    /// <summary>
    /// The negation of the == operator, with the same field-by-field comparison.
    /// </summary>
    public static bool operator !=(in PathPointDescription a, in PathPointDescription b)
        => !(a == b);
}
