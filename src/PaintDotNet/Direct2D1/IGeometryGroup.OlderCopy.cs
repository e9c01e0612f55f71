/*
 * Geometry made of several source geometries that share one fill mode.
 */
using PaintDotNet.Interop;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906a6-12e2-11dc-9fed-001143a055f9")]
    public interface IGeometryGroup : IGeometry
    {
        FillMode FillMode { get; }
        IReadOnlyList<IGeometry> SourceGeometries { get; }
    }
}
