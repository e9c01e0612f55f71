using System;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// An operator that combines two input buffers element by element into an output buffer, all of
    /// the same length.
    /// </summary>
    internal interface IBinaryOperator<TSelf, TInput1, TInput2, TOutput>
        where TSelf : IBinaryOperator<TSelf, TInput1, TInput2, TOutput>
        where TInput1 : unmanaged
        where TInput2 : unmanaged
        where TOutput : unmanaged
    {
        static abstract unsafe void Invoke(TOutput* pOutput, TInput1* pInput1, TInput2* pInput2, int length);
    }

    /// <summary>
    /// An operator that combines each element of an input buffer with one constant into an output
    /// buffer of the same length.
    /// </summary>
    internal interface IBinaryOperatorExtentConstIntoExtent<TSelf, TInput1, TInput2, TOutput>
        where TSelf : IBinaryOperatorExtentConstIntoExtent<TSelf, TInput1, TInput2, TOutput>
        where TInput1 : unmanaged
        where TInput2 : unmanaged
        where TOutput : unmanaged
    {
        static abstract unsafe void Invoke(TOutput* pOutput, TInput1* pInput1, TInput2 input2, int length);
    }

    /// <summary>
    /// A per-pixel operator on two pixels of four float lanes, written against the vector operations
    /// of <typeparamref name="TVector4Ops"/> (see <see cref="IUnaryOperatorVector4F32{TSelf}"/>).
    /// </summary>
    internal interface IBinaryOperatorVector4F32<TSelf>
        where TSelf : IBinaryOperatorVector4F32<TSelf>
    {
        static abstract TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input1, TVector4F32 input2)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>;
    }

    /// <summary>
    /// A per-pixel operator on two pixels of four int lanes.
    /// </summary>
    internal interface IBinaryOperatorVector4I32<TSelf>
        where TSelf : IBinaryOperatorVector4I32<TSelf>
    {
        static abstract TVector4I32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4I32 input1, TVector4I32 input2)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>;
    }

    /// <summary>
    /// A per-element operator on two values of two double lanes, written against the vector
    /// operations of <typeparamref name="TVector2Ops"/>.
    /// </summary>
    internal interface IBinaryOperatorVector2F64<TSelf>
        where TSelf : IBinaryOperatorVector2F64<TSelf>
    {
        static abstract TVector2F64 Invoke<TVector2Ops, TVector2F64, TVector2I64>(TVector2F64 input1, TVector2F64 input2)
            where TVector2Ops : IVector2Ops<TVector2Ops, TVector2F64, TVector2I64>;
    }

    /// <summary>
    /// The public face of a binary operator on four float lanes: region, extent and span forms, with
    /// a second input buffer or one constant pixel.
    /// </summary>
    internal interface IBinaryOperatorVector4FStatics
    {
        static abstract void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> input1, RegionPtr<Vector128<float>> input2);

        static abstract void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input1, ExtentPtr<Vector128<float>> input2);

        static abstract void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input1, ReadOnlySpan<Vector128<float>> input2);

        static abstract void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> input1, Vector128<float> input2);

        static abstract void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input1, Vector128<float> input2);

        static abstract void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input1, Vector128<float> input2);
    }

    /// <summary>
    /// The public face of a binary operator on four int lanes.
    /// </summary>
    internal interface IBinaryOperatorVector4IStatics
    {
        static abstract void Invoke(RegionPtr<Vector128<int>> output, RegionPtr<Vector128<int>> input1, RegionPtr<Vector128<int>> input2);

        static abstract void Invoke(ExtentPtr<Vector128<int>> output, ExtentPtr<Vector128<int>> input1, ExtentPtr<Vector128<int>> input2);

        static abstract void Invoke(Span<Vector128<int>> output, ReadOnlySpan<Vector128<int>> input1, ReadOnlySpan<Vector128<int>> input2);

        static abstract void Invoke(RegionPtr<Vector128<int>> output, RegionPtr<Vector128<int>> input1, Vector128<int> input2);

        static abstract void Invoke(ExtentPtr<Vector128<int>> output, ExtentPtr<Vector128<int>> input1, Vector128<int> input2);

        static abstract void Invoke(Span<Vector128<int>> output, ReadOnlySpan<Vector128<int>> input1, Vector128<int> input2);
    }

    /// <summary>
    /// The public face of a binary operator on two double lanes.
    /// </summary>
    internal interface IBinaryOperatorVector2FStatics
    {
        static abstract void Invoke(RegionPtr<Vector128<double>> output, RegionPtr<Vector128<double>> input1, RegionPtr<Vector128<double>> input2);

        static abstract void Invoke(ExtentPtr<Vector128<double>> output, ExtentPtr<Vector128<double>> input1, ExtentPtr<Vector128<double>> input2);

        static abstract void Invoke(Span<Vector128<double>> output, ReadOnlySpan<Vector128<double>> input1, ReadOnlySpan<Vector128<double>> input2);

        static abstract void Invoke(RegionPtr<Vector128<double>> output, RegionPtr<Vector128<double>> input1, Vector128<double> input2);

        static abstract void Invoke(ExtentPtr<Vector128<double>> output, ExtentPtr<Vector128<double>> input1, Vector128<double> input2);

        static abstract void Invoke(Span<Vector128<double>> output, ReadOnlySpan<Vector128<double>> input1, Vector128<double> input2);
    }

    /// <summary>
    /// The vector forms of a binary operator on lanes of <typeparamref name="T"/>: one, two or four
    /// pixels at a time in a 128-, 256- or 512-bit vector.
    /// </summary>
    internal interface IBinaryOperatorVectorStatics<T>
        where T : unmanaged
    {
        static abstract Vector128<T> Invoke(Vector128<T> input1, Vector128<T> input2);

        static abstract Vector256<T> Invoke(Vector256<T> input1x2, Vector256<T> input2x2);

        static abstract Vector512<T> Invoke(Vector512<T> input1x4, Vector512<T> input2x4);
    }
}
