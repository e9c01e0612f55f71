using System.Collections.Generic;
using System.ComponentModel.Design;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A geometry type that describes an collection of geometries.
    /// </summary>
    [NativeInterfaceID("2cd906a6-12e2-11dc-9fed-001143a055f9")]
    public interface IGeometryGroup
        : IGeometry
    {
        /// <summary>
        /// Gets the fill mode parameter in effect for the geometry group.
        /// </summary>
        FillMode FillMode { get; }

        /// <summary>
        /// Gets the source geometries at the time the group was created.
        /// </summary>
        IReadOnlyList<IGeometry> SourceGeometries { get; }
    }
}
