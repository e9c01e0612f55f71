/*
 * Holds per-channel constants for changing one channel of a four-channel value in three packings:
 * 8 bits per channel in a uint, 16 bits per channel in a ulong, and one 32-bit lane per channel in
 * a 128-bit vector. Each ChannelNPolicy struct sets these values for one channel. Its AND masks
 * keep every bit except that channel's, and its shifts move a value into that channel's position.
 * Generic code can take a policy as a type argument and read the values through the static
 * abstract members, with no instance.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct SetChannel
    {
        /// <summary>
        /// Generic code reads these static abstract members through a policy type argument, so each
        /// channel gets its own specialized path rather than a runtime switch on the channel index.
        /// </summary>
        private interface IChannelPolicy
        {
            /// <summary>
            /// Index of the channel, in the order of the x, y, z and w lanes; the shown policies
            /// return 1 to 3, and their condition vectors mark lane 0 for Channel0Policy.
            /// </summary>
            static abstract int Channel { get; }

            /// <summary>
            /// Bit offset of the channel's byte in a packed 32-bit value, 8 times Channel.
            /// </summary>
            static abstract int Xyzw32ChannelShift { get; }
            /// <summary>
            /// All ones except the channel's 8 bits, so an AND clears only that channel; for
            /// channel 1, 0x11223344 &amp; 0xFFFF00FF gives 0x11220044.
            /// </summary>
            static abstract uint Xyzw32OtherChannelsMask { get; }
            /// <summary>
            /// Broadcasts the 32-bit mask to every lane, so one AND clears the channel in 4, 8 or
            /// 16 packed values at once.
            /// </summary>
            static abstract Vector128<uint> Xyzw32OtherChannelsMaskVector128 { get; }
            static abstract Vector256<uint> Xyzw32OtherChannelsMaskVector256 { get; }
            static abstract Vector512<uint> Xyzw32OtherChannelsMaskVector512 { get; }

            /// <summary>
            /// Bit offset of the channel's 16-bit field in a packed 64-bit value, 16 times Channel.
            /// </summary>
            static abstract int Xyzw64ChannelShift { get; }
            /// <summary>
            /// All ones except the channel's 16 bits; for channel 2, 0xFFFF_0000_FFFF_FFFF clears
            /// bits 32 to 47.
            /// </summary>
            static abstract ulong Xyzw64OtherChannelsMask { get; }
            /// <summary>
            /// Broadcasts the 64-bit mask over 2, 4 or 8 ulong lanes.
            /// </summary>
            static abstract Vector128<ulong> Xyzw64OtherChannelsMaskVector128 { get; }
            static abstract Vector256<ulong> Xyzw64OtherChannelsMaskVector256 { get; }
            static abstract Vector512<ulong> Xyzw64OtherChannelsMaskVector512 { get; }

            /// <summary>
            /// All bits set in the channel's lane and zero in the other three, the form a
            /// Vector128.ConditionalSelect condition takes to pick that lane from one source and
            /// the rest from the other.
            /// </summary>
            static abstract Vector128<int> Xyzw128ChannelConditionVector128 { get; }
            /// <summary>
            /// The 256-bit and 512-bit forms repeat the four-lane pattern in every 128-bit block,
            /// so each four-channel value in a wider vector has the same channel chosen.
            /// </summary>
            static abstract Vector256<int> Xyzw128ChannelConditionVector256 { get; }
            static abstract Vector512<int> Xyzw128ChannelConditionVector512 { get; }

            /// <summary>
            /// Each policy builds its channel mask as the integer vector type that TVector4Ops ties
            /// to TVector4F32 through IVector4Ops.
            /// </summary>
            static abstract TVector4I32 CreateVector4IChannelMask<TVector4Ops, TVector4F32, TVector4I32>()
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>;
        }

        private readonly partial struct Channel0Policy : IChannelPolicy
        {
            /// <summary>
            /// Broadcasts channel 0's 64-bit mask over eight ulong lanes.
            /// </summary>
            public static Vector512<ulong> Xyzw64OtherChannelsMaskVector512 => Vector512.Create(Xyzw64OtherChannelsMask);
            /// <summary>
            /// Lane 0 is set, so this selects the first channel of each four-lane block.
            /// </summary>
            public static Vector128<int> Xyzw128ChannelConditionVector128 => Vector128.Create(-1, 0, 0, 0);
            public static Vector256<int> Xyzw128ChannelConditionVector256 => Vector256.Create(-1, 0, 0, 0, -1, 0, 0, 0);
            public static Vector512<int> Xyzw128ChannelConditionVector512 => Vector512.Create(-1, 0, 0, 0, -1, 0, 0, 0, -1, 0, 0, 0, -1, 0, 0, 0);
        }

        private readonly partial struct Channel1Policy : IChannelPolicy
        {
            /// <summary>
            /// Second channel, lane 1.
            /// </summary>
            public static int Channel => 1;

            /// <summary>
            /// 1 × 8; with mask 0xFFFF_00FF, (p &amp; mask) | (v &lt;&lt; 8) puts a byte v into
            /// bits 8 to 15 and keeps the other bytes.
            /// </summary>
            public static int Xyzw32ChannelShift => 8;
            public static uint Xyzw32OtherChannelsMask => 0xFFFF_00FF;
            public static Vector128<uint> Xyzw32OtherChannelsMaskVector128 => Vector128.Create(Xyzw32OtherChannelsMask);
            public static Vector256<uint> Xyzw32OtherChannelsMaskVector256 => Vector256.Create(Xyzw32OtherChannelsMask);
            public static Vector512<uint> Xyzw32OtherChannelsMaskVector512 => Vector512.Create(Xyzw32OtherChannelsMask);

            /// <summary>
            /// 1 × 16; mask 0xFFFF_FFFF_0000_FFFF clears bits 16 to 31 for a 16-bit value shifted
            /// by this amount.
            /// </summary>
            public static int Xyzw64ChannelShift => 16;
            public static ulong Xyzw64OtherChannelsMask => 0xFFFF_FFFF_0000_FFFF;
            public static Vector128<ulong> Xyzw64OtherChannelsMaskVector128 => Vector128.Create(Xyzw64OtherChannelsMask);
            public static Vector256<ulong> Xyzw64OtherChannelsMaskVector256 => Vector256.Create(Xyzw64OtherChannelsMask);
            public static Vector512<ulong> Xyzw64OtherChannelsMaskVector512 => Vector512.Create(Xyzw64OtherChannelsMask);

            /// <summary>
            /// Lane 1 set in each 128-bit block.
            /// </summary>
            public static Vector128<int> Xyzw128ChannelConditionVector128 => Vector128.Create(0, -1, 0, 0);
            public static Vector256<int> Xyzw128ChannelConditionVector256 => Vector256.Create(0, -1, 0, 0, 0, -1, 0, 0);
            public static Vector512<int> Xyzw128ChannelConditionVector512 => Vector512.Create(0, -1, 0, 0, 0, -1, 0, 0, 0, -1, 0, 0, 0, -1, 0, 0);
        }

        private readonly partial struct Channel2Policy : IChannelPolicy
        {
            /// <summary>
            /// Third channel, lane 2.
            /// </summary>
            public static int Channel => 2;

            /// <summary>
            /// 2 × 8; mask 0xFF00_FFFF clears bits 16 to 23.
            /// </summary>
            public static int Xyzw32ChannelShift => 16;
            public static uint Xyzw32OtherChannelsMask => 0xFF00_FFFF;
            public static Vector128<uint> Xyzw32OtherChannelsMaskVector128 => Vector128.Create(Xyzw32OtherChannelsMask);
            public static Vector256<uint> Xyzw32OtherChannelsMaskVector256 => Vector256.Create(Xyzw32OtherChannelsMask);
            public static Vector512<uint> Xyzw32OtherChannelsMaskVector512 => Vector512.Create(Xyzw32OtherChannelsMask);

            /// <summary>
            /// 2 × 16; the mask clears bits 32 to 47.
            /// </summary>
            public static int Xyzw64ChannelShift => 32;
            public static ulong Xyzw64OtherChannelsMask => 0xFFFF_0000_FFFF_FFFF;
            public static Vector128<ulong> Xyzw64OtherChannelsMaskVector128 => Vector128.Create(Xyzw64OtherChannelsMask);
            public static Vector256<ulong> Xyzw64OtherChannelsMaskVector256 => Vector256.Create(Xyzw64OtherChannelsMask);
            public static Vector512<ulong> Xyzw64OtherChannelsMaskVector512 => Vector512.Create(Xyzw64OtherChannelsMask);

            /// <summary>
            /// Lane 2 set in each 128-bit block.
            /// </summary>
            public static Vector128<int> Xyzw128ChannelConditionVector128 => Vector128.Create(0, 0, -1, 0);
            public static Vector256<int> Xyzw128ChannelConditionVector256 => Vector256.Create(0, 0, -1, 0, 0, 0, -1, 0);
            public static Vector512<int> Xyzw128ChannelConditionVector512 => Vector512.Create(0, 0, -1, 0, 0, 0, -1, 0, 0, 0, -1, 0, 0, 0, -1, 0);
        }

        private readonly partial struct Channel3Policy : IChannelPolicy
        {
            /// <summary>
            /// Fourth channel, lane 3, the top field of each packing.
            /// </summary>
            public static int Channel => 3;

            /// <summary>
            /// 3 × 8; mask 0x00FF_FFFF clears the top byte, bits 24 to 31.
            /// </summary>
            public static int Xyzw32ChannelShift => 24;
            public static uint Xyzw32OtherChannelsMask => 0x00FF_FFFF;
            public static Vector128<uint> Xyzw32OtherChannelsMaskVector128 => Vector128.Create(Xyzw32OtherChannelsMask);
            public static Vector256<uint> Xyzw32OtherChannelsMaskVector256 => Vector256.Create(Xyzw32OtherChannelsMask);
            public static Vector512<uint> Xyzw32OtherChannelsMaskVector512 => Vector512.Create(Xyzw32OtherChannelsMask);

            /// <summary>
            /// 3 × 16; the mask clears the top 16 bits, 48 to 63.
            /// </summary>
            public static int Xyzw64ChannelShift => 48;
            public static ulong Xyzw64OtherChannelsMask => 0x0000_FFFF_FFFF_FFFF;
            public static Vector128<ulong> Xyzw64OtherChannelsMaskVector128 => Vector128.Create(Xyzw64OtherChannelsMask);
            public static Vector256<ulong> Xyzw64OtherChannelsMaskVector256 => Vector256.Create(Xyzw64OtherChannelsMask);
            public static Vector512<ulong> Xyzw64OtherChannelsMaskVector512 => Vector512.Create(Xyzw64OtherChannelsMask);

            /// <summary>
            /// Lane 3 set in each 128-bit block.
            /// </summary>
            public static Vector128<int> Xyzw128ChannelConditionVector128 => Vector128.Create(0, 0, 0, -1);
            public static Vector256<int> Xyzw128ChannelConditionVector256 => Vector256.Create(0, 0, 0, -1, 0, 0, 0, -1);
            public static Vector512<int> Xyzw128ChannelConditionVector512 => Vector512.Create(0, 0, 0, -1, 0, 0, 0, -1, 0, 0, 0, -1, 0, 0, 0, -1);
        }
    }
}
