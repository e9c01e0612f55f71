using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionTableTransferEffect; it adds no members of its own.
public interface ICompositionTableTransferEffect
    : ICompositionFilterEffect
{
}
