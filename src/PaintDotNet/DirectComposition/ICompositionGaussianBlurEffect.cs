
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionGaussianBlurEffectProxy.cs.
public interface ICompositionGaussianBlurEffect
    : ICompositionFilterEffect
{
}
