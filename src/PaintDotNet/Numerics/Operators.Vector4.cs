/*
 * Converts between float pixel layouts. Xyz96FloatToXyza128Float widens three-float vectors to
 * four floats with the fourth set to 1, using its own SIMD kernel. The other types are thin entry
 * points that choose a generic Impl (Xyzw128ToZyxw128.ImplFloat or Xyzw128FloatToXyzw32.Impl)
 * together with a policy type, then hand the buffers to Operator.Invoke. Operator.Invoke then
 * drives that Impl over RegionPtr, ExtentPtr or span inputs, so each overload differs only in the
 * buffer shape it accepts.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    /// <summary>
    /// Turns each Vector3 into a Vector4 with W = 1, so (0.2, 0.4, 0.6) becomes (0.2, 0.4, 0.6, 1).
    /// </summary>
    public static class Xyz96FloatToXyza128Float
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector4> output,
            RegionPtr<Vector3> input)
        {
            // The three overloads differ only in buffer shape; Operator.Invoke hands Impl.Invoke
            // the pointers and element counts.
            Operator.Invoke<Impl, Vector3, Vector4>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector4> output,
            ExtentPtr<Vector3> input)
        {
            Operator.Invoke<Impl, Vector3, Vector4>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector4> output,
            ReadOnlySpan<Vector3> input)
        {
            Operator.Invoke<Impl, Vector3, Vector4>(output, input);
        }

        /// <summary>
        /// Kernel working on raw pointers; length counts Vector3 elements in and Vector4 elements
        /// out.
        /// </summary>
        private readonly struct Impl : IUnaryOperator<Impl, Vector3, Vector4>
        {
            /// <summary>
            /// Handles four pixels per pass, which is 12 floats, exactly three 128-bit loads, so
            /// the loads never read past the last input element.
            /// </summary>
            public static unsafe void Invoke(Vector4* pOutput, Vector3* pInput, int length)
            {
                while (length >= 4)
                {
                    // The three loads hold [x0 y0 z0 x1], [y1 z1 x2 y2] and [z2 x3 y3 z3].
                    var input = Vector128.Load<float>((float*)pInput);
                    var input2 = Vector128.Load<float>((float*)pInput + 4);
                    var input3 = Vector128.Load<float>((float*)pInput + 8);

                    // Keeps lanes 0 to 2 and puts 1 in lane 3, giving [x0 y0 z0 1].
                    var r0 = Vector128.ConditionalSelect(
                        Vector128.AsSingle(Vector128.Create(-1, -1, -1, 0)),
                        input,
                        Vector128<float>.One);

                    // The select takes lanes 0 and 1 from input2 and lanes 2 and 3 from input,
                    // giving [y1 z1 z0 x1]; shuffle (3,0,1,0) yields [x1 y1 z1 y1], whose last
                    // lane is replaced by 1 next.
                    var r1 = Vector128.Shuffle(
                        Vector128.ConditionalSelect(
                            Vector128.AsSingle(Vector128.Create(0, 0, -1, -1)),
                            input,
                            input2),
                        Vector128.Create(3, 0, 1, 0));

                    var r2 = Vector128.ConditionalSelect(
                        Vector128.AsSingle(Vector128.Create(-1, -1, -1, 0)),
                        r1,
                        Vector128<float>.One);

                    // The select gives [z2 z1 x2 y2], and shuffle (2,3,0,0) reorders it to [x2 y2
                    // z2 z2] before lane 3 is set to 1.
                    var r3 =
                        Vector128.Shuffle(
                            Vector128.ConditionalSelect(
                                Vector128.AsSingle(Vector128.Create(0, -1, -1, -1)),
                                input2,
                                input3),
                            Vector128.Create(2, 3, 0, 0));

                    var r4 = Vector128.ConditionalSelect(
                        Vector128.AsSingle(Vector128.Create(-1, -1, -1, 0)),
                        r3,
                        Vector128<float>.One);

                    // The select gives [1 x3 y3 z3], and rotating with (1,2,3,0) gives [x3 y3 z3
                    // 1] in one step.
                    var r5 =
                        Vector128.Shuffle(
                            Vector128.ConditionalSelect(
                                Vector128.AsSingle(Vector128.Create(0, -1, -1, -1)),
                                input3,
                                Vector128<float>.One),
                            Vector128.Create(1, 2, 3, 0));

                    // pOutput is a Vector4 pointer, so +1 moves 16 bytes and the four stores fill
                    // four consecutive pixels.
                    Vector128.Store(r0, (float*)(pOutput + 0));
                    Vector128.Store(r2, (float*)(pOutput + 1));
                    Vector128.Store(r4, (float*)(pOutput + 2));
                    Vector128.Store(r5, (float*)(pOutput + 3));

                    pOutput += 4;
                    pInput += 4;
                    length -= 4;
                }

                // Handles the 0 to 3 pixels left after the vector loop, one at a time.
                while (length > 0)
                {
                    var rgb = *pInput;
                    var rgba = new Vector4(rgb, 1.0f);
                    *pOutput = rgba;

                    pOutput++;
                    pInput++;
                    length--;
                }
            }
        }
    }

    /// <inheritdoc cref="Xyza128FloatToPxyza32" />
    public readonly struct Xyza128FloatToPxyza128Float :
        IUnaryOperatorVector4Statics<float>
    {
        /// <summary>
        /// Each pixel is a Vector128&lt;float&gt;, and the Premultiply policy is the only
        /// difference from Xyza128FloatToPzyxa128Float.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.Premultiply>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.Premultiply>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.Premultiply>>(output, input);
        }

        /// <summary>
        /// The single-value forms take one pixel, or two in a Vector256 and four in a Vector512,
        /// since each pixel is four floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input)
            => Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.Premultiply>>(input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> inputX2)
            => Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.Premultiply>>(inputX2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> inputX4)
            => Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.Premultiply>>(inputX4);
    }

    /// <summary>
    /// <para>
    /// Converts 128-bit Xyzw floats to 32-bit premultiplied-alpha.
    /// </para>
    /// </summary>
    public static class Xyza128FloatToPxyza32
    {
        /// <summary>
        /// Packs each four-float pixel into a uint using Xyzw128FloatToXyzw32.Impl with its
        /// Premultiply policy; input and output counts match one to one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<uint> output,
            RegionPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.Premultiply>, Vector128<float>, uint>(
                output,
                input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<uint> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.Premultiply>, Vector128<float>, uint>(
                output,
                input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<uint> output,
            ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.Premultiply>, Vector128<float>, uint>(
                output,
                input);
        }
    }

    public readonly partial struct Xyza128FloatToPzyxa128Float :
        IUnaryOperatorVector4Statics<float>
    {
        /// <summary>
        /// Same plumbing as Xyza128FloatToPxyza128Float, but with the PremultiplyAndSwizzle policy
        /// of Xyzw128ToZyxw128.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.PremultiplyAndSwizzle>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.PremultiplyAndSwizzle>>(output, input);
        }
    }
}
