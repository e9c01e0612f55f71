
namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionEffectGroupProxy.cs.
public interface ICompositionEffectGroup
    : ICompositionEffect
{
}
