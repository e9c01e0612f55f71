/*
 * Multiplies buffers element by element, either against a second buffer or against one constant,
 * over three buffer shapes: two-dimensional regions (RegionPtr), flat runs (ExtentPtr) and spans.
 * The generic overloads pass Impl<T> to the shared Operator dispatcher, and Impl<T> does the
 * arithmetic by wrapping raw pointers as spans for TensorPrimitives.Multiply. The Vector128 float
 * and int overloads pass Vector4Impl instead, treating each 128-bit element as one four-lane
 * value. Their loader variants let an input be stored as another unmanaged type that a loader
 * turns into four lanes. Every public method only forwards to Operator.Invoke, so handling of
 * region rows, extents and spans lives there.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Numerics.Tensors;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct Multiply
        : IBinaryOperatorVector4FStatics,
        IBinaryOperatorVectorStatics<float>,
        IBinaryOperatorVector4IStatics,
        IBinaryOperatorVectorStatics<int>
    {
        /// <summary>
        /// Generic region form for any unmanaged T. The two constraints repeat those on
        /// Impl&lt;T&gt; and match what TensorPrimitives.Multiply needs, so a T lacking either one
        /// fails to compile at this call rather than further in.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> input1, RegionPtr<T> input2)
            where T : unmanaged,
                IMultiplyOperators<T, T, T>,
                IMultiplicativeIdentity<T, T>
        {
            // Impl<T> is the operator. The three T arguments give the element types of input1,
            // input2 and output, which all agree here.
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// Extent form, covering a single flat run of T rather than rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> input1, ExtentPtr<T> input2)
            where T : unmanaged,
                IMultiplyOperators<T, T, T>,
                IMultiplicativeIdentity<T, T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// Impl&lt;T&gt; ends in TensorPrimitives.Multiply, which pairs elements by index, so int
        /// inputs {2, 3} and {4, 5} give an output of {8, 15}.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> input1, ReadOnlySpan<T> input2)
            where T : unmanaged,
                IMultiplyOperators<T, T, T>,
                IMultiplicativeIdentity<T, T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// Constant forms begin here: input2 is one T applied to every element of input1, so a
        /// constant of 3 turns {2, 3} into {6, 9}.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> input1, T input2)
            where T : unmanaged,
                IMultiplyOperators<T, T, T>,
                IMultiplicativeIdentity<T, T>
        {
            // Impl<T> also offers an Invoke that takes a pointer and a constant, which is the
            // method shaped for this call.
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> input1, T input2)
            where T : unmanaged,
                IMultiplyOperators<T, T, T>,
                IMultiplicativeIdentity<T, T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// Impl&lt;T&gt; builds its input and output spans with one shared length, so output must
        /// hold at least as many elements as input1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> input1, T input2)
            where T : unmanaged,
                IMultiplyOperators<T, T, T>,
                IMultiplicativeIdentity<T, T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// Four-lane float form over regions. Each Vector128&lt;float&gt; element counts as one
        /// value, and Vector4Impl is named as the operator rather than Impl&lt;T&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output, 
            RegionPtr<Vector128<float>> input1, 
            RegionPtr<Vector128<float>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Same shape for four-lane int vectors. The int and float overloads differ only in element
        /// type, so both pick Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<int>> output, 
            RegionPtr<Vector128<int>> input1, 
            RegionPtr<Vector128<int>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Loader form: input1 and input2 can each be stored in its own unmanaged type.
        /// TInput1Loader and TInput2Loader, bound by IVector4FloatLoader, supply the four-float
        /// vectors, while output stays Vector128&lt;float&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Integer counterpart. Both loaders must be IVector4Int32Loader, so a float loader cannot
        /// be paired with an int output.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Extent forms of the four-lane overloads follow, with the same float and int split as the
        /// region forms above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<float>> output, 
            ExtentPtr<Vector128<float>> input1, 
            ExtentPtr<Vector128<float>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<int>> output, 
            ExtentPtr<Vector128<int>> input1, 
            ExtentPtr<Vector128<int>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Neither loader appears among the parameters, so C# cannot infer them and callers must
        /// name all four type arguments explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Span forms of the four-lane overloads. Output is a writable Span while both inputs are
        /// ReadOnlySpan, so the inputs cannot be written through these parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1, 
            ReadOnlySpan<Vector128<float>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<int>> output,
            ReadOnlySpan<Vector128<int>> input1, 
            ReadOnlySpan<Vector128<int>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput1> input1, 
            ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1> 
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2> 
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<int>> output,
            ReadOnlySpan<TInput1> input1, 
            ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1> 
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2> 
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Constant four-lane form: the single Vector128&lt;float&gt; input2 is the right operand
        /// for every element of input1. A scale that differs per lane is therefore given once
        /// rather than as a buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output, 
            RegionPtr<Vector128<float>> input1, 
            Vector128<float> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<int>> output, 
            RegionPtr<Vector128<int>> input1, 
            Vector128<int> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Loader plus constant: only input1 needs a loader, because input2 already arrives as a
        /// four-float vector.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput1> input1,
            Vector128<float> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<TInput1> input1,
            Vector128<int> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<float>> output, 
            ExtentPtr<Vector128<float>> input1, 
            Vector128<float> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<int>> output, 
            ExtentPtr<Vector128<int>> input1, 
            Vector128<int> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput1> input1,
            Vector128<float> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<TInput1> input1,
            Vector128<int> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1, 
            Vector128<float> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<int>> output,
            ReadOnlySpan<Vector128<int>> input1, 
            Vector128<int> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput1> input1, 
            Vector128<float> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1> 
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            Span<Vector128<int>> output,
            ReadOnlySpan<TInput1> input1, 
            Vector128<int> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1> 
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// Single-value form with no buffer at all; it returns the result for one pair of four-lane
        /// values directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input1, Vector128<float> input2)
        {
            return Operator.Invoke<Vector4Impl>(input1, input2);
        }

        /// <summary>
        /// The x2 suffix marks two four-lane values packed side by side in one Vector256. The same
        /// Vector4Impl is named for all three widths.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> input1x2, Vector256<float> input2x2)
        {
            return Operator.Invoke<Vector4Impl>(input1x2, input2x2);
        }

        /// <summary>
        /// Four packed four-lane values in one Vector512, as the x4 suffix marks.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> input1x4, Vector512<float> input2x4)
        {
            return Operator.Invoke<Vector4Impl>(input1x4, input2x4);
        }

        /// <summary>
        /// The integer single-value forms follow, returning Vector128&lt;int&gt;,
        /// Vector256&lt;int&gt; and Vector512&lt;int&gt; with the same packing as the float ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Invoke(Vector128<int> input1, Vector128<int> input2)
        {
            return Operator.Invoke<Vector4Impl>(input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Invoke(Vector256<int> input1x2, Vector256<int> input2x2)
        {
            return Operator.Invoke<Vector4Impl>(input1x2, input2x2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Invoke(Vector512<int> input1x4, Vector512<int> input2x4)
        {
            return Operator.Invoke<Vector4Impl>(input1x4, input2x4);
        }

        /// <summary>
        /// Operator behind the generic overloads. It implements IBinaryOperator for two buffers and
        /// IBinaryOperatorExtentConstIntoExtent for a buffer and a constant. In both methods,
        /// length is passed as the span length, a count of T elements rather than bytes, so every
        /// pointer must reach that many elements.
        /// </summary>
        private readonly struct Impl<T>
            : IBinaryOperator<Impl<T>, T, T, T>,
            IBinaryOperatorExtentConstIntoExtent<Impl<T>, T, T, T>
            where T : unmanaged,
                IMultiplyOperators<T, T, T>,
                IMultiplicativeIdentity<T, T>
        {
            /// <summary>
            /// Form with two operand buffers: the element at each index of pOutput receives the
            /// product of the elements at that index of pInput1 and pInput2.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pInput1, T* pInput2, int length)
            {
                // Turning the pointers into spans lets TensorPrimitives choose its own vector
                // width and handle the leftover tail. A length of zero yields empty spans, so
                // nothing is written.
                TensorPrimitives.Multiply(
                    ReadOnlySpan.Create<T>(pInput1, length),
                    ReadOnlySpan.Create<T>(pInput2, length),
                    Span.Create<T>(pOutput, length));
            }

            /// <summary>
            /// Constant form: the value input2 takes the place of the second pointer.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pInput1, T input2, int length)
            {
                // This TensorPrimitives.Multiply overload takes a scalar as the second operand and
                // uses it for every element, so no buffer of copies is built.
                TensorPrimitives.Multiply(
                    ReadOnlySpan.Create<T>(pInput1, length),
                    input2,
                    Span.Create<T>(pOutput, length));
            }
        }
    }
}
