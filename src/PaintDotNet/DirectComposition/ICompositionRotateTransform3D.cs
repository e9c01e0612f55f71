using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionRotateTransform3D; it adds no members of its own.
public interface ICompositionRotateTransform3D
    : ICompositionTransform3D
{
}
