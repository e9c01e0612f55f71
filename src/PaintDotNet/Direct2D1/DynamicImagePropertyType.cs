/*
 * Distinguishes the two kinds of dynamic image property: plain values and object references.
 */
namespace PaintDotNet.Direct2D1
{
    public enum DynamicImagePropertyType
    {
        Value = 0,
        Object = 1
    }
}
