/*
 * Mirrors Direct2D's geometry comparison results by casting each native constant, so a value
 * converts to and from D2D1_GEOMETRY_RELATION with a cast; IsContained and Contains are opposite
 * directions of containment.
 */
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

public enum GeometryRelation
{
    Unknown = (int)D2D1_GEOMETRY_RELATION.D2D1_GEOMETRY_RELATION_UNKNOWN,
    Disjoint = (int)D2D1_GEOMETRY_RELATION.D2D1_GEOMETRY_RELATION_DISJOINT,
    IsContained = (int)D2D1_GEOMETRY_RELATION.D2D1_GEOMETRY_RELATION_IS_CONTAINED,
    Contains = (int)D2D1_GEOMETRY_RELATION.D2D1_GEOMETRY_RELATION_CONTAINS,
    Overlap = (int)D2D1_GEOMETRY_RELATION.D2D1_GEOMETRY_RELATION_OVERLAP,
}
