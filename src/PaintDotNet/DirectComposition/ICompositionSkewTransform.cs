using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionSkewTransform; it adds no members of its own.
public interface ICompositionSkewTransform
    : ICompositionTransform
{
}
