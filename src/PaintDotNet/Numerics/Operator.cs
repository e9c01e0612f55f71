using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// Provides static methods for invoking operators with typed input and output
    /// buffer pointers.
    /// </summary>
    internal static partial class Operator
    {
        #region Scalar-Scalar-Scalar

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput2, TOutput}(ExtentPtr{TOutput}, ExtentPtr{TInput1}, ExtentPtr{TInput2})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TOutput>(ExtentPtr<TOutput> output, ExtentPtr<TInput1> input1, ExtentPtr<TInput2> input2)
            where TOperator : struct, IBinaryOperator<TOperator, TInput1, TInput2, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TOutput : unmanaged
        {
            // All three extents must match because output.Length alone becomes the count for every
            // pointer. A shorter input would otherwise be read past its end.
            ExtentPtr.VerifyEqualLengths(output, input1, input2);
            // The type arguments list the inputs before TOutput, while the value arguments put
            // output first. Keep both orders in mind when adding overloads.
            Invoke<TOperator, TInput1, TInput2, TOutput>(output.Ptr, input1.Ptr, input2.Ptr, output.Length);
        }

        #endregion

        #region Scalar-Scalar-Const

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput2, TOutput}(ExtentPtr{TOutput}, ExtentPtr{TInput1}, ExtentPtr{TInput2})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TOutput>(ExtentPtr<TOutput> output, ExtentPtr<TInput1> input1, TInput2 input2)
            where TOperator : struct, IBinaryOperatorExtentConstIntoExtent<TOperator, TInput1, TInput2, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TOutput : unmanaged
        {
            // The constant second input has no length, so only output and input1 are compared.
            ExtentPtr.VerifyEqualLengths(output, input1);
            // input2 is passed by value and is the same for every element. Only the two pointers
            // share the count.
            Invoke<TOperator, TInput1, TInput2, TOutput>(output.Ptr, input1.Ptr, input2, output.Length);
        }

        #endregion

        #region Vector4 Float32-Vector4 Float32-Vector4 Float32

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input1,
            RegionPtr<Vector128<float>> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
        {
            // Both inputs are already Vector128<float>, so Vector4FloatLoader is chosen for each
            // of them. The loader-generic region overload performs the size check and the
            // dispatch.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input1, input2);
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="output">The output region to write scalar values to.</param>
        /// <param name="input1">The first input region to read <typeparamref name="TInput1"/> values from.</param>
        /// <param name="input2">The second input region to read <typeparamref name="TInput2"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/>, <paramref name="input1"/>, and <paramref name="input2"/> must all have the same <see cref="IRegion.Width"/> and <see cref="IRegion.Height"/>. 
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            // Sizes are compared before any pointer is taken. Both paths below derive the element
            // count from output alone, as Count or as Width, and use it for every buffer. Moving
            // this check after them, or dropping it, would let a smaller input be read past its
            // end.
            RegionPtr.VerifyEqualSizes(output, input1, input2);

            // A single flat pass is valid only when every buffer is contiguous. If even one region
            // has padding between rows, reading it as flat would pull padding into the data and
            // shift every later row. So all three must qualify, or the row path is taken.
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous)
            {
                // ContiguousExtent views the whole region as one run. It is read only after
                // IsContiguous has been confirmed for this region by the test above.
                ExtentPtr<Vector128<float>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                ExtentPtr<TInput2> input2Extent = input2.ContiguousExtent;
                // output.Count stands for all three buffers because their sizes were verified
                // equal. A 64 by 4 region therefore goes through as one call of 256 vectors
                // instead of four calls of 64, so the per-call setup is paid only once.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(outputExtent.Ptr, input1Extent.Ptr, input2Extent.Ptr, output.Count);
            }
            else
            {
                // After VerifyEqualSizes every region has the same Width, so one count serves
                // every row of every buffer. It is read from output, but any input would give the
                // same number.
                int vectorCount = output.Width;

                // The enumerator yields the start of the same row in each region together. Rows
                // therefore stay aligned even when the regions step through memory with different
                // strides. Current1 belongs to output, followed by the inputs in argument order.
                RegionRowPtrEnumerator<Vector128<float>, TInput1, TInput2> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2);
                // A zero-height region makes no kernel calls at all. A zero-width region still
                // calls the kernel once per row, with a count of 0.
                while (e.MoveNext())
                {
                    // The argument order follows the enumerator. Current1 is written, and Current2
                    // and Current3 are read. Swapping them would write into an input row.
                    Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input1,
            ExtentPtr<Vector128<float>> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
        {
            // This is the extent form with both inputs already in Vector128<float> layout. Lengths
            // are verified by the loader-generic overload it forwards to.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input1, input2);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, RegionPtr{TInput2})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            // All three extents must agree because output.Length alone is passed on as the count
            // for every pointer. The check throws ArgumentException on a mismatch, before any
            // element is read or written.
            ExtentPtr.VerifyEqualLengths(output, input1, input2);
            // The pointer overload receives no lengths of its own. The single count used here was
            // checked against both inputs just above.
            Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(output.Ptr, input1.Ptr, input2.Ptr, output.Length);
        }

        /// <summary>
        /// This is the span form of the Vector4 Float32 binary operator. Both inputs are already
        /// Vector128&lt;float&gt;, so the default loader is supplied for each one. Lengths are
        /// checked in the overload it calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1,
            ReadOnlySpan<Vector128<float>> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
        {
            // The default loaders are supplied for both Vector128<float> spans. The length
            // comparison and pinning happen in the generic span overload.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input1, input2);
        }

        /// <summary>
        /// Spans carry their own lengths, so they are compared here rather than by
        /// ExtentPtr.VerifyEqualLengths. The spans are then pinned and passed on as raw pointers.
        /// ReadOnlySpan inputs are only read; only output is written through.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            // ThrowIfNotEqual throws ArgumentOutOfRangeException, which derives from
            // ArgumentException. Span callers therefore see the same exception family as region
            // and extent callers. Output is compared with input1 here, and input1 with input2 on
            // the next line, so all three lengths are equal by transitivity.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            // Without this second comparison, only output and input1 would be tied together. A
            // shorter input2 would then be read past its end.
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);

            // The spans stay pinned only while this block runs, so the pointers handed on must not
            // outlive the call. For an empty span, GetPinnableReference gives a null reference.
            // The pointer is then null and is paired with a length of 0.
            fixed (Vector128<float>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            fixed (TInput2* pInput2 = &input2.GetPinnableReference())
            {
                // Span.Length is an int and widens to the nint length parameter without loss. The
                // count is taken from output, which was proven equal to both inputs above.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(pOutput, pInput1, pInput2, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Single}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="pInput2">A pointer to the second input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="length">The number of <see cref="Vector4{T}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<float>* pOutput, Vector128<float>* pInput1, Vector128<float>* pInput2, nint length)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
        {
            // The count is in Vector128<float> units, not floats. A length of 10 covers 40 floats
            // in each buffer. The caller alone must make sure every pointer has that many
            // elements, because nothing is checked here.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(pOutput, pInput1, pInput2, length);
        }

        #endregion

        #region Vector4 Float32-Vector4 Float32-Vector Float32

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, Vector128{Single})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input1,
            Vector128<float> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
        {
            // Input1 is already Vector128<float>, so Vector4FloatLoader is supplied. The constant
            // is passed unchanged to the loader-generic overload.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(output, input1, input2);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, Vector128{Single})" />
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput1> input1,
            Vector128<float> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            // Only output and input1 are sized. The constant input3-style argument here, input2,
            // is one Vector128<float> reused for every element and has no size to check.
            RegionPtr.VerifyEqualSizes(output, input1);

            // Both buffers must be contiguous for the flat pass. The constant does not affect this
            // choice.
            if (output.IsContiguous && input1.IsContiguous)
            {
                ExtentPtr<Vector128<float>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                // Count covers every vector in the region. The same constant input2 is supplied to
                // each of them, whichever path runs.
                Invoke<TOperator, TInput1, TInput1Loader>(outputExtent.Ptr, input1Extent.Ptr, input2, output.Count);
            }
            else
            {
                // Width is shared by output and input1 after verification, so this one count is
                // reused for every row.
                int vectorCount = output.Width;

                // Only the two pointer-backed regions are enumerated. The constant has no rows.
                RegionRowPtrEnumerator<Vector128<float>, TInput1> e = RegionPtr.EnumerateRowsMultiple(output, input1);

                while (e.MoveNext())
                {
                    // The constant goes to every row call unchanged. A region with no rows
                    // produces no calls and never consults it.
                    Invoke<TOperator, TInput1, TInput1Loader>(e.Current1.Ptr, e.Current2.Ptr, input2, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, Vector128{Single})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input1,
            Vector128<float> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
        {
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(output, input1, input2);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, Vector128{Single})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput1> input1,
            Vector128<float> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            // Only the two extents have lengths. The constant applies to every element, whatever
            // their count.
            ExtentPtr.VerifyEqualLengths(output, input1);
            // output.Length is the count for both pointers. The check above makes input1 at least
            // that long.
            Invoke<TOperator, TInput1, TInput1Loader>(output.Ptr, input1.Ptr, input2, output.Length);
        }

        /// <summary>
        /// This is the span form of the Vector4 Float32 binary operator with a constant second
        /// input. The default loader is used for input1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1,
            Vector128<float> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
        {
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(output, input1, input2);
        }

        /// <summary>
        /// Only the two spans have lengths, so a single comparison covers them. The constant is
        /// passed by value and is never pinned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput1> input1,
            Vector128<float> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            // ArgumentOutOfRangeException is an ArgumentException, which matches the failures of
            // the region and extent forms.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);

            // The pinned pointers are valid only inside this block. An empty span yields a null
            // pointer, which is paired here with a length of 0.
            fixed (Vector128<float>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            {
                // The constant travels by value beside the pinned pointers. The count comes from
                // output, which equals input1 at this point.
                Invoke<TOperator, TInput1, TInput1Loader>(pOutput, pInput1, input2, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Single}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="input2">The <see cref="Vector128{Single}"/> to pass to every operator invocation as the second input.</param>
        /// <param name="length">The number of <see cref="Vector128{Single}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<float>* pOutput, Vector128<float>* pInput1, Vector128<float> input2, nint length)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
        {
            // The length counts Vector128<float> elements. A length of 10 spans 40 floats in each
            // buffer, and input2 is applied to all 10.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(pOutput, pInput1, input2, length);
        }

        #endregion

        #region Vector2 Float64-Vector2 Float64-Vector2 Float64

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<Vector128<double>> input1,
            RegionPtr<Vector128<double>> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
        {
            // Both inputs are already Vector128<double>, so Vector2DoubleLoader is supplied for
            // each of them.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(output, input1, input2);
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="output">The output region to write scalar values to.</param>
        /// <param name="input1">The first input region to read <typeparamref name="TInput1"/> values from.</param>
        /// <param name="input2">The second input region to read <typeparamref name="TInput2"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/>, <paramref name="input1"/>, and <paramref name="input2"/> must all have the same <see cref="IRegion.Width"/> and <see cref="IRegion.Height"/>. 
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            // This check must come first. The flat path uses output.Count, and the row path uses
            // output.Width, as the count for every buffer.
            RegionPtr.VerifyEqualSizes(output, input1, input2);

            // All three must be contiguous. A single padded region sends the whole call down the
            // row path.
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous)
            {
                ExtentPtr<Vector128<double>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                ExtentPtr<TInput2> input2Extent = input2.ContiguousExtent;
                // The count is in Vector128<double> elements, each holding two doubles. A 32 by 8
                // region goes through as one call of 256 vectors, which is 512 doubles.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(outputExtent.Ptr, input1Extent.Ptr, input2Extent.Ptr, output.Count);
            }
            else
            {
                // After verification, Width applies to every region, so one row count serves all
                // three buffers.
                int vectorCount = output.Width;

                // The same row of each region is produced together, with output first. Different
                // strides do not misalign the rows.
                RegionRowPtrEnumerator<Vector128<double>, TInput1, TInput2> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2);
                while (e.MoveNext())
                {
                    // Current1 is written, and Current2 and Current3 are read. The order matches
                    // the EnumerateRowsMultiple call.
                    Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<Vector128<double>> input1,
            ExtentPtr<Vector128<double>> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
        {
            // This is the extent form over Vector128<double> inputs. The default
            // Vector2DoubleLoader is supplied for both.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(output, input1, input2);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, RegionPtr{TInput2})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            // output.Length alone is passed on, so all three extents must share it. A mismatch
            // throws ArgumentException before any work is done.
            ExtentPtr.VerifyEqualLengths(output, input1, input2);
            // Raw pointers carry no bounds. This count is the only limit, and it was checked just
            // above.
            Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(output.Ptr, input1.Ptr, input2.Ptr, output.Length);
        }

        /// <summary>
        /// This is the span form of the Vector2 Float64 binary operator. Both inputs use the
        /// default loader.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<double>> output,
            ReadOnlySpan<Vector128<double>> input1,
            ReadOnlySpan<Vector128<double>> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
        {
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(output, input1, input2);
        }

        /// <summary>
        /// The span lengths are compared here, then the spans are pinned for the duration of the
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<double>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            // Output is compared with input1, and input1 with input2 on the next line. Together
            // they make all three lengths equal.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);

            // The pointers are valid only within this block. An empty span gives a null pointer,
            // which comes with a length of 0.
            fixed (Vector128<double>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            fixed (TInput2* pInput2 = &input2.GetPinnableReference())
            {
                // The int span length widens to nint. It comes from output, which equals both
                // inputs here.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(pOutput, pInput1, pInput2, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Double}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Double}"/> values from.</param>
        /// <param name="pInput2">A pointer to the second input buffer to read <see cref="Vector128{Double}"/> values from.</param>
        /// <param name="length">The number of <see cref="Vector2{T}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<double>* pOutput, Vector128<double>* pInput1, Vector128<double>* pInput2, nint length)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
        {
            // A length of 10 means 10 Vector128<double> elements, which is 20 doubles per buffer.
            // Nothing is checked at this level.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(pOutput, pInput1, pInput2, length);
        }

        #endregion

        #region Vector2 Float64-Vector2 Float64-Vector Float64

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, Vector128{Double})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<Vector128<double>> input1,
            Vector128<double> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
        {
            // Input1 is already Vector128<double>, so the default Vector2DoubleLoader is supplied.
            // The constant is forwarded unchanged.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader>(output, input1, input2);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, Vector128{Double})" />
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<TInput1> input1,
            Vector128<double> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            // Only output and input1 have sizes. The constant input2 is one value reused for every
            // element.
            RegionPtr.VerifyEqualSizes(output, input1);

            // Contiguity of the two buffers alone decides the path. The constant plays no part in
            // it.
            if (output.IsContiguous && input1.IsContiguous)
            {
                ExtentPtr<Vector128<double>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                // Count takes in the whole region, and input2 is applied to each of those vectors.
                Invoke<TOperator, TInput1, TInput1Loader>(outputExtent.Ptr, input1Extent.Ptr, input2, output.Count);
            }
            else
            {
                // After verification the shared Width is the per-row count for both regions.
                int vectorCount = output.Width;

                // Only the two regions are enumerated. The constant has no rows.
                RegionRowPtrEnumerator<Vector128<double>, TInput1> e = RegionPtr.EnumerateRowsMultiple(output, input1);

                while (e.MoveNext())
                {
                    // The constant is repeated for every row. Zero height means the kernel is
                    // never called.
                    Invoke<TOperator, TInput1, TInput1Loader>(e.Current1.Ptr, e.Current2.Ptr, input2, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, Vector128{Double})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<Vector128<double>> input1,
            Vector128<double> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
        {
            // This is the extent form with Vector128<double> input and a constant. The default
            // loader is supplied.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader>(output, input1, input2);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, Vector128{Double})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<TInput1> input1,
            Vector128<double> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            // Only the two extents are compared. The constant has no length.
            ExtentPtr.VerifyEqualLengths(output, input1);
            // output.Length is used for both pointers, which is valid because input1 was just
            // matched to it.
            Invoke<TOperator, TInput1, TInput1Loader>(output.Ptr, input1.Ptr, input2, output.Length);
        }

        /// <summary>
        /// This is the span form of the Vector2 Float64 binary operator with a constant second
        /// input.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<double>> output,
            ReadOnlySpan<Vector128<double>> input1,
            Vector128<double> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
        {
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader>(output, input1, input2);
        }

        /// <summary>
        /// One comparison covers the two spans. The constant is passed by value and needs no
        /// pinning.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            Span<Vector128<double>> output,
            ReadOnlySpan<TInput1> input1,
            Vector128<double> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            // A mismatch throws ArgumentOutOfRangeException, which is an ArgumentException like
            // the other overloads throw.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);

            // The pointers must not be used after this block. An empty span yields a null pointer
            // paired with a length of 0.
            fixed (Vector128<double>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            {
                // The constant is passed by value alongside the pinned pointers.
                Invoke<TOperator, TInput1, TInput1Loader>(pOutput, pInput1, input2, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Double}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Double}"/> values from.</param>
        /// <param name="input2">The <see cref="Vector128{Double}"/> to pass to every operator invocation as the second input.</param>
        /// <param name="length">The number of <see cref="Vector128{Double}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<double>* pOutput, Vector128<double>* pInput1, Vector128<double> input2, nint length)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
        {
            // A length of 10 covers 20 doubles per buffer, and input2 is applied to each of the 10
            // vectors.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader>(pOutput, pInput1, input2, length);
        }

        #endregion

        #region Vector4 Int32-Vector4 Int32-Vector4 Int32

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<Vector128<int>> input1,
            RegionPtr<Vector128<int>> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
        {
            // Both inputs are already Vector128<int>, so Vector4Int32Loader is supplied for each
            // of them.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(output, input1, input2);
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="output">The output region to write scalar values to.</param>
        /// <param name="input1">The first input region to read <typeparamref name="TInput1"/> values from.</param>
        /// <param name="input2">The second input region to read <typeparamref name="TInput2"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/>, <paramref name="input1"/>, and <paramref name="input2"/> must all have the same <see cref="IRegion.Width"/> and <see cref="IRegion.Height"/>. 
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            // This check precedes both paths. Each path reuses a count read from output for every
            // buffer.
            RegionPtr.VerifyEqualSizes(output, input1, input2);

            // The flat pass needs all three regions contiguous. Otherwise the call goes row by
            // row.
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous)
            {
                ExtentPtr<Vector128<int>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                ExtentPtr<TInput2> input2Extent = input2.ContiguousExtent;
                // Count is in Vector128<int> elements of four ints each. A 16 by 16 region is one
                // call of 256 vectors, which is 1024 ints.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(outputExtent.Ptr, input1Extent.Ptr, input2Extent.Ptr, output.Count);
            }
            else
            {
                // The Width shared after verification is the count for each row of all three
                // regions.
                int vectorCount = output.Width;

                // Rows come out together, in the order output, input1, input2, each taken at its
                // region's own row start.
                RegionRowPtrEnumerator<Vector128<int>, TInput1, TInput2> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2);
                while (e.MoveNext())
                {
                    // Current1 receives the results, and Current2 and Current3 supply the inputs.
                    Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<Vector128<int>> input1,
            ExtentPtr<Vector128<int>> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
        {
            // This is the extent form over Vector128<int> inputs. The default loader is supplied
            // for both.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(output, input1, input2);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, RegionPtr{TInput2})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            // All three extents must share output.Length, because it is the only count passed on.
            ExtentPtr.VerifyEqualLengths(output, input1, input2);
            // This count bounds every pointer in the call. It was checked just above.
            Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(output.Ptr, input1.Ptr, input2.Ptr, output.Length);
        }

        /// <summary>
        /// This is the span form of the Vector4 Int32 binary operator. Both inputs use the default
        /// loader.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<int>> output,
            ReadOnlySpan<Vector128<int>> input1,
            ReadOnlySpan<Vector128<int>> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
        {
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(output, input1, input2);
        }

        /// <summary>
        /// Spans are length-checked here, pinned, and passed on as pointers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<int>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            // Two pairwise comparisons make output, input1 and input2 all the same length.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);

            // The pointers are valid only inside this block. Empty spans give null pointers, which
            // come with a length of 0.
            fixed (Vector128<int>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            fixed (TInput2* pInput2 = &input2.GetPinnableReference())
            {
                // The length is taken from output, which was shown to equal both inputs.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(pOutput, pInput1, pInput2, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Int32}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Int32}"/> values from.</param>
        /// <param name="pInput2">A pointer to the second input buffer to read <see cref="Vector128{Int32}"/> values from.</param>
        /// <param name="length">The number of <see cref="Vector4{T}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<int>* pOutput, Vector128<int>* pInput1, Vector128<int>* pInput2, nint length)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
        {
            // A length of 10 is 40 ints per buffer. The caller must guarantee that size, because
            // nothing is checked here.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(pOutput, pInput1, pInput2, length);
        }

        #endregion

        #region Vector4 Int32-Vector4 Int32-Vector Int32

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, Vector128{Int32})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<Vector128<int>> input1,
            Vector128<int> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
        {
            // Input1 is already Vector128<int>, so the default loader is supplied. The constant is
            // forwarded unchanged.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader>(output, input1, input2);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, Vector128{Int32})" />
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<TInput1> input1,
            Vector128<int> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            // Only output and input1 are sized. The constant is one value shared by every element.
            RegionPtr.VerifyEqualSizes(output, input1);

            // The flat path requires both buffers to be contiguous.
            if (output.IsContiguous && input1.IsContiguous)
            {
                ExtentPtr<Vector128<int>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                // Every vector in the region receives the same input2.
                Invoke<TOperator, TInput1, TInput1Loader>(outputExtent.Ptr, input1Extent.Ptr, input2, output.Count);
            }
            else
            {
                // Width is shared by both regions after verification and serves as the per-row
                // count.
                int vectorCount = output.Width;

                // Only the two regions yield rows.
                RegionRowPtrEnumerator<Vector128<int>, TInput1> e = RegionPtr.EnumerateRowsMultiple(output, input1);

                while (e.MoveNext())
                {
                    // The constant is passed to each row call unchanged.
                    Invoke<TOperator, TInput1, TInput1Loader>(e.Current1.Ptr, e.Current2.Ptr, input2, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, Vector128{Int32})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<Vector128<int>> input1,
            Vector128<int> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
        {
            // This is the extent form with Vector128<int> input and a constant.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader>(output, input1, input2);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, Vector128{Int32})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<TInput1> input1,
            Vector128<int> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            // Only the two extents carry lengths that need to match.
            ExtentPtr.VerifyEqualLengths(output, input1);
            // output.Length bounds both pointers once the check above has passed.
            Invoke<TOperator, TInput1, TInput1Loader>(output.Ptr, input1.Ptr, input2, output.Length);
        }

        /// <summary>
        /// This is the span form of the Vector4 Int32 binary operator with a constant.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<int>> output,
            ReadOnlySpan<Vector128<int>> input1,
            Vector128<int> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
        {
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader>(output, input1, input2);
        }

        /// <summary>
        /// One comparison suffices for two spans. The constant is not pinned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            Span<Vector128<int>> output,
            ReadOnlySpan<TInput1> input1,
            Vector128<int> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            // A mismatch throws ArgumentOutOfRangeException, which is a kind of ArgumentException.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);

            // The pointers are valid only within this block. An empty span yields a null pointer
            // with a length of 0.
            fixed (Vector128<int>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            {
                // The constant is passed by value next to the pinned pointers.
                Invoke<TOperator, TInput1, TInput1Loader>(pOutput, pInput1, input2, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Int32}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Int32}"/> values from.</param>
        /// <param name="input2">The <see cref="Vector128{Int32}"/> to pass to every operator invocation as the second input.</param>
        /// <param name="length">The number of <see cref="Vector128{Int32}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<int>* pOutput, Vector128<int>* pInput1, Vector128<int> input2, nint length)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
        {
            // A length of 10 spans 40 ints per buffer, with input2 applied to each vector.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader>(pOutput, pInput1, input2, length);
        }

        #endregion
        #region Scalar

        /// <summary>
        /// Invokes the operator with typed input and output extents.
        /// </summary>
        /// <param name="output">The output extent to write values to.</param>
        /// <param name="input">The input extent to read <typeparamref name="TInput"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/> and <paramref name="input"/> must have the same <see cref="Span{T}.Length"/>. 
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput, TOutput>(ExtentPtr<TOutput> output, ExtentPtr<TInput> input)
            where TOperator : struct, IUnaryOperator<TOperator, TInput, TOutput>
            where TInput : unmanaged
            where TOutput : unmanaged
        {
            // Output and input must match, because output.Length becomes the count for both
            // pointers.
            ExtentPtr.VerifyEqualLengths(output, input);
            // The type arguments put TOutput last, while the value arguments put output first.
            Invoke<TOperator, TInput, TOutput>(output.Ptr, input.Ptr, output.Length);
        }

        #endregion

        #region Vector4 Float32
        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
        {
            // Input is already Vector128<float>, so Vector4FloatLoader is supplied to the
            // loader-generic overload.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(output, input);
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="output">The output buffer to write <see cref="Vector128{Single}"/> values to.</param>
        /// <param name="input">The input region to read <typeparamref name="TInput"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/> and <paramref name="input"/> must have the same <see cref="IRegion.Width"/> and <see cref="IRegion.Height"/>. 
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        public unsafe static void Invoke<TOperator, TInput, TInputLoader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput> input)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
            where TInput : unmanaged
            where TInputLoader : IVector4FloatLoader<TInput>
        {
            // The size check must precede both paths, which use counts read from output alone.
            RegionPtr.VerifyEqualSizes(output, input);

            // Only when both buffers are contiguous can they be walked as one run.
            if (output.IsContiguous && input.IsContiguous)
            {
                ExtentPtr<Vector128<float>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput> inputExtent = input.ContiguousExtent;
                // A 100 by 3 region is handled as a single call of 300 vectors, which is 1200
                // floats.
                Invoke<TOperator, TInput, TInputLoader>(outputExtent.Ptr, inputExtent.Ptr, output.Count);
            }
            else
            {
                // After verification, Width is the per-row count for both regions.
                int vectorCount = output.Width;

                // Each step gives the matching row of output and input. Differing strides stay
                // aligned.
                RegionRowPtrEnumerator<Vector128<float>, TInput> e = RegionPtr.EnumerateRowsMultiple(output, input);

                while (e.MoveNext())
                {
                    // Current1 is written and Current2 is read.
                    Invoke<TOperator, TInput, TInputLoader>(e.Current1.Ptr, e.Current2.Ptr, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
        {
            // This is the extent form of the Vector4 Float32 unary operator. The default loader is
            // supplied.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(output, input);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput, TInputLoader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput> input)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
            where TInput : unmanaged
            where TInputLoader : IVector4FloatLoader<TInput>
        {
            // output.Length serves as the count for both pointers, so the two lengths must agree.
            ExtentPtr.VerifyEqualLengths(output, input);
            // This count is the only bound on either pointer.
            Invoke<TOperator, TInput, TInputLoader>(output.Ptr, input.Ptr, output.Length);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
        {
            // The span input is already Vector128<float>, so the default loader is supplied.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(output, input);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput, TInputLoader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput> input)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
            where TInput : unmanaged
            where TInputLoader : IVector4FloatLoader<TInput>
        {
            // Span lengths are compared directly. A mismatch throws ArgumentOutOfRangeException.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input.Length);

            // The spans are pinned only for this block. An empty span yields a null pointer with a
            // length of 0.
            fixed (Vector128<float>* pOutput = &output.GetPinnableReference())
            fixed (TInput* pInput = &input.GetPinnableReference())
            {
                // The int span length widens to the nint count.
                Invoke<TOperator, TInput, TInputLoader>(pOutput, pInput, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Single}"/> values to.</param>
        /// <param name="pInput">A pointer to the input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="length">The number of <see cref="Vector4{T}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<float>* pOutput, Vector128<float>* pInput, nint length)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
        {
            // A length of 10 covers 40 floats in each buffer. No size check happens here.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(pOutput, pInput, length);
        }

        #endregion

        #region Vector4 Int32

        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<Vector128<int>> input)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
        {
            // Input is already Vector128<int>, so Vector4Int32Loader is supplied.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader>(output, input);
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="output">The output buffer to write <see cref="Vector128{Int32}"/> values to.</param>
        /// <param name="input">The input region to read <typeparamref name="TInput"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/> and <paramref name="input"/> must have the same <see cref="IRegion.Width"/> and <see cref="IRegion.Height"/>. 
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        public unsafe static void Invoke<TOperator, TInput, TInputLoader>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<TInput> input)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
            where TInput : unmanaged
            where TInputLoader : IVector4Int32Loader<TInput>
        {
            // Both paths reuse counts read from output, so sizes are checked first.
            RegionPtr.VerifyEqualSizes(output, input);

            // The flat pass needs both regions contiguous.
            if (output.IsContiguous && input.IsContiguous)
            {
                ExtentPtr<Vector128<int>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput> inputExtent = input.ContiguousExtent;
                // Count covers the whole region in a single call.
                Invoke<TOperator, TInput, TInputLoader>(outputExtent.Ptr, inputExtent.Ptr, output.Count);
            }
            else
            {
                // The shared Width is the per-row count for both regions.
                int vectorCount = output.Width;

                // Output and input rows are yielded in step.
                RegionRowPtrEnumerator<Vector128<int>, TInput> e = RegionPtr.EnumerateRowsMultiple(output, input);

                while (e.MoveNext())
                {
                    // Current1 receives results, and Current2 supplies input.
                    Invoke<TOperator, TInput, TInputLoader>(e.Current1.Ptr, e.Current2.Ptr, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<Vector128<int>> input)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
        {
            // This is the extent form of the Vector4 Int32 unary operator.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader>(output, input);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput, TInputLoader>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<TInput> input)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
            where TInput : unmanaged
            where TInputLoader : IVector4Int32Loader<TInput>
        {
            // Both lengths must match output.Length, which is the only count passed on.
            ExtentPtr.VerifyEqualLengths(output, input);
            // This count bounds both pointers.
            Invoke<TOperator, TInput, TInputLoader>(output.Ptr, input.Ptr, output.Length);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<int>> output,
            ReadOnlySpan<Vector128<int>> input)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
        {
            // The span input uses the default Vector4Int32Loader.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader>(output, input);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput, TInputLoader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput, TInputLoader>(
            Span<Vector128<int>> output,
            ReadOnlySpan<TInput> input)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
            where TInput : unmanaged
            where TInputLoader : IVector4Int32Loader<TInput>
        {
            // A length mismatch throws ArgumentOutOfRangeException before any pinning.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input.Length);

            // The pointers are valid only in this block. An empty span yields a null pointer with
            // a length of 0.
            fixed (Vector128<int>* pOutput = &output.GetPinnableReference())
            fixed (TInput* pInput = &input.GetPinnableReference())
            {
                // The length is taken from output, which equals input at this point.
                Invoke<TOperator, TInput, TInputLoader>(pOutput, pInput, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Int32}"/> values to.</param>
        /// <param name="pInput">A pointer to the input buffer to read <see cref="Vector128{Int32}"/> values from.</param>
        /// <param name="length">The number of <see cref="Vector4{T}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<int>* pOutput, Vector128<int>* pInput, nint length)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
        {
            // A length of 10 spans 40 ints per buffer.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader>(pOutput, pInput, length);
        }

        #endregion
        #region Scalar

        /// <summary>
        /// Invokes the operator with typed input and output extents.
        /// </summary>
        /// <param name="output">The output extent to write values to.</param>
        /// <param name="input1">The first input extent to read <typeparamref name="TInput1"/> values from.</param>
        /// <param name="input2">The second input extent to read <typeparamref name="TInput2"/> values from.</param>
        /// <param name="input3">The third input extent to read <typeparamref name="TInput3"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/>, <paramref name="input1"/>, <paramref name="input2"/>, and
        /// <paramref name="input3"/> must all have the same <see cref="Span{T}.Length"/>.
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TInput3, TOutput>(ExtentPtr<TOutput> output, ExtentPtr<TInput1> input1, ExtentPtr<TInput2> input2, ExtentPtr<TInput3> input3)
            where TOperator : struct, ITrinaryOperator<TOperator, TInput1, TInput2, TInput3, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TInput3 : unmanaged
            where TOutput : unmanaged
        {
            // All four extents are compared because output.Length is the sole count for every
            // pointer.
            ExtentPtr.VerifyEqualLengths(output, input1, input2, input3);
            // As in the other scalar overloads, TOutput comes last among the type arguments but
            // output comes first among the values.
            Invoke<TOperator, TInput1, TInput2, TInput3, TOutput>(output.Ptr, input1.Ptr, input2.Ptr, input3.Ptr, output.Length);
        }

        #endregion
        #region Vector4 Float32-Vector4 Float32-Vector4 Float32-Vector4 Float32

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader}(RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input1,
            RegionPtr<Vector128<float>> input2,
            RegionPtr<Vector128<float>> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            // All three inputs are already Vector128<float>, so Vector4FloatLoader is supplied for
            // each.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input1, input2, input3);
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="output">The output region to write <see cref="Vector128{Single}"/> values to.</param>
        /// <param name="input1">The first input region to read <typeparamref name="TInput1"/> values from.</param>
        /// <param name="input2">The second input region to read <typeparamref name="TInput2"/> values from.</param>
        /// <param name="input3">The third input region to read <typeparamref name="TInput3"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/>, <paramref name="input1"/>, <paramref name="input2"/>, and
        /// <paramref name="input3"/> must all have the same <see cref="IRegion.Width"/> and
        /// <see cref="IRegion.Height"/>.
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2,
            RegionPtr<TInput3> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector4FloatLoader<TInput3>
        {
            // All four regions are checked before either path runs, because both paths take their
            // count from output.
            RegionPtr.VerifyEqualSizes(output, input1, input2, input3);

            // All four buffers must be contiguous. One padded region forces the row path for all
            // of them.
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous && input3.IsContiguous)
            {
                ExtentPtr<Vector128<float>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                ExtentPtr<TInput2> input2Extent = input2.ContiguousExtent;
                ExtentPtr<TInput3> input3Extent = input3.ContiguousExtent;
                // Count applies to all four pointers after verification, which makes the whole
                // region a single call.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(outputExtent.Ptr, input1Extent.Ptr, input2Extent.Ptr, input3Extent.Ptr, output.Count);
            }
            else
            {
                // After verification, Width is the per-row count for all four regions.
                int vectorCount = output.Width;

                // Rows of all four regions advance together, each from its own row start.
                RegionRowPtrEnumerator<Vector128<float>, TInput1, TInput2, TInput3> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2, input3);
                while (e.MoveNext())
                {
                    // Current1 is written, and Current2 through Current4 are read, in argument
                    // order.
                    Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, e.Current4.Ptr, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader}(RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input1,
            ExtentPtr<Vector128<float>> input2,
            ExtentPtr<Vector128<float>> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            // This is the extent form over three Vector128<float> inputs, with default loaders.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, RegionPtr{TInput2}, RegionPtr{TInput3})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2,
            ExtentPtr<TInput3> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector4FloatLoader<TInput3>
        {
            // All four lengths must equal output.Length, the only count forwarded.
            ExtentPtr.VerifyEqualLengths(output, input1, input2, input3);
            // This count bounds all four pointers.
            Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(output.Ptr, input1.Ptr, input2.Ptr, input3.Ptr, output.Length);
        }

        /// <summary>
        /// This is the span form of the Vector4 Float32 three-input operator, with default loaders
        /// for each input.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1,
            ReadOnlySpan<Vector128<float>> input2,
            ReadOnlySpan<Vector128<float>> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input1, input2, input3);
        }

        /// <summary>
        /// Three span inputs are length-checked against output, pinned, and passed on as pointers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2,
            ReadOnlySpan<TInput3> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector4FloatLoader<TInput3>
        {
            // This comparison and the next two chain output to input1, input1 to input2, and
            // input2 to input3. Together they make all four lengths equal.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input2.Length, input3.Length);

            // All four pointers are valid only inside this block. Empty spans give null pointers,
            // which come with a length of 0.
            fixed (Vector128<float>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            fixed (TInput2* pInput2 = &input2.GetPinnableReference())
            fixed (TInput3* pInput3 = &input3.GetPinnableReference())
            {
                // The count is taken from output, which equals every input here.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(pOutput, pInput1, pInput2, pInput3, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Single}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="pInput2">A pointer to the second input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="pInput3">A pointer to the third input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="length">The number of <see cref="Vector128{Single}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<float>* pOutput, Vector128<float>* pInput1, Vector128<float>* pInput2, Vector128<float>* pInput3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            // A length of 10 covers 40 floats in each of the four buffers.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(pOutput, pInput1, pInput2, pInput3, length);
        }

        #endregion

        #region Vector4 Float32-Vector4 Float32-Vector4 Float32-Vector Float32

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}}, Vector128{Single})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input1,
            RegionPtr<Vector128<float>> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            // Both pointer inputs are already Vector128<float>. The constant third input is
            // forwarded unchanged.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Single})" />
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            // Three regions are sized. The constant input3 has no size and is reused for every
            // element.
            RegionPtr.VerifyEqualSizes(output, input1, input2);

            // Only the three pointer-backed buffers decide contiguity.
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous)
            {
                ExtentPtr<Vector128<float>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                ExtentPtr<TInput2> input2Extent = input2.ContiguousExtent;
                // Each vector in the region receives the same input3.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(outputExtent.Ptr, input1Extent.Ptr, input2Extent.Ptr, input3, output.Count);
            }
            else
            {
                // The shared Width is the per-row count for all three regions.
                int vectorCount = output.Width;

                // Only the regions are enumerated. The constant has no rows.
                RegionRowPtrEnumerator<Vector128<float>, TInput1, TInput2> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2);
                while (e.MoveNext())
                {
                    // The constant is supplied to every row call unchanged.
                    Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, input3, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Single})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input1,
            ExtentPtr<Vector128<float>> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            // This is the extent form with two Vector128<float> inputs and a constant third input.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Single})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            // Only the three extents carry lengths. The constant is excluded from the check.
            ExtentPtr.VerifyEqualLengths(output, input1, input2);
            // output.Length bounds all three pointers once the check has passed.
            Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(output.Ptr, input1.Ptr, input2.Ptr, input3, output.Length);
        }

        /// <summary>
        /// This is the span form with two Vector128&lt;float&gt; inputs and a constant.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1,
            ReadOnlySpan<Vector128<float>> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(output, input1, input2, input3);
        }

        /// <summary>
        /// The two input spans are checked against output. The constant is passed by value and is
        /// not pinned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            // This comparison and the next make output, input1 and input2 equal in length.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);

            // The pointers are valid only in this block. Empty spans give null pointers with a
            // length of 0.
            fixed (Vector128<float>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            fixed (TInput2* pInput2 = &input2.GetPinnableReference())
            {
                // The constant is passed by value beside the pinned pointers.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(pOutput, pInput1, pInput2, input3, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Single}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="pInput2">A pointer to the second input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="input3">The <see cref="Vector128{Single}"/> to pass to every operator invocation as the third input.</param>
        /// <param name="length">The number of <see cref="Vector128{Single}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<float>* pOutput, Vector128<float>* pInput1, Vector128<float>* pInput2, Vector128<float> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            // A length of 10 covers 40 floats per buffer, with input3 applied to every vector.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader, Vector128<float>, Vector4FloatLoader>(pOutput, pInput1, pInput2, input3, length);
        }

        #endregion

        #region Vector4 Float32-Vector4 Float32-Vector Float32-Vector Float32

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Single}}, RegionPtr{Vector128{Single}}, Vector128{Single}, Vector128{Single})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input1,
            Vector128<float> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            // Input1 is already Vector128<float>. Both constants are forwarded unchanged.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, Vector128{Single}, Vector128{Single})" />
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput1> input1,
            Vector128<float> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            // Only output and input1 are sized. Input2 and input3 are single values shared by
            // every element.
            RegionPtr.VerifyEqualSizes(output, input1);

            // Contiguity of the two buffers alone chooses the path.
            if (output.IsContiguous && input1.IsContiguous)
            {
                ExtentPtr<Vector128<float>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                // Both constants reach every vector in the region.
                Invoke<TOperator, TInput1, TInput1Loader>(outputExtent.Ptr, input1Extent.Ptr, input2, input3, output.Count);
            }
            else
            {
                // The shared Width is the per-row count.
                int vectorCount = output.Width;

                // Only the two regions yield rows.
                RegionRowPtrEnumerator<Vector128<float>, TInput1> e = RegionPtr.EnumerateRowsMultiple(output, input1);

                while (e.MoveNext())
                {
                    // Both constants are repeated for each row.
                    Invoke<TOperator, TInput1, TInput1Loader>(e.Current1.Ptr, e.Current2.Ptr, input2, input3, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, Vector128{Single}, Vector128{Single})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> input1,
            Vector128<float> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            // This is the extent form with one Vector128<float> input and two constants.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Single}}, RegionPtr{TInput1}, Vector128{Single}, Vector128{Single})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput1> input1,
            Vector128<float> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            // Only the two extents have lengths to compare.
            ExtentPtr.VerifyEqualLengths(output, input1);
            // output.Length bounds both pointers.
            Invoke<TOperator, TInput1, TInput1Loader>(output.Ptr, input1.Ptr, input2, input3, output.Length);
        }

        /// <summary>
        /// This is the span form with one input span and two constant inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1,
            Vector128<float> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(output, input1, input2, input3);
        }

        /// <summary>
        /// One comparison covers the two spans. The constants are not pinned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput1> input1,
            Vector128<float> input2,
            Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            // A mismatch throws ArgumentOutOfRangeException, which is an ArgumentException.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);

            // The pointers are valid only in this block. An empty span yields a null pointer with
            // a length of 0.
            fixed (Vector128<float>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            {
                // Both constants travel by value.
                Invoke<TOperator, TInput1, TInput1Loader>(pOutput, pInput1, input2, input3, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Single}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Single}"/> values from.</param>
        /// <param name="input2">The <see cref="Vector128{Single}"/> to pass to every operator invocation as the second input.</param>
        /// <param name="input3">The <see cref="Vector128{Single}"/> to pass to every operator invocation as the third input.</param>
        /// <param name="length">The number of <see cref="Vector128{Single}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<float>* pOutput, Vector128<float>* pInput1, Vector128<float> input2, Vector128<float> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
        {
            // A length of 10 spans 40 floats per buffer, each vector combined with the same input2
            // and input3.
            Invoke<TOperator, Vector128<float>, Vector4FloatLoader>(pOutput, pInput1, input2, input3, length);
        }

        #endregion

        #region Vector2 Float64-Vector2 Float64-Vector2 Float64-Vector2 Float64

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader}(RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<Vector128<double>> input1,
            RegionPtr<Vector128<double>> input2,
            RegionPtr<Vector128<double>> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            // All three inputs are already Vector128<double>, so Vector2DoubleLoader is supplied
            // for each.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(output, input1, input2, input3);
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="output">The output region to write <see cref="Vector128{Double}"/> values to.</param>
        /// <param name="input1">The first input region to read <typeparamref name="TInput1"/> values from.</param>
        /// <param name="input2">The second input region to read <typeparamref name="TInput2"/> values from.</param>
        /// <param name="input3">The third input region to read <typeparamref name="TInput3"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/>, <paramref name="input1"/>, <paramref name="input2"/>, and
        /// <paramref name="input3"/> must all have the same <see cref="IRegion.Width"/> and
        /// <see cref="IRegion.Height"/>.
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2,
            RegionPtr<TInput3> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector2DoubleLoader<TInput3>
        {
            // Four regions are checked first, because both paths reuse counts taken from output.
            RegionPtr.VerifyEqualSizes(output, input1, input2, input3);

            // Every one of the four buffers must be contiguous for the flat pass.
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous && input3.IsContiguous)
            {
                ExtentPtr<Vector128<double>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                ExtentPtr<TInput2> input2Extent = input2.ContiguousExtent;
                ExtentPtr<TInput3> input3Extent = input3.ContiguousExtent;
                // A 32 by 8 region is one call of 256 Vector128<double> elements, which is 512
                // doubles per buffer.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(outputExtent.Ptr, input1Extent.Ptr, input2Extent.Ptr, input3Extent.Ptr, output.Count);
            }
            else
            {
                // The shared Width is the per-row count for all four regions.
                int vectorCount = output.Width;

                // The four rows advance together, in the order output, input1, input2, input3.
                RegionRowPtrEnumerator<Vector128<double>, TInput1, TInput2, TInput3> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2, input3);
                while (e.MoveNext())
                {
                    // Current1 is written, and the other three are read.
                    Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, e.Current4.Ptr, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader}(RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}}, RegionPtr{Vector128{Double}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<Vector128<double>> input1,
            ExtentPtr<Vector128<double>> input2,
            ExtentPtr<Vector128<double>> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            // This is the extent form over three Vector128<double> inputs, with default loaders.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, RegionPtr{TInput2}, RegionPtr{TInput3})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2,
            ExtentPtr<TInput3> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector2DoubleLoader<TInput3>
        {
            // All four lengths must match, because output.Length is the only count passed on.
            ExtentPtr.VerifyEqualLengths(output, input1, input2, input3);
            // This count bounds all four pointers.
            Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(output.Ptr, input1.Ptr, input2.Ptr, input3.Ptr, output.Length);
        }

        /// <summary>
        /// This is the span form of the Vector2 Float64 three-input operator.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<double>> output,
            ReadOnlySpan<Vector128<double>> input1,
            ReadOnlySpan<Vector128<double>> input2,
            ReadOnlySpan<Vector128<double>> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(output, input1, input2, input3);
        }

        /// <summary>
        /// Three input spans are checked against output, then pinned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(
            Span<Vector128<double>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2,
            ReadOnlySpan<TInput3> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector2DoubleLoader<TInput3>
        {
            // This comparison and the next two chain all four span lengths together.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input2.Length, input3.Length);

            // The pointers are valid only in this block. Empty spans yield null pointers with a
            // length of 0.
            fixed (Vector128<double>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            fixed (TInput2* pInput2 = &input2.GetPinnableReference())
            fixed (TInput3* pInput3 = &input3.GetPinnableReference())
            {
                // The count from output equals every input here.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(pOutput, pInput1, pInput2, pInput3, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Double}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Double}"/> values from.</param>
        /// <param name="pInput2">A pointer to the second input buffer to read <see cref="Vector128{Double}"/> values from.</param>
        /// <param name="pInput3">A pointer to the third input buffer to read <see cref="Vector128{Double}"/> values from.</param>
        /// <param name="length">The number of <see cref="Vector128{Double}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<double>* pOutput, Vector128<double>* pInput1, Vector128<double>* pInput2, Vector128<double>* pInput3, nint length)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            // A length of 10 covers 20 doubles in each buffer.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(pOutput, pInput1, pInput2, pInput3, length);
        }

        #endregion

        #region Vector2 Float64-Vector2 Float64-Vector2 Float64-Vector Float64

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Double})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<Vector128<double>> input1,
            RegionPtr<Vector128<double>> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            // The two pointer inputs use Vector2DoubleLoader, and the constant is forwarded as is.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Double})" />
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            // Three regions are sized. The constant third input has none.
            RegionPtr.VerifyEqualSizes(output, input1, input2);

            // Only the three buffers decide contiguity.
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous)
            {
                ExtentPtr<Vector128<double>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                ExtentPtr<TInput2> input2Extent = input2.ContiguousExtent;
                // Every vector receives the same input3.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(outputExtent.Ptr, input1Extent.Ptr, input2Extent.Ptr, input3, output.Count);
            }
            else
            {
                // The shared Width is the per-row count.
                int vectorCount = output.Width;

                // Only the three regions yield rows.
                RegionRowPtrEnumerator<Vector128<double>, TInput1, TInput2> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2);
                while (e.MoveNext())
                {
                    // The constant is passed unchanged to each row call.
                    Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, input3, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Double})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<Vector128<double>> input1,
            ExtentPtr<Vector128<double>> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            // This is the extent form with two Vector128<double> inputs and a constant.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Double})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            // The three extents are compared. The constant is excluded.
            ExtentPtr.VerifyEqualLengths(output, input1, input2);
            // output.Length bounds all three pointers.
            Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(output.Ptr, input1.Ptr, input2.Ptr, input3, output.Length);
        }

        /// <summary>
        /// This is the span form with two double-vector inputs and a constant.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<double>> output,
            ReadOnlySpan<Vector128<double>> input1,
            ReadOnlySpan<Vector128<double>> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(output, input1, input2, input3);
        }

        /// <summary>
        /// The two input spans are checked against output. The constant is not pinned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<double>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            // This comparison and the next make all three span lengths equal.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);

            // The pointers are valid only in this block. An empty span yields a null pointer with
            // a length of 0.
            fixed (Vector128<double>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            fixed (TInput2* pInput2 = &input2.GetPinnableReference())
            {
                // The constant is passed by value.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(pOutput, pInput1, pInput2, input3, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Double}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Double}"/> values from.</param>
        /// <param name="pInput2">A pointer to the second input buffer to read <see cref="Vector128{Double}"/> values from.</param>
        /// <param name="input3">The <see cref="Vector128{Double}"/> to pass to every operator invocation as the third input.</param>
        /// <param name="length">The number of <see cref="Vector128{Double}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<double>* pOutput, Vector128<double>* pInput1, Vector128<double>* pInput2, Vector128<double> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            // A length of 10 covers 20 doubles per buffer, each vector paired with input3.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader, Vector128<double>, Vector2DoubleLoader>(pOutput, pInput1, pInput2, input3, length);
        }

        #endregion

        #region Vector2 Float64-Vector2 Float64-Vector Float64-Vector Float64

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, Vector128{Double}, Vector128{Double})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<Vector128<double>> input1,
            Vector128<double> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            // Input1 uses Vector2DoubleLoader. Both constants are forwarded unchanged.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, Vector128{Double}, Vector128{Double})" />
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<TInput1> input1,
            Vector128<double> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            // Only the two regions are sized. The two constants are shared by every element.
            RegionPtr.VerifyEqualSizes(output, input1);

            // The two buffers alone decide contiguity.
            if (output.IsContiguous && input1.IsContiguous)
            {
                ExtentPtr<Vector128<double>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                // Both constants reach every vector in the region.
                Invoke<TOperator, TInput1, TInput1Loader>(outputExtent.Ptr, input1Extent.Ptr, input2, input3, output.Count);
            }
            else
            {
                // The shared Width is the per-row count.
                int vectorCount = output.Width;

                // Only the two regions yield rows.
                RegionRowPtrEnumerator<Vector128<double>, TInput1> e = RegionPtr.EnumerateRowsMultiple(output, input1);

                while (e.MoveNext())
                {
                    // Both constants repeat for each row.
                    Invoke<TOperator, TInput1, TInput1Loader>(e.Current1.Ptr, e.Current2.Ptr, input2, input3, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, Vector128{Double}, Vector128{Double})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<Vector128<double>> input1,
            Vector128<double> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            // This is the extent form with one Vector128<double> input and two constants.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader}(RegionPtr{Vector128{Double}}, RegionPtr{TInput1}, Vector128{Double}, Vector128{Double})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<TInput1> input1,
            Vector128<double> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            // Only the two extents carry lengths.
            ExtentPtr.VerifyEqualLengths(output, input1);
            // output.Length bounds both pointers.
            Invoke<TOperator, TInput1, TInput1Loader>(output.Ptr, input1.Ptr, input2, input3, output.Length);
        }

        /// <summary>
        /// This is the span form with one double-vector input and two constants.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<double>> output,
            ReadOnlySpan<Vector128<double>> input1,
            Vector128<double> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader>(output, input1, input2, input3);
        }

        /// <summary>
        /// One comparison covers the two spans. The constants are passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(
            Span<Vector128<double>> output,
            ReadOnlySpan<TInput1> input1,
            Vector128<double> input2,
            Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            // A mismatch throws ArgumentOutOfRangeException.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);

            // The pointers are valid only in this block. An empty span yields a null pointer with
            // a length of 0.
            fixed (Vector128<double>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            {
                // Both constants travel by value.
                Invoke<TOperator, TInput1, TInput1Loader>(pOutput, pInput1, input2, input3, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Double}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Double}"/> values from.</param>
        /// <param name="input2">The <see cref="Vector128{Double}"/> to pass to every operator invocation as the second input.</param>
        /// <param name="input3">The <see cref="Vector128{Double}"/> to pass to every operator invocation as the third input.</param>
        /// <param name="length">The number of <see cref="Vector128{Double}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<double>* pOutput, Vector128<double>* pInput1, Vector128<double> input2, Vector128<double> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
        {
            // A length of 10 covers 20 doubles per buffer.
            Invoke<TOperator, Vector128<double>, Vector2DoubleLoader>(pOutput, pInput1, input2, input3, length);
        }

        #endregion

        #region Vector4 Int32-Vector4 Int32-Vector4 Int32-Vector4 Int32

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<Vector128<int>> input1,
            RegionPtr<Vector128<int>> input2,
            RegionPtr<Vector128<int>> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
        {
            // All three inputs are already Vector128<int>, so Vector4Int32Loader is supplied for
            // each.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(output, input1, input2, input3);
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="output">The output region to write <see cref="Vector128{Int32}"/> values to.</param>
        /// <param name="input1">The first input region to read <typeparamref name="TInput1"/> values from.</param>
        /// <param name="input2">The second input region to read <typeparamref name="TInput2"/> values from.</param>
        /// <param name="input3">The third input region to read <typeparamref name="TInput3"/> values from.</param>
        /// <remarks>
        /// <paramref name="output"/>, <paramref name="input1"/>, <paramref name="input2"/>, and
        /// <paramref name="input3"/> must all have the same <see cref="IRegion.Width"/> and
        /// <see cref="IRegion.Height"/>.
        /// An <see cref="ArgumentException"/> is thrown if they don't.
        /// </remarks>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2,
            RegionPtr<TInput3> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector4Int32Loader<TInput3>
        {
            // Four regions are checked before either path, since both use output's counts for all
            // of them.
            RegionPtr.VerifyEqualSizes(output, input1, input2, input3);

            // All four must be contiguous, or the work proceeds row by row.
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous && input3.IsContiguous)
            {
                ExtentPtr<Vector128<int>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                ExtentPtr<TInput2> input2Extent = input2.ContiguousExtent;
                ExtentPtr<TInput3> input3Extent = input3.ContiguousExtent;
                // A 16 by 16 region is one call of 256 vectors, which is 1024 ints per buffer.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(outputExtent.Ptr, input1Extent.Ptr, input2Extent.Ptr, input3Extent.Ptr, output.Count);
            }
            else
            {
                // The shared Width is the per-row count for all four regions.
                int vectorCount = output.Width;

                // Rows of the four regions advance in step.
                RegionRowPtrEnumerator<Vector128<int>, TInput1, TInput2, TInput3> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2, input3);
                while (e.MoveNext())
                {
                    // Current1 is written, and Current2 through Current4 are read.
                    Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, e.Current4.Ptr, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}}, RegionPtr{Vector128{Int32}})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<Vector128<int>> input1,
            ExtentPtr<Vector128<int>> input2,
            ExtentPtr<Vector128<int>> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
        {
            // This is the extent form over three Vector128<int> inputs.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, RegionPtr{TInput2}, RegionPtr{TInput3})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2,
            ExtentPtr<TInput3> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector4Int32Loader<TInput3>
        {
            // All four lengths must equal output.Length.
            ExtentPtr.VerifyEqualLengths(output, input1, input2, input3);
            // This count bounds every pointer.
            Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(output.Ptr, input1.Ptr, input2.Ptr, input3.Ptr, output.Length);
        }

        /// <summary>
        /// This is the span form of the Vector4 Int32 three-input operator.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<int>> output,
            ReadOnlySpan<Vector128<int>> input1,
            ReadOnlySpan<Vector128<int>> input2,
            ReadOnlySpan<Vector128<int>> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
        {
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(output, input1, input2, input3);
        }

        /// <summary>
        /// Three input spans are checked against output, then pinned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(
            Span<Vector128<int>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2,
            ReadOnlySpan<TInput3> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector4Int32Loader<TInput3>
        {
            // This comparison and the next two chain all four lengths together.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input2.Length, input3.Length);

            // The pointers are valid only inside this block. Empty spans yield null pointers with
            // a length of 0.
            fixed (Vector128<int>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            fixed (TInput2* pInput2 = &input2.GetPinnableReference())
            fixed (TInput3* pInput3 = &input3.GetPinnableReference())
            {
                // The count from output equals each input here.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(pOutput, pInput1, pInput2, pInput3, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Int32}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Int32}"/> values from.</param>
        /// <param name="pInput2">A pointer to the second input buffer to read <see cref="Vector128{Int32}"/> values from.</param>
        /// <param name="pInput3">A pointer to the third input buffer to read <see cref="Vector128{Int32}"/> values from.</param>
        /// <param name="length">The number of <see cref="Vector128{Int32}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<int>* pOutput, Vector128<int>* pInput1, Vector128<int>* pInput2, Vector128<int>* pInput3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
        {
            // A length of 10 is 40 ints per buffer.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(pOutput, pInput1, pInput2, pInput3, length);
        }

        #endregion

        #region Vector4 Int32-Vector4 Int32-Vector4 Int32-Vector Int32

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Int32})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<Vector128<int>> input1,
            RegionPtr<Vector128<int>> input2,
            Vector128<int> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
        {
            // The two pointer inputs use Vector4Int32Loader, and the constant is forwarded
            // unchanged.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Int32})" />
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<int>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2,
            Vector128<int> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            // Three regions are sized. The constant third input is shared by every element.
            RegionPtr.VerifyEqualSizes(output, input1, input2);

            // Only the three buffers decide contiguity.
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous)
            {
                ExtentPtr<Vector128<int>> outputExtent = output.ContiguousExtent;
                ExtentPtr<TInput1> input1Extent = input1.ContiguousExtent;
                ExtentPtr<TInput2> input2Extent = input2.ContiguousExtent;
                // Every vector receives the same input3.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(outputExtent.Ptr, input1Extent.Ptr, input2Extent.Ptr, input3, output.Count);
            }
            else
            {
                // The shared Width is the per-row count.
                int vectorCount = output.Width;

                // Only the three regions yield rows.
                RegionRowPtrEnumerator<Vector128<int>, TInput1, TInput2> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2);
                while (e.MoveNext())
                {
                    // The constant is passed to each row call unchanged.
                    Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, input3, vectorCount);
                }
            }
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Int32})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<Vector128<int>> input1,
            ExtentPtr<Vector128<int>> input2,
            Vector128<int> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
        {
            // This is the extent form with two Vector128<int> inputs and a constant.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(output, input1, input2, input3);
        }

        /// <inheritdoc cref="Invoke{TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader}(RegionPtr{Vector128{Int32}}, RegionPtr{TInput1}, RegionPtr{TInput2}, Vector128{Int32})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<int>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2,
            Vector128<int> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            // Three extents are compared. The constant is excluded.
            ExtentPtr.VerifyEqualLengths(output, input1, input2);
            // output.Length bounds all three pointers.
            Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(output.Ptr, input1.Ptr, input2.Ptr, input3, output.Length);
        }

        /// <summary>
        /// This is the span form with two int-vector inputs and a constant.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TOperator>(
            Span<Vector128<int>> output,
            ReadOnlySpan<Vector128<int>> input1,
            ReadOnlySpan<Vector128<int>> input2,
            Vector128<int> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
        {
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(output, input1, input2, input3);
        }

        /// <summary>
        /// The two input spans are checked against output. The constant is not pinned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<int>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2,
            Vector128<int> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            // This comparison and the next make all three lengths equal.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);

            // The pointers are valid only in this block. Empty spans yield null pointers with a
            // length of 0.
            fixed (Vector128<int>* pOutput = &output.GetPinnableReference())
            fixed (TInput1* pInput1 = &input1.GetPinnableReference())
            fixed (TInput2* pInput2 = &input2.GetPinnableReference())
            {
                // The constant is passed by value.
                Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(pOutput, pInput1, pInput2, input3, output.Length);
            }
        }

        /// <summary>
        /// Invokes the operator with typed input and output buffer pointers.
        /// </summary>
        /// <param name="pOutput">A pointer to the output buffer to write <see cref="Vector128{Int32}"/> values to.</param>
        /// <param name="pInput1">A pointer to the first input buffer to read <see cref="Vector128{Int32}"/> values from.</param>
        /// <param name="pInput2">A pointer to the second input buffer to read <see cref="Vector128{Int32}"/> values from.</param>
        /// <param name="input3">The <see cref="Vector128{Int32}"/> to pass to every operator invocation as the third input.</param>
        /// <param name="length">The number of <see cref="Vector128{Int32}"/>s in the input and output buffers.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator>(Vector128<int>* pOutput, Vector128<int>* pInput1, Vector128<int>* pInput2, Vector128<int> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
        {
            // A length of 10 covers 40 ints per buffer, each vector combined with input3.
            Invoke<TOperator, Vector128<int>, Vector4Int32Loader, Vector128<int>, Vector4Int32Loader>(pOutput, pInput1, pInput2, input3, length);
        }

        #endregion
    }
}
