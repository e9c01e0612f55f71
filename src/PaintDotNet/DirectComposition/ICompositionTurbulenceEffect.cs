
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionTurbulenceEffectProxy.cs.
public interface ICompositionTurbulenceEffect
    : ICompositionFilterEffect
{
}
