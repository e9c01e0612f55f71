using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct ExtractChannel
    {
        #region Vector4F to float

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<float> output, RegionPtr<Vector128<float>> input, ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<ImplF32Ch0, Vector128<float>, float>(output, input);
                    break;
                
                case ChannelIndex.Y:
                    Operator.Invoke<ImplF32Ch1, Vector128<float>, float>(output, input);
                    break;
                
                case ChannelIndex.Z:
                    Operator.Invoke<ImplF32Ch2, Vector128<float>, float>(output, input);
                    break;
                
                case ChannelIndex.W:
                    Operator.Invoke<ImplF32Ch3, Vector128<float>, float>(output, input);
                    break;
                
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<float> output, ExtentPtr<Vector128<float>> input, ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<ImplF32Ch0, Vector128<float>, float>(output, input);
                    break;
                
                case ChannelIndex.Y:
                    Operator.Invoke<ImplF32Ch1, Vector128<float>, float>(output, input);
                    break;
                
                case ChannelIndex.Z:
                    Operator.Invoke<ImplF32Ch2, Vector128<float>, float>(output, input);
                    break;
                
                case ChannelIndex.W:
                    Operator.Invoke<ImplF32Ch3, Vector128<float>, float>(output, input);
                    break;
                
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<float> output, ReadOnlySpan<Vector128<float>> input, ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<ImplF32Ch0, Vector128<float>, float>(output, input);
                    break;
                
                case ChannelIndex.Y:
                    Operator.Invoke<ImplF32Ch1, Vector128<float>, float>(output, input);
                    break;
                
                case ChannelIndex.Z:
                    Operator.Invoke<ImplF32Ch2, Vector128<float>, float>(output, input);
                    break;
                
                case ChannelIndex.W:
                    Operator.Invoke<ImplF32Ch3, Vector128<float>, float>(output, input);
                    break;
                
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<uint> output, RegionPtr<Vector128<uint>> input, ChannelIndex channelIndex)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X:
                    Operator.Invoke<ImplV128UI32<Channel0Policy>, Vector128<uint>, uint>(output, input);
                    break;
                
                case ChannelIndex.Y:
                    Operator.Invoke<ImplV128UI32<Channel1Policy>, Vector128<uint>, uint>(output, input);
                    break;
                
                case ChannelIndex.Z:
                    Operator.Invoke<ImplV128UI32<Channel2Policy>, Vector128<uint>, uint>(output, input);
                    break;
                
                case ChannelIndex.W:
                    Operator.Invoke<ImplV128UI32<Channel3Policy>, Vector128<uint>, uint>(output, input);
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }
        #endregion
    }
}
