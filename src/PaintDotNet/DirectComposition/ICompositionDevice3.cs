using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionDevice3Proxy.cs.
internal interface ICompositionDevice3
    : ICompositionDevice2, IObjectRef
{
}
