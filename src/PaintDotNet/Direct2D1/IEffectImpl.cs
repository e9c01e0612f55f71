/*
 * Effect implementation contract: Initialize is called first with the effect context and transform
 * graph, PrepareForRender is called with the change type before rendering, and SetGraph supplies a
 * new graph.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("a248fd3f-3e6c-4e63-9f03-7f68ecc91db9")]
    [CustomImplementationAllowed]
    public interface IEffectImpl
        : IObjectRef
    {
        void Initialize(IEffectContext effectContext, ITransformGraph transformGraph);
        void PrepareForRender(ChangeType changeType);
        void SetGraph(ITransformGraph transformGraph);
    }
}
