/*
 * Read-only pairing of a source geometry with the matrix applied to it, both exposed through
 * getters only.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1TransformedGeometry"/>.
/// </summary>
[NativeInterface<ID2D1TransformedGeometry>]
public interface ITransformedGeometry
    : IGeometry
{
    IGeometry SourceGeometry { get; }
    Matrix3x2Float Transform { get; }
}
