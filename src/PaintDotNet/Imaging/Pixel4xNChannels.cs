/*
 * Converts between a pixel's raw bits and a Vector4 by reinterpreting the whole pixel as one
 * unsigned integer and splitting or joining it with shifts, channel 0 in the low bits. Unpack
 * scales by 1/max; Pack clamps, scales by max and rounds, so Pack after Unpack gives back the same
 * levels.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Four-channel pixels of 8-bit or 16-bit unsigned normalized channels seen as four floats in
    /// [0, 1] (channel 0 first, in memory order), and back with rounding to the nearest level.
    /// </summary>
    internal static class Pixel4xNChannels
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4 Unpack8<TPixel>(TPixel pixel)
            where TPixel : unmanaged
        {
            // Unsafe.BitCast needs TPixel to be exactly 4 bytes here (8 in the 16-bit pair) and
            // throws NotSupportedException otherwise; a byte of 128 unpacks to about 0.50196.
            uint bytes = Unsafe.BitCast<TPixel, uint>(pixel);
            return new Vector4(
                (byte)bytes,
                (byte)(bytes >> 8),
                (byte)(bytes >> 16),
                (byte)(bytes >> 24)) * (1.0f / 255.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4 Unpack16<TPixel>(TPixel pixel)
            where TPixel : unmanaged
        {
            ulong words = Unsafe.BitCast<TPixel, ulong>(pixel);
            return new Vector4(
                (ushort)words,
                (ushort)(words >> 16),
                (ushort)(words >> 32),
                (ushort)(words >> 48)) * (1.0f / 65535.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TPixel Pack8<TPixel>(Vector4 value)
            where TPixel : unmanaged
        {
            // MathF.Round rounds halves to even, e.g. 0.5 becomes 127.5 and then 128; clamping
            // first keeps each level within 0 to 255, so it cannot spill into the next channel's
            // bits.
            Vector4 levels = Vector4.Clamp(value, Vector4.Zero, Vector4.One) * 255.0f;
            uint bytes = (uint)MathF.Round(levels.X)
                | ((uint)MathF.Round(levels.Y) << 8)
                | ((uint)MathF.Round(levels.Z) << 16)
                | ((uint)MathF.Round(levels.W) << 24);
            return Unsafe.BitCast<uint, TPixel>(bytes);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TPixel Pack16<TPixel>(Vector4 value)
            where TPixel : unmanaged
        {
            // The same steps at 16 bits: 0.5 becomes 32767.5, which rounds to 32768.
            Vector4 levels = Vector4.Clamp(value, Vector4.Zero, Vector4.One) * 65535.0f;
            ulong words = (ulong)MathF.Round(levels.X)
                | ((ulong)MathF.Round(levels.Y) << 16)
                | ((ulong)MathF.Round(levels.Z) << 32)
                | ((ulong)MathF.Round(levels.W) << 48);
            return Unsafe.BitCast<ulong, TPixel>(words);
        }
    }
}
