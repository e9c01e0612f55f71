/*
 * Applies a per-pixel operation that combines a destination color and a source color, both held as
 * four-float vectors, into an output buffer. The region, extent and pointer overloads that take
 * vector inputs narrow step by step into generic overloads. Their type parameters pick how dst and
 * src elements are loaded as vectors, and the chain ends in the generic pointer overload that
 * takes an element count. Derived operators supply the single-vector Apply, the overload whose
 * source is ColorBgra32, and Invoke.
 */
using PaintDotNet.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Imaging;

internal abstract partial class BinaryColorOperator
    : IVector4FloatBinaryFuncIndirectInvokeSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public abstract Vector128<float> Apply(
        Vector128<float> dst,
        Vector128<float> src);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public virtual unsafe void Apply(
        Vector128<float>* pOutput,
        Vector128<float>* pDst,
        Vector128<float>* pSrc,
        nint length)
    {
        // Both operands are already Vector128<float>, so Vector4FloatLoader is named as the loader
        // for each of them.
        Apply<
            Vector128<float>, Vector4FloatLoader,
            Vector128<float>, Vector4FloatLoader>(
            pOutput,
            pDst,
            pSrc,
            length);
    }

    public abstract void Apply(
        RegionPtr<Vector128<float>> output,
        RegionPtr<Vector128<float>> dst,
        RegionPtr<ColorBgra32> src);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public virtual void Apply(
        ExtentPtr<Vector128<float>> output,
        ExtentPtr<Vector128<float>> dst,
        ExtentPtr<Vector128<float>> src)
    {
        Apply<
            Vector128<float>, Vector4FloatLoader,
            Vector128<float>, Vector4FloatLoader>(
            output,
            dst,
            src);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected virtual unsafe void Apply<TDst, TDstLoader, TSource, TSourceLoader>(
        ExtentPtr<Vector128<float>> output,
        ExtentPtr<TDst> dst,
        ExtentPtr<TSource> src)
        where TDst : unmanaged
        where TDstLoader : struct, IVector4FloatLoader<TDst>
        where TSource : unmanaged
        where TSourceLoader : struct, IVector4FloatLoader<TSource>
    {
        // All three extents must have the same length, which is why output.Length alone is passed
        // on as the count.
        ExtentPtr.VerifyEqualLengths(output, dst, src);

        Apply<TDst, TDstLoader, TSource, TSourceLoader>(
            output.Ptr,
            dst.Ptr,
            src.Ptr,
            output.Length);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public virtual void Apply(
        RegionPtr<Vector128<float>> output,
        RegionPtr<Vector128<float>> dst,
        RegionPtr<Vector128<float>> src)
    {
        Apply<
            Vector128<float>, Vector4FloatLoader,
            Vector128<float>, Vector4FloatLoader>(
            output,
            dst,
            src);
    }

    protected virtual void Apply<TDst, TDstLoader, TSource, TSourceLoader>(
        RegionPtr<Vector128<float>> output,
        RegionPtr<TDst> dst,
        RegionPtr<TSource> src)
        where TDst : unmanaged
        where TDstLoader : struct, IVector4FloatLoader<TDst>
        where TSource : unmanaged
        where TSourceLoader : struct, IVector4FloatLoader<TSource>
    {
        // Sizes must match before rows can be paired one-to-one below.
        RegionPtr.VerifyEqualSizes(output, dst, src);

        // When all three regions are contiguous, the whole buffer goes through one extent call.
        // For example, a 100x50 region becomes a single run of 5000 elements instead of 50 rows of
        // 100.
        if (output.IsContiguous
            && dst.IsContiguous
            && src.IsContiguous)
        {
            Apply<TDst, TDstLoader, TSource, TSourceLoader>(
                output.ContiguousExtent,
                dst.ContiguousExtent,
                src.ContiguousExtent);
        }
        else
        {
            // If any one region is not contiguous, the rows of all three are enumerated together,
            // so each call receives the same row of output, dst and src.
            var rows = RegionPtr.EnumerateRowsMultiple(
                output,
                dst,
                src);

            while (rows.MoveNext())
            {
                Apply<TDst, TDstLoader, TSource, TSourceLoader>(
                    rows.Current1.Extent,
                    rows.Current2.Extent,
                    rows.Current3.Extent);
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public abstract void Invoke<TTarget, TContext>(
        in TTarget target,
        in TContext context)
        where TTarget : struct, IVector4FloatBinaryFuncIndirectInvokeTarget<TContext>;

}
