using System;
using ComputeSharp;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Shader helpers that pack two half-precision values into the 32 bits of one float channel.
    /// Rounding is directed, so a packed minimum never rises and a packed maximum never falls.
    /// </summary>
    internal static class HlslHelpers
    {
        /// <summary>
        /// The half-precision bits (in the low 16 bits) of the largest half value at or below each
        /// component.
        /// </summary>
        public static UInt4 Float32ToFloat16Floor(Float4 value)
        {
            return new UInt4(ToHalfFloor(value.X), ToHalfFloor(value.Y), ToHalfFloor(value.Z), ToHalfFloor(value.W));
        }

        /// <summary>
        /// The half-precision bits (in the low 16 bits) of the smallest half value at or above each
        /// component.
        /// </summary>
        public static UInt4 Float32ToFloat16Ceiling(Float4 value)
        {
            return new UInt4(ToHalfCeiling(value.X), ToHalfCeiling(value.Y), ToHalfCeiling(value.Z), ToHalfCeiling(value.W));
        }

        /// <summary>
        /// Puts <paramref name="low"/>'s 16 bits in the low half and <paramref name="high"/>'s in the
        /// high half of each channel, reinterpreted as a float.
        /// </summary>
        public static Float4 Pack2xFloat16IntoFloat32(UInt4 low, UInt4 high)
        {
            return Hlsl.AsFloat((low & 0xFFFFu) | (high << 16));
        }

        private static uint ToHalfFloor(float value)
        {
            Half half = (Half)value;
            if ((float)half > value)
            {
                half = Half.BitDecrement(half);
            }

            return BitConverter.HalfToUInt16Bits(half);
        }

        private static uint ToHalfCeiling(float value)
        {
            Half half = (Half)value;
            if ((float)half < value)
            {
                half = Half.BitIncrement(half);
            }

            return BitConverter.HalfToUInt16Bits(half);
        }
    }
}
