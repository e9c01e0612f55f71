/*
 * Replaces one lane of each four-float pixel with the matching byte of a packed 8-bit pixel,
 * scaled to [0, 1], walking the region pixel by pixel.
 */
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    internal static partial class Operators
    {
        public readonly partial struct SetChannel
        {
            /// <summary>
            /// Four-float pixels with one channel replaced by the same channel of 8-bit pixels,
            /// widened to a float in [0, 1] (byte / 255); the other channels come from the input.
            /// </summary>
            public static unsafe void Invoke(
                RegionPtr<Vector128<float>> output,
                RegionPtr<ColorRgba128Float> input,
                ChannelIndex channelIndex,
                RegionPtr<ColorRgba32> channelInput)
            {
                int channel = (int)channelIndex;
                // The unsigned cast also turns negative values into large ones, so only lanes 0 to
                // 3 pass.
                if ((uint)channel > 3)
                {
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }

                // Only output's size bounds the loops, and input and channelInput are read at the
                // same x, y, so each must cover it.
                for (int y = 0; y < output.Height; ++y)
                {
                    for (int x = 0; x < output.Width; ++x)
                    {
                        Vector128<float> pixel = Unsafe.BitCast<ColorRgba128Float, Vector128<float>>(input[x, y]);
                        uint bytes = Unsafe.BitCast<ColorRgba32, uint>(channelInput[x, y]);
                        // Shifting by channel * 8 brings that byte to the bottom; for example,
                        // channel 2 with byte 204 gives 204 / 255 = 0.8.
                        float value = (byte)(bytes >> (channel * 8)) * (1.0f / 255.0f);
                        output[x, y] = pixel.WithElement(channel, value);
                    }
                }
            }
        }
    }
}
