/*
 * A two-valued enum that chooses between linear and companded gamma.
 */
namespace PaintDotNet.Rendering
{
    internal enum GammaMode
    {
        Linear,
        Companded,
    }
}
