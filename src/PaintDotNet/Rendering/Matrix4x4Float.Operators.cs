namespace PaintDotNet.Rendering;

// The inequality operator that pairs with operator == in Matrix4x4Float.cs.
partial struct Matrix4x4Float
{
    public static bool operator !=(in Matrix4x4Float a, in Matrix4x4Float b) => !(a == b);
}
