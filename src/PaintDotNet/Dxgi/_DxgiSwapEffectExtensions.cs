/*
 * Groups DxgiSwapEffect values into discard, sequential and flip-model kinds. Each predicate is
 * true for exactly two members, and FlipDiscard and FlipSequential each fall into two groups.
 */
namespace PaintDotNet.Dxgi
{
    internal static class DxgiSwapEffectExtensions
    {
        public static bool IsDiscard(this DxgiSwapEffect swapEffect)
        {
            return swapEffect == DxgiSwapEffect.Discard || swapEffect == DxgiSwapEffect.FlipDiscard;
        }

        public static bool IsSequential(this DxgiSwapEffect swapEffect)
        {
            return swapEffect == DxgiSwapEffect.Sequential || swapEffect == DxgiSwapEffect.FlipSequential;
        }

        public static bool IsFlipMode(this DxgiSwapEffect swapEffect)
        {
            return swapEffect == DxgiSwapEffect.FlipDiscard || swapEffect == DxgiSwapEffect.FlipSequential;
        }
    }
}
