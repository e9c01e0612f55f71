namespace PaintDotNet.Rendering;

// The inequality operator that pairs with operator == in Matrix4x3Float.cs.
partial struct Matrix4x3Float : IEquatable<Matrix4x3Float>
{
    public static bool operator !=(in Matrix4x3Float a, in Matrix4x3Float b) => !(a == b);
}
