/*
 * Copies one channel out of each packed pixel into a separate buffer, or returns it from a single
 * value. The buffer overloads switch on the runtime ChannelIndex once. They pass a matching
 * channel-policy struct as a type argument to Operator.Invoke, paired with an implementation type
 * chosen by element layout: Vector128<uint> lanes to uint, 8-bit channels in a uint to byte, or
 * 16-bit channels in a ulong to ushort. Each policy exposes its channel number and bit shifts as
 * static abstract properties, so the channel is fixed per generic instantiation. The scalar
 * overloads at the end compute the same result directly from the enum's integer value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct ExtractChannel
    {
        /// <summary>
        /// Takes the selected uint lane from each Vector128&lt;uint&gt; element; output and input
        /// are extent pointers, and the element-wise loop is left to Operator.Invoke.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<uint> output,
            ExtentPtr<Vector128<uint>> input,
            ChannelIndex channelIndex)
        {
            // Each case differs only in the policy type argument: ChannelIndex.X maps to
            // Channel0Policy, and so on through W to Channel3Policy. One case per value yields
            // four separate instantiations.
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<
                        ImplV128UI32<Channel0Policy>,
                        Vector128<uint>,
                        uint>(
                            output,
                            input);
                    break;
                case ChannelIndex.Y:
                    Operator.Invoke<
                        ImplV128UI32<Channel1Policy>,
                        Vector128<uint>,
                        uint>(
                            output,
                            input);
                    break;
                case ChannelIndex.Z:
                    Operator.Invoke<
                        ImplV128UI32<Channel2Policy>,
                        Vector128<uint>,
                        uint>(
                            output,
                            input);
                    break;
                case ChannelIndex.W:
                    Operator.Invoke<
                        ImplV128UI32<Channel3Policy>,
                        Vector128<uint>,
                        uint>(
                            output,
                            input);
                    break;
                default:
                    // Any value other than X, Y, Z or W throws before Operator.Invoke runs, so
                    // output is left untouched.
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Span form of the Vector128&lt;uint&gt; to uint extraction; each output uint receives one
        /// lane of the matching input vector.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<uint> output,
            ReadOnlySpan<Vector128<uint>> input,
            ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<
                        ImplV128UI32<Channel0Policy>,
                        Vector128<uint>,
                        uint>(
                            output,
                            input);
                    break;
                case ChannelIndex.Y:
                    Operator.Invoke<
                        ImplV128UI32<Channel1Policy>,
                        Vector128<uint>,
                        uint>(
                            output,
                            input);
                    break;
                case ChannelIndex.Z:
                    Operator.Invoke<
                        ImplV128UI32<Channel2Policy>,
                        Vector128<uint>,
                        uint>(
                            output,
                            input);
                    break;
                case ChannelIndex.W:
                    Operator.Invoke<
                        ImplV128UI32<Channel3Policy>,
                        Vector128<uint>,
                        uint>(
                            output,
                            input);
                    break;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Byte extraction from uint pixels of four 8-bit channels, over region pointers, using
        /// ImplUI8 with the channel policy as its type argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<byte> output,
            RegionPtr<uint> input,
            ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<
                        ImplUI8<Channel0Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                case ChannelIndex.Y:
                    Operator.Invoke<
                        ImplUI8<Channel1Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                case ChannelIndex.Z:
                    Operator.Invoke<
                        ImplUI8<Channel2Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                case ChannelIndex.W:
                    Operator.Invoke<
                        ImplUI8<Channel3Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Extent-pointer form of the uint to byte extraction; dispatch and the invalid-channel
        /// throw match the region form.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<byte> output,
            ExtentPtr<uint> input,
            ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<
                        ImplUI8<Channel0Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                case ChannelIndex.Y:
                    Operator.Invoke<
                        ImplUI8<Channel1Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                case ChannelIndex.Z:
                    Operator.Invoke<
                        ImplUI8<Channel2Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                case ChannelIndex.W:
                    Operator.Invoke<
                        ImplUI8<Channel3Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Span form of the uint to byte extraction; each output byte comes from the matching input
        /// uint.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<byte> output,
            ReadOnlySpan<uint> input,
            ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<
                        ImplUI8<Channel0Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                case ChannelIndex.Y:
                    Operator.Invoke<
                        ImplUI8<Channel1Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                case ChannelIndex.Z:
                    Operator.Invoke<
                        ImplUI8<Channel2Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                case ChannelIndex.W:
                    Operator.Invoke<
                        ImplUI8<Channel3Policy>,
                        uint,
                        byte>(
                            output,
                            input);
                    break;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Region-pointer extraction of one 16-bit channel from ulong pixels holding four ushort
        /// channels, through ImplUI16.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<ushort> output,
            RegionPtr<ulong> input,
            ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<
                        ImplUI16<Channel0Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                case ChannelIndex.Y:
                    Operator.Invoke<
                        ImplUI16<Channel1Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                case ChannelIndex.Z:
                    Operator.Invoke<
                        ImplUI16<Channel2Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                case ChannelIndex.W:
                    Operator.Invoke<
                        ImplUI16<Channel3Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Extent-pointer form of the ulong to ushort extraction.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<ushort> output,
            ExtentPtr<ulong> input,
            ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<
                        ImplUI16<Channel0Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                case ChannelIndex.Y:
                    Operator.Invoke<
                        ImplUI16<Channel1Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                case ChannelIndex.Z:
                    Operator.Invoke<
                        ImplUI16<Channel2Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                case ChannelIndex.W:
                    Operator.Invoke<
                        ImplUI16<Channel3Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Span form of the ulong to ushort extraction; each output ushort comes from the matching
        /// input ulong.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<ushort> output,
            ReadOnlySpan<ulong> input,
            ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<
                        ImplUI16<Channel0Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                case ChannelIndex.Y:
                    Operator.Invoke<
                        ImplUI16<Channel1Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                case ChannelIndex.Z:
                    Operator.Invoke<
                        ImplUI16<Channel2Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                case ChannelIndex.W:
                    Operator.Invoke<
                        ImplUI16<Channel3Policy>,
                        ulong,
                        ushort>(
                            output,
                            input);
                    break;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Returns one float lane by treating the enum's integer value as the lane number.
        /// GetElement throws ArgumentOutOfRangeException for a value outside 0 to 3, where the
        /// buffer overloads throw InvalidEnumArgumentException instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Invoke(
            Vector128<float> input,
            ChannelIndex channelIndex)
        {
            return input.GetElement((int)channelIndex);
        }

        /// <summary>
        /// Treats the 16 floats as four consecutive 4-channel pixels and gathers the chosen channel
        /// of each into one Vector128, in pixel order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(
            Vector512<float> input,
            ChannelIndex channelIndex)
        {
            // Element cStart + 4k is channel cStart of pixel k; for a channel value of 2 the
            // gathered elements are 2, 6, 10 and 14.
            int cStart = (int)channelIndex;
            return Vector128.Create(
                input.GetElement(cStart),
                input.GetElement(cStart + 4),
                input.GetElement(cStart + 8),
                input.GetElement(cStart + 12));
        }

        /// <summary>
        /// Reads one 16-bit channel from a ulong holding four channels, with the enum's value
        /// picking which.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ushort Invoke(
            ulong input,
            ChannelIndex channelIndex)
        {
            // The shift moves the chosen channel into the low 16 bits and the ushort cast drops
            // everything above; a value of 3 shifts by 48 and returns bits 48 to 63.
            int cShift = (int)channelIndex * 16;
            return (ushort)(input >> cShift);
        }

        /// <summary>
        /// Reads one 8-bit channel from a uint holding four channels.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static byte Invoke(
            uint input,
            ChannelIndex channelIndex)
        {
            // Same scheme with 8-bit channels: a value of 1 shifts by 8, so 0xAABBCCDD becomes
            // 0x00AABBCC and the byte cast keeps 0xCC.
            int cShift = (int)channelIndex * 8;
            return (byte)(input >> cShift);
        }

        /// <summary>
        /// Static abstract members let generic code read a channel's constants through its type
        /// argument alone, with no instance, so each instantiation sees them as constants.
        /// </summary>
        private interface IChannelPolicy
        {
            /// <summary>
            /// Zero-based channel number, 0 through 3 across the four policies.
            /// </summary>
            public static abstract int Channel { get; }

            /// <summary>
            /// Bit offset of the channel inside a 32-bit value of four 8-bit channels, always
            /// Channel times 8.
            /// </summary>
            public static abstract int Xyzw32ChannelShift { get; }

            /// <summary>
            /// Bit offset inside a 64-bit value of four 16-bit channels, always Channel times 16.
            /// </summary>
            public static abstract int Xyzw64ChannelShift { get; }
        }

        /// <summary>
        /// Policy for ChannelIndex.X in the switches above: channel 0 with no shift, so the channel
        /// occupies the lowest byte or lowest 16 bits.
        /// </summary>
        private readonly unsafe struct Channel0Policy : IChannelPolicy
        {
            public static int Channel => 0;

            public static int Xyzw32ChannelShift => 0;

            public static int Xyzw64ChannelShift => 0;
        }

        /// <summary>
        /// Policy for Y: channel 1, the second byte of a uint (shift 8) or second 16-bit field of a
        /// ulong (shift 16).
        /// </summary>
        private readonly unsafe struct Channel1Policy : IChannelPolicy
        {
            public static int Channel => 1;

            public static int Xyzw32ChannelShift => 8;

            public static int Xyzw64ChannelShift => 16;
        }

        /// <summary>
        /// Policy for Z: channel 2, with shifts of 16 and 32.
        /// </summary>
        private readonly unsafe struct Channel2Policy : IChannelPolicy
        {
            public static int Channel => 2;

            public static int Xyzw32ChannelShift => 16;

            public static int Xyzw64ChannelShift => 32;
        }

        /// <summary>
        /// Policy for W: the top byte of a uint (shift 24) or the top 16 bits of a ulong (shift
        /// 48).
        /// </summary>
        private readonly unsafe struct Channel3Policy : IChannelPolicy
        {
            public static int Channel => 3;

            public static int Xyzw32ChannelShift => 24;

            public static int Xyzw64ChannelShift => 48;
        }

        /// <summary>
        /// Adapts ImplF32Core to the IUnaryOperator shape for channel 0 of Vector128&lt;float&gt;
        /// pixels to float; the Ch1, Ch2 and Ch3 structs below differ only in the policy they pass.
        /// </summary>
        private readonly unsafe struct ImplF32Ch0 : IUnaryOperator<
            ImplF32Ch0,
            Vector128<float>,
            float>
        {
            /// <summary>
            /// Forwards the pointers and length unchanged; all work happens in ImplF32Core, with
            /// Channel0Policy fixing the lane.
            /// </summary>
            public static void Invoke(
                float* pDst,
                Vector128<float>* pSrc,
                int length)
            {
                ImplF32Core.Invoke<Channel0Policy>(
                    pDst,
                    pSrc,
                    length);
            }
        }

        /// <summary>
        /// Channel 1 variant, forwarding the same way with Channel1Policy.
        /// </summary>
        private readonly unsafe struct ImplF32Ch1 : IUnaryOperator<
            ImplF32Ch1,
            Vector128<float>,
            float>
        {
            public static void Invoke(
                float* pDst,
                Vector128<float>* pSrc,
                int length)
            {
                ImplF32Core.Invoke<Channel1Policy>(
                    pDst,
                    pSrc,
                    length);
            }
        }

        private readonly unsafe struct ImplF32Ch2 : IUnaryOperator<
            ImplF32Ch2,
            Vector128<float>,
            float>
        {
            public static void Invoke(
                float* pDst,
                Vector128<float>* pSrc,
                int length)
            {
                ImplF32Core.Invoke<Channel2Policy>(
                    pDst,
                    pSrc,
                    length);
            }
        }

        /// <summary>
        /// Channel 3 variant, forwarding with Channel3Policy.
        /// </summary>
        private readonly unsafe struct ImplF32Ch3 : IUnaryOperator<
            ImplF32Ch3,
            Vector128<float>,
            float>
        {
            public static void Invoke(
                float* pDst,
                Vector128<float>* pSrc,
                int length)
            {
                ImplF32Core.Invoke<Channel3Policy>(
                    pDst,
                    pSrc,
                    length);
            }
        }
    }
}
