/*
 * Provides static helpers over RegionPtr<T> values. One pair tests whether two or three regions of
 * the same element type share size and stride with no row padding. Other methods check that two to
 * seven regions, whose element types may differ, share a height or a full size. Factories build
 * row enumerators over two to seven regions. Each Verify method runs in every build and reports a
 * mismatch through ExceptionUtil, while each Assert twin only forwards to it and is marked
 * Conditional on DEBUG. Each EnumerateRowsMultiple overload calls its VerifyEqualHeights twin
 * before building the enumerator, so rows are walked together only when the heights agree.
 */
using System.Buffers;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    public static class RegionPtr
    {
        /// <summary>
        /// Determines if the two regions are contiguous and the same size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe bool AreSameSizeContiguousMatches<T>(
            RegionPtr<T> region1,
            RegionPtr<T> region2
            )
            where T : unmanaged
        {
            // Stride is compared against Width * sizeof(T), so it counts bytes. Equality means
            // each row starts right where the last one ends, so both regions can be handled as one
            // run of Width * Height elements. Example: 100 x 50 regions of a 4-byte T pass only
            // when both strides are 400. Only region1's stride is tested against its width; that
            // is enough because the earlier terms force region2 to the same size and stride.
            return
                region1.Size == region2.Size &&
                region1.Stride == region2.Stride &&
                region1.Stride == (region1.Width * sizeof(T));
        }

        /// <summary>
        /// Determines if the three regions are contiguous and the same size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe bool AreSameSizeContiguousMatches<T>(
            RegionPtr<T> region1,
            RegionPtr<T> region2,
            RegionPtr<T> region3
            )
            where T : unmanaged
        {
            // Sizes and strides are compared in a chain, region1 to region2 and then region2 to
            // region3. Since equality carries through, all three match once both links hold. The
            // packing test again needs only region1: with width 64 and a 2-byte T, every stride
            // must be 128.
            return
                region1.Size == region2.Size &&
                region2.Size == region3.Size &&
                region1.Stride == region2.Stride &&
                region2.Stride == region3.Stride &&
                region1.Stride == (region1.Width * sizeof(T));
        }

        #region EnumerateMultipleRows: VerifyEqualHeights

        /// <summary>
        /// Compares heights only, so regions of different widths and different element types pass.
        /// This is the precondition the two-region EnumerateRowsMultiple checks before it walks
        /// rows in step.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualHeights<T1, T2>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2
            )
            where T1 : unmanaged
            where T2 : unmanaged
        {
            if (region1.Height != region2.Height)
            {
                // Reached only on a mismatch, and called in every build, unlike the DEBUG-only
                // AssertEqualHeights that follows.
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Because it is Conditional on DEBUG, the compiler drops each call, including evaluation
        /// of its arguments, when DEBUG is not defined. Release builds then do no height check at
        /// these call sites.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualHeights<T1, T2>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2
            )
            where T1 : unmanaged
            where T2 : unmanaged
        {
            // Delegates to the Verify overload, so the debug check applies exactly the same rule
            // as the release one.
            VerifyEqualHeights(region1, region2);
        }

        /// <summary>
        /// Three-region form. The element types may all differ, since only each region's Height is
        /// read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualHeights<T1, T2, T3>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
        {
            // Two comparisons cover three regions because equality is transitive. Heights 10, 10,
            // 12 fail on the second link, while 10, 10, 10 pass.
            if (region1.Height != region2.Height || region2.Height != region3.Height)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Callers who pick this over VerifyEqualHeights get the three-way check in debug builds
        /// only; in release the call disappears.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualHeights<T1, T2, T3>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
        {
            VerifyEqualHeights(region1, region2, region3);
        }

        /// <summary>
        /// Four-region form, following the same adjacent-pair pattern as the smaller overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualHeights<T1, T2, T3, T4>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
        {
            // Each region is compared with the next, which gives three links for four regions. The
            // || stops at the first unequal pair, so later heights are not read after a mismatch.
            if (region1.Height != region2.Height ||
                region2.Height != region3.Height ||
                region3.Height != region4.Height)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Debug-only four-region check. Argument expressions passed here are not evaluated at all
        /// in builds without DEBUG.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualHeights<T1, T2, T3, T4>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
        {
            VerifyEqualHeights(region1, region2, region3, region4);
        }

        /// <summary>
        /// Five-region form, which is what the five-region EnumerateRowsMultiple calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualHeights<T1, T2, T3, T4, T5>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
        {
            // Every adjacent pair must match. Heights 8, 8, 8, 9, 8 fail at region3 versus
            // region4, even though region1 and region5 agree.
            if (region1.Height != region2.Height ||
                region2.Height != region3.Height ||
                region3.Height != region4.Height ||
                region4.Height != region5.Height)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Forwards all five regions unchanged to the Verify form, and exists only in debug builds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualHeights<T1, T2, T3, T4, T5>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
        {
            VerifyEqualHeights(region1, region2, region3, region4, region5);
        }

        /// <summary>
        /// Six-region form. The type parameters are independent, so for example byte, float and
        /// struct regions can be checked together.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualHeights<T1, T2, T3, T4, T5, T6>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
        {
            // Five adjacent comparisons for six regions; one differing height anywhere in the
            // chain is enough to fail.
            if (region1.Height != region2.Height ||
                region2.Height != region3.Height ||
                region3.Height != region4.Height ||
                region4.Height != region5.Height ||
                region5.Height != region6.Height)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Debug-only six-region counterpart; it has no return value, so callers cannot depend on a
        /// result that vanishes in release.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualHeights<T1, T2, T3, T4, T5, T6>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
        {
            VerifyEqualHeights(region1, region2, region3, region4, region5, region6);
        }

        /// <summary>
        /// Seven regions is the largest arity among these overloads, matching the largest
        /// EnumerateRowsMultiple form.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualHeights<T1, T2, T3, T4, T5, T6, T7>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6,
            RegionPtr<T7> region7
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
            where T7 : unmanaged
        {
            // Six links for seven regions. The check costs at most six integer comparisons and
            // ends at the first mismatch.
            if (region1.Height != region2.Height ||
                region2.Height != region3.Height ||
                region3.Height != region4.Height ||
                region4.Height != region5.Height ||
                region5.Height != region6.Height ||
                region6.Height != region7.Height)
            {
                // Reports the error through the same ExceptionUtil helper as every other height
                // overload, so callers see one exception type for any count.
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Seven-region debug check that forwards to the Verify form.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualHeights<T1, T2, T3, T4, T5, T6, T7>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6,
            RegionPtr<T7> region7
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
            where T7 : unmanaged
        {
            VerifyEqualHeights(region1, region2, region3, region4, region5, region6, region7);
        }

        #endregion

        #region VerifyEqualSizes

        /// <summary>
        /// Compares whole sizes, width and height together, so it is stricter than
        /// VerifyEqualHeights. Strides and element types are not compared: a 10 x 10 region of
        /// bytes and a 10 x 10 region of 16-byte structs pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualSizes<T1, T2>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2
            )
            where T1 : unmanaged
            where T2 : unmanaged
        {
            // The sizes differ when either dimension differs, so 10 x 20 against 10 x 21 fails on
            // height alone.
            if (region1.Size != region2.Size)
            {
                // Uses the same argument-out-of-range helper as the height checks, so a size
                // mismatch and a height mismatch surface the same way.
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Debug-only size check. Unlike AreSameSizeContiguousMatches, it says nothing about stride
        /// or packing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualSizes<T1, T2>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2
            )
            where T1 : unmanaged
            where T2 : unmanaged
        {
            VerifyEqualSizes(region1, region2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualSizes<T1, T2, T3>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
        {
            // Chained comparisons again: region1 against region2, then region2 against region3, so
            // all three sizes are equal when neither link differs.
            if (region1.Size != region2.Size ||
                region2.Size != region3.Size)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Forwards to the three-region VerifyEqualSizes, and only in builds that define DEBUG.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualSizes<T1, T2, T3>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
        {
            VerifyEqualSizes(region1, region2, region3);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualSizes<T1, T2, T3, T4>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
        {
            // Three links for four regions. Sizes 4 x 4, 4 x 4, 4 x 5, 4 x 4 fail on the second
            // link.
            if (region1.Size != region2.Size ||
                region2.Size != region3.Size ||
                region3.Size != region4.Size)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualSizes<T1, T2, T3, T4>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
        {
            // Same rule as the Verify form; removed entirely when DEBUG is not defined.
            VerifyEqualSizes(region1, region2, region3, region4);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualSizes<T1, T2, T3, T4, T5>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
        {
            // Four adjacent comparisons for five regions; the first unequal pair ends the test.
            if (region1.Size != region2.Size ||
                region2.Size != region3.Size ||
                region3.Size != region4.Size ||
                region4.Size != region5.Size)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualSizes<T1, T2, T3, T4, T5>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
        {
            VerifyEqualSizes(region1, region2, region3, region4, region5);
        }

        /// <summary>
        /// Six-region size check. Each region keeps its own element type, because only Size is
        /// read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualSizes<T1, T2, T3, T4, T5, T6>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
        {
            // Five links for six regions; width and height must both match across every adjacent
            // pair.
            if (region1.Size != region2.Size ||
                region2.Size != region3.Size ||
                region3.Size != region4.Size ||
                region4.Size != region5.Size ||
                region5.Size != region6.Size)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualSizes<T1, T2, T3, T4, T5, T6>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
        {
            // Debug-only forwarding, so release builds pay nothing for this six-way comparison.
            VerifyEqualSizes(region1, region2, region3, region4, region5, region6);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyEqualSizes<T1, T2, T3, T4, T5, T6, T7>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6,
            RegionPtr<T7> region7
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
            where T7 : unmanaged
        {
            // Largest size check, with six links for seven regions, ending at the first pair whose
            // width or height differs.
            if (region1.Size != region2.Size ||
                region2.Size != region3.Size ||
                region3.Size != region4.Size ||
                region4.Size != region5.Size ||
                region5.Size != region6.Size ||
                region6.Size != region7.Size)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        public static void AssertEqualSizes<T1, T2, T3, T4, T5, T6, T7>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6,
            RegionPtr<T7> region7
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
            where T7 : unmanaged
        {
            // Forwards all seven regions to the Verify form in debug builds only.
            VerifyEqualSizes(region1, region2, region3, region4, region5, region6, region7);
        }

        #endregion

        #region EnumerateRowsMultiple

        /// <summary>
        /// Builds an enumerator that walks two regions row by row in step. This check runs in every
        /// build.
        /// </summary>
        public static unsafe RegionRowPtrEnumerator<T1, T2> EnumerateRowsMultiple<T1, T2>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2
            )
            where T1 : unmanaged
            where T2 : unmanaged
        {
            // Runs before construction, so mismatched heights never reach the enumerator. Widths
            // are not compared here.
            VerifyEqualHeights(region1, region2);
            // Width and Height come from region1 alone, while each region contributes its own Ptr
            // and Stride. Regions with different strides or element sizes can therefore be stepped
            // together. A caller that indexes columns of the other regions by this width needs
            // them to be at least as wide as region1.
            return new RegionRowPtrEnumerator<T1, T2>(
                region1.Width,
                region1.Height,
                region1.Ptr, region1.Stride,
                region2.Ptr, region2.Stride);
        }

        public static unsafe RegionRowPtrEnumerator<T1, T2, T3> EnumerateRowsMultiple<T1, T2, T3>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
        {
            // Three-way height check, done before any pointer is handed to the enumerator.
            VerifyEqualHeights(region1, region2, region3);
            // Pointer and stride are passed in pairs in argument order, so region2's row pointer
            // must be paired with region2's own stride, and so on.
            return new RegionRowPtrEnumerator<T1, T2, T3>(
                region1.Width,
                region1.Height,
                region1.Ptr, region1.Stride,
                region2.Ptr, region2.Stride,
                region3.Ptr, region3.Stride);
        }

        public static unsafe RegionRowPtrEnumerator<T1, T2, T3, T4> EnumerateRowsMultiple<T1, T2, T3, T4>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
        {
            // Four regions must share region1's height, or the helper reports the mismatch before
            // any enumerator exists.
            VerifyEqualHeights(region1, region2, region3, region4);
            // Only region1's width is carried. For example, a 100-wide region1 with an 80-wide
            // region4 still builds, but the enumerator is told 100.
            return new RegionRowPtrEnumerator<T1, T2, T3, T4>(
                region1.Width,
                region1.Height,
                region1.Ptr, region1.Stride,
                region2.Ptr, region2.Stride,
                region3.Ptr, region3.Stride,
                region4.Ptr, region4.Stride);
        }

        public static unsafe RegionRowPtrEnumerator<T1, T2, T3, T4, T5> EnumerateRowsMultiple<T1, T2, T3, T4, T5>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
        {
            // Five-way check through the chained VerifyEqualHeights, so any one differing height
            // stops construction.
            VerifyEqualHeights(region1, region2, region3, region4, region5);
            // Each pair of arguments is one region's base pointer and byte stride; the enumerator
            // receives no other facts about regions 2 to 5.
            return new RegionRowPtrEnumerator<T1, T2, T3, T4, T5>(
                region1.Width,
                region1.Height,
                region1.Ptr, region1.Stride,
                region2.Ptr, region2.Stride,
                region3.Ptr, region3.Stride,
                region4.Ptr, region4.Stride,
                region5.Ptr, region5.Stride);
        }

        public static unsafe RegionRowPtrEnumerator<T1, T2, T3, T4, T5, T6> EnumerateRowsMultiple<T1, T2, T3, T4, T5, T6>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
        {
            // Heights of all six regions must agree before the enumerator is built.
            VerifyEqualHeights(region1, region2, region3, region4, region5, region6);
            // With height H, the enumerator is built for H rows of every region, each advancing by
            // that region's own stride.
            return new RegionRowPtrEnumerator<T1, T2, T3, T4, T5, T6>(
                region1.Width,
                region1.Height,
                region1.Ptr, region1.Stride,
                region2.Ptr, region2.Stride,
                region3.Ptr, region3.Stride,
                region4.Ptr, region4.Stride,
                region5.Ptr, region5.Stride,
                region6.Ptr, region6.Stride);
        }

        public static unsafe RegionRowPtrEnumerator<T1, T2, T3, T4, T5, T6, T7> EnumerateRowsMultiple<T1, T2, T3, T4, T5, T6, T7>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2,
            RegionPtr<T3> region3,
            RegionPtr<T4> region4,
            RegionPtr<T5> region5,
            RegionPtr<T6> region6,
            RegionPtr<T7> region7
            )
            where T1 : unmanaged
            where T2 : unmanaged
            where T3 : unmanaged
            where T4 : unmanaged
            where T5 : unmanaged
            where T6 : unmanaged
            where T7 : unmanaged
        {
            // Largest form: the seven-way check runs first, and its failure leaves nothing
            // constructed.
            VerifyEqualHeights(region1, region2, region3, region4, region5, region6, region7);
            // Seven pointer-and-stride pairs follow the shared width and height, in the same
            // region order as the parameters.
            return new RegionRowPtrEnumerator<T1, T2, T3, T4, T5, T6, T7>(
                region1.Width,
                region1.Height,
                region1.Ptr, region1.Stride,
                region2.Ptr, region2.Stride,
                region3.Ptr, region3.Stride,
                region4.Ptr, region4.Stride,
                region5.Ptr, region5.Stride,
                region6.Ptr, region6.Stride,
                region7.Ptr, region7.Stride);
        }

        #endregion
    }
}
