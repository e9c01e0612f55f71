/*
 * Groups element-wise numeric operations (addition, clamping, copying and division) as nested
 * structs whose static Invoke overloads accept the same operation over several buffer shapes. The
 * shapes are RegionPtr, ExtentPtr and span triples, a buffer combined with one constant, and lone
 * Vector128, Vector256 or Vector512 values. Each overload is a one-line forwarder that picks an
 * implementation struct and hands it to Operator.Invoke as a type argument, so the shared driver
 * is reused and the implementation struct supplies only the per-run or per-value work. The generic
 * scalar paths end in TensorPrimitives or a raw byte copy over pointer-plus-length runs. The
 * Vector128 paths go through Vector4Impl, Vector2Impl or ImplVec128, optionally with a loader type
 * that reads a different input element type.
 */
using System;
using System.Numerics;
using System.Numerics.Tensors;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

#pragma warning disable format
#pragma warning disable 8619
#pragma warning disable 8602

internal static partial class Operators
{
    public readonly partial struct Add
        : IBinaryOperatorVector4FStatics
        , IBinaryOperatorVectorStatics<float>
        , IBinaryOperatorVector4IStatics
        , IBinaryOperatorVectorStatics<int>
    {
        /// <summary>
        /// Generic path for any unmanaged T with a + operator and an additive identity; those two
        /// constraints are exactly what TensorPrimitives.Add&lt;T&gt; demands, which lets
        /// Impl&lt;T&gt; call it directly with the pointer-plus-length runs it receives from
        /// Operator.Invoke.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> input1, RegionPtr<T> input2) where T : unmanaged, IAdditionOperators<T, T, T>, IAdditiveIdentity<T, T> =>
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// ExtentPtr variant; like every overload here it is marked for aggressive inlining, so the
        /// wrapper normally adds no call on top of Operator.Invoke.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> input1, ExtentPtr<T> input2) where T : unmanaged, IAdditionOperators<T, T, T>, IAdditiveIdentity<T, T> =>
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// Span variant; for integer T the sum wraps instead of throwing, e.g. int.MaxValue + 1
        /// gives int.MinValue, because TensorPrimitives uses T's unchecked + operator.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> input1, ReadOnlySpan<T> input2) where T : unmanaged, IAdditionOperators<T, T, T>, IAdditiveIdentity<T, T> =>
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// Constant overloads add the single value input2 to every element of input1; Impl&lt;T&gt;
        /// maps them to the TensorPrimitives.Add overload taking a scalar, e.g. input1 {1, 2, 3}
        /// with input2 = 10 gives {11, 12, 13}.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> input1, T input2) where T : unmanaged, IAdditionOperators<T, T, T>, IAdditiveIdentity<T, T> =>
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> input1, T input2) where T : unmanaged, IAdditionOperators<T, T, T>, IAdditiveIdentity<T, T> =>
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> input1, T input2) where T : unmanaged, IAdditionOperators<T, T, T>, IAdditiveIdentity<T, T> =>
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// Vector128&lt;float&gt; overloads treat each element as one four-lane value and route to
        /// Vector4Impl instead of Impl&lt;T&gt;, so the TensorPrimitives path is not used for them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> input1, RegionPtr<Vector128<float>> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        /// <summary>
        /// Loader variants let the inputs be another unmanaged type: TInput1Loader and
        /// TInput2Loader, each an IVector4FloatLoader, are passed through to Operator.Invoke for
        /// reading TInput1 and TInput2 while the output stays Vector128&lt;float&gt;. The two
        /// loaders are chosen independently, so each input may have its own element type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(RegionPtr<Vector128<float>> output, RegionPtr<TInput1> input1, RegionPtr<TInput2> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged where TInput2Loader : IVector4FloatLoader<TInput2> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input1, ExtentPtr<Vector128<float>> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TInput1> input1, ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged where TInput2Loader : IVector4FloatLoader<TInput2> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input1, ReadOnlySpan<Vector128<float>> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(Span<Vector128<float>> output, ReadOnlySpan<TInput1> input1, ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged where TInput2Loader : IVector4FloatLoader<TInput2> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> input1, Vector128<float> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        /// <summary>
        /// Buffer-plus-constant with a loader: only input1 needs a loader, since input2 is already
        /// a Vector128&lt;float&gt; and is used with every element.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(RegionPtr<Vector128<float>> output, RegionPtr<TInput1> input1, Vector128<float> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4FloatLoader<TInput1> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input1, Vector128<float> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TInput1> input1, Vector128<float> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4FloatLoader<TInput1> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input1, Vector128<float> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(Span<Vector128<float>> output, ReadOnlySpan<TInput1> input1, Vector128<float> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4FloatLoader<TInput1> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);

        /// <summary>
        /// Single-value forms do no buffer work and return the result directly, which suits use
        /// inside other vector loops.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input1, Vector128<float> input2) =>
            Operator.Invoke<Vector4Impl>(input1, input2);

        /// <summary>
        /// A Vector256&lt;float&gt; holds eight floats, i.e. two four-lane groups, which the x2
        /// parameter names mark.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> input1x2, Vector256<float> input2x2) =>
            Operator.Invoke<Vector4Impl>(input1x2, input2x2);

        /// <summary>
        /// A Vector512&lt;float&gt; holds sixteen floats, four groups of four, as the x4 names
        /// indicate.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> input1x4, Vector512<float> input2x4) =>
            Operator.Invoke<Vector4Impl>(input1x4, input2x4);

        /// <summary>
        /// The Vector128&lt;int&gt; family mirrors the float overloads one for one, with
        /// IVector4Int32Loader in place of the float loader; the same Vector4Impl type is named for
        /// both, and the element type of the arguments decides which Operator.Invoke overload is
        /// bound.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<int>> output, RegionPtr<Vector128<int>> input1, RegionPtr<Vector128<int>> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        /// <summary>
        /// Each int loader is constrained separately, so input1 and input2 can be read from
        /// different source types while both produce four-int values for the output.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(RegionPtr<Vector128<int>> output, RegionPtr<TInput1> input1, RegionPtr<TInput2> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged where TInput2Loader : IVector4Int32Loader<TInput2> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<int>> output, ExtentPtr<Vector128<int>> input1, ExtentPtr<Vector128<int>> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(ExtentPtr<Vector128<int>> output, ExtentPtr<TInput1> input1, ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged where TInput2Loader : IVector4Int32Loader<TInput2> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<int>> output, ReadOnlySpan<Vector128<int>> input1, ReadOnlySpan<Vector128<int>> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(Span<Vector128<int>> output, ReadOnlySpan<TInput1> input1, ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged where TInput2Loader : IVector4Int32Loader<TInput2> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<int>> output, RegionPtr<Vector128<int>> input1, Vector128<int> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(RegionPtr<Vector128<int>> output, RegionPtr<TInput1> input1, Vector128<int> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4Int32Loader<TInput1> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<int>> output, ExtentPtr<Vector128<int>> input1, Vector128<int> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(ExtentPtr<Vector128<int>> output, ExtentPtr<TInput1> input1, Vector128<int> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4Int32Loader<TInput1> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<int>> output, ReadOnlySpan<Vector128<int>> input1, Vector128<int> input2) =>
            Operator.Invoke<Vector4Impl>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(Span<Vector128<int>> output, ReadOnlySpan<TInput1> input1, Vector128<int> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4Int32Loader<TInput1> =>
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);

        /// <summary>
        /// Int single-value forms; as with floats, the 256- and 512-bit widths carry two and four
        /// groups of four ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Invoke(Vector128<int> input1, Vector128<int> input2) =>
            Operator.Invoke<Vector4Impl>(input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Invoke(Vector256<int> input1x2, Vector256<int> input2x2) =>
            Operator.Invoke<Vector4Impl>(input1x2, input2x2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Invoke(Vector512<int> input1x4, Vector512<int> input2x4) =>
            Operator.Invoke<Vector4Impl>(input1x4, input2x4);

        /// <summary>
        /// Scalar implementation passed to Operator.Invoke as a type argument; it implements both
        /// the buffer-buffer and the buffer-constant interfaces, so this one type serves all six
        /// generic Invoke overloads above.
        /// </summary>
        private readonly struct Impl<T>
            : IBinaryOperator<Impl<T>, T, T, T>
            , IBinaryOperatorExtentConstIntoExtent<Impl<T>, T, T, T>
            where T : unmanaged, IAdditionOperators<T, T, T>, IAdditiveIdentity<T, T>
        {
            /// <summary>
            /// Wraps the three raw pointers as spans of the same length and lets TensorPrimitives
            /// do the vectorized sum; output may be the same buffer as an input for in-place work.
            /// length must not exceed any buffer's real size, since spans built from pointers carry
            /// no bounds of their own.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public unsafe static void Invoke(T* pOutput, T* pInput1, T* pInput2, int length) =>
                TensorPrimitives.Add<T>(
                    ReadOnlySpan.Create<T>(pInput1, length), ReadOnlySpan.Create<T>(pInput2, length), Span.Create<T>(pOutput, length));

            /// <summary>
            /// Constant form: one span over input1 plus the scalar input2, which TensorPrimitives
            /// adds to each element; a length of 0 gives empty spans and writes nothing.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public unsafe static void Invoke(T* pOutput, T* pInput1, T input2, int length) =>
                TensorPrimitives.Add<T>(ReadOnlySpan.Create<T>(pInput1, length), input2, Span.Create<T>(pOutput, length));
        }
    }

    public readonly partial struct ClampNative
    {
        /// <summary>
        /// Clamps each lane into [min, max] using the platform's native instruction behavior, so
        /// NaN and negative-zero results can differ between hardware and min is not checked to be
        /// at most max. Example: value (-1, 0.5, 2, 3) with min 0 and max 1 gives (0, 0.5, 1, 1).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<T> Invoke<T>(Vector128<T> value, Vector128<T> min, Vector128<T> max) where T : unmanaged =>
            Vector128.ClampNative<T>(value, min, max);

        /// <summary>
        /// Wider form of the same clamp; min and max are applied lane by lane, so each lane can
        /// carry its own bounds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<T> Invoke<T>(Vector256<T> value, Vector256<T> min, Vector256<T> max) where T : unmanaged =>
            Vector256.ClampNative<T>(value, min, max);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<T> Invoke<T>(Vector512<T> value, Vector512<T> min, Vector512<T> max) where T : unmanaged =>
            Vector512.ClampNative<T>(value, min, max);

        /// <summary>
        /// Buffer clamp for float vectors: min and max stay fixed for the whole run and are passed
        /// unchanged to Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> input, Vector128<float> min, Vector128<float> max) =>
            Operator.Invoke<Vector4Impl>(output, input, min, max);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input, Vector128<float> min, Vector128<float> max) =>
            Operator.Invoke<Vector4Impl>(output, input, min, max);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input, Vector128<float> min, Vector128<float> max) =>
            Operator.Invoke<Vector4Impl>(output, input, min, max);

        /// <summary>
        /// Double overloads use Vector2Impl because a Vector128&lt;double&gt; holds two 64-bit
        /// lanes instead of four 32-bit ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<double>> output, RegionPtr<Vector128<double>> input, Vector128<double> min, Vector128<double> max) =>
            Operator.Invoke<Vector2Impl>(output, input, min, max);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<double>> output, ExtentPtr<Vector128<double>> input, Vector128<double> min, Vector128<double> max) =>
            Operator.Invoke<Vector2Impl>(output, input, min, max);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<double>> output, ReadOnlySpan<Vector128<double>> input, Vector128<double> min, Vector128<double> max) =>
            Operator.Invoke<Vector2Impl>(output, input, min, max);
    }

    /// <summary>
    /// Offers a plain same-type copy and, for Vector128&lt;float&gt; output, a copy in which a
    /// loader reads each input element.
    /// </summary>
    public readonly struct Copy
    {
        /// <summary>
        /// Generic copy: Impl&lt;T&gt; moves raw bytes, so T needs no constraint beyond unmanaged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> input) where T : unmanaged =>
            Operator.Invoke<Impl<T>, T, T>(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> input) where T : unmanaged =>
            Operator.Invoke<Impl<T>, T, T>(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> input) where T : unmanaged =>
            Operator.Invoke<Impl<T>, T, T>(output, input);

        /// <summary>
        /// Loader copy: ImplVec128 returns its input unchanged, so any difference between the
        /// TInput elements and the Vector128&lt;float&gt; output comes from how TInputLoader reads
        /// TInput.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput, TInputLoader>(RegionPtr<Vector128<float>> output, RegionPtr<TInput> input)
            where TInput : unmanaged where TInputLoader : IVector4FloatLoader<TInput> =>
            Operator.Invoke<ImplVec128, TInput, TInputLoader>(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput, TInputLoader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TInput> input)
            where TInput : unmanaged where TInputLoader : IVector4FloatLoader<TInput> =>
            Operator.Invoke<ImplVec128, TInput, TInputLoader>(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput, TInputLoader>(Span<Vector128<float>> output, ReadOnlySpan<TInput> input)
            where TInput : unmanaged where TInputLoader : IVector4FloatLoader<TInput> =>
            Operator.Invoke<ImplVec128, TInput, TInputLoader>(output, input);

        /// <summary>
        /// Byte-copy implementation behind the three generic Copy overloads; it works on whole
        /// runs, not single elements.
        /// </summary>
        private readonly struct Impl<T>
            : IUnaryOperator<Impl<T>, T, T>
            where T : unmanaged
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public unsafe static void Invoke(T* pOutput, T* pInput, int length)
            {
                // When output and input are the same pointer the data is already in place, so the
                // copy is skipped entirely.
                if (pOutput != pInput)
                {
                    // The byte count is computed in long: with a 4-byte T and length 600,000,000
                    // the product is 2,400,000,000, which exceeds int.MaxValue and would turn
                    // negative in int arithmetic.
                    BufferUtil.Copy(pOutput, pInput, (long)length * sizeof(T));
                }
            }
        }

        /// <summary>
        /// Identity operator for the loader-based Copy overloads; it supplies the per-value step
        /// that Operator.Invoke requires.
        /// </summary>
        private readonly struct ImplVec128
            : IUnaryOperatorVector4F32<ImplVec128>
        {
            /// <summary>
            /// Generic over the vector ops and vector types so it fits whatever four-float
            /// representation the caller picks; it applies no operation and returns the value as
            /// given.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32> =>
                    input;
        }
    }

    public readonly partial struct Divide
        : IBinaryOperatorVector4FStatics
        , IBinaryOperatorVectorStatics<float>
    {
        /// <summary>
        /// Element-wise division with numerator and denominator both read from buffers; the work is
        /// done by ScalarScalarImpl&lt;T&gt;, and T needs only a / operator.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> numerator, RegionPtr<T> denominator) where T : unmanaged, IDivisionOperators<T, T, T> =>
            Operator.Invoke<ScalarScalarImpl<T>, T, T, T>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> numerator, ExtentPtr<T> denominator) where T : unmanaged, IDivisionOperators<T, T, T> =>
            Operator.Invoke<ScalarScalarImpl<T>, T, T, T>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> numerator, ReadOnlySpan<T> denominator) where T : unmanaged, IDivisionOperators<T, T, T> =>
            Operator.Invoke<ScalarScalarImpl<T>, T, T, T>(output, numerator, denominator);

        /// <summary>
        /// Constant-denominator forms use the same ScalarScalarImpl&lt;T&gt; as the buffer-buffer
        /// forms; the binary-operator interface it implements has to accept a scalar second operand
        /// for these calls to bind.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> numerator, T denominator) where T : unmanaged, IDivisionOperators<T, T, T> =>
            Operator.Invoke<ScalarScalarImpl<T>, T, T, T>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> numerator, T denominator) where T : unmanaged, IDivisionOperators<T, T, T> =>
            Operator.Invoke<ScalarScalarImpl<T>, T, T, T>(output, numerator, denominator);

        /// <summary>
        /// Span variant of the constant-denominator divide; output and numerator are paired element
        /// by element, with the one denominator value shared by all.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> numerator, T denominator) where T : unmanaged, IDivisionOperators<T, T, T> =>
            Operator.Invoke<ScalarScalarImpl<T>, T, T, T>(output, numerator, denominator);
    }
}
