using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;

namespace PaintDotNet.Imaging;

// The vector form of the blend operators: how a blend mode's result is composited over the lower
// layer, the opacity form, and the per-channel path that the modes without a vector formula of
// their own take.
internal static partial class ColorBlendOperators
{
    public abstract partial class BaseOperator<TSelf, TBlend>
    {
        // An operator is also its blend mode: these forward to TBlend.
        static bool IBlend<TBlend>.ClampResult
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => TBlend.ClampResult;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static float IBlend<TBlend>.BlendComponent(float dst, float src)
            => TBlend.BlendComponent(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static TVector4F32 IBlend<TBlend>.BlendRgbx<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 dstRgb, TVector4F32 srcRgb)
            => TBlend.BlendRgbx<TVector4Ops, TVector4F32, TVector4I32>(dstRgb, srcRgb);
    }

    public sealed partial class Reflect
    {
        public readonly partial struct Blend
        {
            /// <summary>
            /// <see cref="BlendComponent"/> on every lane: dst * dst / (1 - src), and 1 where src
            /// is 1. Public, like the other two, so that Glow can call it with the layers swapped.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 BlendRgbx<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 dstRgb, TVector4F32 srcRgb)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
            {
                TVector4F32 one = TVector4Ops.OneF32;
                TVector4F32 result = TVector4Ops.Divide(
                    TVector4Ops.Multiply(dstRgb, dstRgb),
                    TVector4Ops.Subtract(one, srcRgb));

                return TVector4Ops.ConditionalSelect(TVector4Ops.Equals(srcRgb, one), one, result);
            }
        }
    }

    private readonly partial struct OperatorImpl<TBlendOp, TBlend>
        : IBinaryOperatorVector4F32<OperatorImpl<TBlendOp, TBlend>>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 dst, TVector4F32 src)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
            => Apply<TVector4Ops, TVector4F32, TVector4I32>(dst, src);

        /// <summary>
        /// Blends the upper pixel <paramref name="src"/> over the lower pixel <paramref name="dst"/>
        /// (straight, not premultiplied, RGBA): where both are opaque the color is the blend mode's
        /// B(dst, src); where the lower one is transparent it is the upper color; and the result is
        /// composited source-over, so its alpha is src.a + dst.a * (1 - src.a).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TVector4F32 Apply<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 dst, TVector4F32 src)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
        {
            TVector4F32 zero = TVector4Ops.ZeroF32;
            TVector4F32 one = TVector4Ops.OneF32;
            TVector4F32 dstA = TVector4Ops.BroadcastWToAll(dst);
            TVector4F32 srcA = TVector4Ops.BroadcastWToAll(src);

            TVector4F32 blended = TBlend.BlendRgbx<TVector4Ops, TVector4F32, TVector4I32>(dst, src);
            if (TBlend.ClampResult)
            {
                blended = TVector4Ops.Clamp(blended, zero, one);
            }

            // (1 - dst.a) * src + dst.a * B(dst, src)
            TVector4F32 mixed = TVector4Ops.Add(
                TVector4Ops.Multiply(TVector4Ops.Subtract(one, dstA), src),
                TVector4Ops.Multiply(dstA, blended));

            // Source-over in premultiplied form, then back to straight color; a result with no
            // alpha is transparent black.
            TVector4F32 srcInvA = TVector4Ops.Subtract(one, srcA);
            TVector4F32 resultA = TVector4Ops.Add(srcA, TVector4Ops.Multiply(dstA, srcInvA));
            TVector4F32 premultiplied = TVector4Ops.Add(
                TVector4Ops.Multiply(srcA, mixed),
                TVector4Ops.Multiply(TVector4Ops.Multiply(dstA, srcInvA), dst));
            TVector4F32 color = TVector4Ops.ConditionalSelect(
                TVector4Ops.Equals(resultA, zero),
                zero,
                TVector4Ops.Divide(premultiplied, resultA));

            TVector4I32 alphaLane = TVector4Ops.Create(0, 0, 0, -1);
            return TVector4Ops.ConditionalSelect(alphaLane, resultA, color);
        }
    }

    /// <summary>
    /// <see cref="OperatorImpl{TBlendOp, TBlend}"/> with the source scaled by a third input, the
    /// opacity vector (1, 1, 1, opacity), so that only the source's alpha is reduced.
    /// </summary>
    private readonly struct WithOpacityOperatorImpl<TBlendOp, TBlend>
        : ITrinaryOperatorVector4F32<WithOpacityOperatorImpl<TBlendOp, TBlend>>
        where TBlendOp : BaseOperator<TBlendOp, TBlend>, new()
        where TBlend : struct, IBlend<TBlend>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 dst, TVector4F32 src, TVector4F32 srcOpacity)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
            => OperatorImpl<TBlendOp, TBlend>.Apply<TVector4Ops, TVector4F32, TVector4I32>(dst, TVector4Ops.Multiply(src, srcOpacity));
    }

    /// <summary>
    /// The default of <see cref="IBlend{TSelf}.BlendRgbx"/>: the blend mode's
    /// <see cref="IBlend{TSelf}.BlendComponent"/> on each lane of the vector in turn (a vector of
    /// 128, 256 or 512 bits holds one, two or four pixels).
    /// </summary>
    private static class BlendVector4Util
    {
        public static TVector4F32 BlendPerComponent<TBlend, TVector4F32>(TVector4F32 dst, TVector4F32 src)
            where TBlend : struct, IBlend<TBlend>
        {
            TVector4F32 result = default;
            int count = Unsafe.SizeOf<TVector4F32>() / sizeof(float);
            ref float dstLanes = ref Unsafe.As<TVector4F32, float>(ref dst);
            ref float srcLanes = ref Unsafe.As<TVector4F32, float>(ref src);
            ref float resultLanes = ref Unsafe.As<TVector4F32, float>(ref result);
            for (int i = 0; i < count; ++i)
            {
                Unsafe.Add(ref resultLanes, i) = TBlend.BlendComponent(Unsafe.Add(ref dstLanes, i), Unsafe.Add(ref srcLanes, i));
            }

            return result;
        }
    }
}
