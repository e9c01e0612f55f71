
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionHueRotationEffectProxy.cs.
public interface ICompositionHueRotationEffect
    : ICompositionFilterEffect
{
}
