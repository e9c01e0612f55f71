using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

public static unsafe partial class CompositionOps
{
    /// <summary>
    /// The blend of one mode at full opacity, from its per-channel formula: where both pixels are
    /// present their colours mix by the formula, where only one is, its colour shows, each in
    /// proportion to the area it covers (src.A * dst.A, src.A * (255 - dst.A) and
    /// dst.A * (255 - src.A), in 255ths squared). The result has straight alpha.
    /// </summary>
    private static partial class OpImpl<TBlendOp>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra Apply(ColorBgra dst, ColorBgra src)
        {
            int both = src.A * dst.A;
            int srcOnly = src.A * (255 - dst.A);
            int dstOnly = dst.A * (255 - src.A);
            int total = both + srcOnly + dstOnly;

            if (total == 0)
            {
                return ColorBgra.Zero;
            }

            int half = total >> 1;
            int b = ((src.B * srcOnly) + (dst.B * dstOnly) + (Clamp(TBlendOp.BlendComponent(dst.B, src.B)) * both) + half) / total;
            int g = ((src.G * srcOnly) + (dst.G * dstOnly) + (Clamp(TBlendOp.BlendComponent(dst.G, src.G)) * both) + half) / total;
            int r = ((src.R * srcOnly) + (dst.R * dstOnly) + (Clamp(TBlendOp.BlendComponent(dst.R, src.R)) * both) + half) / total;
            int a = (total + 127) / 255;

            return ColorBgra.FromBgra((byte)b, (byte)g, (byte)r, (byte)a);
        }

        /// <summary>
        /// Blends src onto dst in place, length pixels; a transparent src pixel leaves dst as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(ColorBgra* dst, ColorBgra* src, int length)
        {
            while (length > 0)
            {
                ColorBgra s = *src;

                if (s.A != 0)
                {
                    *dst = Apply(*dst, s);
                }

                ++dst;
                ++src;
                --length;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int Clamp(int value) => value < 0 ? 0 : value > 255 ? 255 : value;
    }
}
