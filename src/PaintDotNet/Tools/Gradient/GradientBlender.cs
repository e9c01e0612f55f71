/*
 * Base for turning a bounded lerp and a per-pixel id into a pixel. Subclasses get a 32-bit
 * xorshift mixer, which maps zero to zero, and a test that is true only strictly between 0 and 1.
 */
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Tools.Gradient;

internal abstract class GradientBlender<TPixel>
   where TPixel : unmanaged, INaturalPixelInfo
{
    public abstract TPixel GetGradientValue(float lerp, uint pixelId);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static uint XorShift(uint h)
    {
        h ^= h << 13;
        h ^= h >> 17;
        h ^= h << 5;
        return h;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static bool ShouldDither(float lerp) => lerp > 0 && lerp < 1;
}
