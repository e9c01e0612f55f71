/*
 * Computes element-wise maximum and minimum for the numerics library, exposed as static Invoke
 * overloads on the Max and Min structs. Generic work on raw pointers goes to the private Impl<T>
 * structs, which view the pointers as spans and call TensorPrimitives.Max or TensorPrimitives.Min.
 * Every Vector128-based overload does no arithmetic itself; it forwards its arguments unchanged to
 * Operator.Invoke, choosing Vector4Impl for Vector128<float> and Vector128<int> data (four lanes)
 * and Vector2Impl for Vector128<double> data (two lanes). Overloads differ in container
 * (RegionPtr, ExtentPtr, span or bare vector), in whether the second operand is a buffer or one
 * constant, and in whether generic input types are paired with loader types.
 */
using System;
using System.Numerics;
using System.Numerics.Tensors;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct Max
        : IBinaryOperatorVector4FStatics,
          IBinaryOperatorVectorStatics<float>,
          IBinaryOperatorVector2FStatics,
          IBinaryOperatorVectorStatics<double>,
          IBinaryOperatorVector4IStatics,
          IBinaryOperatorVectorStatics<int>
    {
        /// <summary>
        /// Field-less kernel whose two static Invoke methods meet IBinaryOperator and
        /// IBinaryOperatorExtentConstIntoExtent for Impl&lt;T&gt; itself. The unmanaged constraint
        /// is what permits the T* parameters, and INumber&lt;T&gt; is what TensorPrimitives.Max
        /// requires of its element type.
        /// </summary>
        private readonly struct Impl<T> : IBinaryOperator<Impl<T>, T, T, T>, IBinaryOperatorExtentConstIntoExtent<Impl<T>, T, T, T>
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
        {
            /// <summary>
            /// Buffer-with-buffer kernel: output[i] becomes the larger of input1[i] and input2[i]
            /// for i from 0 to length - 1, so [1, 5, -3] and [4, 2, -3] give [4, 5, -3]. Nothing
            /// here can check the pointers, so each must address at least length valid elements. A
            /// length of 0 writes nothing.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pInput1, T* pInput2, int length)
            {
                // All three views are built from the same length, so the equal-length checks
                // inside TensorPrimitives always pass and cannot be the source of an exception
                // here.
                var source1 = ReadOnlySpan.Create(pInput1, length);
                var source2 = ReadOnlySpan.Create(pInput2, length);
                var destination = Span.Create(pOutput, length);
                // For float and double, a NaN in either input yields NaN for that element, and +0
                // counts as greater than -0. Writing in place (pOutput equal to an input pointer)
                // is accepted, but buffers that overlap at different starting addresses make
                // TensorPrimitives throw ArgumentException.
                TensorPrimitives.Max(source1, source2, destination);
            }

            /// <summary>
            /// Buffer-with-constant kernel: input2 is compared against every element, so [1, 7, -2]
            /// with input2 = 0 gives [1, 7, 0]. Only two views are needed because the second
            /// operand is a single value.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pInput1, T input2, int length)
            {
                var source1 = ReadOnlySpan.Create(pInput1, length);
                var destination = Span.Create(pOutput, length);
                // The NaN rule applies per element here too, so a NaN constant turns every float
                // or double output element into NaN.
                TensorPrimitives.Max(source1, input2, destination);
            }
        }

        /// <summary>
        /// Output is Vector128&lt;int&gt;, while each input may be any unmanaged type paired with a
        /// loader constrained to IVector4Int32Loader for that type. All four type arguments go
        /// unchanged to Operator.Invoke alongside Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(RegionPtr<Vector128<int>> output, RegionPtr<TInput1> input1, RegionPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Same-type ExtentPtr form: all three extents already hold Vector128&lt;int&gt;, so no
        /// loader type arguments are involved.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(ExtentPtr<Vector128<int>> output, ExtentPtr<Vector128<int>> input1, ExtentPtr<Vector128<int>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr counterpart of the loader-based RegionPtr overload above, with the same
        /// constraints on both inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(ExtentPtr<Vector128<int>> output, ExtentPtr<TInput1> input1, ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Span form for data already stored as Vector128&lt;int&gt;; input1 and input2 are
        /// read-only while output receives the results.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(Span<Vector128<int>> output, ReadOnlySpan<Vector128<int>> input1, ReadOnlySpan<Vector128<int>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Span form with per-input loaders; the element types of input1 and input2 may differ from
        /// each other and from the Vector128&lt;int&gt; output.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(Span<Vector128<int>> output, ReadOnlySpan<TInput1> input1, ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Region-with-constant form: the second operand is a single Vector128&lt;int&gt; rather
        /// than a region, and it is passed to Operator.Invoke as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(RegionPtr<Vector128<int>> output, RegionPtr<Vector128<int>> input1, Vector128<int> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Only input1 takes a loader here because input2 is already a Vector128&lt;int&gt; value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader>(RegionPtr<Vector128<int>> output, RegionPtr<TInput1> input1, Vector128<int> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form of the Vector128&lt;int&gt; constant overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(ExtentPtr<Vector128<int>> output, ExtentPtr<Vector128<int>> input1, Vector128<int> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form with a loaded first input and a constant Vector128&lt;int&gt; second
        /// operand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader>(ExtentPtr<Vector128<int>> output, ExtentPtr<TInput1> input1, Vector128<int> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// Span form with a constant Vector128&lt;int&gt; second operand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(Span<Vector128<int>> output, ReadOnlySpan<Vector128<int>> input1, Vector128<int> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Span form with a loaded first input; only TInput1 and its loader are type parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader>(Span<Vector128<int>> output, ReadOnlySpan<TInput1> input1, Vector128<int> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// Register-level form that returns the result instead of writing a buffer; one
        /// Vector128&lt;int&gt; holds four ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Invoke(Vector128<int> input1, Vector128<int> input2)
        {
            return Operator.Invoke<Vector4Impl>(input1, input2);
        }

        /// <summary>
        /// A Vector256&lt;int&gt; holds eight ints, twice the Vector128 width, yet it is handed to
        /// the same Vector4Impl through Operator.Invoke.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Invoke(Vector256<int> input1x2, Vector256<int> input2x2)
        {
            return Operator.Invoke<Vector4Impl>(input1x2, input2x2);
        }

        /// <summary>
        /// A Vector512&lt;int&gt; holds sixteen ints and also goes through Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Invoke(Vector512<int> input1x4, Vector512<int> input2x4)
        {
            return Operator.Invoke<Vector4Impl>(input1x4, input2x4);
        }
    }

    public readonly partial struct Min
        : IBinaryOperatorVector4FStatics,
          IBinaryOperatorVectorStatics<float>,
          IBinaryOperatorVector2FStatics,
          IBinaryOperatorVectorStatics<double>,
          IBinaryOperatorVector4IStatics,
          IBinaryOperatorVectorStatics<int>
    {
        /// <summary>
        /// Same shape and constraints as the Max kernel, but both methods call
        /// TensorPrimitives.Min.
        /// </summary>
        private readonly struct Impl<T> : IBinaryOperator<Impl<T>, T, T, T>, IBinaryOperatorExtentConstIntoExtent<Impl<T>, T, T, T>
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
        {
            /// <summary>
            /// output[i] becomes the smaller of input1[i] and input2[i], so [1, 5, -3] and [4, 2,
            /// -3] give [1, 2, -3]. Each pointer must address at least length elements.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pInput1, T* pInput2, int length)
            {
                var source1 = ReadOnlySpan.Create(pInput1, length);
                var source2 = ReadOnlySpan.Create(pInput2, length);
                var destination = Span.Create(pOutput, length);
                // For float and double a NaN in either input yields NaN, and -0 counts as less
                // than +0. In-place use is accepted, but partly overlapping buffers throw
                // ArgumentException.
                TensorPrimitives.Min(source1, source2, destination);
            }

            /// <summary>
            /// input2 caps every element: [1, 7, -2] with input2 = 0 gives [0, 0, -2].
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pInput1, T input2, int length)
            {
                var source1 = ReadOnlySpan.Create(pInput1, length);
                var destination = Span.Create(pOutput, length);
                TensorPrimitives.Min(source1, input2, destination);
            }
        }

        /// <summary>
        /// Generic entry points pass Impl&lt;T&gt; together with T for output, input1 and input2 to
        /// Operator.Invoke. Any T that meets the constraints is therefore handled through
        /// TensorPrimitives.Min.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> input1, RegionPtr<T> input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form of the generic buffer-with-buffer overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> input1, ExtentPtr<T> input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// Span form; output is writable and both inputs are read-only spans of the same T.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> input1, ReadOnlySpan<T> input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// Generic region-with-constant form; input2 is one T value used for every element of
        /// input1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> input1, T input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form of the generic constant overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> input1, T input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// Span form of the generic constant overload, reaching the pointer kernel that takes T
        /// input2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> input1, T input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
        {
            Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);
        }

        /// <summary>
        /// Four-lane float data: a Vector128&lt;float&gt; holds four floats, so these overloads use
        /// Vector4Impl, like the int ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> input1, RegionPtr<Vector128<float>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Inputs are any unmanaged types paired with loaders constrained to IVector4FloatLoader,
        /// while the output stays Vector128&lt;float&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(RegionPtr<Vector128<float>> output, RegionPtr<TInput1> input1, RegionPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form for data already stored as Vector128&lt;float&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input1, ExtentPtr<Vector128<float>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form with a float loader for each input.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TInput1> input1, ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Span form over Vector128&lt;float&gt; for both inputs and the output.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input1, ReadOnlySpan<Vector128<float>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Span form with float loaders; the two input types need not match.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(Span<Vector128<float>> output, ReadOnlySpan<TInput1> input1, ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Region form whose second operand is one Vector128&lt;float&gt; value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> input1, Vector128<float> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Loaded first input with a constant Vector128&lt;float&gt; second operand; input2 needs
        /// no loader.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader>(RegionPtr<Vector128<float>> output, RegionPtr<TInput1> input1, Vector128<float> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form of the Vector128&lt;float&gt; constant overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input1, Vector128<float> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form with a loaded first input and a Vector128&lt;float&gt; constant.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TInput1> input1, Vector128<float> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// Span form with a Vector128&lt;float&gt; constant second operand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input1, Vector128<float> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Span form with a loaded first input and a Vector128&lt;float&gt; constant.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader>(Span<Vector128<float>> output, ReadOnlySpan<TInput1> input1, Vector128<float> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// Register-level form for four floats, returning the result directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input1, Vector128<float> input2)
        {
            return Operator.Invoke<Vector4Impl>(input1, input2);
        }

        /// <summary>
        /// A Vector256&lt;float&gt; holds eight floats and still goes through Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> input1x2, Vector256<float> input2x2)
        {
            return Operator.Invoke<Vector4Impl>(input1x2, input2x2);
        }

        /// <summary>
        /// A Vector512&lt;float&gt; holds sixteen floats and also uses Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> input1x4, Vector512<float> input2x4)
        {
            return Operator.Invoke<Vector4Impl>(input1x4, input2x4);
        }

        /// <summary>
        /// A Vector128&lt;double&gt; holds only two doubles, so every double overload passes
        /// Vector2Impl instead of Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(RegionPtr<Vector128<double>> output, RegionPtr<Vector128<double>> input1, RegionPtr<Vector128<double>> input2)
        {
            Operator.Invoke<Vector2Impl>(output, input1, input2);
        }

        /// <summary>
        /// Double inputs come through loaders constrained to IVector2DoubleLoader for each input
        /// type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(RegionPtr<Vector128<double>> output, RegionPtr<TInput1> input1, RegionPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            Operator.Invoke<Vector2Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form for data already stored as Vector128&lt;double&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(ExtentPtr<Vector128<double>> output, ExtentPtr<Vector128<double>> input1, ExtentPtr<Vector128<double>> input2)
        {
            Operator.Invoke<Vector2Impl>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form with a double loader for each input.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(ExtentPtr<Vector128<double>> output, ExtentPtr<TInput1> input1, ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            Operator.Invoke<Vector2Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Span form over Vector128&lt;double&gt; for both inputs and the output.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(Span<Vector128<double>> output, ReadOnlySpan<Vector128<double>> input1, ReadOnlySpan<Vector128<double>> input2)
        {
            Operator.Invoke<Vector2Impl>(output, input1, input2);
        }

        /// <summary>
        /// Span form with double loaders; input1 and input2 may have different element types.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(Span<Vector128<double>> output, ReadOnlySpan<TInput1> input1, ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            Operator.Invoke<Vector2Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Region form whose second operand is one Vector128&lt;double&gt; value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(RegionPtr<Vector128<double>> output, RegionPtr<Vector128<double>> input1, Vector128<double> input2)
        {
            Operator.Invoke<Vector2Impl>(output, input1, input2);
        }

        /// <summary>
        /// Loaded first input with a constant Vector128&lt;double&gt;; only TInput1 needs a loader.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader>(RegionPtr<Vector128<double>> output, RegionPtr<TInput1> input1, Vector128<double> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            Operator.Invoke<Vector2Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form of the Vector128&lt;double&gt; constant overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(ExtentPtr<Vector128<double>> output, ExtentPtr<Vector128<double>> input1, Vector128<double> input2)
        {
            Operator.Invoke<Vector2Impl>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form with a loaded first input and a Vector128&lt;double&gt; constant.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader>(ExtentPtr<Vector128<double>> output, ExtentPtr<TInput1> input1, Vector128<double> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            Operator.Invoke<Vector2Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// Span form with a Vector128&lt;double&gt; constant second operand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(Span<Vector128<double>> output, ReadOnlySpan<Vector128<double>> input1, Vector128<double> input2)
        {
            Operator.Invoke<Vector2Impl>(output, input1, input2);
        }

        /// <summary>
        /// Span form with a loaded first input and a Vector128&lt;double&gt; constant.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader>(Span<Vector128<double>> output, ReadOnlySpan<TInput1> input1, Vector128<double> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            Operator.Invoke<Vector2Impl, TInput1, TInput1Loader>(output, input1, input2);
        }

        /// <summary>
        /// Register-level form for two doubles, returning the result directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<double> Invoke(Vector128<double> input1, Vector128<double> input2)
        {
            return Operator.Invoke<Vector2Impl>(input1, input2);
        }

        /// <summary>
        /// A Vector256&lt;double&gt; holds four doubles and still goes through Vector2Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<double> Invoke(Vector256<double> input1x2, Vector256<double> input2x2)
        {
            return Operator.Invoke<Vector2Impl>(input1x2, input2x2);
        }

        /// <summary>
        /// A Vector512&lt;double&gt; holds eight doubles and also uses Vector2Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<double> Invoke(Vector512<double> input1x4, Vector512<double> input2x4)
        {
            return Operator.Invoke<Vector2Impl>(input1x4, input2x4);
        }

        /// <summary>
        /// Int overloads mirror the Max int overloads with the same Vector4Impl choice, since a
        /// Vector128&lt;int&gt; holds four ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(RegionPtr<Vector128<int>> output, RegionPtr<Vector128<int>> input1, RegionPtr<Vector128<int>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Both inputs go through loaders constrained to IVector4Int32Loader, and the output is
        /// Vector128&lt;int&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(RegionPtr<Vector128<int>> output, RegionPtr<TInput1> input1, RegionPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form for data already stored as Vector128&lt;int&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(ExtentPtr<Vector128<int>> output, ExtentPtr<Vector128<int>> input1, ExtentPtr<Vector128<int>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// ExtentPtr form with an int loader for each input.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(ExtentPtr<Vector128<int>> output, ExtentPtr<TInput1> input1, ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }

        /// <summary>
        /// Span form over Vector128&lt;int&gt; for both inputs and the output.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke(Span<Vector128<int>> output, ReadOnlySpan<Vector128<int>> input1, ReadOnlySpan<Vector128<int>> input2)
        {
            Operator.Invoke<Vector4Impl>(output, input1, input2);
        }

        /// <summary>
        /// Span form with int loaders; input1 and input2 may have different element types.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(Span<Vector128<int>> output, ReadOnlySpan<TInput1> input1, ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        }
    }
}
