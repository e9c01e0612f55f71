using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionClipProxyFactory.cs.
public interface ICompositionClip
    : IObjectRef
{
}
