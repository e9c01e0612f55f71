
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionArithmeticCompositeEffectProxyFactory.cs.
public interface ICompositionArithmeticCompositeEffect
    : ICompositionFilterEffect
{
}
