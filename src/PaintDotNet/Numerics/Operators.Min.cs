using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Numerics.Tensors;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct Min
        : IBinaryOperatorVector4FStatics,
        IBinaryOperatorVectorStatics<float>,
        IBinaryOperatorVector2FStatics,
        IBinaryOperatorVectorStatics<double>,
        IBinaryOperatorVector4IStatics,
        IBinaryOperatorVectorStatics<int>
    {
        /// <summary>
        /// Lane-wise minimum of every four-lane integer element in the region against the one
        /// constant vector. The same constant is applied to every element, so each lane is clamped
        /// to at most the matching lane of input2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<int>> output, 
            RegionPtr<Vector128<int>> input1, 
            Vector128<int> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// The loader turns each TInput1 element into a four-lane integer vector before the
        /// minimum, so input1 may be stored in a narrower or packed layout while the output stays
        /// full width.
        /// </summary>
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

        /// <summary>
        /// Extent form of the constant minimum. It covers one flat run of elements rather than a
        /// two-dimensional region.
        /// </summary>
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
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<TInput1> input1,
            Vector128<int> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// Span form of the constant minimum, passed through to the shared dispatcher unchanged.
        /// </summary>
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
            Span<Vector128<int>> output,
            ReadOnlySpan<TInput1> input1, 
            Vector128<int> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1> 
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Invoke(Vector128<int> input1, Vector128<int> input2)
        {
            return Operator.Invoke<Vector4Impl>(input1, input2);
        }

        /// <summary>
        /// Handles two four-lane values packed side by side. Each 128-bit half is its own vector,
        /// and the minimum is taken lane by lane.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Invoke(Vector256<int> input1x2, Vector256<int> input2x2)
        {
            return Operator.Invoke<Vector4Impl>(input1x2, input2x2);
        }

        /// <summary>
        /// Four packed four-lane values. Lanes never mix across the 128-bit boundaries, so this
        /// matches four separate calls to the 128-bit overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Invoke(Vector512<int> input1x4, Vector512<int> input2x4)
        {
            return Operator.Invoke<Vector4Impl>(input1x4, input2x4);
        }

#if MIN_IMPL_REPEATED // Operators.2.cs declares the same Min.Impl<T>, which is the one built
        /// <summary>
        /// Scalar path over flat runs of T, for any numeric type that has a minimum and maximum
        /// value. The length is a count of T elements, not bytes, and every pointer must cover that
        /// many.
        /// </summary>
        private readonly struct Impl<T>
            : IBinaryOperator<Impl<T>, T, T, T>,
            IBinaryOperatorExtentConstIntoExtent<Impl<T>, T, T, T>
            where T : unmanaged,
                INumber<T>,
                IMinMaxValue<T>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pInput1, T* pInput2, int length)
            {
                // Wraps the raw pointers as spans so TensorPrimitives can pick its own vector
                // width and tail handling. A length of zero yields empty spans and writes nothing.
                TensorPrimitives.Min(
                    ReadOnlySpan.Create<T>(pInput1, length),
                    ReadOnlySpan.Create<T>(pInput2, length),
                    Span.Create<T>(pOutput, length));
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pInput1, T input2, int length)
            {
                // The constant overload of TensorPrimitives.Min broadcasts input2 to every
                // element, so no array of copies is built.
                TensorPrimitives.Min(
                    ReadOnlySpan.Create<T>(pInput1, length),
                    input2,
                    Span.Create<T>(pOutput, length));
            }
        }
#endif
    }
}
