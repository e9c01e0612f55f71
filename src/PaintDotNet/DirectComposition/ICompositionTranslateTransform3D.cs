using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionTranslateTransform3DProxy.cs.
public interface ICompositionTranslateTransform3D
    : IObjectRef
{
}
