using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionTranslateTransformProxy.cs.
public interface ICompositionTranslateTransform
    : IObjectRef
{
}
