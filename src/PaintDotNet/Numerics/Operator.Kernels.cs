/*
 * Every public entry point ends in a pointer kernel. Region forms check that the regions share a
 * size, then make one flat pass or one pass per row; span forms check lengths and pin the spans
 * first. Scalar pointer kernels split a native-sized length into int-sized chunks for the
 * operator. Vector pointer kernels step the output and all inputs together through three widths.
 * Operands passed by value stay fixed for the whole run and are broadcast to each width before its
 * loop. The class keeps no state beyond its constant.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    // The kernels under the region, extent and span forms of Operator.cs: the loops that run an
    // operator over raw buffers, and the forms that apply a vector operator to one, two or four
    // pixels. A vector operator is written once against IVector4Ops (or IVector2Ops); here it is
    // run with the 512-bit operations on four pixels at a time where the hardware accelerates
    // them, then the 256-bit ones on two, then the 128-bit ones on each remaining pixel. Each input
    // is widened by its loader as it is read; the output is always the 128-bit element type.
    internal static partial class Operator
    {
        /// <summary>The largest count handed to a scalar operator in one call (its length is an int).</summary>
        private const int MaxChunkLength = 1 << 30;


        #region Scalar kernels

        /// <summary>
        /// Runs a unary scalar operator over length elements. The operator takes an int count, so
        /// the native-sized length is cut into chunks of at most MaxChunkLength. Both pointers move
        /// past each chunk before the next call, so the operator sees adjacent pieces of one flat
        /// run, in order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput, TOutput>(TOutput* pOutput, TInput* pInput, nint length)
            where TOperator : struct, IUnaryOperator<TOperator, TInput, TOutput>
            where TInput : unmanaged
            where TOutput : unmanaged
        {
            // A length of zero or below makes no call at all, so an empty run does nothing and a
            // negative length is treated as empty.
            while (length > 0)
            {
                // Example: a length of 2^31 + 10 gives chunks of 2^30, 2^30 and 10. The cast to
                // int is exact because the value never exceeds 2^30.
                int chunk = (int)Math.Min(length, MaxChunkLength);
                TOperator.Invoke(pOutput, pInput, chunk);
                // Pointer arithmetic scales by element size, so each pointer moves chunk elements
                // of its own type even when TInput and TOutput differ in size.
                pOutput += chunk;
                pInput += chunk;
                length -= chunk;
            }
        }

        /// <summary>
        /// Applies the unary operator to every element of two equally sized regions, using one flat
        /// call or one call per row depending on contiguity.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput, TOutput>(RegionPtr<TOutput> output, RegionPtr<TInput> input)
            where TOperator : struct, IUnaryOperator<TOperator, TInput, TOutput>
            where TInput : unmanaged
            where TOutput : unmanaged
        {
            // This must pass before any pointer is used, because the per-row path takes its width
            // from output alone and relies on every region having that many elements per row.
            RegionPtr.VerifyEqualSizes(output, input);
            // When every region is contiguous, the whole block is one run of output.Count elements
            // and a single call covers it. If any one region is not contiguous, each row is
            // processed separately.
            if (output.IsContiguous && input.IsContiguous)
            {
                Invoke<TOperator, TInput, TOutput>(output.Ptr, input.Ptr, output.Count);
            }
            else
            {
                // After the size check all regions share this width, so one value serves every row
                // of every region.
                int width = output.Width;
                // The enumerator steps all regions to their next row together; Current1 is the
                // output row and Current2 the matching input row.
                RegionRowPtrEnumerator<TOutput, TInput> e = RegionPtr.EnumerateRowsMultiple(output, input);
                while (e.MoveNext())
                {
                    Invoke<TOperator, TInput, TOutput>(e.Current1.Ptr, e.Current2.Ptr, width);
                }
            }
        }

        /// <summary>
        /// Span form of the unary call: the lengths must match, then both spans are pinned and
        /// handed to the pointer kernel.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput, TOutput>(Span<TOutput> output, ReadOnlySpan<TInput> input)
            where TOperator : struct, IUnaryOperator<TOperator, TInput, TOutput>
            where TInput : unmanaged
            where TOutput : unmanaged
        {
            // Throws ArgumentOutOfRangeException on any length mismatch before memory is touched,
            // so the kernel can rely on both buffers holding output.Length elements.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input.Length);
            // Pinning stops the garbage collector from moving managed memory while raw pointers
            // are in use. For empty spans the pointers are null, but a length of zero means the
            // kernel never dereferences them.
            fixed (TOutput* pOutput = output)
            fixed (TInput* pInput = input)
            {
                Invoke<TOperator, TInput, TOutput>(pOutput, pInput, output.Length);
            }
        }

        /// <summary>
        /// Binary form of the chunked loop. Output and both inputs advance together by the same
        /// chunk count, so element i of each input always lands in element i of the output.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TOutput>(TOutput* pOutput, TInput1* pInput1, TInput2* pInput2, nint length)
            where TOperator : struct, IBinaryOperator<TOperator, TInput1, TInput2, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TOutput : unmanaged
        {
            while (length > 0)
            {
                int chunk = (int)Math.Min(length, MaxChunkLength);
                TOperator.Invoke(pOutput, pInput1, pInput2, chunk);
                pOutput += chunk;
                pInput1 += chunk;
                pInput2 += chunk;
                length -= chunk;
            }
        }

        /// <summary>
        /// Binary region form. The flat path is taken only when all three regions are contiguous;
        /// otherwise all three are walked row by row with the shared width.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TOutput>(RegionPtr<TOutput> output, RegionPtr<TInput1> input1, RegionPtr<TInput2> input2)
            where TOperator : struct, IBinaryOperator<TOperator, TInput1, TInput2, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TOutput : unmanaged
        {
            RegionPtr.VerifyEqualSizes(output, input1, input2);
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous)
            {
                Invoke<TOperator, TInput1, TInput2, TOutput>(output.Ptr, input1.Ptr, input2.Ptr, output.Count);
            }
            else
            {
                int width = output.Width;
                // Yields three row pointers per row in lockstep: Current1 is the output, and
                // Current2 and Current3 are the two inputs.
                RegionRowPtrEnumerator<TOutput, TInput1, TInput2> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2);
                while (e.MoveNext())
                {
                    Invoke<TOperator, TInput1, TInput2, TOutput>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, width);
                }
            }
        }

        /// <summary>
        /// Span binary form; output, input1 and input2 must all have the same length before
        /// anything is pinned.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TOutput>(Span<TOutput> output, ReadOnlySpan<TInput1> input1, ReadOnlySpan<TInput2> input2)
            where TOperator : struct, IBinaryOperator<TOperator, TInput1, TInput2, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TOutput : unmanaged
        {
            // The two chained checks make all three lengths equal; lengths of 5, 5 and 4, for
            // instance, pass the first check and throw on the second.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);
            fixed (TOutput* pOutput = output)
            fixed (TInput1* pInput1 = input1)
            fixed (TInput2* pInput2 = input2)
            {
                Invoke<TOperator, TInput1, TInput2, TOutput>(pOutput, pInput1, pInput2, output.Length);
            }
        }

        /// <summary>
        /// Variant for an operator whose second operand is one value rather than a buffer. input2
        /// is passed unchanged to every chunk, and only output and input1 advance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TOutput>(TOutput* pOutput, TInput1* pInput1, TInput2 input2, nint length)
            where TOperator : struct, IBinaryOperatorExtentConstIntoExtent<TOperator, TInput1, TInput2, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TOutput : unmanaged
        {
            while (length > 0)
            {
                int chunk = (int)Math.Min(length, MaxChunkLength);
                TOperator.Invoke(pOutput, pInput1, input2, chunk);
                pOutput += chunk;
                pInput1 += chunk;
                length -= chunk;
            }
        }

        /// <summary>
        /// Region form of the constant-operand call. Only output and input1 need matching sizes and
        /// contiguity, because input2 is a single value.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TOutput>(RegionPtr<TOutput> output, RegionPtr<TInput1> input1, TInput2 input2)
            where TOperator : struct, IBinaryOperatorExtentConstIntoExtent<TOperator, TInput1, TInput2, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TOutput : unmanaged
        {
            RegionPtr.VerifyEqualSizes(output, input1);
            if (output.IsContiguous && input1.IsContiguous)
            {
                Invoke<TOperator, TInput1, TInput2, TOutput>(output.Ptr, input1.Ptr, input2, output.Count);
            }
            else
            {
                int width = output.Width;
                RegionRowPtrEnumerator<TOutput, TInput1> e = RegionPtr.EnumerateRowsMultiple(output, input1);
                while (e.MoveNext())
                {
                    // The same input2 is reused for every row.
                    Invoke<TOperator, TInput1, TInput2, TOutput>(e.Current1.Ptr, e.Current2.Ptr, input2, width);
                }
            }
        }

        /// <summary>
        /// Span form of the constant-operand call; input2 needs no length check or pinning because
        /// it is passed by value.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TOutput>(Span<TOutput> output, ReadOnlySpan<TInput1> input1, TInput2 input2)
            where TOperator : struct, IBinaryOperatorExtentConstIntoExtent<TOperator, TInput1, TInput2, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TOutput : unmanaged
        {
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            fixed (TOutput* pOutput = output)
            fixed (TInput1* pInput1 = input1)
            {
                Invoke<TOperator, TInput1, TInput2, TOutput>(pOutput, pInput1, input2, output.Length);
            }
        }

        /// <summary>
        /// Trinary chunked loop: four pointers advance in lockstep, and the int chunk limit applies
        /// exactly as in the unary case.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TInput3, TOutput>(TOutput* pOutput, TInput1* pInput1, TInput2* pInput2, TInput3* pInput3, nint length)
            where TOperator : struct, ITrinaryOperator<TOperator, TInput1, TInput2, TInput3, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TInput3 : unmanaged
            where TOutput : unmanaged
        {
            while (length > 0)
            {
                int chunk = (int)Math.Min(length, MaxChunkLength);
                TOperator.Invoke(pOutput, pInput1, pInput2, pInput3, chunk);
                pOutput += chunk;
                pInput1 += chunk;
                pInput2 += chunk;
                pInput3 += chunk;
                length -= chunk;
            }
        }

        /// <summary>
        /// Trinary region form. All four regions must share a size, and a single non-contiguous one
        /// sends the whole call down the per-row path.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TInput3, TOutput>(RegionPtr<TOutput> output, RegionPtr<TInput1> input1, RegionPtr<TInput2> input2, RegionPtr<TInput3> input3)
            where TOperator : struct, ITrinaryOperator<TOperator, TInput1, TInput2, TInput3, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TInput3 : unmanaged
            where TOutput : unmanaged
        {
            RegionPtr.VerifyEqualSizes(output, input1, input2, input3);
            if (output.IsContiguous && input1.IsContiguous && input2.IsContiguous && input3.IsContiguous)
            {
                Invoke<TOperator, TInput1, TInput2, TInput3, TOutput>(output.Ptr, input1.Ptr, input2.Ptr, input3.Ptr, output.Count);
            }
            else
            {
                int width = output.Width;
                // Each step yields four row pointers: the output first, then the three inputs in
                // parameter order.
                RegionRowPtrEnumerator<TOutput, TInput1, TInput2, TInput3> e = RegionPtr.EnumerateRowsMultiple(output, input1, input2, input3);
                while (e.MoveNext())
                {
                    Invoke<TOperator, TInput1, TInput2, TInput3, TOutput>(e.Current1.Ptr, e.Current2.Ptr, e.Current3.Ptr, e.Current4.Ptr, width);
                }
            }
        }

        /// <summary>
        /// Span trinary form; all four lengths must be equal before the spans are pinned.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput2, TInput3, TOutput>(Span<TOutput> output, ReadOnlySpan<TInput1> input1, ReadOnlySpan<TInput2> input2, ReadOnlySpan<TInput3> input3)
            where TOperator : struct, ITrinaryOperator<TOperator, TInput1, TInput2, TInput3, TOutput>
            where TInput1 : unmanaged
            where TInput2 : unmanaged
            where TInput3 : unmanaged
            where TOutput : unmanaged
        {
            // The three chained checks leave output, input1, input2 and input3 with one common
            // length.
            ArgumentOutOfRangeException.ThrowIfNotEqual(output.Length, input1.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input1.Length, input2.Length);
            ArgumentOutOfRangeException.ThrowIfNotEqual(input2.Length, input3.Length);
            fixed (TOutput* pOutput = output)
            fixed (TInput1* pInput1 = input1)
            fixed (TInput2* pInput2 = input2)
            fixed (TInput3* pInput3 = input3)
            {
                // The length passed is output.Length, which the checks above make equal to every
                // input's length.
                Invoke<TOperator, TInput1, TInput2, TInput3, TOutput>(pOutput, pInput1, pInput2, pInput3, output.Length);
            }
        }

        #endregion


        #region Vector4 Float32 kernels

        /// <summary>
        /// Runs a Vector4 float operator on one pixel held in a 128-bit vector. The operator is
        /// instantiated with Vector4Ops128 and the matching float and int vector types, so the same
        /// operator body compiles for this width.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke<TOperator>(Vector128<float> input)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
            => TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(input);

        /// <summary>
        /// The same operator on a 256-bit vector with Vector4Ops256; the two pixels sit in the
        /// lower and upper 128-bit halves and go through one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke<TOperator>(Vector256<float> inputx2)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
            => TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(inputx2);

        /// <summary>
        /// Four-pixel form using Vector4Ops512. Unlike the pointer kernels, this form does not
        /// check Vector512.IsHardwareAccelerated, so the choice of width rests with the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke<TOperator>(Vector512<float> inputx4)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
            => TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(inputx4);

        /// <summary>
        /// The binary single-vector forms pair input1 and input2 position by position, with the
        /// same width-to-ops mapping as the unary forms.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke<TOperator>(Vector128<float> input1, Vector128<float> input2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            => TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke<TOperator>(Vector256<float> input1x2, Vector256<float> input2x2)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            => TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(input1x2, input2x2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke<TOperator>(Vector512<float> input1x4, Vector512<float> input2x4)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            => TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(input1x4, input2x4);

        /// <summary>
        /// Trinary single-vector forms; the parameter types force all three operands to the same
        /// width.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke<TOperator>(Vector128<float> input1, Vector128<float> input2, Vector128<float> input3)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            => TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(input1, input2, input3);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke<TOperator>(Vector256<float> input1x2, Vector256<float> input2x2, Vector256<float> input3x2)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            => TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(input1x2, input2x2, input3x2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke<TOperator>(Vector512<float> input1x4, Vector512<float> input2x4, Vector512<float> input3x4)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            => TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(input1x4, input2x4, input3x4);

        /// <summary>
        /// Unary Vector4 float kernel over length pixels. Example with both wide widths accelerated
        /// and a length of 11: two 512-bit steps take 8 pixels, one 256-bit step takes 2, and one
        /// 128-bit step takes the last, writing 11 output vectors.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput, TInputLoader>(Vector128<float>* pOutput, TInput* pInput, nint length)
            where TOperator : struct, IUnaryOperatorVector4F32<TOperator>
            where TInput : unmanaged
            where TInputLoader : IVector4FloatLoader<TInput>
        {
            // The length test lets the do-while body run once without a further check. With fewer
            // than four pixels left, a 512-bit step would reach past the end of the buffers.
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                do
                {
                    // The loader reads four consecutive TInput values and widens them to 16
                    // floats. The cast to float* is what Vector512.Store takes, and the 16 floats
                    // fill four output vectors.
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInputLoader.LoadVector512(pInput)), (float*)pOutput);
                    // Output moves by four Vector128<float> (64 bytes) and input by four TInput of
                    // whatever size it has, so input pixel i stays matched with output pixel i.
                    pOutput += 4;
                    pInput += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            // After the 512-bit loop at most three pixels remain, so this loop then runs at most
            // once. When Vector512 is not accelerated, this loop takes the bulk of the run, two
            // pixels at a time.
            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInputLoader.LoadVector256(pInput)), (float*)pOutput);
                    pOutput += 2;
                    pInput += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            // The tail handles whatever the wider loops leave: none or one pixel when Vector256 is
            // accelerated, and every pixel when neither width is.
            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInputLoader.LoadVector128(pInput));
                ++pOutput;
                ++pInput;
                --length;
            }
        }

        /// <summary>
        /// Binary Vector4 float kernel. Each input has its own loader, so the two buffers may hold
        /// different pixel types as long as both widen to four floats per pixel.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(Vector128<float>* pOutput, TInput1* pInput1, TInput2* pInput2, nint length)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                do
                {
                    // Both loaders read four pixels from the same position before the operator
                    // runs, so the result for pixel i only ever combines pixel i of each input.
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInput1Loader.LoadVector512(pInput1), TInput2Loader.LoadVector512(pInput2)), (float*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    pInput2 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            // The same remainder rule as the unary kernel applies: at most one 256-bit step
            // follows the 512-bit loop. A length of 6, for example, gives one 512-bit step and one
            // 256-bit step.
            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInput1Loader.LoadVector256(pInput1), TInput2Loader.LoadVector256(pInput2)), (float*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    pInput2 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            // Single-pixel tail; a length of 1, or a run with neither wide width accelerated, goes
            // straight here.
            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInput1Loader.LoadVector128(pInput1), TInput2Loader.LoadVector128(pInput2));
                ++pOutput;
                ++pInput1;
                ++pInput2;
                --length;
            }
        }

        /// <summary>
        /// Binary kernel whose second operand is one pixel already in float form. It needs no
        /// loader, and the same value is applied to every pixel of input1.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(Vector128<float>* pOutput, TInput1* pInput1, Vector128<float> input2, nint length)
            where TOperator : struct, IBinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                // Four copies of input2 are built once, outside the loop, so its lanes line up
                // with the four pixels that each 512-bit load brings.
                Vector512<float> c512_0 = Vector512.Create(Vector256.Create(input2, input2), Vector256.Create(input2, input2));
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInput1Loader.LoadVector512(pInput1), c512_0), (float*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                // Two copies match the two pixels of a 256-bit load; they are built only when the
                // 256-bit loop is about to run.
                Vector256<float> c256_0 = Vector256.Create(input2, input2);
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInput1Loader.LoadVector256(pInput1), c256_0), (float*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            // The tail uses input2 as given, because a 128-bit step covers exactly one pixel.
            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInput1Loader.LoadVector128(pInput1), input2);
                ++pOutput;
                ++pInput1;
                --length;
            }
        }

        /// <summary>
        /// Trinary Vector4 float kernel with three loaded inputs; all four pointers step together,
        /// by four, two or one pixel at a time.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(Vector128<float>* pOutput, TInput1* pInput1, TInput2* pInput2, TInput3* pInput3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector4FloatLoader<TInput3>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                do
                {
                    // Three loads of four pixels each feed one operator call, and its 16-float
                    // result is stored at pOutput.
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInput1Loader.LoadVector512(pInput1), TInput2Loader.LoadVector512(pInput2), TInput3Loader.LoadVector512(pInput3)), (float*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    pInput2 += 4;
                    pInput3 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInput1Loader.LoadVector256(pInput1), TInput2Loader.LoadVector256(pInput2), TInput3Loader.LoadVector256(pInput3)), (float*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    pInput2 += 2;
                    pInput3 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInput1Loader.LoadVector128(pInput1), TInput2Loader.LoadVector128(pInput2), TInput3Loader.LoadVector128(pInput3));
                ++pOutput;
                ++pInput1;
                ++pInput2;
                ++pInput3;
                --length;
            }
        }

        /// <summary>
        /// Trinary kernel whose third operand is one constant pixel. input1 and input2 are loaded
        /// per pixel, while input3 is broadcast once for each width.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(Vector128<float>* pOutput, TInput1* pInput1, TInput2* pInput2, Vector128<float> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                // input3 is repeated four times so that a copy sits beside each of the four loaded
                // pixels.
                Vector512<float> c512_0 = Vector512.Create(Vector256.Create(input3, input3), Vector256.Create(input3, input3));
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInput1Loader.LoadVector512(pInput1), TInput2Loader.LoadVector512(pInput2), c512_0), (float*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    pInput2 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                // input3 is doubled for the two-pixel step.
                Vector256<float> c256_0 = Vector256.Create(input3, input3);
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInput1Loader.LoadVector256(pInput1), TInput2Loader.LoadVector256(pInput2), c256_0), (float*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    pInput2 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInput1Loader.LoadVector128(pInput1), TInput2Loader.LoadVector128(pInput2), input3);
                ++pOutput;
                ++pInput1;
                ++pInput2;
                --length;
            }
        }

        /// <summary>
        /// Trinary kernel with two constant pixels. Only input1 is read from memory, so only its
        /// pointer and the output pointer advance.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(Vector128<float>* pOutput, TInput1* pInput1, Vector128<float> input2, Vector128<float> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4F32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                // Both constants are broadcast once before the loop. The order c512_0 then c512_1
                // keeps input2 as the second operand and input3 as the third.
                Vector512<float> c512_0 = Vector512.Create(Vector256.Create(input2, input2), Vector256.Create(input2, input2));
                Vector512<float> c512_1 = Vector512.Create(Vector256.Create(input3, input3), Vector256.Create(input3, input3));
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInput1Loader.LoadVector512(pInput1), c512_0, c512_1), (float*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                // The 256-bit pair of constants is built in the same order as the 512-bit pair.
                Vector256<float> c256_0 = Vector256.Create(input2, input2);
                Vector256<float> c256_1 = Vector256.Create(input3, input3);
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInput1Loader.LoadVector256(pInput1), c256_0, c256_1), (float*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            // The tail passes input2 and input3 as given, one pixel each, alongside the loaded
            // input1 pixel.
            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInput1Loader.LoadVector128(pInput1), input2, input3);
                ++pOutput;
                ++pInput1;
                --length;
            }
        }

        #endregion


        #region Vector4 Int32 kernels

        /// <summary>
        /// The Int32 Vector4 forms mirror the float ones but take and return int vectors. The
        /// operator is still instantiated with Vector4Ops and both the float and int vector types.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Invoke<TOperator>(Vector128<int> input)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
            => TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Invoke<TOperator>(Vector256<int> inputx2)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
            => TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(inputx2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Invoke<TOperator>(Vector512<int> inputx4)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
            => TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(inputx4);

        /// <summary>
        /// Binary int forms combine two vectors of the same width, position by position.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Invoke<TOperator>(Vector128<int> input1, Vector128<int> input2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            => TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Invoke<TOperator>(Vector256<int> input1x2, Vector256<int> input2x2)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            => TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(input1x2, input2x2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Invoke<TOperator>(Vector512<int> input1x4, Vector512<int> input2x4)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            => TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(input1x4, input2x4);

        /// <summary>
        /// Trinary int forms; each of the three operands carries the same number of pixels.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Invoke<TOperator>(Vector128<int> input1, Vector128<int> input2, Vector128<int> input3)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            => TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(input1, input2, input3);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Invoke<TOperator>(Vector256<int> input1x2, Vector256<int> input2x2, Vector256<int> input3x2)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            => TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(input1x2, input2x2, input3x2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Invoke<TOperator>(Vector512<int> input1x4, Vector512<int> input2x4, Vector512<int> input3x4)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            => TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(input1x4, input2x4, input3x4);

        /// <summary>
        /// Unary int kernel; the loader must produce four ints per pixel. Example with both widths
        /// accelerated and a length of 3: the 512-bit loop is skipped, then one 256-bit step and
        /// one 128-bit step run.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput, TInputLoader>(Vector128<int>* pOutput, TInput* pInput, nint length)
            where TOperator : struct, IUnaryOperatorVector4I32<TOperator>
            where TInput : unmanaged
            where TInputLoader : IVector4Int32Loader<TInput>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                do
                {
                    // Results are stored through an int* cast, writing 16 ints that make up four
                    // Vector128<int> outputs.
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInputLoader.LoadVector512(pInput)), (int*)pOutput);
                    pOutput += 4;
                    pInput += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInputLoader.LoadVector256(pInput)), (int*)pOutput);
                    pOutput += 2;
                    pInput += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            // Tail for the last pixel or, without acceleration, for every pixel.
            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInputLoader.LoadVector128(pInput));
                ++pOutput;
                ++pInput;
                --length;
            }
        }

        /// <summary>
        /// Binary int kernel with a loader per input. The pointers stay in step, so pixel i of both
        /// inputs forms output pixel i.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(Vector128<int>* pOutput, TInput1* pInput1, TInput2* pInput2, nint length)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInput1Loader.LoadVector512(pInput1), TInput2Loader.LoadVector512(pInput2)), (int*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    pInput2 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInput1Loader.LoadVector256(pInput1), TInput2Loader.LoadVector256(pInput2)), (int*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    pInput2 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInput1Loader.LoadVector128(pInput1), TInput2Loader.LoadVector128(pInput2));
                ++pOutput;
                ++pInput1;
                ++pInput2;
                --length;
            }
        }

        /// <summary>
        /// Binary int kernel with a constant second operand that is already a Vector128&lt;int&gt;
        /// and is applied to every pixel.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(Vector128<int>* pOutput, TInput1* pInput1, Vector128<int> input2, nint length)
            where TOperator : struct, IBinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                // Four copies of the constant fill the 512-bit operand, built once before the
                // loop.
                Vector512<int> c512_0 = Vector512.Create(Vector256.Create(input2, input2), Vector256.Create(input2, input2));
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInput1Loader.LoadVector512(pInput1), c512_0), (int*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                // Two copies of the constant for the 256-bit step.
                Vector256<int> c256_0 = Vector256.Create(input2, input2);
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInput1Loader.LoadVector256(pInput1), c256_0), (int*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInput1Loader.LoadVector128(pInput1), input2);
                ++pOutput;
                ++pInput1;
                --length;
            }
        }

        /// <summary>
        /// Trinary int kernel with three loaded inputs; a length of zero runs none of the loops and
        /// writes nothing.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(Vector128<int>* pOutput, TInput1* pInput1, TInput2* pInput2, TInput3* pInput3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector4Int32Loader<TInput3>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInput1Loader.LoadVector512(pInput1), TInput2Loader.LoadVector512(pInput2), TInput3Loader.LoadVector512(pInput3)), (int*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    pInput2 += 4;
                    pInput3 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInput1Loader.LoadVector256(pInput1), TInput2Loader.LoadVector256(pInput2), TInput3Loader.LoadVector256(pInput3)), (int*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    pInput2 += 2;
                    pInput3 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInput1Loader.LoadVector128(pInput1), TInput2Loader.LoadVector128(pInput2), TInput3Loader.LoadVector128(pInput3));
                ++pOutput;
                ++pInput1;
                ++pInput2;
                ++pInput3;
                --length;
            }
        }

        /// <summary>
        /// Trinary int kernel with a constant third operand that is broadcast once for each width.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(Vector128<int>* pOutput, TInput1* pInput1, TInput2* pInput2, Vector128<int> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector4I32<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector4Int32Loader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4Int32Loader<TInput2>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                // input3 is repeated four times to line up with the four pixels of each 512-bit
                // load.
                Vector512<int> c512_0 = Vector512.Create(Vector256.Create(input3, input3), Vector256.Create(input3, input3));
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector4Ops512, Vector512<float>, Vector512<int>>(TInput1Loader.LoadVector512(pInput1), TInput2Loader.LoadVector512(pInput2), c512_0), (int*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    pInput2 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                Vector256<int> c256_0 = Vector256.Create(input3, input3);
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector4Ops256, Vector256<float>, Vector256<int>>(TInput1Loader.LoadVector256(pInput1), TInput2Loader.LoadVector256(pInput2), c256_0), (int*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    pInput2 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            // Remaining pixels use input3 unbroadcast, one Vector128<int> at a time.
            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector4Ops128, Vector128<float>, Vector128<int>>(TInput1Loader.LoadVector128(pInput1), TInput2Loader.LoadVector128(pInput2), input3);
                ++pOutput;
                ++pInput1;
                ++pInput2;
                --length;
            }
        }

        #endregion


        #region Vector2 Float64 kernels

        /// <summary>
        /// The Vector2 double forms work on units of two doubles held in one
        /// Vector128&lt;double&gt;. They are instantiated with Vector2Ops and the double and long
        /// vector types; a 256-bit vector carries two units and a 512-bit vector four.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<double> Invoke<TOperator>(Vector128<double> input1, Vector128<double> input2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            => TOperator.Invoke<Vector2Ops128, Vector128<double>, Vector128<long>>(input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<double> Invoke<TOperator>(Vector256<double> input1x2, Vector256<double> input2x2)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            => TOperator.Invoke<Vector2Ops256, Vector256<double>, Vector256<long>>(input1x2, input2x2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<double> Invoke<TOperator>(Vector512<double> input1x4, Vector512<double> input2x4)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            => TOperator.Invoke<Vector2Ops512, Vector512<double>, Vector512<long>>(input1x4, input2x4);

        /// <summary>
        /// Trinary double forms; all three operands hold the same number of two-double units.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<double> Invoke<TOperator>(Vector128<double> input1, Vector128<double> input2, Vector128<double> input3)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            => TOperator.Invoke<Vector2Ops128, Vector128<double>, Vector128<long>>(input1, input2, input3);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<double> Invoke<TOperator>(Vector256<double> input1x2, Vector256<double> input2x2, Vector256<double> input3x2)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            => TOperator.Invoke<Vector2Ops256, Vector256<double>, Vector256<long>>(input1x2, input2x2, input3x2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<double> Invoke<TOperator>(Vector512<double> input1x4, Vector512<double> input2x4, Vector512<double> input3x4)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            => TOperator.Invoke<Vector2Ops512, Vector512<double>, Vector512<long>>(input1x4, input2x4, input3x4);

        /// <summary>
        /// Binary double kernel that counts in Vector128&lt;double&gt; units: a 512-bit step
        /// handles four units (8 doubles) and a 256-bit step two (4 doubles). Example with both
        /// widths accelerated and a length of 5: one 512-bit step runs, the 256-bit loop is
        /// skipped, and one single-unit step finishes.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(Vector128<double>* pOutput, TInput1* pInput1, TInput2* pInput2, nint length)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                do
                {
                    // Stored through a double* cast: eight doubles that fill four output units.
                    Vector512.Store(TOperator.Invoke<Vector2Ops512, Vector512<double>, Vector512<long>>(TInput1Loader.LoadVector512(pInput1), TInput2Loader.LoadVector512(pInput2)), (double*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    pInput2 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector2Ops256, Vector256<double>, Vector256<long>>(TInput1Loader.LoadVector256(pInput1), TInput2Loader.LoadVector256(pInput2)), (double*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    pInput2 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            // Tail for the last unit, or for every unit when neither wide width is accelerated.
            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector2Ops128, Vector128<double>, Vector128<long>>(TInput1Loader.LoadVector128(pInput1), TInput2Loader.LoadVector128(pInput2));
                ++pOutput;
                ++pInput1;
                ++pInput2;
                --length;
            }
        }

        /// <summary>
        /// Binary double kernel with a constant second unit broadcast for each width; only output
        /// and input1 move.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(Vector128<double>* pOutput, TInput1* pInput1, Vector128<double> input2, nint length)
            where TOperator : struct, IBinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                // input2 is repeated four times so that each loaded unit meets its own copy.
                Vector512<double> c512_0 = Vector512.Create(Vector256.Create(input2, input2), Vector256.Create(input2, input2));
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector2Ops512, Vector512<double>, Vector512<long>>(TInput1Loader.LoadVector512(pInput1), c512_0), (double*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                Vector256<double> c256_0 = Vector256.Create(input2, input2);
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector2Ops256, Vector256<double>, Vector256<long>>(TInput1Loader.LoadVector256(pInput1), c256_0), (double*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector2Ops128, Vector128<double>, Vector128<long>>(TInput1Loader.LoadVector128(pInput1), input2);
                ++pOutput;
                ++pInput1;
                --length;
            }
        }

        /// <summary>
        /// Trinary double kernel with three loaded inputs stepping in lockstep, one loader each.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader, TInput3, TInput3Loader>(Vector128<double>* pOutput, TInput1* pInput1, TInput2* pInput2, TInput3* pInput3, nint length)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
            where TInput3 : unmanaged
            where TInput3Loader : IVector2DoubleLoader<TInput3>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector2Ops512, Vector512<double>, Vector512<long>>(TInput1Loader.LoadVector512(pInput1), TInput2Loader.LoadVector512(pInput2), TInput3Loader.LoadVector512(pInput3)), (double*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    pInput2 += 4;
                    pInput3 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            // After the 512-bit loop at most three units remain, so this loop then runs at most
            // once.
            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector2Ops256, Vector256<double>, Vector256<long>>(TInput1Loader.LoadVector256(pInput1), TInput2Loader.LoadVector256(pInput2), TInput3Loader.LoadVector256(pInput3)), (double*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    pInput2 += 2;
                    pInput3 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector2Ops128, Vector128<double>, Vector128<long>>(TInput1Loader.LoadVector128(pInput1), TInput2Loader.LoadVector128(pInput2), TInput3Loader.LoadVector128(pInput3));
                ++pOutput;
                ++pInput1;
                ++pInput2;
                ++pInput3;
                --length;
            }
        }

        /// <summary>
        /// Trinary double kernel with a constant third unit; input3 is broadcast once for each
        /// width before that width's loop.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader, TInput2, TInput2Loader>(Vector128<double>* pOutput, TInput1* pInput1, TInput2* pInput2, Vector128<double> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                Vector512<double> c512_0 = Vector512.Create(Vector256.Create(input3, input3), Vector256.Create(input3, input3));
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector2Ops512, Vector512<double>, Vector512<long>>(TInput1Loader.LoadVector512(pInput1), TInput2Loader.LoadVector512(pInput2), c512_0), (double*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    pInput2 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                Vector256<double> c256_0 = Vector256.Create(input3, input3);
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector2Ops256, Vector256<double>, Vector256<long>>(TInput1Loader.LoadVector256(pInput1), TInput2Loader.LoadVector256(pInput2), c256_0), (double*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    pInput2 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector2Ops128, Vector128<double>, Vector128<long>>(TInput1Loader.LoadVector128(pInput1), TInput2Loader.LoadVector128(pInput2), input3);
                ++pOutput;
                ++pInput1;
                ++pInput2;
                --length;
            }
        }

        /// <summary>
        /// Trinary double kernel with two constant units. Only input1 is loaded, and input2 and
        /// input3 keep their operand positions at every width.
        /// </summary>
        public unsafe static void Invoke<TOperator, TInput1, TInput1Loader>(Vector128<double>* pOutput, TInput1* pInput1, Vector128<double> input2, Vector128<double> input3, nint length)
            where TOperator : struct, ITrinaryOperatorVector2F64<TOperator>
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
        {
            if (Vector512.IsHardwareAccelerated && length >= 4)
            {
                // Both constants are built once, outside the loop, in operand order.
                Vector512<double> c512_0 = Vector512.Create(Vector256.Create(input2, input2), Vector256.Create(input2, input2));
                Vector512<double> c512_1 = Vector512.Create(Vector256.Create(input3, input3), Vector256.Create(input3, input3));
                do
                {
                    Vector512.Store(TOperator.Invoke<Vector2Ops512, Vector512<double>, Vector512<long>>(TInput1Loader.LoadVector512(pInput1), c512_0, c512_1), (double*)pOutput);
                    pOutput += 4;
                    pInput1 += 4;
                    length -= 4;
                }
                while (length >= 4);
            }

            if (Vector256.IsHardwareAccelerated && length >= 2)
            {
                Vector256<double> c256_0 = Vector256.Create(input2, input2);
                Vector256<double> c256_1 = Vector256.Create(input3, input3);
                do
                {
                    Vector256.Store(TOperator.Invoke<Vector2Ops256, Vector256<double>, Vector256<long>>(TInput1Loader.LoadVector256(pInput1), c256_0, c256_1), (double*)pOutput);
                    pOutput += 2;
                    pInput1 += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

            // Last unit, or every unit when neither wide width is accelerated; each step writes
            // one Vector128<double>.
            while (length > 0)
            {
                *pOutput = TOperator.Invoke<Vector2Ops128, Vector128<double>, Vector128<long>>(TInput1Loader.LoadVector128(pInput1), input2, input3);
                ++pOutput;
                ++pInput1;
                --length;
            }
        }

        #endregion

    }
}
