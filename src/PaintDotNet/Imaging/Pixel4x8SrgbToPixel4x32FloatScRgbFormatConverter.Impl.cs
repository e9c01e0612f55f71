using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter<TPixel4x8, TPixel4x32Float, TPolicy>
    {
        /// <summary>
        /// The linear value of each 8-bit sRGB-encoded level (the sRGB decoding curve).
        /// </summary>
        private static readonly float[] srgbToLinear = CreateSrgbToLinear();

        private CopyPixelsBufferingSource<TPixel4x8> source;
        private IColorProfile? colorProfile;
        private IColorContext? colorContext;
        private IColorProfile? sourceColorProfile;

        // The input is read in its own channel order; the policy's exchange of channels 0 and 2
        // happens on output.
        private readonly (bool, bool) swizzleFlags = (false, TPolicy.SwizzleXyzwToZyxw);

        private static float[] CreateSrgbToLinear()
        {
            float[] table = new float[256];
            for (int i = 0; i < table.Length; ++i)
            {
                double c = i / 255.0;
                table[i] = (float)(c <= 0.04045 ? c / 12.92 : Math.Pow((c + 0.055) / 1.055, 2.4));
            }

            return table;
        }

        /// <summary>
        /// The three colour channels are decoded from sRGB to linear (scRGB) floats, alpha is
        /// scaled to [0, 1] as it is; then the policy's alpha and channel-order steps apply.
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixel4x32Float> dst, Point2Int32 srcOffset)
        {
            float[] table = srgbToLinear;
            foreach (var slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing))
            {
                RegionPtr<TPixel4x8> src = slice.Source;
                RegionPtr<TPixel4x32Float> dstSlice = slice.Destination;
                for (int y = 0; y < dstSlice.Height; ++y)
                {
                    for (int x = 0; x < dstSlice.Width; ++x)
                    {
                        uint bytes = Unsafe.BitCast<TPixel4x8, uint>(src[x, y]);
                        Vector4 v = new Vector4(
                            table[(byte)bytes],
                            table[(byte)(bytes >> 8)],
                            table[(byte)(bytes >> 16)],
                            (byte)(bytes >> 24) * (1.0f / 255.0f));
                        dstSlice[x, y] = Unsafe.BitCast<Vector4, TPixel4x32Float>(Pixel4x32FloatPolicy.Apply<TPolicy>(v));
                    }
                }
            }
        }
    }
}
