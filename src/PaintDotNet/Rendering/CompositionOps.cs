/*
 * Supplies the built-in pixel composition operations. Each one is a sealed CompositionOp subclass
 * that combines a source ColorBgra with a destination, either one pixel at a time or over runs of
 * pixels reached through raw pointers. Every blend exposes a shared full-opacity singleton and a
 * Create factory. OpImpl<T>.Create maps opacity 0 to a ZeroOpacity op that leaves the destination
 * alone, 255 to the singleton, and anything in between to an OpWithOpacity wrapper that scales
 * each source alpha before blending. Most blends supply only a per-channel rule through the static
 * IBlend.BlendComponent and route their Apply overloads through OpImpl, while Normal does its own
 * alpha-over arithmetic with a shared division table. Pointer overloads walk their buffers in step
 * for length pixels and do nothing when length is zero or negative.
 */
namespace PaintDotNet.Rendering;

using PaintDotNet;
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Defines built-in composition operations.
/// </summary>
public static unsafe partial class CompositionOps
{
    /// <summary>
    /// Per-channel blend rule declared as a static abstract member, so OpImpl&lt;TBlendOp&gt; can
    /// reach it through the type parameter's IBlend constraint without an instance; each blend
    /// implements it explicitly, which keeps it off the class's public surface.
    /// </summary>
    private interface IBlend
    {
        /// <summary>
        /// Takes one destination and one source channel byte and returns the blended channel as an
        /// int.
        /// </summary>
        abstract static int BlendComponent(byte dst, byte src);
    }

    /// <summary>
    /// Table read as three uint entries per output alpha value, at index outA * 3: a multiplier, an
    /// addend and a shift that Normal uses together in place of dividing a weighted channel sum by
    /// outA.
    /// </summary>
    private static uint* masTable => FastDivisionHelpers.MasTableExtent.Ptr;

