using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionScaleTransform; it adds no members of its own.
public interface ICompositionScaleTransform
    : ICompositionTransform
{
}
