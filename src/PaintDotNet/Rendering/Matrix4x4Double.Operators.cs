namespace PaintDotNet.Rendering;

// The inequality operator that pairs with operator == in Matrix4x4Double.cs.
partial struct Matrix4x4Double
{
    public static bool operator !=(in Matrix4x4Double a, in Matrix4x4Double b) => !(a == b);
}
