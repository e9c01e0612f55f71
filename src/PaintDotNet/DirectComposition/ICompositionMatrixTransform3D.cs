using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionMatrixTransform3DProxy.cs.
public interface ICompositionMatrixTransform3D
    : IObjectRef
{
}
