using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionTransform; it adds no members of its own.
public interface ICompositionTransform
    : ICompositionTransform3D
{
}
