/*
 * Identifies a pixel format by a single Guid and gives it value semantics, with equality, hashing
 * and both implicit conversions going straight through that Guid. GetName maps a format back to a
 * readable name by reflecting over the static properties of PixelFormats. Bits-per-pixel queries
 * use a frozen table built once, at type initialization, from those same PixelFormats values.
 * Parsing accepts only Guid text, so a name such as the one GetName returns cannot be parsed back.
 */
using System.Collections.Frozen;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

[DebuggerDisplay("{GetName()}")]
public readonly partial struct PixelFormat
    : IEquatable<PixelFormat>,
      ISpanParsable<PixelFormat>
{
    /// <summary>
    /// This is the only field. Two formats are equal exactly when their Guids are equal, and the
    /// bits-per-pixel table keys on it through GetHashCode and Equals.
    /// </summary>
    private readonly Guid guid;

    public Guid Guid => this.guid;

    /// <summary>
    /// Lets a Guid be used wherever a PixelFormat is expected; Parse and TryParse rely on this to
    /// return the parsed Guid directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator PixelFormat(in Guid guid)
    {
        return new (in guid);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Guid(in PixelFormat pixelFormat)
    {
        return pixelFormat.Guid;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PixelFormat(in Guid guid)
    {
        this.guid = guid;
    }

    public override string ToString()
    {
        return this.guid.ToString();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(PixelFormat other)
    {
        return this.guid.Equals(other.guid);
    }

    /// <summary>
    /// OverloadResolutionPriority(1) makes calls with a PixelFormat argument bind to this
    /// by-reference overload rather than the by-value one above. Both compare only the Guid, so the
    /// choice does not change the result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public bool Equals(in PixelFormat other)
    {
        return this.guid.Equals(other.guid);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(in PixelFormat a, in PixelFormat b)
    {
        return a.Equals(in b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        return this.guid.GetHashCode();
    }

    /// <summary>
    /// Walks every public and non-public static property of PixelFormats on each call, with no
    /// cache, including each time the debugger display calls it. Properties whose value is not a
    /// PixelFormat fail the type test and are skipped. The first Guid match wins, and a leading
    /// underscore is dropped, so _Bgr48Fixed yields Bgr48Fixed. With no match the Guid text is
    /// returned, the same as ToString.
    /// </summary>
    public string GetName()
    {
        foreach (PropertyInfo property in typeof(PixelFormats).GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
        {
            if (property.GetValue(null) is PixelFormat knownPixelFormat
                && knownPixelFormat.guid == this.guid)
            {
                string propertyName = property.Name;
                if (propertyName.StartsWith('_'))
                {
                    return propertyName.Substring(1);
                }
                else
                {
                    return propertyName;
                }
            }
        }

        return this.guid.ToString();
    }

    private object ToDump() => new
    {
        Name = GetName(),
        this.Guid,
    };

    /// <summary>
    /// Uses the same lookup as TryGetBitsPerPixel. A format missing from the table goes to
    /// ExceptionUtil.ThrowArgumentException instead of yielding -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetBitsPerPixel()
    {
        if (!TryGetBitsPerPixel(out int bpp))
        {
            ExceptionUtil.ThrowArgumentException();
        }

        return bpp;
    }

    /// <summary>
    /// Bgr24 gives 24 and true. A format not in the table, such as one built from an arbitrary
    /// Guid, gives -1 and false.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetBitsPerPixel(out int bpp)
    {
        if (formatToBitsPerPixelMap.TryGetValue(this, out bpp))
        {
            return true;
        }
        else
        {
            bpp = -1;
            return false;
        }
    }

    /// <summary>
    /// The collection initializer calls Dictionary.Add, which throws on a duplicate key. Two
    /// entries sharing a Guid would therefore make type initialization of PixelFormat fail.
    /// </summary>
    private static readonly FrozenDictionary<PixelFormat, int> formatToBitsPerPixelMap = CreateFormatToBitsPerPixelMap();

    /// <summary>
    /// Values are total bits per pixel across all channels; for example, Cmyka40 maps to 40 and
    /// Prgba128Float to 128. Underscore-prefixed formats are included too, and any format left out
    /// here makes GetBitsPerPixel throw.
    /// </summary>
    private static FrozenDictionary<PixelFormat, int> CreateFormatToBitsPerPixelMap()
    {
        return new System.Collections.Generic.Dictionary<PixelFormat, int>
        {
            { PixelFormats.Alpha8, 8 },
            { PixelFormats.Alpha16, 16 },
            { PixelFormats.Alpha16Half, 16 },
            { PixelFormats.Alpha32Float, 32 },
            { PixelFormats.BlackWhite, 1 },

            { PixelFormats.Bgr16_555, 16 },
            { PixelFormats.Bgr16_565, 16 },
            { PixelFormats.Bgra16_5551, 16 },
            { PixelFormats.Bgr24, 24 },
            { PixelFormats.Bgr32, 32 },
            { PixelFormats.Bgr32_101010, 32 },
            { PixelFormats.Bgr48, 48 },
            { PixelFormats._Bgr48Fixed, 48 },
            { PixelFormats.Bgra32, 32 },
            { PixelFormats.Bgra64, 64 },
            { PixelFormats._Bgra64Fixed, 64 },

            { PixelFormats.Cmyk32, 32 },
            { PixelFormats.Cmyk64, 64 },
            { PixelFormats.Cmyka40, 40 },
            { PixelFormats.Cmyka80, 80 },

            { PixelFormats.Gray2, 2 },
            { PixelFormats.Gray4, 4 },
            { PixelFormats.Gray8, 8 },
            { PixelFormats.Gray16, 16 },
            { PixelFormats._Gray16Fixed, 16 },
            { PixelFormats.Gray16Half, 16 },
            { PixelFormats._Gray32Fixed, 32 },
            { PixelFormats.Gray32Float, 32 },

            { PixelFormats.Indexed1, 1 },
            { PixelFormats.Indexed2, 2 },
            { PixelFormats.Indexed4, 4 },
            { PixelFormats.Indexed8, 8 },

            { PixelFormats.Pbgra32, 32 },
            { PixelFormats.Pbgra64, 64 },
            { PixelFormats.Prgba32, 32 },
            { PixelFormats.Prgba64, 64 },
            { PixelFormats.Prgba64Half, 64 },
            { PixelFormats.Prgba128Float, 128 },

            { PixelFormats.Rgb24, 24 },
            { PixelFormats.Rgb32, 32 },
            { PixelFormats.Rgb48, 48 },
            { PixelFormats._Rgb48Fixed, 48 },
            { PixelFormats.Rgb48Half, 48 },
            { PixelFormats.Rgb64, 64 },
            { PixelFormats._Rgb64Fixed, 64 },
            { PixelFormats.Rgb64Half, 64 },
            { PixelFormats._Rgb96Fixed, 96 },
            { PixelFormats.Rgb96Float, 96 },
            { PixelFormats._Rgb128Fixed, 128 },
            { PixelFormats.Rgb128Float, 128 },

            { PixelFormats.Rgba32, 32 },
            { PixelFormats.Rgba32_1010102, 32 },
            { PixelFormats.Rgba32_1010102_XR, 32 },
            { PixelFormats.Rgba32_1010102_Hdr10, 32 },
            { PixelFormats.Rgba64, 64 },
            { PixelFormats._Rgba64Fixed, 64 },
            { PixelFormats.Rgba64Half, 64 },
            { PixelFormats._Rgba128Fixed, 128 },
            { PixelFormats.Rgba128Float, 128 },
        }.ToFrozenDictionary();
    }

    /// <summary>
    /// Guid.Parse throws FormatException on anything that is not Guid text.
    /// </summary>
    public static PixelFormat Parse(ReadOnlySpan<char> s)
    {
        Guid guid = Guid.Parse(s);
        return guid;
    }

    /// <summary>
    /// A null string becomes an empty span through AsSpan, so it fails with Guid.Parse's
    /// FormatException rather than ArgumentNullException.
    /// </summary>
    public static PixelFormat Parse(string s)
    {
        return Parse(s.AsSpan());
    }

    /// <summary>
    /// result is assigned on both paths with whatever Guid.TryParse wrote, so callers must check
    /// the return value first.
    /// </summary>
    public static bool TryParse(
        ReadOnlySpan<char> s,
        [MaybeNullWhen(false)] out PixelFormat result)
    {
        bool retVal = Guid.TryParse(s, out Guid outResult);
        result = outResult;
        return retVal;
    }

    public static bool TryParse(
        string s,
        [MaybeNullWhen(false)] out PixelFormat result)
    {
        return TryParse(s.AsSpan(), out result);
    }

    static PixelFormat ISpanParsable<PixelFormat>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
    {
        return Parse(s);
    }

    static bool ISpanParsable<PixelFormat>.TryParse(
        ReadOnlySpan<char> s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out PixelFormat result)
    {
        return TryParse(s, out result);
    }

    static PixelFormat IParsable<PixelFormat>.Parse(string s, IFormatProvider? provider)
    {
        return Parse(s);
    }

    /// <summary>
    /// The provider is ignored here as in the other interface members. A null s becomes an empty
    /// span and makes the call return false.
    /// </summary>
    static bool IParsable<PixelFormat>.TryParse(
        [NotNullWhen(true)] string? s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out PixelFormat result)
    {
        return TryParse(s, out result);
    }
}