    private static partial class OpImpl<TBlendOp>
        where TBlendOp : CompositionOp, IBlend, new()
    {
        /// <summary>
        /// One shared full-opacity instance per blend type, built through the new() constraint when
        /// OpImpl&lt;TBlendOp&gt; is first used; Create returns it for opacity 255 and each blend's
        /// Static property exposes it.
        /// </summary>
        private static readonly TBlendOp instance = new();
        public static TBlendOp Static => instance;

        /// <summary>
        /// Picks the op kind from the opacity alone, so callers never need to know which of the
        /// three classes they get back.
        /// </summary>
        public static CompositionOp Create(int opacity)
        {
            // Opacity 0 yields a ZeroOpacity whose lambda calls back into this method, so a later
            // CreateWithOpacity on it rebuilds this same blend type. The checked cast throws
            // OverflowException outside 0..255, so 300 or -1 fail here instead of wrapping to 44
            // or 255.
            return opacity switch
            {
                0 => new ZeroOpacity(
                    (int o) => CompositionOps.OpImpl<TBlendOp>.Create(o)),
                255 => instance,
                _ => new OpWithOpacity<TBlendOp>(checked((byte)opacity)),
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra Apply(ColorBgra dst, ColorBgra src, byte srcOpacity)
        {
            // Only the source alpha is scaled; the color channels pass unchanged to this class's
            // two-argument Apply, which then sees a more transparent source.
            src = ScaleAlpha(src, srcOpacity);
            return Apply(dst, src);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(ColorBgra* dst, ColorBgra* src, byte srcOpacity, int length)
        {
            // Blends length source pixels into dst in place. A zero or negative length leaves the
            // loop at once without reading either buffer.
            while (length > 0)
            {
                ColorBgra s = ScaleAlpha(*src, srcOpacity);

                // The zero test uses the scaled alpha, so a source pixel made fully transparent by
                // the opacity is skipped and that dst pixel keeps its old value untouched.
                if (s.A != 0)
                {
                    ColorBgra d = *dst;
                    *dst = Apply(d, s);
                }

                // Both pointers advance one pixel per pass, even for skipped pixels, so dst and
                // src stay paired pixel for pixel; length counts pixels, not bytes.
                ++dst;
                ++src;
                --length;
            }
        }

        /// <summary>
        /// Writes the blends of dst and src into a separate output run; dst and src are only read,
        /// so dst changes only if output points at it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length)
        {
            while (length > 0)
            {
                ColorBgra s = *src;

                // A fully transparent source contributes nothing, so the destination pixel is
                // copied to output. Every output pixel still receives a value.
                if (s.A == 0)
                {
                    *output = *dst;
                }
                else
                {
                    ColorBgra d = *dst;
                    ColorBgra o = Apply(d, s);
                    *output = o;
                }

                ++output;
                ++dst;
                ++src;
                --length;
            }
        }

        /// <summary>
        /// Same as the overload above, except that each source alpha is scaled by srcOpacity before
        /// the zero test and the blend.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, byte srcOpacity, int length)
        {
            while (length > 0)
            {
                // A source pixel whose scaled alpha comes out 0 takes the copy branch below, even
                // if its stored alpha is not 0.
                ColorBgra s = ScaleAlpha(*src, srcOpacity);

                if (s.A == 0)
                {
                    *output = *dst;
                }
                else
                {
                    ColorBgra d = *dst;
                    ColorBgra o = Apply(d, s);
                    *output = o;
                }

                ++output;
                ++dst;
                ++src;
                --length;
            }
        }

        /// <summary>
        /// x is a by-value struct copy, so the pixel in the caller's buffer is not modified. Only A
        /// is replaced by ByteUtil.FastScale(A, opacity); B, G and R stay as stored rather than
        /// being premultiplied by the opacity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static ColorBgra ScaleAlpha(ColorBgra x, byte opacity)
        {
            x.A = ByteUtil.FastScale(x.A, opacity);
            return x;
        }
    }

    /// <summary>
    /// Wraps a blend type with a fixed source opacity. Create builds it only for opacities 1
    /// through 254, because 0 and 255 map to the other op kinds.
    /// </summary>
    private sealed class OpWithOpacity<TBlendOp>
        : CompositionOp
        where TBlendOp : CompositionOp, IBlend, new()
    {
        /// <summary>
        /// Source opacity applied to every pixel; it is set once at construction and never changed.
        /// </summary>
        private readonly byte opacity;

        public OpWithOpacity(byte opacity)
        {
            this.opacity = opacity;
        }

        /// <summary>
        /// Builds a fresh op from the new opacity alone. The new value replaces this.opacity rather
        /// than combining with it, so an op at 128 asked for 64 ends up at 64, not at some product
        /// of the two.
        /// </summary>
        public sealed override CompositionOp CreateWithOpacity(int opacity)
        {
            return OpImpl<TBlendOp>.Create(opacity);
        }

        internal sealed override byte Opacity => this.opacity;

        /// <summary>
        /// Each Apply forwards to the opacity-taking OpImpl overload of the same shape, which
        /// scales the source alpha before blending.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ColorBgra Apply(ColorBgra dst, ColorBgra src)
        {
            return OpImpl<TBlendOp>.Apply(dst, src, this.opacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override void Apply(ColorBgra* dst, ColorBgra* src, int length)
        {
            // Source pixels whose scaled alpha is 0 are skipped here, so those dst pixels are left
            // as they were.
            OpImpl<TBlendOp>.Apply(dst, src, this.opacity, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length)
        {
            // For source pixels whose scaled alpha is 0, dst is copied into output instead of
            // being blended.
            OpImpl<TBlendOp>.Apply(output, dst, src, this.opacity, length);
        }
    }

    /// <summary>
    /// Op for a source at opacity 0, where every result equals the destination. It keeps the
    /// factory of the blend it came from so that CreateWithOpacity can return a working blend
    /// again.
    /// </summary>
    private sealed class ZeroOpacity
        : CompositionOp
    {
        /// <summary>
        /// Factory handed in by OpImpl&lt;TBlendOp&gt;.Create; because this class is not generic,
        /// it is the only link back to the original blend type.
        /// </summary>
        private readonly Func<int, CompositionOp> createWithOpacityFn;

        public ZeroOpacity(Func<int, CompositionOp> createWithOpacityFn)
        {
            this.createWithOpacityFn = createWithOpacityFn;
        }

        internal override byte Opacity => 0;

        /// <summary>
        /// The source is ignored and the destination is returned as the result.
        /// </summary>
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => dst;

        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length)
        {
            checked
            {
                // Copies length pixels from dst to output as raw bytes. The count is widened to
                // nint before multiplying by the pixel size, and checked makes an overflow throw
                // instead of wrapping.
                BufferUtil.Copy(output, dst, (nint)length * sizeof(ColorBgra));
            }
        }

        /// <summary>
        /// The in-place form has nothing to do because dst already holds the result, so the body is
        /// empty and neither pointer is read.
        /// </summary>
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length)
        {
        }

        /// <summary>
        /// Delegates to the stored factory; for example, Normal.Create(0).CreateWithOpacity(255)
        /// runs OpImpl&lt;Normal&gt;.Create(255) and returns Normal.Static.
        /// </summary>
        public override CompositionOp CreateWithOpacity(int opacity)
        {
            return this.createWithOpacityFn(opacity);
        }
    }

    /// <summary>
    /// Represents the composition operation where the source is alpha blended over the destination.
    /// </summary>
    public sealed class Normal
        : CompositionOp
        , IBlend
    {
        /// <summary>
        /// Static and Create go through OpImpl&lt;Normal&gt;, so Normal.Static is the very object
        /// that Create(255) returns.
        /// </summary>
        public static Normal Static => OpImpl<Normal>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Normal>.Create(opacity);

        /// <summary>
        /// Normal's channel rule is just the source channel. Normal's own Apply overrides below do
        /// not call it and use alpha-over arithmetic instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => src;

        /// <summary>
        /// Reports full opacity, matching the 255 case of Create, which returns this same instance.
        /// </summary>
        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Normal>.Create(opacity);

        /// <summary>
        /// Calls the shared instance's virtual Apply, so the result is identical to
        /// Normal.Static.Apply.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        /// <summary>
        /// Alpha-over blend of one source pixel onto one destination pixel, with straight (not
        /// premultiplied) color channels. Fully opaque and fully transparent sources return at
        /// once; otherwise each channel is weighted by its pixel's effective alpha, and the sum is
        /// divided by the output alpha.
        /// </summary>
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src)
        {
            // An opaque source hides the destination completely, so it is returned as is.
            if (src.A == 255)
            {
                return src;
            }
            else if (src.A == 0)
            {
                // A transparent source leaves the destination unchanged, including its alpha.
                return dst;
            }
            else
            {
                // The destination's weight is its own alpha reduced by the share the source
                // covers, that is, dst.A scaled by 255 - src.A.
                byte dstA = ByteUtil.FastScale(dst.A, (byte)(255 - src.A));
                // outA is both the alpha of the result and the divisor of the weighted channel
                // sums below, which is why it selects the table entries.
                int outA = dstA + src.A;

                if (outA == 0)
                {
                    return ColorBgra.Zero;
                }

                // InvA * Db * Ab
                // InvA * Dg * Ag
                // InvA * Dr * Ar
                //
                // + 
                // Sb * Sa
                // Sg * Sa
                // Sr * Sa

                int idx0 = outA * 3;
                // Each output alpha owns three consecutive entries, so index outA * 3 picks its
                // multiplier, then its addend, then its shift.
                uint mas0 = masTable[idx0];
                uint mas1 = masTable[idx0 + 1];
                uint shift = masTable[idx0 + 2];
                
                // Each weighted sum is at most 255 * outA. Multiplying the int sum by the uint
                // mas0 promotes the arithmetic to long, so the product cannot wrap at 32 bits.
                // Because + binds tighter than >>, the shift applies to the product plus the
                // addend.
                uint d = (uint)((dst.B * dstA + src.B * src.A) * mas0 + mas1 >> (int)shift);
                uint g = (uint)((dst.G * dstA + src.G * src.A) * mas0 + mas1 >> (int)shift);
                uint r = (uint)((dst.R * dstA + src.R * src.A) * mas0 + mas1 >> (int)shift);
                // Packs B, G, R and A, in that argument order, into one uint; each (byte) cast
                // keeps the low 8 bits of its value.
                uint x = Imaging.ColorComponentUtil.XyzwToUInt32((byte)d, (byte)g, (byte)r, (byte)outA);

                // Unsafe.BitCast reinterprets the packed bits as ColorBgra32 without changing
                // them, and the explicit cast turns that into the ColorBgra this API returns.
                return (ColorBgra)Unsafe.BitCast<uint, Imaging.ColorBgra32>(x);
            }
        }

        /// <summary>
        /// Applies the same per-pixel rules as the single-pixel Apply, written out inline and
        /// stored back into dst through an int pointer.
        /// </summary>
        public override unsafe void Apply(ColorBgra* dst, ColorBgra* src, int length)
        {
            while (length > 0)
            {
                ColorBgra s = *src;

                // An opaque source replaces the destination pixel outright.
                if (s.A == 255)
                {
                    *dst = s;
                }
                else if (s.A == 0)
                {
                    // no-op, dst already has the value it needs
                }
                else
                {
                    ColorBgra d = *dst;
                    // As in the single-pixel form, the destination's alpha is reduced by the
                    // source coverage and outA is the combined alpha.
                    byte dstA = ByteUtil.FastScale(d.A, (byte)(255 - s.A));
                    int outA = dstA + s.A;

                    if (outA == 0)
                    {
                        *(int*)dst = 0;
                    }
                    else
                    {
                        // InvA * Db * Ab
                        // InvA * Dg * Ag
                        // InvA * Dr * Ar
                        //
                        // + 
                        // Sb * Sa
                        // Sg * Sa
                        // Sr * Sa

                        int idx0 = outA * 3;
                        // Table entries for this pixel's outA: multiplier, addend and shift, in
                        // that order.
                        uint mas0 = masTable[idx0];
                        uint mas1 = masTable[idx0 + 1];
                        uint shift = masTable[idx0 + 2];
                        // Promoted to long as in the single-pixel form, then shifted; the low 8
                        // bits of each result are packed below.
                        uint outB = (uint)((d.B * dstA + s.B * s.A) * mas0 + mas1 >> (int)shift);
                        uint outG = (uint)((d.G * dstA + s.G * s.A) * mas0 + mas1 >> (int)shift);
                        uint outR = (uint)((d.R * dstA + s.R * s.A) * mas0 + mas1 >> (int)shift);
                        uint outVal = Imaging.ColorComponentUtil.XyzwToUInt32((byte)outB, (byte)outG, (byte)outR, (byte)outA);
                        *(int*)dst = (int)outVal;
                    }
                }

                // Pointers advance even for transparent sources, so later pixels stay paired.
                ++dst;
                ++src;
                --length;
            }
        }

        /// <summary>
        /// Writes every output pixel: a copy of src when it is opaque, a copy of dst when the
        /// source is transparent, and otherwise the weighted blend. dst and src are only read.
        /// </summary>
        public override unsafe void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length)
        {
            while (length > 0)
            {
                ColorBgra s = *src;

                // An opaque source is copied to output unchanged.
                if (s.A == 255)
                {
                    *output = s;
                }
                else if (s.A == 0)
                {
                    *output = *dst;
                }
                else
                {
                    // The partial-alpha path uses the same weighting and table lookup as the
                    // single-pixel Apply, with the result written to output instead of dst.
                    ColorBgra d = *dst;
                    byte dstA = ByteUtil.FastScale(d.A, (byte)(255 - s.A));
                    int outA = dstA + s.A;

                    if (outA == 0)
                    {
                        *(int*)output = 0;
                    }
                    else
                    {
                        // InvA * Db * Ab
                        // InvA * Dg * Ag
                        // InvA * Dr * Ar
                        //
                        // + 
                        // Sb * Sa
                        // Sg * Sa
                        // Sr * Sa

                        int idx0 = outA * 3;
                        // Entries are chosen by outA exactly as in the other two overloads, so all
                        // three produce the same pixel for the same inputs.
                        uint mas0 = masTable[idx0];
                        uint mas1 = masTable[idx0 + 1];
                        uint shift = masTable[idx0 + 2];

                        uint outB = (uint)((d.B * dstA + s.B * s.A) * mas0 + mas1 >> (int)shift);
                        uint outG = (uint)((d.G * dstA + s.G * s.A) * mas0 + mas1 >> (int)shift);
                        uint outR = (uint)((d.R * dstA + s.R * s.A) * mas0 + mas1 >> (int)shift);
                        uint outVal = Imaging.ColorComponentUtil.XyzwToUInt32((byte)outB, (byte)outG, (byte)outR, (byte)outA);

                        *(int*)output = (int)outVal;
                    }
                }

                // All three pointers step together, so output[i] always comes from dst[i] and
                // src[i].
                ++output;
                ++dst;
                ++src;
                --length;
            }
        }
    }

    /// <summary>
    /// Represents the Multiply composition operation. Each color
    /// channel in dst is multiplied by the corresponding channel
    /// in the src, at full opacity.
    /// </summary>
    public sealed class Multiply
        : CompositionOp
        , IBlend
    {
        /// <summary>
        /// Same shared-instance and factory pattern as Normal; the Apply overloads below forward to
        /// the OpImpl&lt;Multiply&gt; overloads of the same shape.
        /// </summary>
        public static Multiply Static => OpImpl<Multiply>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Multiply>.Create(opacity);

        /// <summary>
        /// The channel rule is ByteUtil.FastScale(dst, src), the same helper that scales alpha by
        /// opacity, here applied to two color bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => ByteUtil.FastScale(dst, src);

        /// <summary>
        /// Full opacity, matching the instance that Create(255) returns.
        /// </summary>
        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Multiply>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Multiply>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Multiply>.Apply(dst, src, length);

        /// <summary>
        /// For each pixel, OpImpl copies dst to output when the source alpha is 0 and otherwise
        /// stores its two-argument blend of the pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Multiply>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Additive composition operation. Color channels in src
    /// are added to the corresponding channels in dst. The final value is clamped
    /// to 255.
    /// </summary>
    public sealed class Additive
        : CompositionOp
        , IBlend
    {
        public static Additive Static => OpImpl<Additive>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Additive>.Create(opacity);

        /// <summary>
        /// Sums the channels and caps them at 255 before the byte cast; for example, dst 200 plus
        /// src 100 gives 300, which Math.Min turns into 255 instead of letting the cast wrap it to
        /// 44.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) =>
            (byte)Math.Min(255, dst + src);

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Additive>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Additive>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Additive>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Additive>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Color Burn composition operation.
    /// </summary>
    public sealed class ColorBurn
        : CompositionOp
        , IBlend
    {
        public static ColorBurn Static => OpImpl<ColorBurn>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<ColorBurn>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src)
        {
            // A zero source channel would make the divisor 0, so that case answers 0 without
            // dividing.
            if (src == 0)
            {
                return 0;
            }
            else
            {
                // (255 - dst) * 255 is at most 65025, so the ushort cast keeps it whole. Whenever
                // the quotient exceeds 255, the difference goes negative and Math.Max clamps it to
                // 0 before the byte cast.
                return (byte)Math.Max(0, 255 - UInt16Util.FastDivideByByte((ushort)((255 - dst) * 255), src));
            }
        }

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<ColorBurn>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<ColorBurn>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<ColorBurn>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<ColorBurn>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Color Dodge composition operation.
    /// </summary>
    public sealed class ColorDodge
        : CompositionOp
        , IBlend
    {
        public static ColorDodge Static => OpImpl<ColorDodge>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<ColorDodge>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src)
        {
            // A source of 255 would leave 255 - src = 0 as the divisor, so that case returns 255
            // without dividing.
            if (src == 255)
            {
                return 255;
            }
            else
            {
                // dst * 255 is at most 65025, so it fits the ushort. The quotient by 255 - src
                // grows as src nears 255, and Math.Min caps it at 255 before the byte cast.
                return (byte)Math.Min(255, UInt16Util.FastDivideByByte((ushort)(dst * 255), (byte)(255 - src)));
            }
        }

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<ColorDodge>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<ColorDodge>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<ColorDodge>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<ColorDodge>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Reflect composition operation.
    /// </summary>
    public sealed class Reflect
        : CompositionOp
        , IBlend
    {
        public static Reflect Static => OpImpl<Reflect>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Reflect>.Create(opacity);

        /// <summary>
        /// Internal so that Glow can call it with the arguments swapped. A source of 255 would
        /// divide by 0 and returns 255 instead; otherwise dst squared, at most 65025 and so within
        /// ushort, is divided by 255 - src and capped at 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static int BlendComponent(byte dst, byte src)
        {
            if (src == 255)
            {
                return 255;
            }
            else
            {
                return Math.Min(255, UInt16Util.FastDivideByByte((ushort)(dst * dst), (byte)(255 - src)));
            }
        }

        /// <summary>
        /// The interface member reuses the internal rule, so Reflect and Glow share one formula.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => BlendComponent(dst, src);

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Reflect>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Reflect>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Reflect>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Reflect>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Glow composition operation.
    /// </summary>
    public sealed class Glow
        : CompositionOp
        , IBlend
    {
        public static Glow Static => OpImpl<Glow>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Glow>.Create(opacity);

        /// <summary>
        /// Glow is Reflect with the two channels' roles exchanged: src is squared and divided by
        /// 255 - dst, and a destination of 255 gives 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => Reflect.BlendComponent(src, dst);

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Glow>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Glow>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Glow>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Glow>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Overlay composition operation.
    /// </summary>
    public sealed class Overlay
        : CompositionOp
        , IBlend
    {
        public static Overlay Static => OpImpl<Overlay>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Overlay>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src)
        {
            // The branch follows the destination channel. Below 128, 2 * dst is at most 254 and
            // fits the byte cast. From 128 up, 255 - dst is at most 127, so 2 * (255 - dst) is
            // again at most 254; dst 128, for example, gives 254.
            if (dst < 128)
            {
                return ByteUtil.FastScale((byte)(2 * dst), src);
            }
            else
            {
                // The upper branch scales by the inverted source and inverts the result, so a
                // brighter source pushes bright destinations toward 255.
                return 255 - ByteUtil.FastScale((byte)(2 * (255 - dst)), (byte)(255 - src));
            }
        }

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Overlay>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Overlay>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Overlay>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Overlay>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Difference composition operation.
    /// </summary>
    public sealed class Difference
        : CompositionOp
        , IBlend
    {
        public static Difference Static => OpImpl<Difference>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Difference>.Create(opacity);

        /// <summary>
        /// Absolute difference, so operand order does not matter: src 200 with dst 50 gives 150,
        /// and so does src 50 with dst 200.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => Math.Abs(src - dst);

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Difference>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Difference>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Difference>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Difference>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Negation composition operation.
    /// </summary>
    public sealed class Negation
        : CompositionOp
        , IBlend
    {
        public static Negation Static => OpImpl<Negation>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Negation>.Create(opacity);

        /// <summary>
        /// 255 minus the distance of dst + src from 255. dst 200 with src 100 gives 255 - 45 = 210;
        /// dst 50 with src 100 gives 255 - 105 = 150. Since dst + src lies in 0..510, the result
        /// stays in 0..255.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => 255 - Math.Abs(255 - dst - src);

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Negation>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Negation>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Negation>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Negation>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Lighten composition operation.
    /// </summary>
    public sealed class Lighten
        : CompositionOp
        , IBlend
    {
        public static Lighten Static => OpImpl<Lighten>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Lighten>.Create(opacity);

        /// <summary>
        /// Each channel is chosen independently, so the result can mix channels from both pixels:
        /// dst (10, 200, 30) and src (100, 50, 60) in B, G, R order give (100, 200, 60).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => Math.Max(dst, src);

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Lighten>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Lighten>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Lighten>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Lighten>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Darken composition operation.
    /// </summary>
    public sealed class Darken
        : CompositionOp
        , IBlend
    {
        public static Darken Static => OpImpl<Darken>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Darken>.Create(opacity);

        /// <summary>
        /// Per channel as in Lighten; the same pair, dst (10, 200, 30) and src (100, 50, 60), gives
        /// (10, 50, 30).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => Math.Min(dst, src);

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Darken>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Darken>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Darken>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Darken>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Screen composition operation.
    /// </summary>
    public sealed class Screen
        : CompositionOp
        , IBlend
    {
        public static Screen Static => OpImpl<Screen>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Screen>.Create(opacity);

        /// <summary>
        /// The sum of both channels minus their product as scaled by ByteUtil.FastScale, so it
        /// equals the plain sum minus Multiply's channel result for the same pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => src + dst - ByteUtil.FastScale(src, dst);

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Screen>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Screen>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Screen>.Apply(dst, src, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Screen>.Apply(output, dst, src, length);
    }

    /// <summary>
    /// Represents the Xor composition operation.
    /// </summary>
    public sealed class Xor
        : CompositionOp
        , IBlend
    {
        public static Xor Static => OpImpl<Xor>.Static;
        public static CompositionOp Create(int opacity) => OpImpl<Xor>.Create(opacity);

        /// <summary>
        /// Bitwise exclusive-or of the channel bytes, which always fits in a byte: 12 ^ 10 = 6, and
        /// any channel XORed with itself gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int IBlend.BlendComponent(byte dst, byte src) => dst ^ src;

        internal override byte Opacity => 255;

        public override CompositionOp CreateWithOpacity(int opacity) => OpImpl<Xor>.Create(opacity);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra ApplyStatic(ColorBgra dst, ColorBgra src) => Static.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ColorBgra Apply(ColorBgra dst, ColorBgra src) => OpImpl<Xor>.Apply(dst, src);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Xor>.Apply(dst, src, length);

        /// <summary>
        /// The output overload copies dst wherever the source alpha is 0, so output pixels under a
        /// fully transparent source keep the destination's value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Apply(ColorBgra* output, ColorBgra* dst, ColorBgra* src, int length) => OpImpl<Xor>.Apply(output, dst, src, length);
    }
}
