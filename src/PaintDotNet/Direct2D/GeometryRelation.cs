/*
 * Result of comparing two geometries; Unknown is zero.
 */
namespace PaintDotNet.Direct2D
{
    public enum GeometryRelation
        : int
    {
        Unknown = 0,
        Disjoint = 1,
        IsContained = 2,
        Contains = 3,
        Overlap = 4,
    }
}
