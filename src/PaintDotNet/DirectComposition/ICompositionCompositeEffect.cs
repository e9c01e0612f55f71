
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionCompositeEffectProxy.cs.
public interface ICompositionCompositeEffect
    : ICompositionFilterEffect
{
}
