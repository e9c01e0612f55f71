/*
 * Replaces one channel of four-channel data and keeps the other three. The Span, ExtentPtr and
 * RegionPtr overloads switch on the runtime channel index and forward to Operator.Invoke with an
 * implementation type that is parameterized by one of four channel policy types, so the channel
 * becomes a compile-time type argument; unrecognized indices throw through ExceptionUtil. Six
 * layouts are routed: Vector128<uint> elements with a vector or uint constant; ulong elements with
 * ushort channel input from a buffer or a constant; and uint elements with byte channel input from
 * a buffer or a constant. The value overloads set a channel of a single value directly: float
 * vectors through WithElement on each 128-bit group, and packed integers through a clear mask and
 * a shift. Channel0Policy supplies the same shift and mask numbers that the packed-integer
 * formulas give for index 0.
 */
using PaintDotNet.ComponentModel;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    internal static partial class Operators
    {
        /// <summary>
        /// Element-wise implementation of Set channel for any input and output of the same primitive numeric type.
        /// </summary>
        public readonly partial struct SetChannel
        {
            /// <summary>
            /// This overload takes Vector128&lt;uint&gt; elements reached through ExtentPtr and a
            /// Vector128&lt;uint&gt; constant. The switch turns the runtime channelIndex into a
            /// policy type argument, so each branch calls its own generic instantiation of
            /// Operator.Invoke, which is fixed to one channel.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(ExtentPtr<Vector128<uint>> output, ExtentPtr<Vector128<uint>> input, ChannelIndex channelIndex, Vector128<uint> channelInput)
            {
                // All four cases have the same shape and differ only in the policy type: X, Y, Z
                // and W map to Channel0Policy through Channel3Policy, in that order.
                switch (channelIndex)
                {
                    // X pairs with Channel0Policy, whose Channel is 0 and whose shifts are 0.
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4Vector4ConstImpl<Channel0Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4Vector4ConstImpl<Channel1Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4Vector4ConstImpl<Channel2Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4Vector4ConstImpl<Channel3Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput);
                        break;

                    // Any other value, such as an integer cast to ChannelIndex, lands here and
                    // throws before any Operator call runs, so nothing is written to output.
                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Same dispatch and the same generic arguments as the ExtentPtr overload above. Output
            /// is a writable Span and input is a ReadOnlySpan.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(Span<Vector128<uint>> output, ReadOnlySpan<Vector128<uint>> input, ChannelIndex channelIndex, Vector128<uint> channelInput)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4Vector4ConstImpl<Channel0Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4Vector4ConstImpl<Channel1Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4Vector4ConstImpl<Channel2Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4Vector4ConstImpl<Channel3Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput);
                        break;

                    // As in every overload here, an unrecognized channel index throws before
                    // output is touched.
                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// RegionPtr form for Vector128&lt;uint&gt; elements. The channel source is a single
            /// uint rather than a whole Vector128. It is handed to Vector4ScalarConstImpl, whose
            /// generic argument for the channel operand is uint.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(RegionPtr<Vector128<uint>> output, RegionPtr<Vector128<uint>> input, ChannelIndex channelIndex, uint channelValue)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        // The generic arguments are the implementation type followed by the three
                        // element types: Vector128<uint>, uint and Vector128<uint>.
                        Operator.Invoke<Vector4ScalarConstImpl<Channel0Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel1Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel2Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel3Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// ExtentPtr twin of the scalar-constant overload. The implementation type and generic
            /// arguments are identical; only the container type differs.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(ExtentPtr<Vector128<uint>> output, ExtentPtr<Vector128<uint>> input, ChannelIndex channelIndex, uint channelValue)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel0Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel1Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel2Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel3Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Span/ReadOnlySpan twin of the scalar-constant overload, with the same generic
            /// arguments in each branch.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(Span<Vector128<uint>> output, ReadOnlySpan<Vector128<uint>> input, ChannelIndex channelIndex, uint channelValue)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel0Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel1Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel2Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4ScalarConstImpl<Channel3Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelValue);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Elements here are ulong values, which the ulong value overload below treats as four
            /// 16-bit channels. The channel source is a RegionPtr of ushort rather than a single
            /// constant, and it goes to Vector4UI16Vector1UI16Impl.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(RegionPtr<ulong> output, RegionPtr<ulong> input, ChannelIndex channelIndex, RegionPtr<ushort> channelInput)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        // The element types are ulong, ushort and ulong, so the channel source has
                        // one 16-bit value type while input and output share the packed 64-bit
                        // type.
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel0Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel1Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel2Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel3Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// ExtentPtr version of the ushort-buffer overload, with the same implementation type
            /// and element types.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(ExtentPtr<ulong> output, ExtentPtr<ulong> input, ChannelIndex channelIndex, ExtentPtr<ushort> channelInput)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel0Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel1Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel2Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel3Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Span version of the ushort-buffer overload. The channel source is a
            /// ReadOnlySpan&lt;ushort&gt; next to the ReadOnlySpan&lt;ulong&gt; input.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(Span<ulong> output, ReadOnlySpan<ulong> input, ChannelIndex channelIndex, ReadOnlySpan<ushort> channelInput)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel0Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel1Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel2Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI16Vector1UI16Impl<Channel3Policy>, ulong, ushort, ulong>(output, input, channelInput);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Packed ulong elements with a single ushort constant. The call switches to
            /// Vector4UI16Vector1UI16ConstImpl, which takes the bare channelValue instead of a
            /// buffer.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(RegionPtr<ulong> output, RegionPtr<ulong> input, ChannelIndex channelIndex, ushort channelValue)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel0Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel1Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel2Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel3Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// ExtentPtr version of the ushort-constant overload.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(ExtentPtr<ulong> output, ExtentPtr<ulong> input, ChannelIndex channelIndex, ushort channelValue)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel0Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel1Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel2Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel3Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Span version of the ushort-constant overload. The generic arguments match the
            /// RegionPtr and ExtentPtr forms exactly.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(Span<ulong> output, ReadOnlySpan<ulong> input, ChannelIndex channelIndex, ushort channelValue)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel0Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel1Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel2Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI16Vector1UI16ConstImpl<Channel3Policy>, ulong, ushort, ulong>(output, input, channelValue);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Elements here are uint values, which the uint value overload below treats as four
            /// 8-bit channels. The channel source is a RegionPtr of byte, handed to
            /// Vector4UI8Vector1UI8Impl.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(RegionPtr<uint> output, RegionPtr<uint> input, ChannelIndex channelIndex, RegionPtr<byte> channelInput)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        // The element types are uint, byte and uint, the 8-bit counterpart of the
                        // ulong/ushort overloads above.
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel0Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel1Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel2Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel3Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// ExtentPtr version of the byte-buffer overload.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(ExtentPtr<uint> output, ExtentPtr<uint> input, ChannelIndex channelIndex, ExtentPtr<byte> channelInput)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel0Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel1Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel2Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel3Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Span version of the byte-buffer overload, with ReadOnlySpan&lt;byte&gt; as the
            /// channel source.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(Span<uint> output, ReadOnlySpan<uint> input, ChannelIndex channelIndex, ReadOnlySpan<byte> channelInput)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel0Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel1Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel2Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI8Vector1UI8Impl<Channel3Policy>, uint, byte, uint>(output, input, channelInput);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Packed uint elements with a single byte constant, routed to
            /// Vector4UI8Vector1UI8ConstImpl.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(RegionPtr<uint> output, RegionPtr<uint> input, ChannelIndex channelIndex, byte channelValue)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel0Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel1Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel2Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel3Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// ExtentPtr version of the byte-constant overload.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(ExtentPtr<uint> output, ExtentPtr<uint> input, ChannelIndex channelIndex, byte channelValue)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel0Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel1Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel2Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel3Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Span version of the byte-constant overload. It is the last of the switch-based
            /// dispatchers; the overloads after it work on single values.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Invoke(Span<uint> output, ReadOnlySpan<uint> input, ChannelIndex channelIndex, byte channelValue)
            {
                switch (channelIndex)
                {
                    case ChannelIndex.X:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel0Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    case ChannelIndex.Y:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel1Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    case ChannelIndex.Z:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel2Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    case ChannelIndex.W:
                        Operator.Invoke<Vector4UI8Vector1UI8ConstImpl<Channel3Policy>, uint, byte, uint>(output, input, channelValue);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
                }
            }
            /// <summary>
            /// Implementation for <see cref="Vector128{Single}"/> input with <see cref="float"/> channel input.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static Vector128<float> Invoke(Vector128<float> input, ChannelIndex channelIndex, float channelValue)
            {
                // WithElement returns a new vector with one lane replaced; the input vector is a
                // value and is not modified. For example, input (1, 2, 3, 4) with index 2 and
                // value 9 gives (1, 2, 9, 4). WithElement throws ArgumentOutOfRangeException for
                // an index outside 0 to 3, so the cast channel index must be a lane number.
                return Vector128.WithElement(input, (int)channelIndex, channelValue);
            }
            /// <summary>
            /// Implementation for <see cref="Vector128{Single}"/> input with <see cref="Vector128{Single}"/> channel input.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static Vector128<float> Invoke(Vector128<float> input, ChannelIndex channelIndex, Vector128<float> channelInput)
            {
                // The replacement is read from the same lane of channelInput, so the other three
                // lanes of channelInput are ignored. For example, input (1, 2, 3, 4), channelInput
                // (5, 6, 7, 8) and index 3 give (1, 2, 3, 8).
                return Vector128.WithElement(input, (int)channelIndex, Vector128.GetElement(channelInput, (int)channelIndex));
            }
            /// <summary>
            /// Implementation for <see cref="Vector256{Single}"/> input and channel input.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static Vector256<float> Invoke(Vector256<float> input, ChannelIndex channelIndex, Vector256<float> channelInput)
            {
                // Splits both vectors into two 128-bit groups of four floats and applies the same
                // index to each group, so one lane per group changes. For example, index 1
                // replaces elements 1 and 5 with elements 1 and 5 of channelInput.
                return Vector256.Create(Invoke(input.GetLower(), channelIndex, channelInput.GetLower()),
                                        Invoke(input.GetUpper(), channelIndex, channelInput.GetUpper()));
            }
            /// <summary>
            /// Implementation for <see cref="Vector512{Single}"/> input and channel input.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static Vector512<float> Invoke(Vector512<float> input, ChannelIndex channelIndex, Vector512<float> channelInput)
            {
                // Here GetLower and GetUpper return Vector256 halves, so each half goes through
                // the Vector256 overload and then down to 128-bit groups. With index 1, elements
                // 1, 5, 9 and 13 are replaced.
                return Vector512.Create(Invoke(input.GetLower(), channelIndex, channelInput.GetLower()),
                                        Invoke(input.GetUpper(), channelIndex, channelInput.GetUpper()));
            }
            /// <summary>
            /// Treats the ulong as four 16-bit channels, with channel n in bits 16n to 16n+15. The
            /// index is not range-checked here, so callers pass 0 to 3.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static ulong Invoke(ulong input, ChannelIndex channelIndex, ushort channelValue)
            {
                // The shift is the bit offset of the channel: index 2 gives 32.
                int xyzwByteShift16 = (int)channelIndex * 16;

                // 0xFFFFul is a ulong literal, so a shift of 32 or 48 stays within 64 bits. For a
                // shift of 32, the mask is ~0x0000FFFF00000000, which is 0xFFFF0000FFFFFFFF.
                ulong otherChannelsMask = unchecked(~(0xFFFFul << xyzwByteShift16));
                // Zeroes the 16 target bits and keeps the other three channels as they were.
                ulong maskedOutput = input & otherChannelsMask;

                // The cast to ulong must come before the shift. A ushort operand would otherwise
                // be promoted to int, and int shifts use only the low five bits of the count, so a
                // shift of 48 would act as 16 and a shift of 32 as 0.
                ulong shiftedChannelInput = (ulong)channelValue << xyzwByteShift16;

                // The target bits of maskedOutput are already zero, so the OR places the value
                // exactly. For example, input 0x4444333322221111 with index 2 and value 0xABCD
                // gives 0x4444ABCD22221111.
                return maskedOutput | shiftedChannelInput;
            }
            /// <summary>
            /// The 8-bit version of the method above: the uint holds four byte channels, with
            /// channel n in bits 8n to 8n+7. The index is again unchecked.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static uint Invoke(uint input, ChannelIndex channelIndex, byte channelValue)
            {
                // Index 1 gives a shift of 8, and index 3 gives 24.
                int xyzwByteShift8 = (int)channelIndex * 8;

                // With a shift of 8, 0xFFu << 8 is 0xFF00, so the mask is 0xFFFF00FF. The u suffix
                // keeps the whole expression in uint.
                uint otherChannelsMask = unchecked(~(0xFFu << xyzwByteShift8));
                uint maskedOutput = input & otherChannelsMask;

                // Casting to uint before the shift keeps the arithmetic unsigned. Without it, the
                // promoted int would have its sign bit set when 0xFF is shifted by 24.
                uint shiftedChannelInput = (uint)channelValue << xyzwByteShift8;

                // For example, input 0x11223344 with index 1 and value 0xAB gives 0x1122AB44.
                return maskedOutput | shiftedChannelInput;
            }
            private readonly partial struct Channel0Policy : IChannelPolicy
            {
                /// <summary>
                /// These constants are the packed-integer formulas evaluated at index 0: the shift
                /// is 0 * 8 or 0 * 16, the 32-bit mask is ~0xFF and the 64-bit mask is ~0xFFFF.
                /// </summary>
                public static int Channel => 0;
                /// <summary>
                /// Channel 0 is the lowest byte of the uint, so its value needs no shift.
                /// </summary>
                public static int Xyzw32ChannelShift => unchecked(0);
                /// <summary>
                /// Keeps the upper three bytes and clears the low byte, matching ~(0xFFu &lt;&lt;
                /// 0) in the uint value overload.
                /// </summary>
                public static uint Xyzw32OtherChannelsMask => unchecked(0xFFFFFF00);
                /// <summary>
                /// Broadcasts the 32-bit mask to all four uint lanes. Because this is an
                /// expression-bodied property, Vector128.Create runs on every get.
                /// </summary>
                public static Vector128<uint> Xyzw32OtherChannelsMaskVector128 => Vector128.Create(Xyzw32OtherChannelsMask);
                /// <summary>
                /// The same mask across eight uint lanes.
                /// </summary>
                public static Vector256<uint> Xyzw32OtherChannelsMaskVector256 => Vector256.Create(Xyzw32OtherChannelsMask);
                /// <summary>
                /// The same mask across sixteen uint lanes.
                /// </summary>
                public static Vector512<uint> Xyzw32OtherChannelsMaskVector512 => Vector512.Create(Xyzw32OtherChannelsMask);
                /// <summary>
                /// Channel 0 occupies the low 16 bits of the ulong, so its shift is also 0.
                /// </summary>
                public static int Xyzw64ChannelShift => unchecked(0);
                /// <summary>
                /// Keeps the upper three 16-bit channels and clears the low one, matching
                /// ~(0xFFFFul &lt;&lt; 0) in the ulong value overload.
                /// </summary>
                public static ulong Xyzw64OtherChannelsMask => unchecked(0xFFFFFFFFFFFF0000);
                /// <summary>
                /// Broadcasts the 64-bit mask to both ulong lanes of a Vector128.
                /// </summary>
                public static Vector128<ulong> Xyzw64OtherChannelsMaskVector128 => Vector128.Create(Xyzw64OtherChannelsMask);
                /// <summary>
                /// The same mask across four ulong lanes.
                /// </summary>
                public static Vector256<ulong> Xyzw64OtherChannelsMaskVector256 => Vector256.Create(Xyzw64OtherChannelsMask);
            }
        }
    }
}
