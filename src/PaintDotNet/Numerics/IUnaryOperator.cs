using System;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// An operator that reads one input buffer and writes one output buffer of the same length, as
    /// <see cref="Operator"/> invokes it on each contiguous run of a region, extent or span.
    /// </summary>
    internal interface IUnaryOperator<TSelf, TInput, TOutput>
        where TSelf : IUnaryOperator<TSelf, TInput, TOutput>
        where TInput : unmanaged
        where TOutput : unmanaged
    {
        static abstract unsafe void Invoke(TOutput* pOutput, TInput* pInput, int length);
    }

    /// <summary>
    /// A per-pixel operator on four float lanes (x, y, z, w). It is written once against the vector
    /// operations of <typeparamref name="TVector4Ops"/>, so that <see cref="Operator"/> can run it
    /// on one pixel (128 bits), two (256 bits) or four (512 bits) at a time.
    /// </summary>
    internal interface IUnaryOperatorVector4F32<TSelf>
        where TSelf : IUnaryOperatorVector4F32<TSelf>
    {
        static abstract TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>;
    }

    /// <summary>
    /// A per-pixel operator on four int lanes; see <see cref="IUnaryOperatorVector4F32{TSelf}"/>.
    /// </summary>
    internal interface IUnaryOperatorVector4I32<TSelf>
        where TSelf : IUnaryOperatorVector4I32<TSelf>
    {
        static abstract TVector4I32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4I32 input)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>;
    }

    /// <summary>
    /// The public face of a unary four-lane operator: the region, extent and span forms, and the
    /// forms on one, two and four pixels held in a 128-, 256- or 512-bit vector.
    /// </summary>
    internal interface IUnaryOperatorVector4Statics<T>
        where T : unmanaged
    {
        static abstract void Invoke(RegionPtr<Vector128<T>> output, RegionPtr<Vector128<T>> input);

        static abstract void Invoke(ExtentPtr<Vector128<T>> output, ExtentPtr<Vector128<T>> input);

        static abstract void Invoke(Span<Vector128<T>> output, ReadOnlySpan<Vector128<T>> input);

        static abstract Vector128<T> Invoke(Vector128<T> input);

        static abstract Vector256<T> Invoke(Vector256<T> inputX2);

        static abstract Vector512<T> Invoke(Vector512<T> inputX4);
    }
}
