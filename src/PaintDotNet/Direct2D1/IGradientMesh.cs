/*
 * Read-only wrapper over a Direct2D gradient mesh that exposes its patches as a list; this
 * interface offers no way to change them.
 */
using PaintDotNet.Interop;
using System.Collections.Generic;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1GradientMesh"/>.
/// </summary>
[NativeInterface<ID2D1GradientMesh>]
public interface IGradientMesh
    : IDirect2DResource,
      IInternalImpl
{
    IReadOnlyList<GradientMeshPatch> Patches { get; }
}
