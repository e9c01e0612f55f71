/*
 * Converts pixel data between formats in three groups. One group narrows normalized 16-bit channel
 * values to 8-bit values through a chain of SIMD loops of shrinking width. A second group is thin
 * wrappers that send 128-bit float pixels through Xyzw128ToZyxw128.ImplFloat or
 * Xyzw128FloatToXyzw32.Impl, each with an UnPremultiply or UnPremultiplyAndSwizzle policy. The
 * third group is SetChannel, which replaces one of four channels per pixel. Each public overload
 * accepts RegionPtr, ExtentPtr or span containers and forwards them to Operator.Invoke. Where a
 * channel index is involved, a switch turns the runtime value into a compile-time policy type
 * argument before that hand-off.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.InteropServices;
using PaintDotNet.Imaging;

#pragma warning disable CS9191

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static partial class NormalizedUInt16ToNormalizedByte
    {
        /// <summary>
        /// Pointer-level kernel for the ushort-to-byte conversion. It writes one output byte per
        /// input ushort, so both pointers advance by the same element count at every step.
        /// </summary>
        private readonly struct Impl : IUnaryOperator<Impl, ushort, byte>
        {
            /// <summary>
            /// The caller must supply length readable ushorts at pInput and length writable bytes
            /// at pOutput. A length of zero or less writes nothing, because every loop below tests
            /// length before touching memory. Example: with length 75 on hardware that accelerates
            /// Vector512 and Vector256, one 64-element pass leaves 11. The 32-, 16- and 4-element
            /// loops are skipped, one 8-element pass leaves 3, and the scalar loop finishes the
            /// rest.
            /// </summary>
            public static unsafe void Invoke(
                byte* pOutput,
                ushort* pInput,
                int length)
            {
                // Widest tier: two 512-bit loads of 32 ushorts each are narrowed into one 64-byte
                // store.
                if (Vector512.IsHardwareAccelerated)
                {
                    // Runs as long as 64 or more elements remain, so it processes the bulk of the
                    // data on this hardware.
                    while (length >= 64)
                    {
                        Vector512<ushort> input0 = Vector512.Load(pInput);
                        Vector512<ushort> input1 = Vector512.Load(pInput + 32);
                        Vector512.Store(VectorUtil.ConvertNormalizedUInt16ToNormalizedByte(input0, input1), pOutput);
                        pOutput += 64;
                        pInput += 64;
                        length -= 64;
                    }
                }

                // This is a separate test from the one above because that loop leaves at most 63
                // elements. So this 32-element loop runs at most once here, using a single 512-bit
                // load that is narrowed to a 256-bit store.
                if (Vector512.IsHardwareAccelerated)
                {
                    while (length >= 32)
                    {
                        Vector512<ushort> input0 = Vector512.Load(pInput);
                        Vector256.Store(VectorUtil.ConvertNormalizedUInt16ToNormalizedByte(input0), pOutput);
                        pOutput += 32;
                        pInput += 32;
                        length -= 32;
                    }
                }
                else if (Vector256.IsHardwareAccelerated)
                {
                    while (length >= 32)
                    {
                        Vector256<ushort> input0 = Vector256.Load(pInput);
                        Vector256<ushort> input1 = Vector256.Load(pInput + 16);
                        Vector256.Store(VectorUtil.ConvertNormalizedUInt16ToNormalizedByte(input0, input1), pOutput);
                        pOutput += 32;
                        pInput += 32;
                        length -= 32;
                    }
                }

                // Handles a remaining block of 16 with one 256-bit load narrowed to a 128-bit
                // store. After the tiers above, fewer than 32 elements remain, so this runs at
                // most once on those paths.
                if (Vector256.IsHardwareAccelerated)
                {
                    while (length >= 16)
                    {
                        Vector256<ushort> input0 = Vector256.Load(pInput);
                        Vector128.Store(VectorUtil.ConvertNormalizedUInt16ToNormalizedByte(input0), pOutput);
                        pOutput += 16;
                        pInput += 16;
                        length -= 16;
                    }
                }

                // This loop has no acceleration check, so it is the 16-element path on machines
                // without Vector256 acceleration. When the Vector256 tier above ran, fewer than 16
                // elements remain and this loop does not execute.
                while (length >= 16)
                {
                    Vector128<ushort> input0 = Vector128.Load(pInput);
                    Vector128<ushort> input1 = Vector128.Load(pInput + 8);
                    Vector128.Store(VectorUtil.ConvertNormalizedUInt16ToNormalizedByte(input0, input1), pOutput);
                    pOutput += 16;
                    pInput += 16;
                    length -= 16;
                }

                // Eight ushorts fill exactly one 128-bit load. The narrowed result is written as
                // one 64-bit value covering the eight output bytes.
                while (length >= 8)
                {
                    Vector128<ushort> input0 = Vector128.Load(pInput);
                    *(long*)pOutput = (long)VectorUtil.ConvertNormalizedUInt16ToNormalizedByte(input0);
                    pOutput += 8;
                    pInput += 8;
                    length -= 8;
                }

                // Reads exactly four ushorts (8 bytes) as one ulong into the low lane, so the load
                // never goes past the last input element. CreateScalarUnsafe leaves the upper
                // lanes unspecified, and only the low 32 bits of the result are stored as the four
                // output bytes.
                while (length >= 4)
                {
                    Vector128<ushort> input0 = Vector128.CreateScalarUnsafe(*(ulong*)pInput).AsUInt16();
                    *(uint*)pOutput = (uint)VectorUtil.ConvertNormalizedUInt16ToNormalizedByte(input0);
                    pOutput += 4;
                    pInput += 4;
                    length -= 4;
                }

                // Scalar tail for the final 0 to 3 elements. It uses
                // ColorComponentUtil.Convert16UTo8U one value at a time.
                while (length > 0)
                {
                    *pOutput = ColorComponentUtil.Convert16UTo8U(*pInput);
                    ++pOutput;
                    ++pInput;
                    --length;
                }
            }
        }
    }

    /// <summary>
    /// Every overload forwards to Xyzw128ToZyxw128.ImplFloat with the UnPremultiply policy. Each
    /// pixel is one Vector128&lt;float&gt; of four channels, and the output has the same element
    /// type as the input.
    /// </summary>
    public readonly struct Pxyza128FloatToXyza128Float : IUnaryOperatorVector4Statics<float>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input)
        {
            // The implementation type is the only type argument needed here, because input and
            // output share the Vector128<float> element type.
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiply>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiply>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiply>>(output, input);
        }

        /// <summary>
        /// Single-pixel form, for callers that already hold one pixel in a register.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input)
        {
            return Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiply>>(input);
        }

        /// <summary>
        /// A Vector256&lt;float&gt; carries two 128-bit pixels side by side (256 / 128 = 2), which
        /// are handled in one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> inputX2)
        {
            return Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiply>>(inputX2);
        }

        /// <summary>
        /// A Vector512&lt;float&gt; carries four 128-bit pixels (512 / 128 = 4).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> inputX4)
        {
            return Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiply>>(inputX4);
        }
    }

    /// <summary>
    /// Packs each four-float pixel into one uint using Xyzw128FloatToXyzw32.Impl with the
    /// UnPremultiply policy. Only container overloads exist here, with no register-level forms.
    /// </summary>
    public static class Pxyza128FloatToXyza32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<uint> output,
            RegionPtr<Vector128<float>> input)
        {
            // Input and output element types differ (Vector128<float> in, uint out), so both are
            // named explicitly alongside the implementation type. The output container needs one
            // uint per input pixel.
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.UnPremultiply>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<uint> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.UnPremultiply>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<uint> output,
            ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.UnPremultiply>, Vector128<float>, uint>(output, input);
        }
    }

    /// <summary>
    /// Has the same shape as Pxyza128FloatToXyza128Float, but selects the UnPremultiplyAndSwizzle
    /// policy of Xyzw128ToZyxw128.ImplFloat.
    /// </summary>
    public readonly struct Pxyza128FloatToZyxa128Float : IUnaryOperatorVector4Statics<float>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input)
        {
            // Only the policy type argument separates this path from the non-swizzling one, so
            // behavior changes belong in the policy, not in these wrappers.
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiplyAndSwizzle>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiplyAndSwizzle>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiplyAndSwizzle>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input)
        {
            return Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiplyAndSwizzle>>(input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> inputX2)
        {
            return Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiplyAndSwizzle>>(inputX2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> inputX4)
        {
            return Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.UnPremultiplyAndSwizzle>>(inputX4);
        }
    }

    /// <summary>
    /// Packed-uint counterpart of Pxyza128FloatToZyxa128Float. It uses Xyzw128FloatToXyzw32.Impl
    /// with the UnPremultiplyAndSwizzle policy.
    /// </summary>
    public static class Pxyza128FloatToZyxa32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<uint> output,
            RegionPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.UnPremultiplyAndSwizzle>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<uint> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.UnPremultiplyAndSwizzle>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<uint> output,
            ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.UnPremultiplyAndSwizzle>, Vector128<float>, uint>(output, input);
        }
    }

    public readonly partial struct SetChannel
    {
        /// <summary>
        /// Generic core of SetChannel. TInputLoader and TChannelInputLoader turn each source
        /// element into a four-float pixel, so inputs in other formats can feed a float output. The
        /// switch maps X, Y, Z and W to Channel0Policy through Channel3Policy, which fixes the
        /// target channel as a type argument of Vector4FVector4FImpl. Any other ChannelIndex value
        /// throws an invalid-enum exception before anything is written.
        /// </summary>
        public static void Invoke<
            TInput,
            TInputLoader,
            TChannelInput,
            TChannelInputLoader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput> input,
            ChannelIndex channelIndex,
            RegionPtr<TChannelInput> channelInput)
            where TInput : unmanaged
            where TInputLoader : IVector4FloatLoader<TInput>
            where TChannelInput : unmanaged
            where TChannelInputLoader : IVector4FloatLoader<TChannelInput>
        {
            // A new ChannelIndex member would reach the default branch and throw until it gets a
            // case here, in every sibling overload below.
            switch (channelIndex)
            {
                case ChannelIndex.X: Operator.Invoke<Vector4FVector4FImpl<Channel0Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                case ChannelIndex.Y: Operator.Invoke<Vector4FVector4FImpl<Channel1Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                case ChannelIndex.Z: Operator.Invoke<Vector4FVector4FImpl<Channel2Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                case ChannelIndex.W: Operator.Invoke<Vector4FVector4FImpl<Channel3Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                default: throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// ExtentPtr form of the generic core, with identical channel dispatch.
        /// </summary>
        public static void Invoke<
            TInput,
            TInputLoader,
            TChannelInput,
            TChannelInputLoader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput> input,
            ChannelIndex channelIndex,
            ExtentPtr<TChannelInput> channelInput)
            where TInput : unmanaged
            where TInputLoader : IVector4FloatLoader<TInput>
            where TChannelInput : unmanaged
            where TChannelInputLoader : IVector4FloatLoader<TChannelInput>
        {
            switch (channelIndex)
            {
                case ChannelIndex.X: Operator.Invoke<Vector4FVector4FImpl<Channel0Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                case ChannelIndex.Y: Operator.Invoke<Vector4FVector4FImpl<Channel1Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                case ChannelIndex.Z: Operator.Invoke<Vector4FVector4FImpl<Channel2Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                case ChannelIndex.W: Operator.Invoke<Vector4FVector4FImpl<Channel3Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                default: throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Span form of the generic core, with identical channel dispatch. Input and channel spans
        /// are read-only, and only output is written.
        /// </summary>
        public static void Invoke<
            TInput,
            TInputLoader,
            TChannelInput,
            TChannelInputLoader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput> input,
            ChannelIndex channelIndex,
            ReadOnlySpan<TChannelInput> channelInput)
            where TInput : unmanaged
            where TInputLoader : IVector4FloatLoader<TInput>
            where TChannelInput : unmanaged
            where TChannelInputLoader : IVector4FloatLoader<TChannelInput>
        {
            switch (channelIndex)
            {
                case ChannelIndex.X: Operator.Invoke<Vector4FVector4FImpl<Channel0Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                case ChannelIndex.Y: Operator.Invoke<Vector4FVector4FImpl<Channel1Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                case ChannelIndex.Z: Operator.Invoke<Vector4FVector4FImpl<Channel2Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                case ChannelIndex.W: Operator.Invoke<Vector4FVector4FImpl<Channel3Policy>, TInput, TInputLoader, TChannelInput, TChannelInputLoader>(output, input, channelInput); break;
                default: throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Shortcut for the common case where all three containers already hold
        /// Vector128&lt;float&gt; pixels, so Vector4FloatLoader serves for both inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input,
            ChannelIndex channelIndex,
            RegionPtr<Vector128<float>> channelInput)
        {
            Invoke<Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input, channelIndex, channelInput);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input,
            ChannelIndex channelIndex,
            ExtentPtr<Vector128<float>> channelInput)
        {
            Invoke<Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input, channelIndex, channelInput);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input,
            ChannelIndex channelIndex,
            ReadOnlySpan<Vector128<float>> channelInput)
        {
            Invoke<Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input, channelIndex, channelInput);
        }

        /// <summary>
        /// Sets the chosen channel of every pixel to one float constant. The float is reinterpreted
        /// bit-for-bit as a uint, for example 1.0f becomes 0x3F800000, so the replacement is a
        /// plain bit copy with no arithmetic on the value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input,
            ChannelIndex channelIndex,
            float channelValue)
        {
            // output and input are viewed as Vector128<uint>, which has the same 16-byte size as
            // Vector128<float>, so pixel counts and layout are unchanged.
            Invoke(
                output.Cast<Vector128<uint>>(),
                input.Cast<Vector128<uint>>(),
                channelIndex,
                BitConverter.SingleToUInt32Bits(channelValue));
        }

        /// <summary>
        /// ExtentPtr form of the constant-value overload, with the same bit reinterpretation.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input,
            ChannelIndex channelIndex,
            float channelValue)
        {
            Invoke(
                output.Cast<Vector128<uint>>(),
                input.Cast<Vector128<uint>>(),
                channelIndex,
                BitConverter.SingleToUInt32Bits(channelValue));
        }

        /// <summary>
        /// Span form of the constant-value overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input,
            ChannelIndex channelIndex,
            float channelValue)
        {
            // MemoryMarshal.Cast between two 16-byte element types keeps each span's length
            // unchanged.
            Invoke(
                MemoryMarshal.Cast<Vector128<float>, Vector128<uint>>(output),
                MemoryMarshal.Cast<Vector128<float>, Vector128<uint>>(input),
                channelIndex,
                BitConverter.SingleToUInt32Bits(channelValue));
        }

        /// <summary>
        /// Takes one uint per pixel from channelInput and writes it into the chosen lane of the
        /// matching output pixel through Vector4Vector1Impl. Working on uint lanes copies raw bits,
        /// so the same path serves float data reinterpreted as uint. Unknown channel indices throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<uint>> output,
            RegionPtr<Vector128<uint>> input,
            ChannelIndex channelIndex,
            RegionPtr<uint> channelInput)
        {
            // The type arguments name the pixel type, the per-pixel channel element type and the
            // output type, in that order, for Operator.Invoke.
            switch (channelIndex)
            {
                case ChannelIndex.X: Operator.Invoke<Vector4Vector1Impl<Channel0Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.Y: Operator.Invoke<Vector4Vector1Impl<Channel1Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.Z: Operator.Invoke<Vector4Vector1Impl<Channel2Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.W: Operator.Invoke<Vector4Vector1Impl<Channel3Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                default: throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// ExtentPtr form of the per-pixel uint channel overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<uint>> output,
            ExtentPtr<Vector128<uint>> input,
            ChannelIndex channelIndex,
            ExtentPtr<uint> channelInput)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X: Operator.Invoke<Vector4Vector1Impl<Channel0Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.Y: Operator.Invoke<Vector4Vector1Impl<Channel1Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.Z: Operator.Invoke<Vector4Vector1Impl<Channel2Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.W: Operator.Invoke<Vector4Vector1Impl<Channel3Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                default: throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Span form of the per-pixel uint channel overload. channelInput holds one uint for each
        /// input pixel.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<uint>> output,
            ReadOnlySpan<Vector128<uint>> input,
            ChannelIndex channelIndex,
            ReadOnlySpan<uint> channelInput)
        {
            switch (channelIndex)
            {
                case ChannelIndex.X: Operator.Invoke<Vector4Vector1Impl<Channel0Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.Y: Operator.Invoke<Vector4Vector1Impl<Channel1Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.Z: Operator.Invoke<Vector4Vector1Impl<Channel2Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.W: Operator.Invoke<Vector4Vector1Impl<Channel3Policy>, Vector128<uint>, uint, Vector128<uint>>(output, input, channelInput); break;
                default: throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }

        /// <summary>
        /// Uses a single Vector128&lt;uint&gt; value for every pixel instead of a per-pixel source,
        /// passed to Vector4Vector4ConstImpl with the policy for the chosen channel. Unknown
        /// channel indices throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<uint>> output,
            RegionPtr<Vector128<uint>> input,
            ChannelIndex channelIndex,
            Vector128<uint> channelInput)
        {
            // Each case differs only in the policy type argument, so the selected lane is fixed at
            // compile time in the implementation.
            switch (channelIndex)
            {
                case ChannelIndex.X: Operator.Invoke<Vector4Vector4ConstImpl<Channel0Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.Y: Operator.Invoke<Vector4Vector4ConstImpl<Channel1Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.Z: Operator.Invoke<Vector4Vector4ConstImpl<Channel2Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput); break;
                case ChannelIndex.W: Operator.Invoke<Vector4Vector4ConstImpl<Channel3Policy>, Vector128<uint>, Vector128<uint>, Vector128<uint>>(output, input, channelInput); break;
                default: throw ExceptionUtil.InvalidEnumArgumentException(channelIndex, nameof(channelIndex));
            }
        }
    }
}
