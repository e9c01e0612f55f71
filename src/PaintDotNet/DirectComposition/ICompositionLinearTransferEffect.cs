
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionLinearTransferEffectProxy.cs.
public interface ICompositionLinearTransferEffect
    : ICompositionFilterEffect
{
}
