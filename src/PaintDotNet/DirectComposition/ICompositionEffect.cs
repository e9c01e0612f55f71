using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionEffectProxy.cs.
public interface ICompositionEffect
    : IObjectRef
{
}
