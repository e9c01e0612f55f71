/*
 * Provides the per-channel blend modes that combine a destination colour with a source colour,
 * along with the operator objects that run them over single vectors, pointer runs, extents and
 * regions. Each public mode is a sealed BaseOperator subclass paired with a Blend struct. The
 * struct's static members give the channel formula and say whether the result needs clamping.
 * OperatorImpl selects these by type argument and passes them into Operator.Invoke. Opacity is
 * handled by swapping operators: Create and CreateWithOpacity return the opacity-1 singleton, a
 * WithOpacityOperator that scales the source's fourth lane, or a ZeroOpacityOperator that keeps
 * the destination.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;

namespace PaintDotNet.Imaging;

internal static partial class ColorBlendOperators
{
    /// <summary>
    /// Defines an operator that applies a custom blend function.
    /// </summary>
    /// <typeparam name="TSelf">Identifies the derived operator type.</typeparam>
    /// <typeparam name="TBlend">The <see cref="IBlend{TBlend}"/> used to blend color values.</typeparam>
    public abstract partial class BaseOperator<TSelf, TBlend> : ColorBlendOperator, ColorBlendOperators.IBlend<TBlend>, IVector4FloatBinaryFuncIndirectInvokeSource
        where TSelf : BaseOperator<TSelf, TBlend>, new()
        where TBlend : struct, IBlend<TBlend>
    {
        /// <summary>
        /// Built once for each closed TSelf by its static initializer. Create(1f) hands this same
        /// object to every caller, so any state a subclass held would be shared by all of them.
        /// </summary>
        private static readonly TSelf instance = new();

        /// <summary>
        /// Gets the singleton instance of <typeparamref name="TSelf"/>.
        /// </summary>
        public static TSelf Instance => instance;

        /// <summary>
        /// Stateless bridge that InvokeStatic hands to the invoke target. Its three overloads take
        /// one, two or four four-float groups (the X2 and X4 names). All of them forward to
        /// OperatorImpl, so the target can pick a vector width while the blend stays the same.
        /// </summary>
        private readonly struct Vector4FloatBinaryFunc : IVector4FloatBinaryFunc
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector128<float> Invoke(Vector128<float> dst, Vector128<float> src)
                => OperatorImpl<TSelf, TBlend>.Apply(dst, src);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector256<float> Invoke(Vector256<float> dstX2, Vector256<float> srcX2)
                => OperatorImpl<TSelf, TBlend>.Apply(dstX2, srcX2);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector512<float> Invoke(Vector512<float> dstX4, Vector512<float> srcX4)
                => OperatorImpl<TSelf, TBlend>.Apply(dstX4, srcX4);
        }

        /// <summary>
        /// Creates an instance of <typeparamref name="TSelf"/>, or
        /// a compatible instance achieving the desired opacity.
        /// </summary>
        /// <param name="opacity">The desired opacity.</param>
        /// <returns>
        /// A <see cref="ColorBlendOperator"/> is returned, this may or may not be
        /// a <typeparamref name="TSelf"/> instance.
        /// </returns>
        /// <remarks>
        /// The method may attempt to return the singleton instance of a <typeparamref name="TSelf"/>
        /// if the specified <paramref name="opacity"/> matches the singleton instances' opacity (1.0).
        /// </remarks>
        public static ColorBlendOperator Create(float opacity)
        {
            ColorBlendOperator result;

            // Clamping first sends out-of-range requests to the special cases. For example, 1.5
            // becomes 1 and returns the singleton, -0.2 becomes 0 and returns a
            // ZeroOpacityOperator, and 0.4 is kept and builds a WithOpacityOperator.
            opacity = float.Clamp(opacity, 0f, 1f);
            if (opacity == 0f)
            {
                // Passing this Create method lets the zero-opacity operator rebuild the same blend
                // mode when CreateWithOpacity is later called on it. At opacity 0 the source is
                // never read.
                result = new ZeroOpacityOperator(Create);
            }
            else if (opacity == 1f)
            {
                result = instance;
            }
            else
            {
                // A new object is built on each call. It stores the clamped opacity and scales the
                // source by it on every Apply.
                result = new WithOpacityOperator<TSelf, TBlend>(opacity);
            }

            return result;
        }

        /// <inheritdoc/>
        public sealed override float Opacity => 1.0f;

        /// <inheritdoc/>
        public override ColorBlendOperator CreateWithOpacity(float opacity)
        {
            // Goes through OperatorImpl.Create rather than Create above. That method compares
            // opacity as given, with no clamping, and returns OperatorImpl.Static for 1 rather
            // than Instance.
            return OperatorImpl<TSelf, TBlend>.Create(opacity);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override Vector128<float> Apply(Vector128<float> dst, Vector128<float> src)
        {
            // Each virtual Apply here forwards to a static ApplyStatic twin, so callers that know
            // the concrete type can skip virtual dispatch. Both forms end in OperatorImpl<TSelf,
            // TBlend>.
            return ApplyStatic(dst, src);
        }

        /// <inheritdoc cref="Apply(Vector128{float}, Vector128{float})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ApplyStatic(Vector128<float> dst, Vector128<float> src)
        {
            return OperatorImpl<TSelf, TBlend>.Apply(dst, src);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override unsafe void Apply(Vector128<float>* pOutput, Vector128<float>* pDst, Vector128<float>* pSrc, nint length)
        {
            ApplyStatic(pOutput, pDst, pSrc, length);
        }

        /// <inheritdoc cref="Apply(Vector128{float}*, Vector128{float}*, Vector128{float}*, nint)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ApplyStatic(Vector128<float>* pOutput, Vector128<float>* pDst, Vector128<float>* pSrc, nint length)
        {
            OperatorImpl<TSelf, TBlend>.Apply(pOutput, pDst, pSrc, length);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected override unsafe void Apply<TDst, TDstLoader, TSource, TSourceLoader>(Vector128<float>* pOutput, TDst* pDst, TSource* pSrc, nint length)
        {
            ApplyStatic<TDst, TDstLoader, TSource, TSourceLoader>(pOutput, pDst, pSrc, length);
        }

        /// <inheritdoc cref="Apply{TDst, TDstLoader, TSource, TSourceLoader}(Vector128{float}*, TDst*, TSource*, nint)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ApplyStatic<TDst, TDstLoader, TSource, TSourceLoader>(Vector128<float>* pOutput, TDst* pDst, TSource* pSrc, nint length)
            where TDst : unmanaged
            where TDstLoader : struct, IVector4FloatLoader<TDst>
            where TSource : unmanaged
            where TSourceLoader : struct, IVector4FloatLoader<TSource>
        {
            OperatorImpl<TSelf, TBlend>.Apply<TDst, TDstLoader, TSource, TSourceLoader>(pOutput, pDst, pSrc, length);
        }

        /// <summary>
        /// Sealed, so every mode routes a ColorBgra32 source through the loader pair chosen in
        /// ApplyStatic.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override void Apply(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> dst, RegionPtr<ColorBgra32> src)
        {
            ApplyStatic(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> dst, ExtentPtr<Vector128<float>> src)
        {
            ApplyStatic(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ApplyStatic(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> dst, ExtentPtr<Vector128<float>> src)
        {
            OperatorImpl<TSelf, TBlend>.Apply(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected override void Apply<TDst, TDstLoader, TSource, TSourceLoader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TDst> dst, ExtentPtr<TSource> src)
        {
            ApplyStatic<TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src);
        }

        /// <inheritdoc cref="Apply{TDst, TDstLoader, TSource, TSourceLoader}(ExtentPtr{Vector128{float}}, ExtentPtr{TDst}, ExtentPtr{TSource})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ApplyStatic<TDst, TDstLoader, TSource, TSourceLoader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TDst> dst, ExtentPtr<TSource> src)
            where TDst : unmanaged
            where TDstLoader : struct, IVector4FloatLoader<TDst>
            where TSource : unmanaged
            where TSourceLoader : struct, IVector4FloatLoader<TSource>
        {
            OperatorImpl<TSelf, TBlend>.Apply<TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> dst, RegionPtr<Vector128<float>> src)
        {
            ApplyStatic(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ApplyStatic(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> dst, RegionPtr<Vector128<float>> src)
        {
            OperatorImpl<TSelf, TBlend>.Apply(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected override void Apply<TDst, TDstLoader, TSource, TSourceLoader>(RegionPtr<Vector128<float>> output, RegionPtr<TDst> dst, RegionPtr<TSource> src)
        {
            ApplyStatic<TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src);
        }

        /// <inheritdoc cref="Apply{TDst, TDstLoader, TSource, TSourceLoader}(RegionPtr{Vector128{float}}, RegionPtr{TDst}, RegionPtr{TSource})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ApplyStatic<TDst, TDstLoader, TSource, TSourceLoader>(RegionPtr<Vector128<float>> output, RegionPtr<TDst> dst, RegionPtr<TSource> src)
            where TDst : unmanaged
            where TDstLoader : struct, IVector4FloatLoader<TDst>
            where TSource : unmanaged
            where TSourceLoader : struct, IVector4FloatLoader<TSource>
        {
            OperatorImpl<TSelf, TBlend>.Apply<TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src);
        }

        /// <inheritdoc cref="Apply(RegionPtr{Vector128{float}}, RegionPtr{Vector128{float}}, RegionPtr{ColorBgra32})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ApplyStatic(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> dst, RegionPtr<ColorBgra32> src)
        {
            // Dst is already Vector128<float>, so it uses the plain Vector4FloatLoader. The
            // ColorBgra32 source goes through Bgra32ToRgba128FloatLoader, so the blend itself
            // always works on four-float pixels.
            OperatorImpl<TSelf, TBlend>.Apply<Vector128<float>, Vector4FloatLoader, ColorBgra32, Bgra32ToRgba128FloatLoader>(output, dst, src);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Invoke<TTarget, TContext>(in TTarget target, in TContext context)
        {
            InvokeStatic(in target, in context);
        }

        /// <inheritdoc cref="Invoke{TTarget, TContext}(in TTarget, in TContext)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void InvokeStatic<TTarget, TContext>(in TTarget target, in TContext context)
            where TTarget : IVector4FloatBinaryFuncIndirectInvokeTarget<TContext>
        {
            // default(...) is enough because the bridge struct has no fields. The opacity-carrying
            // bridge in WithOpacityOperator has to be constructed with new instead.
            target.Invoke(in context, default(Vector4FloatBinaryFunc));
        }
    }

    /// <summary>
    /// Each result channel is the source channel, so the destination colour does not enter the
    /// blend formula.
    /// </summary>
    public sealed class Normal : BaseOperator<Normal, Normal.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            /// <summary>
            /// No clamp is needed because the result is the source value itself.
            /// </summary>
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
                => src;

            /// <summary>
            /// Returns srcRgb whole instead of going through the default
            /// BlendVector4Util.BlendPerComponent path.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static TVector4F32 IBlend<Blend>.BlendRgbx<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 dstRgb, TVector4F32 srcRgb)
                => srcRgb;
        }
    }

    public sealed class Multiply : BaseOperator<Multiply, Multiply.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false;
            }

            /// <summary>
            /// Product of the two channels, e.g. 0.5 * 0.4 = 0.2. Inputs in [0, 1] give a product
            /// in [0, 1], which fits ClampResult being false.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
                => dst * src;
        }
    }

    public sealed class Additive : BaseOperator<Additive, Additive.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                // True because the sum can pass 1, e.g. 0.7 + 0.6 = 1.3.
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true;
            }

            /// <summary>
            /// Channel sum; both operands are treated the same, so their order does not matter.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
                => dst + src;
        }
    }

    public sealed class ColorBurn : BaseOperator<ColorBurn, ColorBurn.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
            {
                // A zero source would divide by zero, so the result is pinned to 0 instead.
                if (src == 0f)
                {
                    return 0f;
                }
                else
                {
                    // Example: dst 0.8 and src 0.5 give 1 - 0.2 / 0.5 = 0.6. Dst 0.5 and src 0.25
                    // give 1 - 0.5 / 0.25 = -1, which is below range; that is why ClampResult is
                    // true.
                    return 1f - (1f - dst) / src;
                }
            }
        }
    }

    public sealed class ColorDodge : BaseOperator<ColorDodge, ColorDodge.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
            {
                // A src of 1 would make the divisor 1 - src zero, so the result is pinned to 1.
                if (src == 1f)
                {
                    return 1f;
                }
                else
                {
                    // Example: dst 0.3 and src 0.5 give 0.6. Dst 0.6 and src 0.5 give 1.2, which
                    // is above 1, hence ClampResult is true.
                    return dst / (1f - src);
                }
            }
        }
    }

    public sealed partial class Reflect : BaseOperator<Reflect, Reflect.Blend>
    {
        public readonly partial struct Blend : IBlend<Blend>
        {
            /// <summary>
            /// Declared as public static members rather than explicit interface members, so Glow
            /// can call them directly through Reflect.Blend.
            /// </summary>
            public static bool ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static float BlendComponent(float dst, float src)
            {
                // The same divide-by-zero guard as ColorDodge: a src of 1 returns 1.
                if (src == 1f)
                {
                    return 1f;
                }
                else
                {
                    // Squares dst before dividing. Dst 0.5 and src 0.5 give 0.25 / 0.5 = 0.5. Dst
                    // 0.9 and src 0.5 give 0.81 / 0.5 = 1.62, which needs the clamp.
                    return dst * dst / (1f - src);
                }
            }
        }
    }

    /// <summary>
    /// Reflect with the operands swapped, so each channel is src * src / (1 - dst).
    /// </summary>
    public sealed class Glow : BaseOperator<Glow, Glow.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                // Takes Reflect's setting, so the two modes cannot drift apart on clamping.
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Reflect.Blend.ClampResult;
            }

            /// <summary>
            /// Argument order is reversed. Dst 0.5 and src 0.9 give 0.81 / 0.5 = 1.62, and a dst of
            /// 1 returns 1.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
                => Reflect.Blend.BlendComponent(src, dst);

            /// <summary>
            /// The vector form applies the same swap, passing srcRgb first and dstRgb second.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static TVector4F32 IBlend<Blend>.BlendRgbx<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 dstRgb, TVector4F32 srcRgb)
                => Reflect.Blend.BlendRgbx<TVector4Ops, TVector4F32, TVector4I32>(srcRgb, dstRgb);
        }
    }

    public sealed class Overlay : BaseOperator<Overlay, Overlay.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                // For inputs in [0, 1] the first branch is at most 2 * 0.5 * 1 = 1 and the second
                // at least 1 - 2 * 0.5 * 1 = 0, so no clamp is requested.
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
            {
                // Branches on dst. Dst 0.25 and src 0.6 give 2 * 0.25 * 0.6 = 0.3. Dst 0.75 and
                // src 0.6 give 1 - 2 * 0.25 * 0.4 = 0.8. At dst 0.5 both formulas give src, so the
                // switch has no jump.
                if (dst < 0.5f)
                {
                    return 2f * dst * src;
                }
                else
                {
                    return 1f - 2f * (1f - dst) * (1f - src);
                }
            }
        }
    }

    public sealed class Difference : BaseOperator<Difference, Difference.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false;
            }

            /// <summary>
            /// Distance between the channels, e.g. src 0.3 and dst 0.8 give 0.5. Swapping the
            /// operands gives the same value.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
                => float.Abs(src - dst);
        }
    }

    public sealed class Negation : BaseOperator<Negation, Negation.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false;
            }

            /// <summary>
            /// Example: dst 0.7 and src 0.6 give 1 - |-0.3| = 0.7; dst 0.2 and src 0.3 give 1 - 0.5
            /// = 0.5. For inputs in [0, 1] the inner term lies in [-1, 1], so the result stays in
            /// [0, 1].
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
                => 1f - float.Abs(1f - dst - src);
        }
    }

    public sealed class Lighten : BaseOperator<Lighten, Lighten.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false;
            }

            /// <summary>
            /// Keeps the larger channel, e.g. dst 0.4 and src 0.7 give 0.7.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
                => float.Max(dst, src);
        }
    }

    public sealed class Darken : BaseOperator<Darken, Darken.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false;
            }

            /// <summary>
            /// Keeps the smaller channel, e.g. dst 0.4 and src 0.7 give 0.4.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
                => float.Min(dst, src);
        }
    }

    public sealed class Screen : BaseOperator<Screen, Screen.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false;
            }

            /// <summary>
            /// Equals 1 - (1 - src)(1 - dst). Example: 0.5 and 0.5 give 0.5 + 0.5 - 0.25 = 0.75.
            /// With both inputs in [0, 1] the result never passes 1, matching ClampResult being
            /// false.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
                => src + dst - src * dst;
        }
    }

    public sealed class Xor : BaseOperator<Xor, Xor.Blend>
    {
        public readonly struct Blend : IBlend<Blend>
        {
            static bool IBlend<Blend>.ClampResult
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            static float IBlend<Blend>.BlendComponent(float dst, float src)
            {
                // Each channel is clamped to [0, 1] and rounded to a byte value so the XOR works
                // on integers. float.Round rounds halves to even, so 0.5 * 255 = 127.5 becomes
                // 128.
                int dstU8 = (int)float.Round(float.Clamp(dst, 0, 1) * 255);
                int srcU8 = (int)float.Round(float.Clamp(src, 0f, 1f) * 255);
                // Both operands are in 0..255, so the XOR is too. For example, dst 1 (255) with
                // src 0.5 (128) gives 127.
                int result = dstU8 ^ srcU8;
                // Scales back to [0, 1]: 127 / 255 is about 0.498. The clamps above keep the
                // result in range, which is why ClampResult is false.
                return result / 255.0f;
            }
        }
    }

    private readonly partial struct OperatorImpl<TBlendOp, TBlend>
        where TBlendOp : BaseOperator<TBlendOp, TBlend>, new()
        where TBlend : struct, IBlend<TBlend>
    {
        /// <summary>
        /// Built by its own initializer, so it is a separate object from BaseOperator.Instance.
        /// OperatorImpl.Create returns this one for opacity 1.
        /// </summary>
        public static TBlendOp Static { get; } = new();

        /// <summary>
        /// Chooses among the same three operators as BaseOperator.Create, but tests opacity exactly
        /// as passed. Any value other than exactly 0 or 1, including values outside [0, 1], becomes
        /// a WithOpacityOperator.
        /// </summary>
        public static ColorBlendOperator Create(float opacity)
        {
            ColorBlendOperator result;
            if (opacity == 0f)
            {
                // Create here is this method, so a later CreateWithOpacity on the zero-opacity
                // operator comes back through OperatorImpl rather than the clamping
                // BaseOperator.Create.
                result = new ZeroOpacityOperator(Create);
            }
            else if (opacity == 1f)
            {
                result = Static;
            }
            else
            {
                result = new WithOpacityOperator<TBlendOp, TBlend>(opacity);
            }

            return result;
        }

        /// <summary>
        /// This struct is given to Operator.Invoke as a type argument, so the blend is chosen by
        /// TBlendOp and TBlend rather than through a ColorBlendOperator instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Apply(Vector128<float> dst, Vector128<float> src)
            => Operator.Invoke<OperatorImpl<TBlendOp, TBlend>>(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Apply(Vector256<float> dstX2, Vector256<float> srcX2)
            => Operator.Invoke<OperatorImpl<TBlendOp, TBlend>>(dstX2, srcX2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Apply(Vector512<float> dstX4, Vector512<float> srcX4)
            => Operator.Invoke<OperatorImpl<TBlendOp, TBlend>>(dstX4, srcX4);

        /// <summary>
        /// Private entry point that passes its TVector4Ops, TVector4F32 and TVector4I32 arguments
        /// straight to the generic Apply overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static TVector4F32 ApplyVector4<TVector4Ops, TVector4F32, TVector4I32>(
            TVector4F32 dst,
            TVector4F32 src)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
        {
            return Apply<TVector4Ops, TVector4F32, TVector4I32>(dst, src);
        }

        /// <summary>
        /// Opacity is applied by scaling the source before an ordinary blend. For example, src
        /// (0.2, 0.4, 0.6, 0.8) at opacity 0.5 becomes (0.2, 0.4, 0.6, 0.4) and then goes through
        /// Apply(dst, src).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Apply(Vector128<float> dst, Vector128<float> src, float srcOpacity)
        {
            return Apply(dst, ScaleAlpha(src, srcOpacity));
        }

        /// <summary>
        /// Same as the one-group form, except that ScaleAlpha repeats the factor in each four-float
        /// group.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Apply(Vector256<float> dstX2, Vector256<float> srcX2, float srcOpacity)
        {
            return Apply(dstX2, ScaleAlpha(srcX2, srcOpacity));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Apply(Vector512<float> dstX4, Vector512<float> srcX4, float srcOpacity)
        {
            return Apply(dstX4, ScaleAlpha(srcX4, srcOpacity));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void Apply(
            Vector128<float>* pOutput,
            Vector128<float>* pDst,
            Vector128<float>* pSrc,
            nint length)
        {
            Operator.Invoke<OperatorImpl<TBlendOp, TBlend>>(pOutput, pDst, pSrc, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void Apply<TDst, TDstLoader, TSource, TSourceLoader>(
            Vector128<float>* pOutput,
            TDst* pDst,
            TSource* pSource,
            nint length)
            where TDst : unmanaged
            where TDstLoader : IVector4FloatLoader<TDst>
            where TSource : unmanaged
            where TSourceLoader : IVector4FloatLoader<TSource>
        {
            Operator.Invoke<OperatorImpl<TBlendOp, TBlend>, TDst, TDstLoader, TSource, TSourceLoader>(pOutput, pDst, pSource, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void Apply(
            Vector128<float>* pOutput,
            Vector128<float>* pDst,
            Vector128<float>* pSrc,
            float srcOpacity,
            nint length)
        {
            // The run paths build the (1, 1, 1, opacity) vector once and pass it to
            // Operator.Invoke with WithOpacityOperatorImpl, instead of calling ScaleAlpha here.
            Vector128<float> srcOpacityX1 = CreateOpacityVector128(srcOpacity);
            Operator.Invoke<WithOpacityOperatorImpl<TBlendOp, TBlend>>(pOutput, pDst, pSrc, srcOpacityX1, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void Apply<TDst, TDstLoader, TSource, TSourceLoader>(
            Vector128<float>* pOutput,
            TDst* pDst,
            TSource* pSrc,
            float srcOpacity,
            nint length)
            where TDst : unmanaged
            where TDstLoader : IVector4FloatLoader<TDst>
            where TSource : unmanaged
            where TSourceLoader : IVector4FloatLoader<TSource>
        {
            Vector128<float> srcOpacityX1 = CreateOpacityVector128(srcOpacity);
            Operator.Invoke<WithOpacityOperatorImpl<TBlendOp, TBlend>, TDst, TDstLoader, TSource, TSourceLoader>(pOutput, pDst, pSrc, srcOpacityX1, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> dst,
            ExtentPtr<Vector128<float>> src)
        {
            Operator.Invoke<OperatorImpl<TBlendOp, TBlend>>(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply<TDst, TDstLoader, TSource, TSourceLoader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TDst> dst,
            ExtentPtr<TSource> src)
            where TDst : unmanaged
            where TDstLoader : IVector4FloatLoader<TDst>
            where TSource : unmanaged
            where TSourceLoader : IVector4FloatLoader<TSource>
        {
            Operator.Invoke<OperatorImpl<TBlendOp, TBlend>, TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<Vector128<float>> dst,
            ExtentPtr<Vector128<float>> src,
            float srcOpacity)
        {
            Vector128<float> srcOpacityX1 = CreateOpacityVector128(srcOpacity);
            Operator.Invoke<WithOpacityOperatorImpl<TBlendOp, TBlend>>(output, dst, src, srcOpacityX1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply<TDst, TDstLoader, TSource, TSourceLoader>(
            ExtentPtr<Vector128<float>> output,
            ExtentPtr<TDst> dst,
            ExtentPtr<TSource> src,
            float srcOpacity)
            where TDst : unmanaged
            where TDstLoader : IVector4FloatLoader<TDst>
            where TSource : unmanaged
            where TSourceLoader : IVector4FloatLoader<TSource>
        {
            Vector128<float> srcOpacityX1 = CreateOpacityVector128(srcOpacity);
            Operator.Invoke<WithOpacityOperatorImpl<TBlendOp, TBlend>, TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src, srcOpacityX1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> dst,
            RegionPtr<Vector128<float>> src)
        {
            Operator.Invoke<OperatorImpl<TBlendOp, TBlend>>(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply<TDst, TDstLoader, TSource, TSourceLoader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TDst> dst,
            RegionPtr<TSource> src)
            where TDst : unmanaged
            where TDstLoader : IVector4FloatLoader<TDst>
            where TSource : unmanaged
            where TSourceLoader : IVector4FloatLoader<TSource>
        {
            Operator.Invoke<OperatorImpl<TBlendOp, TBlend>, TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src);
        }

        /// <summary>
        /// Picks the loader pair that turns ColorBgra32 source pixels into four-float values. The
        /// opacity overload below uses the same pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> dst,
            RegionPtr<ColorBgra32> src)
        {
            Apply<
                Vector128<float>,
                Vector4FloatLoader,
                ColorBgra32,
                Bgra32ToRgba128FloatLoader>(output, dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> dst,
            RegionPtr<Vector128<float>> src,
            float srcOpacity)
        {
            Vector128<float> srcOpacityX1 = CreateOpacityVector128(srcOpacity);
            Operator.Invoke<WithOpacityOperatorImpl<TBlendOp, TBlend>>(output, dst, src, srcOpacityX1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply<TDst, TDstLoader, TSource, TSourceLoader>(
            RegionPtr<Vector128<float>> output,
            RegionPtr<TDst> dst,
            RegionPtr<TSource> src,
            float srcOpacity)
            where TDst : unmanaged
            where TDstLoader : IVector4FloatLoader<TDst>
            where TSource : unmanaged
            where TSourceLoader : IVector4FloatLoader<TSource>
        {
            Vector128<float> srcOpacityX1 = CreateOpacityVector128(srcOpacity);
            Operator.Invoke<WithOpacityOperatorImpl<TBlendOp, TBlend>, TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src, srcOpacityX1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(
            RegionPtr<Vector128<float>> output,
            RegionPtr<Vector128<float>> dst,
            RegionPtr<ColorBgra32> src,
            float srcOpacity)
        {
            Apply<
                Vector128<float>,
                Vector4FloatLoader,
                ColorBgra32,
                Bgra32ToRgba128FloatLoader>(output, dst, src, srcOpacity);
        }

        /// <summary>
        /// Multiplies by (1, 1, 1, opacity), so only the fourth lane of each group changes. At
        /// opacity 1 the input comes back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Vector128<float> ScaleAlpha(Vector128<float> x, float opacity)
        {
            Vector128<float> opacityX1 = CreateOpacityVector128(opacity);
            Vector128<float> opacityX4 = opacityX1 * Vector128<float>.One;
            return x * opacityX4;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Vector256<float> ScaleAlpha(Vector256<float> x, float opacity)
        {
            Vector256<float> opacityX1 = CreateOpacityVector256(opacity);
            Vector256<float> opacityX4 = opacityX1 * Vector256<float>.One;
            return x * opacityX4;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Vector512<float> ScaleAlpha(Vector512<float> x, float opacity)
        {
            Vector512<float> opacityX1 = CreateOpacityVector512(opacity);
            Vector512<float> opacityX4 = opacityX1 * Vector512<float>.One;
            return x * opacityX4;
        }

        /// <summary>
        /// One four-float group with the factor in its last lane.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Vector128<float> CreateOpacityVector128(float opacity)
        {
            return Vector128.Create(1f, 1f, 1f, opacity);
        }

        /// <summary>
        /// Two four-float groups, so the opacity sits in lanes 3 and 7.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Vector256<float> CreateOpacityVector256(float opacity)
        {
            return Vector256.Create(1f, 1f, 1f, opacity, 1f, 1f, 1f, opacity);
        }

        /// <summary>
        /// Four four-float groups, so the opacity sits in lanes 3, 7, 11 and 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Vector512<float> CreateOpacityVector512(float opacity)
        {
            return Vector512.Create(1f, 1f, 1f, opacity, 1f, 1f, 1f, opacity, 1f, 1f, 1f, opacity, 1f, 1f, 1f, opacity);
        }
    }

    /// <summary>
    /// Wraps a blend mode with a fixed opacity other than 0 or 1. Every Apply passes this.opacity
    /// to the matching OperatorImpl overload, which scales the source's fourth lane before
    /// blending.
    /// </summary>
    private sealed class WithOpacityOperator<TBlendOp, TBlend> : ColorBlendOperator
        where TBlendOp : BaseOperator<TBlendOp, TBlend>, new()
        where TBlend : struct, IBlend<TBlend>
    {
        /// <summary>
        /// Set once in the constructor and returned by Opacity.
        /// </summary>
        private readonly float opacity;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public WithOpacityOperator(float opacity)
        {
            this.opacity = opacity;
        }

        /// <summary>
        /// Builds a fresh operator for the new opacity rather than adjusting this one. Asking for 1
        /// yields OperatorImpl.Static, and asking for 0 yields a ZeroOpacityOperator.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ColorBlendOperator CreateWithOpacity(float opacity)
        {
            return OperatorImpl<TBlendOp, TBlend>.Create(opacity);
        }

        public sealed override float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.opacity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override Vector128<float> Apply(Vector128<float> dst, Vector128<float> src)
        {
            // Scales src by the stored opacity, then blends. For example, opacity 0.25 turns a
            // source fourth lane of 0.8 into 0.2.
            return OperatorImpl<TBlendOp, TBlend>.Apply(dst, src, this.opacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override unsafe void Apply(Vector128<float>* pOutput, Vector128<float>* pDst, Vector128<float>* pSrc, nint length)
        {
            OperatorImpl<TBlendOp, TBlend>.Apply(pOutput, pDst, pSrc, this.opacity, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected override unsafe void Apply<TDst, TDstLoader, TSource, TSourceLoader>(Vector128<float>* pOutput, TDst* pDst, TSource* pSrc, nint length)
        {
            OperatorImpl<TBlendOp, TBlend>.Apply<TDst, TDstLoader, TSource, TSourceLoader>(pOutput, pDst, pSrc, this.opacity, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> dst, ExtentPtr<Vector128<float>> src)
        {
            OperatorImpl<TBlendOp, TBlend>.Apply(output, dst, src, opacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected override void Apply<TDst, TDstLoader, TSource, TSourceLoader>(ExtentPtr<Vector128<float>> output, ExtentPtr<TDst> dst, ExtentPtr<TSource> src)
        {
            OperatorImpl<TBlendOp, TBlend>.Apply<TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src, opacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> dst, RegionPtr<Vector128<float>> src)
        {
            OperatorImpl<TBlendOp, TBlend>.Apply(output, dst, src, opacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected override void Apply<TDst, TDstLoader, TSource, TSourceLoader>(RegionPtr<Vector128<float>> output, RegionPtr<TDst> dst, RegionPtr<TSource> src)
        {
            OperatorImpl<TBlendOp, TBlend>.Apply<TDst, TDstLoader, TSource, TSourceLoader>(output, dst, src, opacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> dst, RegionPtr<ColorBgra32> src)
        {
            // Resolves to the ColorBgra32 overload with opacity, which uses the
            // Bgra32ToRgba128FloatLoader pair.
            OperatorImpl<TBlendOp, TBlend>.Apply(output, dst, src, opacity);
        }

        /// <summary>
        /// Unlike the base class's bridge, this one carries the opacity as a field, so Invoke must
        /// construct it with new rather than default.
        /// </summary>
        private readonly struct Vector4FloatBinaryFunc : IVector4FloatBinaryFunc
        {
            private readonly float opacity;

            public Vector4FloatBinaryFunc(float opacity)
            {
                this.opacity = opacity;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector128<float> Invoke(Vector128<float> dst, Vector128<float> src)
                => OperatorImpl<TBlendOp, TBlend>.Apply(dst, src, opacity);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector256<float> Invoke(Vector256<float> dstX2, Vector256<float> srcX2)
                => OperatorImpl<TBlendOp, TBlend>.Apply(dstX2, srcX2, opacity);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector512<float> Invoke(Vector512<float> dstX4, Vector512<float> srcX4)
                => OperatorImpl<TBlendOp, TBlend>.Apply(dstX4, srcX4, opacity);
        }

        public override void Invoke<TTarget, TContext>(in TTarget target, in TContext context)
        {
            target.Invoke(in context, new Vector4FloatBinaryFunc(opacity));
        }
    }

    /// <summary>
    /// Used for any blend mode at opacity 0. The source contributes nothing, so each Apply shown
    /// here keeps the destination and never reads src.
    /// </summary>
    private sealed class ZeroOpacityOperator : ColorBlendOperator
    {
        /// <summary>
        /// The owning mode's Create method, kept so CreateWithOpacity can return that mode again;
        /// this class knows no blend formula of its own.
        /// </summary>
        private readonly Func<float, ColorBlendOperator> createWithOpacityFn;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ZeroOpacityOperator(Func<float, ColorBlendOperator> createWithOpacityFn)
        {
            this.createWithOpacityFn = createWithOpacityFn;
        }

        public override float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBlendOperator CreateWithOpacity(float opacity)
        {
            return createWithOpacityFn(opacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override Vector128<float> Apply(Vector128<float> dst, Vector128<float> src)
        {
            // At opacity 0 the destination itself is the result.
            return dst;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override unsafe void Apply(Vector128<float>* pOutput, Vector128<float>* pDst, Vector128<float>* pSrc, nint length)
        {
            // When output and dst are the same buffer the result is already in place, so the copy
            // is skipped.
            if (pOutput != pDst)
            {
                // The byte count is length times 16, e.g. 3 vectors copy 48 bytes. The checked
                // conversion throws OverflowException for a negative length or a product beyond
                // nuint's range.
                BufferUtil.Copy(pOutput, pDst, checked((nuint)length * (nuint)sizeof(Vector128<float>)));
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> dst, ExtentPtr<Vector128<float>> src)
        {
            // The same in-place shortcut for extents; otherwise dst's contents are copied into
            // output.
            if (output != dst)
            {
                dst.CopyTo(output);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> dst, RegionPtr<ColorBgra32> src)
        {
            // Copies dst into output; the ColorBgra32 source is not read.
            Operators.Copy.Invoke<Vector128<float>>(output, dst);
        }

        /// <summary>
        /// Every overload returns its destination operand, so the indirect invoke path matches
        /// Apply above.
        /// </summary>
        private readonly struct Vector4FloatBinaryFunc : IVector4FloatBinaryFunc
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector128<float> Invoke(Vector128<float> dst, Vector128<float> src)
                => dst;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector256<float> Invoke(Vector256<float> dstX2, Vector256<float> srcX2)
                => dstX2;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector512<float> Invoke(Vector512<float> dstX4, Vector512<float> srcX4)
                => dstX4;
        }

        public override void Invoke<TTarget, TContext>(in TTarget target, in TContext context)
        {
            target.Invoke(in context, default(Vector4FloatBinaryFunc));
        }
    }

    /// <summary>
    /// Contract for a blend mode, implemented by field-free structs. All members are static, so a
    /// mode is selected by type argument rather than by instance.
    /// </summary>
    public interface IBlend<TSelf>
        where TSelf : struct, IBlend<TSelf>
    {
        /// <summary>
        /// Reported as true by the modes whose formula can leave [0, 1] for in-range inputs:
        /// Additive, ColorBurn, ColorDodge, Reflect and, through Reflect, Glow.
        /// </summary>
        static abstract bool ClampResult { get; }

        /// <summary>
        /// Combines one channel of dst with the matching channel of src. Every mode in this file
        /// supplies it.
        /// </summary>
        static abstract float BlendComponent(float dst, float src);

        /// <summary>
        /// The default vector form passes TSelf to BlendVector4Util.BlendPerComponent. Normal and
        /// Glow give their own version.
        /// </summary>
        static virtual TVector4F32 BlendRgbx<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 dstRgb, TVector4F32 srcRgb)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
            => BlendVector4Util.BlendPerComponent<TSelf, TVector4F32>(dstRgb, srcRgb);
    }
}
