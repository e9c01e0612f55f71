using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

// The per-pixel rules behind ExtractChannel: each reads one channel (chosen by its policy) of every
// input pixel. Packed pixels (four bytes in a uint, four ushorts in a ulong) are shifted by the
// policy's offset; vector pixels give up the channel's lane.
internal static partial class Operators
{
    public readonly partial struct ExtractChannel
    {
        private readonly unsafe struct ImplUI8<TPolicy>
            : IUnaryOperator<ImplUI8<TPolicy>, uint, byte>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(byte* pOutput, uint* pInput, int length)
            {
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = (byte)(pInput[i] >> TPolicy.Xyzw32ChannelShift);
                }
            }
        }

        private readonly unsafe struct ImplUI16<TPolicy>
            : IUnaryOperator<ImplUI16<TPolicy>, ulong, ushort>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(ushort* pOutput, ulong* pInput, int length)
            {
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = (ushort)(pInput[i] >> TPolicy.Xyzw64ChannelShift);
                }
            }
        }

        private readonly unsafe struct ImplV128UI32<TPolicy>
            : IUnaryOperator<ImplV128UI32<TPolicy>, Vector128<uint>, uint>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(uint* pOutput, Vector128<uint>* pInput, int length)
            {
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = pInput[i].GetElement(TPolicy.Channel);
                }
            }
        }

        /// <summary>The float form shared by ImplF32Ch0 to ImplF32Ch3.</summary>
        private static unsafe class ImplF32Core
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke<TPolicy>(float* pOutput, Vector128<float>* pInput, int length)
                where TPolicy : IChannelPolicy
            {
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = pInput[i].GetElement(TPolicy.Channel);
                }
            }
        }
    }
}
