using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class DoubleToFloat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<float> output, RegionPtr<double> input)
            => Operator.Invoke<Impl, double, float>(output, input);
    
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<float> output, ExtentPtr<double> input)
            => Operator.Invoke<Impl, double, float>(output, input);
    
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<float> output, ReadOnlySpan<double> input)
            => Operator.Invoke<Impl, double, float>(output, input);

        #region Implementation
        private readonly struct Impl : IUnaryOperator<Impl, double, float> {

            public static unsafe void Invoke(float* pOutput, double* pInput, int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    while (length >= 32)
                    {
                        Vector512.Store(Vector512.Narrow(Vector512.Load(((double*)pInput + 0 * 8)), Vector512.Load(((double*)pInput + 1 * 8))), (float*)pOutput + 0 * 16);
                        Vector512.Store(Vector512.Narrow(Vector512.Load(((double*)pInput + 2 * 8)), Vector512.Load(((double*)pInput + 3 * 8))), (float*)pOutput + 1 * 16);
        
                        pInput += 32;
                        pOutput += 32;

                        length -= 32;
                    }
                }
                
                if (Vector256.IsHardwareAccelerated)
                {
                    while (length >= 16)
                    {
                        Vector256.Store(Vector256.Narrow(Vector256.Load(((double*)pInput + 0 * 4)), Vector256.Load(((double*)pInput + 1 * 4))), (float*)pOutput + 0 * 8);
                        Vector256.Store(Vector256.Narrow(Vector256.Load(((double*)pInput + 2 * 4)), Vector256.Load(((double*)pInput + 3 * 4))), (float*)pOutput + 1 * 8);
                
                        pInput += 16;
                        pOutput += 16;

                        length -= 16;
                    }
                }
                
                while (length >= 16)
                {
                    Vector128.Store(Vector128.Narrow(Vector128.Load(((double*)pInput + 0 * 2)), Vector128.Load(((double*)pInput + 1 * 2))), (float*)pOutput + 0 * 4);
                    Vector128.Store(Vector128.Narrow(Vector128.Load(((double*)pInput + 2 * 2)), Vector128.Load(((double*)pInput + 3 * 2))), (float*)pOutput + 1 * 4);
                    Vector128.Store(Vector128.Narrow(Vector128.Load(((double*)pInput + 4 * 2)), Vector128.Load(((double*)pInput + 5 * 2))), (float*)pOutput + 2 * 4);
                    Vector128.Store(Vector128.Narrow(Vector128.Load(((double*)pInput + 6 * 2)), Vector128.Load(((double*)pInput + 7 * 2))), (float*)pOutput + 3 * 4);
                
                    pInput += 16;
                    pOutput += 16;
                
                    length -= 16;
                }
                
                while (length >= 4)
                {
                    Vector128.Store(Vector128.Narrow(Vector128.Load(((double*)pInput + 0 * 2)), Vector128.Load(((double*)pInput + 1 * 2))), (float*)pOutput + 0 * 4);
                
                    pInput += 4;
                    pOutput += 4;
                
                    length -= 4;
                }
                
                for (int i = 0; i < length; ++i)
                {
                    *pOutput = (float)*pInput;
                    ++pInput;
                    ++pOutput;
                }
            }
        }
        #endregion
    }
}
