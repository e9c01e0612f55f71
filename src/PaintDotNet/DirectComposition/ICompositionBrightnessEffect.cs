
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionBrightnessEffectProxyFactory.cs.
public interface ICompositionBrightnessEffect
    : ICompositionFilterEffect
{
}
