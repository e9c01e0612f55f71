/*
 * Convenience overloads of ComputePointAtLength that check the geometry argument and then forward
 * to the overload taking a length, a world transform, a flattening tolerance and an out unit
 * tangent. Arguments a caller leaves out are forwarded as null, and overloads without an out
 * parameter pass a local that they then ignore. The overloads differ only in which of transform,
 * tolerance and tangent the caller supplies.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1;

[SuppressMessage("Naming", "CA1720:Identifier contains type name", Justification = "While it does, it's no a datatype and contains no datatypes")]
public static partial class GeometryExtensions
{
    public static Point2Float ComputePointAtLength(this IGeometry geometry, float length)
    {
        // The geometry is checked here, before anything is forwarded, in every overload.
        Validate.IsNotNull(geometry, "geometry");

        // The tangent output is required by the full overload but is not needed by this caller.
        Vector2Float unitTangentVector_unused;
        return geometry.ComputePointAtLength(length, worldTransform: null, flatteningTolerance: null, out unitTangentVector_unused);
    }

    public static Point2Float ComputePointAtLength(this IGeometry geometry, float length, out Vector2Float unitTangentVector)
    {
        Validate.IsNotNull(geometry, "geometry");

        // A null transform and a null tolerance leave the full overload to use its own defaults.
        return geometry.ComputePointAtLength(length, worldTransform: null, flatteningTolerance: null, out unitTangentVector);
    }

    /// <summary>
    /// The given matrix is forwarded as the world transform while the tolerance stays null.
    /// </summary>
    public static Point2Float ComputePointAtLength(this IGeometry geometry, float length, in Matrix3x2Float worldTransform)
    {
        Validate.IsNotNull(geometry, "geometry");

        Vector2Float unitTangentVector_unused;
        return geometry.ComputePointAtLength(length, worldTransform, flatteningTolerance: null, out unitTangentVector_unused);
    }

    /// <summary>
    /// This overload and the one above it differ only in whether the tangent at the point is
    /// returned to the caller.
    /// </summary>
    public static Point2Float ComputePointAtLength(this IGeometry geometry, float length, in Matrix3x2Float worldTransform, out Vector2Float unitTangentVector)
    {
        Validate.IsNotNull(geometry, "geometry");

        return geometry.ComputePointAtLength(length, worldTransform, flatteningTolerance: null, out unitTangentVector);
    }

    /// <summary>
    /// A caller-supplied tolerance overrides the default used when null is passed.
    /// </summary>
    public static Point2Float ComputePointAtLength(this IGeometry geometry, float length, float flatteningTolerance)
    {
        Validate.IsNotNull(geometry, "geometry");

        Vector2Float unitTangentVector_unused;
        return geometry.ComputePointAtLength(length, worldTransform: null, flatteningTolerance: flatteningTolerance, out unitTangentVector_unused);
    }

    /// <summary>
    /// This is the only variant that combines a caller-supplied tolerance with the tangent output,
    /// and it still leaves the world transform null.
    /// </summary>
    public static Point2Float ComputePointAtLength(this IGeometry geometry, float length, float flatteningTolerance, out Vector2Float unitTangentVector)
    {
        Validate.IsNotNull(geometry, "geometry");

        return geometry.ComputePointAtLength(length, worldTransform: null, flatteningTolerance: flatteningTolerance, out unitTangentVector);
    }
}
