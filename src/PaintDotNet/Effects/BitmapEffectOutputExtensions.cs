/*
 * Shorthand that locks an effect output as 32-bit BGRA pixels through the generic Lock.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    public static partial class BitmapEffectOutputExtensions
    {
        public static IBitmapLock<ColorBgra32> LockBgra32(this IBitmapEffectOutput output)
        {
            return output.Lock<ColorBgra32>();
        }
    }
}
