/*
 * Trades speed against quality for a shadow effect; Speed is zero and so is the default.
 */
namespace PaintDotNet.Direct2D1
{
    public enum ShadowOptimization
        : int
    {
        Speed = 0,
        Balanced = 1,
        Quality = 2,
    }
}
