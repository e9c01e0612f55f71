using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

// The per-pixel rules behind SetChannel: each replaces one channel (chosen by its policy) of every
// input pixel and keeps the other three. Packed pixels (four bytes in a uint, four ushorts in a
// ulong) are masked and shifted with the policy's constants; vector pixels take the channel's lane
// through a ConditionalSelect mask or WithElement.
internal static partial class Operators
{
    public readonly partial struct SetChannel
    {
        private readonly partial struct Channel0Policy
        {
            public static TVector4I32 CreateVector4IChannelMask<TVector4Ops, TVector4F32, TVector4I32>()
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Create(-1, 0, 0, 0);
        }

        private readonly partial struct Channel1Policy
        {
            public static TVector4I32 CreateVector4IChannelMask<TVector4Ops, TVector4F32, TVector4I32>()
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Create(0, -1, 0, 0);
        }

        private readonly partial struct Channel2Policy
        {
            public static TVector4I32 CreateVector4IChannelMask<TVector4Ops, TVector4F32, TVector4I32>()
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Create(0, 0, -1, 0);
        }

        private readonly partial struct Channel3Policy
        {
            public static TVector4I32 CreateVector4IChannelMask<TVector4Ops, TVector4F32, TVector4I32>()
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Create(0, 0, 0, -1);
        }

        /// <summary>Four bytes per pixel; one byte per pixel from the channel buffer.</summary>
        private readonly struct Vector4UI8Vector1UI8Impl<TPolicy>
            : IBinaryOperator<Vector4UI8Vector1UI8Impl<TPolicy>, uint, byte, uint>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(uint* pOutput, uint* pInput, byte* pChannelInput, int length)
            {
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = (pInput[i] & TPolicy.Xyzw32OtherChannelsMask) | ((uint)pChannelInput[i] << TPolicy.Xyzw32ChannelShift);
                }
            }
        }

        /// <summary>Four bytes per pixel; the same byte for every pixel.</summary>
        private readonly struct Vector4UI8Vector1UI8ConstImpl<TPolicy>
            : IBinaryOperatorExtentConstIntoExtent<Vector4UI8Vector1UI8ConstImpl<TPolicy>, uint, byte, uint>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(uint* pOutput, uint* pInput, byte channelValue, int length)
            {
                uint shifted = (uint)channelValue << TPolicy.Xyzw32ChannelShift;
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = (pInput[i] & TPolicy.Xyzw32OtherChannelsMask) | shifted;
                }
            }
        }

        /// <summary>Four ushorts per pixel; one ushort per pixel from the channel buffer.</summary>
        private readonly struct Vector4UI16Vector1UI16Impl<TPolicy>
            : IBinaryOperator<Vector4UI16Vector1UI16Impl<TPolicy>, ulong, ushort, ulong>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(ulong* pOutput, ulong* pInput, ushort* pChannelInput, int length)
            {
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = (pInput[i] & TPolicy.Xyzw64OtherChannelsMask) | ((ulong)pChannelInput[i] << TPolicy.Xyzw64ChannelShift);
                }
            }
        }

        /// <summary>Four ushorts per pixel; the same ushort for every pixel.</summary>
        private readonly struct Vector4UI16Vector1UI16ConstImpl<TPolicy>
            : IBinaryOperatorExtentConstIntoExtent<Vector4UI16Vector1UI16ConstImpl<TPolicy>, ulong, ushort, ulong>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(ulong* pOutput, ulong* pInput, ushort channelValue, int length)
            {
                ulong shifted = (ulong)channelValue << TPolicy.Xyzw64ChannelShift;
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = (pInput[i] & TPolicy.Xyzw64OtherChannelsMask) | shifted;
                }
            }
        }

        /// <summary>Four 32-bit lanes per pixel; the same value for the channel's lane of every pixel.</summary>
        private readonly struct Vector4ScalarConstImpl<TPolicy>
            : IBinaryOperatorExtentConstIntoExtent<Vector4ScalarConstImpl<TPolicy>, Vector128<uint>, uint, Vector128<uint>>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(Vector128<uint>* pOutput, Vector128<uint>* pInput, uint channelValue, int length)
            {
                Vector128<uint> condition = TPolicy.Xyzw128ChannelConditionVector128.AsUInt32();
                Vector128<uint> value = Vector128.Create(channelValue);
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = Vector128.ConditionalSelect(condition, value, pInput[i]);
                }
            }
        }

        /// <summary>
        /// Four 32-bit lanes per pixel; the channel's lane of one constant pixel goes into every
        /// pixel.
        /// </summary>
        private readonly struct Vector4Vector4ConstImpl<TPolicy>
            : IBinaryOperatorExtentConstIntoExtent<Vector4Vector4ConstImpl<TPolicy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(Vector128<uint>* pOutput, Vector128<uint>* pInput, Vector128<uint> channelInput, int length)
            {
                Vector128<uint> condition = TPolicy.Xyzw128ChannelConditionVector128.AsUInt32();
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = Vector128.ConditionalSelect(condition, channelInput, pInput[i]);
                }
            }
        }

        /// <summary>Four 32-bit lanes per pixel; one 32-bit value per pixel from the channel buffer.</summary>
        private readonly struct Vector4Vector1Impl<TPolicy>
            : IBinaryOperator<Vector4Vector1Impl<TPolicy>, Vector128<uint>, uint, Vector128<uint>>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(Vector128<uint>* pOutput, Vector128<uint>* pInput, uint* pChannelInput, int length)
            {
                Vector128<uint> condition = TPolicy.Xyzw128ChannelConditionVector128.AsUInt32();
                for (int i = 0; i < length; ++i)
                {
                    pOutput[i] = Vector128.ConditionalSelect(condition, Vector128.Create(pChannelInput[i]), pInput[i]);
                }
            }
        }

        /// <summary>
        /// Four float lanes per pixel, from any loadable formats; the channel's lane comes from the
        /// same lane of the channel pixel.
        /// </summary>
        private readonly struct Vector4FVector4FImpl<TPolicy>
            : IBinaryOperatorVector4F32<Vector4FVector4FImpl<TPolicy>>
            where TPolicy : IChannelPolicy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input, TVector4F32 channelInput)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.ConditionalSelect(TPolicy.CreateVector4IChannelMask<TVector4Ops, TVector4F32, TVector4I32>(), channelInput, input);
        }
    }
}
