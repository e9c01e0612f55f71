using System.Runtime.CompilerServices;

namespace PaintDotNet.Numerics;

// The per-pixel rules that the element-wise operators of Operators.cs, Operators.2.cs,
// Operators.Max.cs, Operators.Min.cs, Operators.Multiply.cs and Operators.Divide.g.cs hand to
// Operator: each is written once against the vector operations (IVector4Ops, IVector2Ops), and
// Operator runs it on one, two or four pixels at a time.
internal static partial class Operators
{
    public readonly partial struct Add
    {
        /// <summary>Adds the two pixels lane by lane.</summary>
        private readonly struct Vector4Impl
            : IBinaryOperatorVector4F32<Vector4Impl>,
              IBinaryOperatorVector4I32<Vector4Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input1, TVector4F32 input2)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Add(input1, input2);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4I32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4I32 input1, TVector4I32 input2)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Add(input1, input2);
        }


        /// <summary>The same rule on two double lanes.</summary>
        private readonly struct Vector2Impl
            : IBinaryOperatorVector2F64<Vector2Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector2F64 Invoke<TVector2Ops, TVector2F64, TVector2I64>(TVector2F64 input1, TVector2F64 input2)
                where TVector2Ops : IVector2Ops<TVector2Ops, TVector2F64, TVector2I64>
                => TVector2Ops.Add(input1, input2);
        }

    }

    public readonly partial struct Multiply
    {
        /// <summary>Multiplies the two pixels lane by lane.</summary>
        private readonly struct Vector4Impl
            : IBinaryOperatorVector4F32<Vector4Impl>,
              IBinaryOperatorVector4I32<Vector4Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input1, TVector4F32 input2)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Multiply(input1, input2);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4I32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4I32 input1, TVector4I32 input2)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Multiply(input1, input2);
        }

    }

    public readonly partial struct Max
    {
        /// <summary>The larger of the two lanes, lane by lane; a NaN lane gives NaN, as Vector128.Max does.</summary>
        private readonly struct Vector4Impl
            : IBinaryOperatorVector4F32<Vector4Impl>,
              IBinaryOperatorVector4I32<Vector4Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input1, TVector4F32 input2)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Max(input1, input2);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4I32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4I32 input1, TVector4I32 input2)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Max(input1, input2);
        }


        /// <summary>The same rule on two double lanes.</summary>
        private readonly struct Vector2Impl
            : IBinaryOperatorVector2F64<Vector2Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector2F64 Invoke<TVector2Ops, TVector2F64, TVector2I64>(TVector2F64 input1, TVector2F64 input2)
                where TVector2Ops : IVector2Ops<TVector2Ops, TVector2F64, TVector2I64>
                => TVector2Ops.Max(input1, input2);
        }

    }

    public readonly partial struct Min
    {
        /// <summary>The smaller of the two lanes, lane by lane; a NaN lane gives NaN, as Vector128.Min does.</summary>
        private readonly struct Vector4Impl
            : IBinaryOperatorVector4F32<Vector4Impl>,
              IBinaryOperatorVector4I32<Vector4Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input1, TVector4F32 input2)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Min(input1, input2);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4I32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4I32 input1, TVector4I32 input2)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Min(input1, input2);
        }


        /// <summary>The same rule on two double lanes.</summary>
        private readonly struct Vector2Impl
            : IBinaryOperatorVector2F64<Vector2Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector2F64 Invoke<TVector2Ops, TVector2F64, TVector2I64>(TVector2F64 input1, TVector2F64 input2)
                where TVector2Ops : IVector2Ops<TVector2Ops, TVector2F64, TVector2I64>
                => TVector2Ops.Min(input1, input2);
        }

    }

    public readonly partial struct Divide
    {
        /// <summary>Divides the first pixel by the second, lane by lane (x / 0 gives an infinity, 0 / 0 NaN).</summary>
        private readonly struct Vector4F32Vector4F32Impl
            : IBinaryOperatorVector4F32<Vector4F32Vector4F32Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 numerator, TVector4F32 denominator)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.Divide(numerator, denominator);
        }
    }

    public readonly partial struct ClampNative
    {
        /// <summary>
        /// Clamps the first pixel between the second (min) and the third (max), lane by lane, with the
        /// platform's native min and max.
        /// </summary>
        private readonly struct Vector4Impl
            : ITrinaryOperatorVector4F32<Vector4Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 value, TVector4F32 min, TVector4F32 max)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.ClampNative(value, min, max);
        }

        /// <summary>The same clamp on two double lanes.</summary>
        private readonly struct Vector2Impl
            : ITrinaryOperatorVector2F64<Vector2Impl>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector2F64 Invoke<TVector2Ops, TVector2F64, TVector2I64>(TVector2F64 value, TVector2F64 min, TVector2F64 max)
                where TVector2Ops : IVector2Ops<TVector2Ops, TVector2F64, TVector2I64>
                => TVector2Ops.ClampNative(value, min, max);
        }
    }
}
