/*
 * Connects the float-to-Half and Half-to-float conversion interfaces to bulk conversion routines
 * in PdnNativeWrapper. A module initializer registers one shared instance with FloatToHalfOperator
 * and HalfToFloatOperator, so callers never construct it. Each public Invoke overload passes its
 * region, extent or span to Operator.Invoke, with the nested Impl struct as a type argument. Impl
 * supplies the pointer-and-length call to the native routine.
 */
using PaintDotNet.Native;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Numerics
{
    internal sealed unsafe class FloatHalfConversionOperatorNative
        : IFloatToHalfOperator,
          IHalfToFloatOperator
    {
        [ModuleInitializer]
        internal static void Register()
        {
            FloatToHalfOperator.Register(Instance);
            HalfToFloatOperator.Register(Instance);
        }

        /// <summary>
        /// Register reads Instance, which triggers this class's static initialization first, so the
        /// instance is already set when the module initializer registers it.
        /// </summary>
        public static readonly FloatHalfConversionOperatorNative Instance = new();

        /// <summary>
        /// The private constructor keeps Instance as the only object of this class.
        /// </summary>
        private FloatHalfConversionOperatorNative()
        {
        }

        /// <summary>
        /// Impl holds no state and is used only as a generic type argument. Its static interface
        /// implementations, one for each direction, let Operator.Invoke reach the native routine
        /// through the type parameter instead of through an object.
        /// </summary>
        private readonly struct Impl
            : IUnaryOperator<FloatHalfConversionOperatorNative.Impl, float, Half>,
              IUnaryOperator<FloatHalfConversionOperatorNative.Impl, Half, float>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static void IUnaryOperator<FloatHalfConversionOperatorNative.Impl, float, Half>.Invoke(Half* pOutput, float* pInput, int length)
            {
                // Converts length consecutive floats starting at pInput into Halves written from
                // pOutput. The pointers and length come from Operator.Invoke.
                PdnNativeWrapper.ConvertFloatToHalf(pOutput, pInput, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static void IUnaryOperator<FloatHalfConversionOperatorNative.Impl, Half, float>.Invoke(float* pOutput, Half* pInput, int length)
            {
                PdnNativeWrapper.ConvertHalfToFloat(pOutput, pInput, length);
            }
        }

        /// <summary>
        /// These first three overloads convert float to Half. The type arguments list the input
        /// type before the output type, which is the reverse of the parameter order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke(RegionPtr<Half> output, RegionPtr<float> input)
        {
            Operator.Invoke<FloatHalfConversionOperatorNative.Impl, float, Half>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke(ExtentPtr<Half> output, ExtentPtr<float> input)
        {
            Operator.Invoke<FloatHalfConversionOperatorNative.Impl, float, Half>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke(Span<Half> output, ReadOnlySpan<float> input)
        {
            Operator.Invoke<FloatHalfConversionOperatorNative.Impl, float, Half>(output, input);
        }

        /// <summary>
        /// The remaining overloads convert Half to float and select Impl's other interface
        /// implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke(RegionPtr<float> output, RegionPtr<Half> input)
        {
            Operator.Invoke<FloatHalfConversionOperatorNative.Impl, Half, float>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke(ExtentPtr<float> output, ExtentPtr<Half> input)
        {
            Operator.Invoke<FloatHalfConversionOperatorNative.Impl, Half, float>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke(Span<float> output, ReadOnlySpan<Half> input)
        {
            Operator.Invoke<FloatHalfConversionOperatorNative.Impl, Half, float>(output, input);
        }
    }
}
