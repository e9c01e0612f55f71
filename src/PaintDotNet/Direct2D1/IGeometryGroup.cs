/*
 * Read-only view of a Direct2D geometry group, exposing its fill mode and its child geometries
 * through getters only.
 */
using PaintDotNet.Interop;
using System.Collections.Generic;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1GeometryGroup"/>.
/// </summary>
[NativeInterface<ID2D1GeometryGroup>]
public interface IGeometryGroup
    : IGeometry
{
    FillMode FillMode { get; }

    IReadOnlyList<IGeometry> SourceGeometries { get; }
}
