/*
 * Converts float values to half-precision Half values through one process-wide operator that can
 * be overridden. Callers read Instance, which returns the registered override if there is one and
 * otherwise the default implementation. The default passes regions, extents or spans to
 * Operator.Invoke with Impl as the element routine. Impl converts each run with
 * TensorPrimitives.ConvertToHalf. Register must run before any conversion that needs the override,
 * because Instance returns the default until then.
 */
using System;
using System.Numerics.Tensors;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.Arm;
using System.Runtime.Intrinsics.X86;
using System.Threading;

namespace PaintDotNet.Numerics;

internal static class FloatToHalfOperator
{
    private static IFloatToHalfOperator? instance;

    public static void Register(IFloatToHalfOperator instanceOverride)
    {
        // The swap happens before the check. Registering the same instance again is allowed, but
        // if a different instance was already registered, the call throws with the new instance
        // already installed.
        IFloatToHalfOperator? old = Interlocked.Exchange(ref instance, instanceOverride);

        if (old is not null && !ReferenceEquals(old, instanceOverride))
        {
            throw new InternalErrorException("Already registered");
        }
    }

    public static IFloatToHalfOperator Instance => Volatile.Read(in instance) ?? DefaultFloatToHalfOperator.Instance;

    internal sealed class DefaultFloatToHalfOperator
        : IFloatToHalfOperator
    {
        public static readonly DefaultFloatToHalfOperator Instance = new();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void Invoke(RegionPtr<Half> output, RegionPtr<float> input)
        {
            Operator.Invoke<Impl, float, Half>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void Invoke(ExtentPtr<Half> output, ExtentPtr<float> input)
        {
            Operator.Invoke<Impl, float, Half>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void Invoke(Span<Half> output, ReadOnlySpan<float> input)
        {
            Operator.Invoke<Impl, float, Half>(output, input);
        }

        private readonly struct Impl
            : IUnaryOperator<Impl, float, Half>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            unsafe static void IUnaryOperator<Impl, float, Half>.Invoke(Half* pOutput, float* pInput, int length)
            {
                var input = ReadOnlySpan.Create(pInput, length);
                var output = Span.Create(pOutput, length);

                TensorPrimitives.ConvertToHalf(input, output);
            }
        }
    }
}
