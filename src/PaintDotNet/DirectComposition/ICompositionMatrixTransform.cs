using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionMatrixTransformProxy.cs.
public interface ICompositionMatrixTransform
    : IObjectRef
{
}
