namespace PaintDotNet.Rendering;

// The inequality operator that pairs with operator == in Matrix4x3Double.cs.
partial struct Matrix4x3Double : IEquatable<Matrix4x3Double>
{
    public static bool operator !=(in Matrix4x3Double a, in Matrix4x3Double b) => !(a == b);
}
