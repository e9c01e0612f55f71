
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionColorMatrixEffectProxyFactory.cs.
public interface ICompositionColorMatrixEffect
    : ICompositionFilterEffect
{
}
