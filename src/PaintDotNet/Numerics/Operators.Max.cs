/*
 * Exposes the Max binary operation over many input shapes. Each overload only forwards to
 * Operator.Invoke, with an implementation type chosen by element kind: scalar element types T go
 * through Impl<T>, four-float Vector128 data through Vector4Impl, and two-double Vector128 data
 * through Vector2Impl. The single Vector128<int> overload also goes through Vector4Impl. For each
 * vector kind there are buffer forms (RegionPtr, ExtentPtr, span), forms whose second operand is a
 * single value, forms that read other input element types through a caller-named loader, and forms
 * that take and return whole registers.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct Max : IBinaryOperatorVector4FStatics, IBinaryOperatorVectorStatics<float>,
        IBinaryOperatorVector2FStatics, IBinaryOperatorVectorStatics<double>,
        IBinaryOperatorVector4IStatics, IBinaryOperatorVectorStatics<int>
    {
        /// <summary>
        /// T must be an unmanaged numeric type with MinValue and MaxValue, such as int, float or
        /// double; the output and both inputs share that one T.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> input1, RegionPtr<T> input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
            => Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// Same routing as the RegionPtr form; Impl&lt;T&gt; is the single implementation type for
        /// every element type that meets the constraints.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> input1, ExtentPtr<T> input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
            => Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// Span form of the same call. C# infers T from the span element types, so a
        /// Span&lt;float&gt; with two ReadOnlySpan&lt;float&gt; inputs selects T = float.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> input1, ReadOnlySpan<T> input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
            => Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// The second operand is a single T value rather than a buffer; T is inferred from all
        /// three arguments together.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(RegionPtr<T> output, RegionPtr<T> input1, T input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
            => Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// ExtentPtr form with a single second operand, routed through the same Impl&lt;T&gt; as
        /// the buffer-to-buffer forms.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(ExtentPtr<T> output, ExtentPtr<T> input1, T input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
            => Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// Span form with a single second operand. It still uses Impl&lt;T&gt;, so the
        /// scalar-operand and buffer variants share one implementation per element type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<T>(Span<T> output, ReadOnlySpan<T> input1, T input2)
            where T : unmanaged, INumber<T>, IMinMaxValue<T>
            => Operator.Invoke<Impl<T>, T, T, T>(output, input1, input2);

        /// <summary>
        /// Vector128&lt;float&gt; does not implement INumber, so these buffers cannot bind to the
        /// generic T overloads and resolve here instead. Each element is treated as four float
        /// lanes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input1,
            RegionPtr<Vector128<float>> input2)
            => Operator.Invoke<Vector4Impl>(output, input1, input2);

        /// <summary>
        /// TInput1Loader and TInput2Loader appear in no parameter, so C# cannot infer them, and
        /// callers must name all four type arguments explicitly. The loaders, constrained to
        /// IVector4FloatLoader, govern how each input element is read, while the output stays
        /// Vector128&lt;float&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
            => Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        /// <summary>
        /// ExtentPtr counterpart of the four-float buffer form, sharing Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input1, ExtentPtr<Vector128<float>> input2)
            => Operator.Invoke<Vector4Impl>(output, input1, input2);

        /// <summary>
        /// ExtentPtr loader form. input1 and input2 may use different element types, each with its
        /// own loader, because the two pairs of type parameters are independent.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
            => Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        /// <summary>
        /// Span form for four-float vectors; the inputs are ReadOnlySpan, so this signature gives
        /// no write access to input1 or input2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1,
            ReadOnlySpan<Vector128<float>> input2)
            => Operator.Invoke<Vector4Impl>(output, input1, input2);

        /// <summary>
        /// Span loader form; as with the other loader overloads, all four type arguments must be
        /// written out because the loader types cannot be inferred.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector4FloatLoader<TInput2>
            => Operator.Invoke<Vector4Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        /// <summary>
        /// The second operand is a single four-float vector instead of a buffer, passed by value to
        /// Operator.Invoke.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> input1,
            Vector128<float> input2)
            => Operator.Invoke<Vector4Impl>(output, input1, input2);

        /// <summary>
        /// Only input1 goes through a loader here. The single Vector128&lt;float&gt; operand needs
        /// no loader, so just two type arguments are named.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TInput1> input1,
            Vector128<float> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            => Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);

        /// <summary>
        /// ExtentPtr form with a single four-float second operand, through Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input1, Vector128<float> input2)
            => Operator.Invoke<Vector4Impl>(output, input1, input2);

        /// <summary>
        /// ExtentPtr loader form with a single second operand; TInput1Loader must still be given
        /// explicitly because no argument mentions it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TInput1> input1,
            Vector128<float> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            => Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);
        
        /// <summary>
        /// Span form with a single four-float second operand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1,
            Vector128<float> input2)
            => Operator.Invoke<Vector4Impl>(output, input1, input2);

        /// <summary>
        /// Span loader form with a single second operand; TInput1 can be any unmanaged type for
        /// which an IVector4FloatLoader is supplied.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            Span<Vector128<float>> output,
            ReadOnlySpan<TInput1> input1,
            Vector128<float> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector4FloatLoader<TInput1>
            => Operator.Invoke<Vector4Impl, TInput1, TInput1Loader>(output, input1, input2);

        /// <summary>
        /// Register form: combines two four-float vectors directly and returns the result, with no
        /// buffers involved.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input1, Vector128<float> input2)
            => Operator.Invoke<Vector4Impl>(input1, input2);

        /// <summary>
        /// A Vector256&lt;float&gt; holds eight floats, which form two four-float groups (lanes 0–3
        /// and 4–7), as the x2 parameter names mark; it is still handled by Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> input1x2, Vector256<float> input2x2)
            => Operator.Invoke<Vector4Impl>(input1x2, input2x2);

        /// <summary>
        /// A Vector512&lt;float&gt; holds sixteen floats, which form four four-float groups, hence
        /// x4; the same Vector4Impl serves all three register widths.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> input1x4, Vector512<float> input2x4)
            => Operator.Invoke<Vector4Impl>(input1x4, input2x4);

        /// <summary>
        /// Double counterpart of the buffer forms. Each Vector128&lt;double&gt; holds two lanes and
        /// is routed through Vector2Impl instead of Vector4Impl.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<double>> output,
            RegionPtr<Vector128<double>> input1,
            RegionPtr<Vector128<double>> input2)
            => Operator.Invoke<Vector2Impl>(output, input1, input2);

        /// <summary>
        /// Loader form for doubles. The loaders here must satisfy IVector2DoubleLoader, so a
        /// four-float loader from the overloads above will not bind.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<TInput1> input1,
            RegionPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
            => Operator.Invoke<Vector2Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        /// <summary>
        /// ExtentPtr form for two-double vectors.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<double>> output, ExtentPtr<Vector128<double>> input1, ExtentPtr<Vector128<double>> input2)
            => Operator.Invoke<Vector2Impl>(output, input1, input2);

        /// <summary>
        /// ExtentPtr loader form for doubles; the loaders for input1 and input2 are chosen
        /// independently, and neither is inferred.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<TInput1> input1,
            ExtentPtr<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
            => Operator.Invoke<Vector2Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        /// <summary>
        /// Span form for two-double vectors; the inputs are read-only spans.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<double>> output,
            ReadOnlySpan<Vector128<double>> input1,
            ReadOnlySpan<Vector128<double>> input2)
            => Operator.Invoke<Vector2Impl>(output, input1, input2);

        /// <summary>
        /// Span loader form for doubles; all four type arguments must be named explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader, TInput2, TInput2Loader>(
            Span<Vector128<double>> output,
            ReadOnlySpan<TInput1> input1,
            ReadOnlySpan<TInput2> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            where TInput2 : unmanaged
            where TInput2Loader : IVector2DoubleLoader<TInput2>
            => Operator.Invoke<Vector2Impl, TInput1, TInput1Loader, TInput2, TInput2Loader>(output, input1, input2);

        /// <summary>
        /// The second operand is a single two-double vector rather than a buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<double>> output,
            RegionPtr<Vector128<double>> input1,
            Vector128<double> input2)
            => Operator.Invoke<Vector2Impl>(output, input1, input2);

        /// <summary>
        /// Loader form with a single double-vector operand; only input1 needs a loader, so two type
        /// arguments are named.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            RegionPtr<Vector128<double>> output,
            RegionPtr<TInput1> input1,
            Vector128<double> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            => Operator.Invoke<Vector2Impl, TInput1, TInput1Loader>(output, input1, input2);

        /// <summary>
        /// ExtentPtr form with a single two-double second operand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<Vector128<double>> input1,
            Vector128<double> input2)
            => Operator.Invoke<Vector2Impl>(output, input1, input2);

        /// <summary>
        /// ExtentPtr loader form with a single second operand; TInput1Loader cannot be inferred and
        /// must be written by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            ExtentPtr<Vector128<double>> output,
            ExtentPtr<TInput1> input1,
            Vector128<double> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            => Operator.Invoke<Vector2Impl, TInput1, TInput1Loader>(output, input1, input2);

        /// <summary>
        /// Span form with a single two-double second operand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<double>> output,
            ReadOnlySpan<Vector128<double>> input1,
            Vector128<double> input2)
            => Operator.Invoke<Vector2Impl>(output, input1, input2);

        /// <summary>
        /// Span loader form with a single double-vector operand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TInput1, TInput1Loader>(
            Span<Vector128<double>> output,
            ReadOnlySpan<TInput1> input1,
            Vector128<double> input2)
            where TInput1 : unmanaged
            where TInput1Loader : IVector2DoubleLoader<TInput1>
            => Operator.Invoke<Vector2Impl, TInput1, TInput1Loader>(output, input1, input2);

        /// <summary>
        /// Register form for two doubles, returning the combined vector directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<double> Invoke(Vector128<double> input1, Vector128<double> input2)
            => Operator.Invoke<Vector2Impl>(input1, input2);

        /// <summary>
        /// A Vector256&lt;double&gt; holds four doubles, which form two two-lane groups, hence x2;
        /// Vector2Impl handles all three widths.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<double> Invoke(Vector256<double> input1x2, Vector256<double> input2x2)
            => Operator.Invoke<Vector2Impl>(input1x2, input2x2);

        /// <summary>
        /// A Vector512&lt;double&gt; holds eight doubles, which form four two-lane groups, hence
        /// x4.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<double> Invoke(Vector512<double> input1x4, Vector512<double> input2x4)
            => Operator.Invoke<Vector2Impl>(input1x4, input2x4);

        /// <summary>
        /// Four int lanes per Vector128&lt;int&gt; element, routed to Vector4Impl, the same
        /// implementation type named by the four-float forms.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector128<int>> output,
            RegionPtr<Vector128<int>> input1,
            RegionPtr<Vector128<int>> input2)
            => Operator.Invoke<Vector4Impl>(output, input1, input2);
    }
}
