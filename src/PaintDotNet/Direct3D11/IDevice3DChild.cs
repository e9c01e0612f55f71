using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by Device3DChildProxy.cs.
internal interface IDevice3DChild
    : IObjectRef
{
    IDevice3D Device { get; }
}
