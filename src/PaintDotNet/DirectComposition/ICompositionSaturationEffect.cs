using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionSaturationEffect; it adds no members of its own.
public interface ICompositionSaturationEffect
    : ICompositionFilterEffect
{
}
