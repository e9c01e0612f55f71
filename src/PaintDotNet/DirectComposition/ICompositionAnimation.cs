using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionAnimationProxyFactory.cs.
public interface ICompositionAnimation
    : IObjectRef
{
}
