using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionShadowEffect; it adds no members of its own.
public interface ICompositionShadowEffect
    : ICompositionFilterEffect
{
}
