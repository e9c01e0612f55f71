/*
 * Declares the interface a custom effect implements, tied to ID2D1EffectImpl. Direct2D calls
 * Initialize with the context and graph, PrepareForRender on changes, and SetGraph.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[CustomImplementationAllowed]
[NativeInterface<ID2D1EffectImpl>]
public unsafe interface IDeviceEffectImpl
    : IObjectRef
{
    void Initialize(IDeviceEffectContext effectContext, ITransformGraph transformGraph);
    void PrepareForRender(ChangeType changeType);
    void SetGraph(ITransformGraph transformGraph);
}
