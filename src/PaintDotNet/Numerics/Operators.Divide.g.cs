using System;
using System.Numerics;
using System.Numerics.Tensors;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct Divide :
        IBinaryOperatorVector4FStatics,
        IBinaryOperatorVectorStatics<float>
    {
        #region Vector4F32 to Vector4F32

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> numerator, RegionPtr<Vector128<float>> denominator)
            => Operator.Invoke<Vector4F32Vector4F32Impl>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(RegionPtr<Vector128<float>> output, RegionPtr<TInput1> input1, RegionPtr<TInput2> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged where TInput2Loader : IVector4FloatLoader<TInput2>
            => Operator.Invoke<Vector4F32Vector4F32Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> numerator, ExtentPtr<Vector128<float>> denominator)
            => Operator.Invoke<Vector4F32Vector4F32Impl>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TInput1> input1, ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged where TInput2Loader : IVector4FloatLoader<TInput2>
            => Operator.Invoke<Vector4F32Vector4F32Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> numerator, ReadOnlySpan<Vector128<float>> denominator)
            => Operator.Invoke<Vector4F32Vector4F32Impl>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(Span<Vector128<float>> output, ReadOnlySpan<TInput1> input1, ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged where TInput2Loader : IVector4FloatLoader<TInput2>
            => Operator.Invoke<Vector4F32Vector4F32Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);
        #endregion

        #region Vector4F32&Vector4F32 constant to Vector4F32

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> numerator, Vector128<float> denominator)
            => Operator.Invoke<Vector4F32Vector4F32Impl>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TNumerator, TNumeratorLoader>(RegionPtr<Vector128<float>> output, RegionPtr<TNumerator> numerator, Vector128<float> denominator)
            where TNumerator : unmanaged where TNumeratorLoader : IVector4FloatLoader<TNumerator>
            => Operator.Invoke<Vector4F32Vector4F32Impl, TNumerator, TNumeratorLoader>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> numerator, Vector128<float> denominator)
            => Operator.Invoke<Vector4F32Vector4F32Impl>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TNumerator, TNumeratorLoader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TNumerator> numerator, Vector128<float> denominator)
            where TNumerator : unmanaged where TNumeratorLoader : IVector4FloatLoader<TNumerator>
            => Operator.Invoke<Vector4F32Vector4F32Impl, TNumerator, TNumeratorLoader>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> numerator, Vector128<float> denominator)
            => Operator.Invoke<Vector4F32Vector4F32Impl>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TNumerator, TNumeratorLoader>(Span<Vector128<float>> output, ReadOnlySpan<TNumerator> numerator, Vector128<float> denominator)
            where TNumerator : unmanaged where TNumeratorLoader : IVector4FloatLoader<TNumerator>
            => Operator.Invoke<Vector4F32Vector4F32Impl, TNumerator, TNumeratorLoader>(output, numerator, denominator);
        #endregion

        #region Vector4F32&float to Vector4F32

        [MethodImpl(MethodImplOptions.AggressiveInlining)]

        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> numerator, RegionPtr<float> denominator)
            => Operator.Invoke<Vector4F32ScalarImpl, Vector128<float>, float, Vector128<float>>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> numerator, ExtentPtr<float> denominator)
            => Operator.Invoke<Vector4F32ScalarImpl, Vector128<float>, float, Vector128<float>>(output, numerator, denominator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> numerator, ReadOnlySpan<float> denominator)
            => Operator.Invoke<Vector4F32ScalarImpl, Vector128<float>, float, Vector128<float>>(output, numerator, denominator);
        #endregion

        #region Vector4F to Vector4F

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input1, Vector128<float> input2)
            => Operator.Invoke<Vector4F32Vector4F32Impl>(input1, input2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> input1x2, Vector256<float> input2x2)
            => Operator.Invoke<Vector4F32Vector4F32Impl>(input1x2, input2x2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> input1x4, Vector512<float> input2x4)
            => Operator.Invoke<Vector4F32Vector4F32Impl>(input1x4, input2x4);
        #endregion

        #region Implementation: T to T
        private readonly struct ScalarScalarImpl<T> :
            IBinaryOperator<ScalarScalarImpl<T>, T, T, T>,
            IBinaryOperatorExtentConstIntoExtent<ScalarScalarImpl<T>, T, T, T>
            where T : unmanaged, IDivisionOperators<T, T, T>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pNumerator, T* pDenominator, int length)
                => TensorPrimitives.Divide(new ReadOnlySpan<T>(pNumerator, length), new ReadOnlySpan<T>(pDenominator, length), new Span<T>(pOutput, length));

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(T* pOutput, T* pNumerator, T denominator, int length)
                => TensorPrimitives.Divide(new ReadOnlySpan<T>(pNumerator, length), denominator, new Span<T>(pOutput, length));
        }
        #endregion

        #region Implementation: Vector128<float>&float to Vector128<float>
        private readonly struct Vector4F32ScalarImpl : IBinaryOperator<Vector4F32ScalarImpl, Vector128<float>, float, Vector128<float>>
        {
            static unsafe void IBinaryOperator<Vector4F32ScalarImpl, Vector128<float>, float, Vector128<float>>.Invoke(Vector128<float>* pOutput, Vector128<float>* pNumerator, float* pDenominator, int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    while (length >= 16)
                    {
                        var denominator = Vector512.Load(pDenominator);

                        var numerator0 = Vector512.Load((float*)pNumerator + (0 * 16));
                        var numerator1 = Vector512.Load((float*)pNumerator + (1 * 16));
                        var numerator2 = Vector512.Load((float*)pNumerator + (2 * 16));
                        var numerator3 = Vector512.Load((float*)pNumerator + (3 * 16));
                        
                        var denominator0 = Vector512.Shuffle(denominator, Vector512.Create(0, 0, 0, 0,     1, 1, 1, 1,     2, 2, 2 ,2,     3, 3, 3, 3));
                        var denominator1 = Vector512.Shuffle(denominator, Vector512.Create(4, 4, 4, 4,     5, 5, 5, 5,     6, 6, 6 ,6,     7, 7, 7, 7));
                        var denominator2 = Vector512.Shuffle(denominator, Vector512.Create(8, 8, 8, 8,     9, 9, 9, 9,     10, 10, 10 ,10, 11, 11, 11, 11));
                        var denominator3 = Vector512.Shuffle(denominator, Vector512.Create(12, 12, 12, 12, 13, 13, 13, 13, 14, 14, 14 ,14, 15, 15, 15, 15));

                        var product0 = numerator0 / denominator0;
                        var product1 = numerator1 / denominator1;
                        var product2 = numerator2 / denominator2;
                        var product3 = numerator3 / denominator3;

                        Vector512.Store(product0, (float*)pOutput + (0 * 16));
                        Vector512.Store(product1, (float*)pOutput + (1 * 16));
                        Vector512.Store(product2, (float*)pOutput + (2 * 16));
                        Vector512.Store(product3, (float*)pOutput + (3 * 16));

                        pOutput += (4 * 4);
                        pNumerator += (4 * 4);
                        pDenominator += 16;

                        length -= 16;
                    }
                }

                if (Vector256.IsHardwareAccelerated)
                {
                    while (length >= 8)
                    {
                        var denominator = Vector256.Load(pDenominator);
        
                        var numerator0 = Vector256.Load((float*)pNumerator + (0 * 8));
                        var numerator1 = Vector256.Load((float*)pNumerator + (1 * 8));
                        var numerator2 = Vector256.Load((float*)pNumerator + (2 * 8));
                        var numerator3 = Vector256.Load((float*)pNumerator + (3 * 8));
                        
                        var denominator0 = Vector256.Shuffle(denominator, Vector256.Create(0, 0, 0, 0, 1, 1, 1, 1));
                        var denominator1 = Vector256.Shuffle(denominator, Vector256.Create(2, 2, 2, 2, 3, 3, 3, 3));
                        var denominator2 = Vector256.Shuffle(denominator, Vector256.Create(4, 4, 4, 4, 5, 5, 5, 5));
                        var denominator3 = Vector256.Shuffle(denominator, Vector256.Create(6, 6, 6, 6, 7, 7, 7, 7));
        
                        var product0 = numerator0 / denominator0;
                        var product1 = numerator1 / denominator1;
                        var product2 = numerator2 / denominator2;
                        var product3 = numerator3 / denominator3;
        
                        Vector256.Store(product0, (float*)pOutput + (0 * 8));
                        Vector256.Store(product1, (float*)pOutput + (1 * 8));
                        Vector256.Store(product2, (float*)pOutput + (2 * 8));
                        Vector256.Store(product3, (float*)pOutput + (3 * 8));
        
                        pOutput += (4 * 2);
                        pNumerator += (4 * 2);
                        pDenominator += 8;
        
                        length -= 8;
                    }
                }
        
                while (length >= 4)
                {
                    var denominator = Vector128.Load(pDenominator);
        
                    var numerator0 = Vector128.Load((float*)pNumerator + (0 * 4));
                    var numerator1 = Vector128.Load((float*)pNumerator + (1 * 4));
                    var numerator2 = Vector128.Load((float*)pNumerator + (2 * 4));
                    var numerator3 = Vector128.Load((float*)pNumerator + (3 * 4));
                    
                    var denominator0 = Vector128.Shuffle(denominator, Vector128.Create(0, 0, 0, 0));
                    var denominator1 = Vector128.Shuffle(denominator, Vector128.Create(1, 1, 1, 1));
                    var denominator2 = Vector128.Shuffle(denominator, Vector128.Create(2, 2, 2, 2));
                    var denominator3 = Vector128.Shuffle(denominator, Vector128.Create(3, 3, 3, 3));
        
                    var product0 = numerator0 / denominator0;
                    var product1 = numerator1 / denominator1;
                    var product2 = numerator2 / denominator2;
                    var product3 = numerator3 / denominator3;
        
                    Vector128.Store(product0, (float*)pOutput + (0 * 4));
                    Vector128.Store(product1, (float*)pOutput + (1 * 4));
                    Vector128.Store(product2, (float*)pOutput + (2 * 4));
                    Vector128.Store(product3, (float*)pOutput + (3 * 4));
        
                    pOutput += (1 * 4);
                    pNumerator += (1 * 4);
                    pDenominator += 4;
        
                    length -= 4;
                }
        
                for (; length > 0; --length)
                {
                    var denominator = Vector128.Create(*pDenominator);

                    *pOutput = *pNumerator / denominator;
                    ++pOutput;
                    ++pNumerator;
                    ++pDenominator;
                }
            }
        }
        #endregion
    }
}
