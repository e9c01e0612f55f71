using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Provides an abstraction of geometric paths that make up all or part of a geometry object.
    /// </summary>
    [NativeInterfaceID("2cd9069f-12e2-11dc-9fed-001143a055f9")]
    [CustomImplementationAllowed]
    public interface IGeometrySink
        : ISimplifiedGeometrySink
    {
        /// <summary>
        /// Adds an arc from the implied endpoint to the specified endpoint.
        /// </summary>
        void AddArc(
            ArcFloat arc);

        /// <summary>
        /// Adds a bezier from the implied endpoint of the current figure to the specified endpoint.
        /// </summary>
        void AddBezier(
            BezierFloat bezier);

        /// <summary>
        /// Writes a line to the sink.
        /// </summary>
        void AddLine(
            Point2Float point);

        /// <summary>
        /// Adds a quadratic bezier from the implied endpoint of the current figure to the specified endpoint.
        /// </summary>
        void AddQuadraticBezier(
            QuadraticBezierFloat bezier);

        /// <summary>
        /// Adds a sequence of quadratic beziers from the implied endpoint of the current figure to the specified
        /// endpoint.
        /// </summary>
        void AddQuadraticBeziers(
            IReadOnlyList<QuadraticBezierFloat> beziers,
            int startIndex,
            int length);
    }
}
