using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionScaleTransform3D; it adds no members of its own.
public interface ICompositionScaleTransform3D
    : ICompositionTransform3D
{
}
