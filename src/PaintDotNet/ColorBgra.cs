using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Imaging;

namespace PaintDotNet;

/// <summary>
/// A 32-bit straight-alpha color in B, G, R, A byte order: the pixel type of <see cref="Surface"/>
/// and of the composition operators. It has the layout of <see cref="ColorBgra32"/>, converts to and
/// from it implicitly, and blends by the same rules.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 4)]
public partial struct ColorBgra
    : IEquatable<ColorBgra>
{
    public byte B;
    public byte G;
    public byte R;
    public byte A;

    /// <summary>All four channels 0: transparent black.</summary>
    public static ColorBgra Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    public static ColorBgra TransparentBlack
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    public static ColorBgra Black
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => FromBgra(0, 0, 0, 255);
    }

    public static ColorBgra White
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => FromBgra(255, 255, 255, 255);
    }

    /// <summary>The channels packed into one value, B in the lowest byte and A in the highest.</summary>
    public uint Bgra
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.XyzwToUInt32(B, G, R, A);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            B = (byte)value;
            G = (byte)(value >> 8);
            R = (byte)(value >> 16);
            A = (byte)(value >> 24);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra FromBgra(byte b, byte g, byte r, byte a) => new ColorBgra { B = b, G = g, R = r, A = a };

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra FromUInt32(uint bgra) => new ColorBgra { Bgra = bgra };

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgra32(ColorBgra color) => ColorBgra32.FromBgra(color.B, color.G, color.R, color.A);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgra(ColorBgra32 color) => FromBgra(color.B, color.G, color.R, color.A);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Color(ColorBgra color) => Color.FromArgb(color.A, color.R, color.G, color.B);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgra(Color color) => FromBgra(color.B, color.G, color.R, color.A);

    /// <summary>
    /// Draws <paramref name="b"/> over <paramref name="a"/> with coverage <paramref name="ba"/>: 0
    /// keeps <paramref name="a"/>, 255 gives <paramref name="b"/> exactly, and anything between
    /// blends the straight colors weighted by their alphas.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra Overwrite(ColorBgra a, ColorBgra b, byte ba) => ColorBgra32.Overwrite(a, b, ba);

    /// <summary>
    /// <see cref="Overwrite(ColorBgra, ColorBgra, byte)"/> over a run of <paramref name="length"/>
    /// pixels, in place on <paramref name="pDstSrc1"/>, with one coverage byte per pixel.
    /// </summary>
    public static unsafe void Overwrite(ColorBgra* pDstSrc1, ColorBgra* pSrc2, byte* pSrc2A, int length)
    {
        for (int i = 0; i < length; ++i)
        {
            pDstSrc1[i] = Overwrite(pDstSrc1[i], pSrc2[i], pSrc2A[i]);
        }
    }

    /// <summary>
    /// Blends four colors with 16-bit fixed-point weights that add up to 65536, weighting each
    /// color channel by alpha so transparent colors add no color (bilinear sampling).
    /// </summary>
    public static ColorBgra BlendColors4W16IP(
        ColorBgra c1, uint w1,
        ColorBgra c2, uint w2,
        ColorBgra c3, uint w3,
        ColorBgra c4, uint w4)
    {
        return ColorBgra32.BlendColors4W16IP(c1, w1, c2, w2, c3, w3, c4, w4);
    }

    public readonly bool Equals(ColorBgra other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => obj is ColorBgra other && Equals(other);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorBgra a, ColorBgra b) => a.Bgra == b.Bgra;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorBgra a, ColorBgra b) => !(a == b);

    public override readonly int GetHashCode() => unchecked((int)Bgra);

    public override readonly string ToString() => ((ColorBgra32)this).ToString();
}
