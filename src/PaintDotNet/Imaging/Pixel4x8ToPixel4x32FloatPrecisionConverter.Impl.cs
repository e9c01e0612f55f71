using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x8ToPixel4x32FloatPrecisionConverter<TPixel4x8, TPixel4x32Float, TPolicy>
    {
        private CopyPixelsBufferingSource<TPixel4x8> source;

        /// <summary>
        /// Each 8-bit channel becomes a float in [0, 1] (byte / 255) in the same place; then the
        /// colour channels are multiplied or divided by alpha (the fourth channel) as the policy
        /// says, and channels 0 and 2 are exchanged when it swizzles.
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixel4x32Float> dst, Point2Int32 srcOffset)
        {
            foreach (var slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing))
            {
                RegionPtr<TPixel4x8> src = slice.Source;
                RegionPtr<TPixel4x32Float> dstSlice = slice.Destination;
                for (int y = 0; y < dstSlice.Height; ++y)
                {
                    for (int x = 0; x < dstSlice.Width; ++x)
                    {
                        Vector4 v = Pixel4xNChannels.Unpack8(src[x, y]);
                        dstSlice[x, y] = Unsafe.BitCast<Vector4, TPixel4x32Float>(Pixel4x32FloatPolicy.Apply<TPolicy>(v));
                    }
                }
            }
        }
    }

    /// <summary>
    /// The alpha and channel-order steps of a swizzle/premultiply policy on one four-float pixel
    /// (x, y, z, w with w the alpha): premultiply, or unpremultiply (a zero alpha gives zero), then
    /// the exchange of channels 0 and 2.
    /// </summary>
    internal static class Pixel4x32FloatPolicy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4 Apply<TPolicy>(Vector4 v)
            where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
        {
            if (TPolicy.PremultiplyOutput)
            {
                v = new Vector4(v.X * v.W, v.Y * v.W, v.Z * v.W, v.W);
            }
            else if (TPolicy.UnPremultiplyOutput)
            {
                v = v.W == 0
                    ? Vector4.Zero
                    : new Vector4(v.X / v.W, v.Y / v.W, v.Z / v.W, v.W);
            }

            if (TPolicy.SwizzleXyzwToZyxw)
            {
                v = new Vector4(v.Z, v.Y, v.X, v.W);
            }

            return v;
        }
    }
}
