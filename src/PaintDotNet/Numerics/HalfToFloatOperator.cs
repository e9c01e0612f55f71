/*
 * Provides a process-wide Half-to-float converter that Register can replace, with a shared default
 * used until then. The default wraps TensorPrimitives.ConvertToSingle in a pointer-based unary
 * operator, and its region, extent and span overloads all pass that operator to Operator.Invoke.
 */
using System;
using System.Numerics.Tensors;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Threading;

namespace PaintDotNet.Numerics;

/// <summary>
/// Converts <see cref="Half"/> to <see cref="float"/>.
/// </summary>
internal static class HalfToFloatOperator
{
    private static IHalfToFloatOperator? instance;

    public static void Register(IHalfToFloatOperator instanceOverride)
    {
        // The override is installed before the check, so registering the same object again is
        // accepted, while a different earlier instance throws after the swap.
        IHalfToFloatOperator? oldInstanceValue = Interlocked.Exchange(ref instance, instanceOverride);

        if (oldInstanceValue is not null && !ReferenceEquals(oldInstanceValue, instanceOverride))
        {
            throw new InternalErrorException("Already registered");
        }
    }

    /// <summary>
    /// The volatile read pairs with the interlocked write, and a null field means nothing is
    /// registered, so the default is returned.
    /// </summary>
    public static IHalfToFloatOperator Instance => Volatile.Read(in instance) ?? DefaultHalfToFloatOperator.Instance;

    internal sealed class DefaultHalfToFloatOperator : IHalfToFloatOperator
    {
        public static readonly DefaultHalfToFloatOperator Instance = new();

        private readonly struct Impl : IUnaryOperator<Impl, Half, float>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static unsafe void IUnaryOperator<Impl, Half, float>.Invoke(float* pOutput, Half* pInput, int length)
            {
                // Both spans cover length elements from the raw pointers, so each buffer must hold
                // at least that many.
                TensorPrimitives.ConvertToSingle(
                    new ReadOnlySpan<Half>(pInput, length),
                    new Span<float>(pOutput, length));
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke(RegionPtr<float> output, RegionPtr<Half> input)
        {
            Operator.Invoke<Impl, Half, float>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke(ExtentPtr<float> output, ExtentPtr<Half> input)
        {
            Operator.Invoke<Impl, Half, float>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke(Span<float> output, ReadOnlySpan<Half> input)
        {
            Operator.Invoke<Impl, Half, float>(output, input);
        }
    }
}
