using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionRotateTransform; it adds no members of its own.
public interface ICompositionRotateTransform
    : ICompositionTransform
{
}
