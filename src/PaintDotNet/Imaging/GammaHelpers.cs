using System;
using System.Buffers;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal static class GammaHelpers
{
    #region Creating the lookup tables
    // LinearU12 to Srgb U8 is a 4096-entry lookup table (4KB)
    private static readonly byte[] linearUI12ToSrgbUI8Table = CreateLinearUI12ToSrgbUI8LookupTable();

    /// <summary>
    /// Built from the exact double curve. Field initializers run in textual order, but these
    /// builders depend only on the helper classes, not on other tables.
    /// </summary>
    private static byte[] CreateLinearUI12ToSrgbUI8LookupTable()
    {
        // 4096 is 2^12, one entry for each 12-bit linear value.
        byte[] lut = new byte[4096];
        for (int i = 0; i < 4096; i++)
        {
            lut[i] = LinearUI12ToSrgbUI8Impl((ushort)i);
        }
        return lut;
    }

    // LinearU16 to Srgb U8 is a 65536-entry lookup table (64KB)
    private static readonly byte[] linearUI16ToSrgbUI8Table = CreateLinearUI16ToSrgbUI8LookupTable();

    private static byte[] CreateLinearUI16ToSrgbUI8LookupTable()
    {
        byte[] lut = new byte[65536];
        for (int i = 0; i < 65536; i++)
        {
            lut[i] = LinearUI16ToSrgbUI8Impl((ushort)i);
        }
        return lut;
    }

    // Srgb U8 to LinearU12 is a 256-entry lookup table. This equivalent to a trivial shift of the SrgbUI8ToLinearU16 table,
    // but makes code easier to write because it allows you to work with 12-bit linear and
    // 16-bit linear in the same way without branches or extra shift instructions.
    private static readonly ushort[] srgbUI8ToLinearUI12Table = CreateSrgbUI8ToLinearUI12LookupTable();

    /// <summary>
    /// Holds values 0 to 4095, so its output can index linearUI12ToSrgbUI8Table directly.
    /// </summary>
    private static ushort[] CreateSrgbUI8ToLinearUI12LookupTable()
    {
        ushort[] lut = new ushort[256];
        for (int i = 0; i < 256; i++)
        {
            lut[i] = SrgbUI8ToLinearUI12Impl((byte)i);
        }
        return lut;
    }

    // Srgb U8 to LinearU16 is a 256-entry lookup table
    private static readonly ushort[] srgbUI8ToLinearUI6Table = CreateSrgbUI8ToLinearUI16LookupTable();

    private static ushort[] CreateSrgbUI8ToLinearUI16LookupTable()
    {
        ushort[] lut = new ushort[256];
        for (int i = 0; i < 256; i++)
        {
            lut[i] = SrgbUI8ToLinearUI16Impl((byte)i);
        }
        return lut;
    }

    // Srgb U8 to LinearF32 is a 256-entry lookup table
    private static readonly float[] srgbUI8ToLinearF32Table = CreateSrgbUI8ToLinearF32LookupTable();

    private static float[] CreateSrgbUI8ToLinearF32LookupTable()
    {
        float[] lut = new float[256];
        for (int i = 0; i < 256; i++)
        {
            lut[i] = SrgbUI8ToLinearF32Impl((byte)i);
        }
        return lut;
    }
    #endregion

    #region LookupTable accessors
    /// <summary>
    /// The tables are returned as read-only spans so callers can index them directly without being
    /// able to overwrite the shared data.
    /// </summary>
    public static ReadOnlySpan<byte> LinearUI12ToSrgbUI8Table => linearUI12ToSrgbUI8Table;
    public static ReadOnlySpan<byte> LinearUI16ToSrgbUI8Table => linearUI16ToSrgbUI8Table;
    public static ReadOnlySpan<ushort> SrgbUI8ToLinearUI12Table => srgbUI8ToLinearUI12Table;
    public static ReadOnlySpan<ushort> SrgbUI8ToLinearUI16Table => srgbUI8ToLinearUI6Table;
    public static ReadOnlySpan<float> SrgbUI8ToLinearF32Table => srgbUI8ToLinearF32Table;
    #endregion

    /// <summary>
    /// Converts a linear color component to an SRGB (sRGB) color component.
    /// </summary>
    /// <param name="linearF">The input, linear F color component value.</param>
    /// <returns>The non-linear, perceptual F color component value.</returns>
    /// <remarks>
    /// This performs the inverted equation to <see cref="SrgbToLinear(float)"/>.
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float LinearToSrgb(float linearF)
    {
        // The curve is evaluated in double and narrowed to float only at the end.
        return (float)LinearToSrgb((double)linearF);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TFloat LinearToSrgb<TFloat>(TFloat linearF)
        where TFloat : IBinaryFloatingPointIeee754<TFloat>
    {
        return LinearToSrgbHelper<TFloat>.LinearToSrgb(linearF);
    }

    #region UI12
    /// <summary>
    /// Converts a 12-bit linear color component to an 8-bit SRGB (sRGB) color component.
    /// </summary>
    /// <param name="linearUI12">The input, 12-bit linear color component value.</param>
    /// <returns>The non-linear, perceptual 8-bit color component value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte LinearUI12ToSrgbUI8(ushort linearUI12)
    {
        // The table has 4096 entries, so the input must be 0 to 4095. A larger value throws
        // IndexOutOfRangeException rather than clamping.
        return linearUI12ToSrgbUI8Table[linearUI12];
    }
    private static byte LinearUI12ToSrgbUI8Impl(ushort linearUI12)
    {
        double linearF = LinearToSrgb(linearUI12 / 4095.0);
        // Adding 0.5 and truncating rounds to nearest, which works because the value is never
        // negative here. For example, input 4095 gives 1.0, then 255.5, then 255. Input 2048 gives
        // about 0.7354, then 187.5 plus 0.5, then 188.
        return (byte)(0.5 + (linearF * 255.0));
    }
    #endregion

    #region UI16
    /// <summary>
    /// Converts a 16-bit linear color component to an 8-bit SRGB (sRGB) color component.
    /// </summary>
    /// <param name="linearUI16">The input, 16-bit linear color component value.</param>
    /// <returns>The non-linear, perceptual 8-bit color component value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte LinearUI16ToSrgbUI8(ushort linearUI16)
    {
        // The table covers every possible ushort, so no input can fall outside it.
        return linearUI16ToSrgbUI8Table[linearUI16];
    }
    private static byte LinearUI16ToSrgbUI8Impl(ushort linearUI16)
    {
        double linearF = LinearToSrgb(linearUI16 / 65535.0);
        // Small inputs stay on the straight-line segment. For example, 100 / 65535 is about
        // 0.001526, times 12.92 is about 0.01972, times 255 is about 5.03, so the result is 5.
        return (byte)(0.5 + (linearF * 255.0));
    }
    #endregion

    #region UI36A8
    /// <summary>
    /// Converts a color from linear space to SRGB color space.
    /// </summary>
    /// <param name="linearBgr36A8">A color composed of 12-bit linear blue, green, and red components.</param>
    /// <returns>An SRGB color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgr24 LinearBgr36ToSrgbBgr24(ColorBgr48 linearBgr36A8)
    {
        // Every component of the ColorBgr48 must already be in the 12-bit range 0 to 4095, because
        // each one indexes the 4096-entry table.
        return ColorBgr24.FromBgr(
            LinearUI12ToSrgbUI8(linearBgr36A8.B),
            LinearUI12ToSrgbUI8(linearBgr36A8.G),
            LinearUI12ToSrgbUI8(linearBgr36A8.R));
    }

    /// <summary>
    /// Converts a color from linear space to SRGB color space.
    /// </summary>
    /// <param name="linearBgr36A8">A color composed of 12-bit linear blue, green, red, and 8-bit alpha components.</param>
    /// <returns>An SRGB color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra32 LinearBgr36A8ToSrgbBgra32(ColorBgra64 linearBgr36A8)
    {
        return ColorBgra32.FromBgra(
            LinearUI12ToSrgbUI8(linearBgr36A8.B),
            LinearUI12ToSrgbUI8(linearBgr36A8.G),
            LinearUI12ToSrgbUI8(linearBgr36A8.R),
            checked((byte)linearBgr36A8.A));
    }
    #endregion

    #region UI48
    /// <summary>
    /// Converts a color from linear space to SRGB color space.
    /// </summary>
    /// <param name="linearBgr48">A color composed of 16-bit linear blue, green, and red components.</param>
    /// <returns>An SRGB color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgr24 LinearBgr48ToSrgbBgr24(ColorBgr48 linearBgr48)
    {
        return ColorBgr24.FromBgr(
            LinearUI16ToSrgbUI8(linearBgr48.B),
            LinearUI16ToSrgbUI8(linearBgr48.G),
            LinearUI16ToSrgbUI8(linearBgr48.R));
    }

    /// <summary>
    /// Converts a color from linear space to SRGB color space.
    /// </summary>
    /// <param name="linearBgra64">A color composed of blue, green, red, and alpha components.</param>
    /// <returns>An SRGB color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra32 LinearBgra64ToSrgbBgra32(ColorBgra64 linearBgra64)
    {
        // Alpha is not gamma-encoded. It only changes bit depth and never goes through the curve.
        return ColorBgra32.FromBgra(
            LinearUI16ToSrgbUI8(linearBgra64.B),
            LinearUI16ToSrgbUI8(linearBgra64.G),
            LinearUI16ToSrgbUI8(linearBgra64.R),
            ColorComponentUtil.Convert16UTo8U(linearBgra64.A));
    }
    #endregion

    #region F32
    /// <summary>
    /// Applies the curve to each of R, G and B independently.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgb96Float LinearRgbF32ToSrgbRgbF32(ColorRgb96Float linearF32)
    {
        return new ColorRgb96Float(LinearToSrgb(linearF32.R), LinearToSrgb(linearF32.G), LinearToSrgb(linearF32.B));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba128Float LinearRgbaF32ToSrgbRgbaF32(ColorRgba128Float linearF32)
    {
        // Alpha is copied unchanged because it is linear coverage, not a gamma-encoded colour.
        return new ColorRgba128Float(LinearToSrgb(linearF32.R), LinearToSrgb(linearF32.G), LinearToSrgb(linearF32.B), linearF32.A);
    }

    /// <summary>
    /// Converts an SRGB (sRGB) color component to a linear color component.
    /// </summary>
    /// <param name="srgbF">The input, non-linear, perceptual F color component value.</param>
    /// <returns>The linear F color component value.</returns>
    /// <remarks>
    /// This performs the inverted equation to <see cref="LinearToSrgb(float)"/>.
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float SrgbToLinear(float srgbF)
    {
        // Same widening as LinearToSrgb(float): computes in double, returns float.
        return (float)SrgbToLinear((double)srgbF);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TFloat SrgbToLinear<TFloat>(TFloat srgbF)
        where TFloat : IBinaryFloatingPointIeee754<TFloat>
    {
        return SrgbToLinearHelper<TFloat>.SrgbToLinear(srgbF);
    }
    #endregion

    #region Srgb U8 to generic linear
    /// <summary>
    /// Converts an 8-bit SRGB color component to a linear color component.
    /// </summary>
    /// <param name="srgbUI8">The input, 8-bit non-linear, perceptual color component value.</param>
    /// <returns>The linear F color component value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float SrgbUI8ToLinearF32(byte srgbUI8)
    {
        return srgbUI8ToLinearF32Table[srgbUI8];
    }
    private static float SrgbUI8ToLinearF32Impl(byte srgbUI8)
    {
        return SrgbToLinear(ByteUtil.ConvertNormalizedToFloat(srgbUI8));
    }
    #endregion

    #region Srgb U8 to UI12
    /// <summary>
    /// Converts an 8-bit SRGB color component to a 12-bit linear color component.
    /// </summary>
    /// <param name="srgbUI8">The input, 8-bit non-linear, perceptual color component value.</param>
    /// <returns>The linear 12-bit color component value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort SrgbUI8ToLinearUI12(byte srgbUI8)
    {
        return srgbUI8ToLinearUI12Table[srgbUI8];
    }
    private static ushort SrgbUI8ToLinearUI12Impl(byte srgbUI8)
    {
        double linearF = SrgbToLinear(ByteUtil.ConvertNormalizedToDouble(srgbUI8));
        // Rounds the same way as the reverse direction. For example, sRGB 128 is about 0.50196,
        // which becomes about 0.21586 linear, then 883.95, then 884.
        return (ushort)(0.5 + (linearF * 4095.0));
    }
    #endregion

    #region Srgb U8 to UI16
    /// <summary>
    /// Converts an 8-bit SRGB color component to a 16-bit linear color component.
    /// </summary>
    /// <param name="srgbUI8">The input, 8-bit non-linear, perceptual color component value.</param>
    /// <returns>The linear 16-bit color component value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort SrgbUI8ToLinearUI16(byte srgbUI8)
    {
        return srgbUI8ToLinearUI6Table[srgbUI8];
    }
    private static ushort SrgbUI8ToLinearUI16Impl(byte srgbUI8)
    {
        double linearF = SrgbToLinear(ByteUtil.ConvertNormalizedToDouble(srgbUI8));
        // For the same input 128, 0.21586 * 65535 is about 14146.4, so the result is 14146.
        return (ushort)(0.5 + (linearF * 65535.0));
    }
    #endregion

    #region Srgb Bgr24 to UI36A8
    /// <summary>
    /// Converts an sRGB color to linear RGB space.
    /// </summary>
    /// <param name="srgbBgr24">The sRGB color.</param>
    /// <returns>The linear color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgr48 SrgbBgr24ToLinearBgr36(ColorBgr24 srgbBgr24)
    {
        return ColorBgr48.FromBgr(
            SrgbUI8ToLinearUI12(srgbBgr24.B),
            SrgbUI8ToLinearUI12(srgbBgr24.G),
            SrgbUI8ToLinearUI12(srgbBgr24.R));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra64 SrgbBgra32ToLinearBgr36A8(ColorBgra32 srgbBgra32)
    {
        // Alpha is copied as an 8-bit value into the 16-bit slot, matching what
        // LinearBgr36A8ToSrgbBgra32 expects on the way back.
        return ColorBgra64.FromBgra(
            SrgbUI8ToLinearUI12(srgbBgra32.B),
            SrgbUI8ToLinearUI12(srgbBgra32.G),
            SrgbUI8ToLinearUI12(srgbBgra32.R),
            srgbBgra32.A);
    }
    #endregion

    #region Srgb Bgr24 to UI48
    /// <summary>
    /// Converts an sRGB color to linear RGB space.
    /// </summary>
    /// <param name="srgbBgr24">The sRGB color.</param>
    /// <returns>The linear color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgr48 SrgbBgr24ToLinearBgr48(ColorBgr24 srgbBgr24)
    {
        return ColorBgr48.FromBgr(
            SrgbUI8ToLinearUI16(srgbBgr24.B),
            SrgbUI8ToLinearUI16(srgbBgr24.G),
            SrgbUI8ToLinearUI16(srgbBgr24.R));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra64 SrgbBgra32ToLinearBgra64(ColorBgra32 srgbBgra32)
    {
        // Unlike the 12-bit variant, alpha here is widened to full 16-bit range.
        return ColorBgra64.FromBgra(
            SrgbUI8ToLinearUI16(srgbBgra32.B),
            SrgbUI8ToLinearUI16(srgbBgra32.G),
            SrgbUI8ToLinearUI16(srgbBgra32.R),
            ColorComponentUtil.Convert8UTo16U(srgbBgra32.A));
    }
    #endregion

    #region Srgb F32 to generic linear
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgb96Float SrgbBgr24ToLinearRgb96F(ColorBgr24 srgbBgr24)
    {
        // The float colour constructor takes R, G, B while the source is laid out B, G, R, so the
        // channels are read by name here rather than in storage order.
        return new ColorRgb96Float(
            SrgbUI8ToLinearF32(srgbBgr24.R),
            SrgbUI8ToLinearF32(srgbBgr24.G),
            SrgbUI8ToLinearF32(srgbBgr24.B));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba128Float SrgbBgra32ToLinearRgba128F(ColorBgra32 srgbBgra32)
    {
        // Alpha is converted by bit depth only and does not pass through the sRGB curve.
        return new ColorRgba128Float(
            SrgbUI8ToLinearF32(srgbBgra32.R),
            SrgbUI8ToLinearF32(srgbBgra32.G),
            SrgbUI8ToLinearF32(srgbBgra32.B),
            ColorComponentUtil.Convert8UTo32F(srgbBgra32.A));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba128Float SrgbRgba32ToLinearRgba128F(ColorRgba32 srgbRgba32)
    {
        return new ColorRgba128Float(
            SrgbUI8ToLinearF32(srgbRgba32.R),
            SrgbUI8ToLinearF32(srgbRgba32.G),
            SrgbUI8ToLinearF32(srgbRgba32.B),
            ColorComponentUtil.Convert8UTo32F(srgbRgba32.A));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgb96Float SrgbRgbF32ToLinearRgbF32(ColorRgb96Float srgbF32)
    {
        return new ColorRgb96Float(
            SrgbToLinear(srgbF32.R),
            SrgbToLinear(srgbF32.G),
            SrgbToLinear(srgbF32.B));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba128Float SrgbRgbaF32ToLinearRgbaF32(ColorRgba128Float srgbF32)
    {
        return new ColorRgba128Float(
            SrgbToLinear(srgbF32.R),
            SrgbToLinear(srgbF32.G),
            SrgbToLinear(srgbF32.B),
            srgbF32.A);
    }
    #endregion

    #region Implementations
    /*
        linear[0.0, 1.0] -> srgb[0.0, 1.0]

        T1 = linear * 12.92
        T2 = 1.055 * linear^(1/2.4) - 0.055
        return linear > 0.0031308 ? T2 : T1

        1/2.4 = 0.4166666666666666666666666666666667
        0.0031308 = 0.04045 / 12.92
    */
    private static class LinearToSrgbHelper<TFloat>
        where TFloat : IBinaryFloatingPointIeee754<TFloat>
    {
        /// <summary>
        /// These constants are converted once for each TFloat. For float they are rounded to single
        /// precision, which is why the float overload widens to double before calling in.
        /// </summary>
        private static readonly TFloat _1over2pt4 = TFloat.CreateChecked(0.4166666666666666666666666666666667);
        private static readonly TFloat _0pt0031308 = TFloat.CreateChecked(0.0031308);
        private static readonly TFloat _12pt92 = TFloat.CreateChecked(12.92);
        private static readonly TFloat _1pt055 = TFloat.CreateChecked(1.055);
        private static readonly TFloat _0pt055 = TFloat.CreateChecked(0.055);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TFloat LinearToSrgb(TFloat linearF)
        {
            // The two segments meet at this threshold: 0.0031308 * 12.92 = 0.04045, the threshold
            // used by the reverse conversion. Zero, negative and NaN inputs take the multiply
            // branch, so Pow never sees a negative base. Inputs above 1 go through Pow and come
            // out above 1.
            if (linearF > _0pt0031308)
            {
                TFloat t1 = TFloat.Pow(linearF, _1over2pt4);
                TFloat t2 = t1 * _1pt055;
                return t2 - _0pt055;
            }
            else
            {
                return linearF * _12pt92;
            }
        }
    }

    /*
        srgb[0.0, 1.0] -> linear[0.0, 1.0]
        T1 = srgb / 12.92;                     f(x) = x / 12.92
        T2 = ((srgb + 0.055) / 1.055)^2.4      f(x) = ((x + 0.055) / 1.055)^2.4
        return srgb <= 0.04045 ? T1 : T2

        x = srgb
        1/12.92 = 0.07739938080495356037151702786378
        1/1.055 = 0.9478672985781990521327014218009478
        0.04045 = 0.0031308 * 12.92
        linear = @if(x <= 0.04045, (x * (1 / 12.92)), ((x + 0.055) * 0.9478672985781990521327014218009478) ^ 2.4)
    */
    private static class SrgbToLinearHelper<TFloat>
        where TFloat : IBinaryFloatingPointIeee754<TFloat>
    {
        /// <summary>
        /// Reciprocals are stored so that the conversion multiplies instead of dividing.
        /// </summary>
        private static readonly TFloat _1over12pt92 = TFloat.CreateChecked(1.0 / 12.92);
        private static readonly TFloat _1over1pt055 = TFloat.CreateChecked(1.0 / 1.055);
        private static readonly TFloat _0pt04045 = TFloat.CreateChecked(0.04045);
        private static readonly TFloat _0pt055 = TFloat.CreateChecked(0.055);
        private static readonly TFloat _2pt4 = TFloat.CreateChecked(2.4);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TFloat SrgbToLinear(TFloat srgbF)
        {
            // NaN fails this test and goes through Pow, so it stays NaN. Negative inputs stay on
            // the linear segment and keep their sign.
            if (srgbF <= _0pt04045)
            {
                return srgbF * _1over12pt92;
            }
            else
            {
                TFloat t1 = srgbF + _0pt055;
                // Equivalent to dividing by 1.055; the stored reciprocal is used instead.
                TFloat t2 = t1 * _1over1pt055;
                return TFloat.Pow(t2, _2pt4);
            }
        }
    }
    #endregion
}
