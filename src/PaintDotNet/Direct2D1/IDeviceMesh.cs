/*
 * Declares a mesh resource; Open returns the sink through which its triangles are added.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1Mesh>]
public unsafe interface IDeviceMesh
    : IDirect2DResource
{
    ITessellationSink Open();
}
