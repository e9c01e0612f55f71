
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionFilterEffectProxy.cs.
public interface ICompositionFilterEffect
    : ICompositionEffect
{
}
