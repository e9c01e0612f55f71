using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by IDirect2DResourceProxy.cs.
public interface IDirect2DResource
    : IFactoryProperty, IInternalImpl, IObjectRef
{
}
