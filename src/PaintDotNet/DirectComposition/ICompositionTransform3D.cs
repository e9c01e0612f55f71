using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionTransform3D; it adds no members of its own.
public interface ICompositionTransform3D
    : IObjectRef
{
}
