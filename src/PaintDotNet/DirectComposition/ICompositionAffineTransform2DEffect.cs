
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionAffineTransform2DEffectProxyFactory.cs.
public interface ICompositionAffineTransform2DEffect
    : ICompositionFilterEffect
{
}
