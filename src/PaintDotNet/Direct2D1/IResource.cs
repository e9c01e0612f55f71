using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by ResourceProxy.cs.
public interface IResource
    : IFactoryProperty, IObjectRef
{
    IDirect2DFactory1 Factory { get; }
}
