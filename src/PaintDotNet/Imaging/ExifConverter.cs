using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts between <see cref="ExifValue"/>s and the plain values that metadata readers and
/// writers hand over ("variants"). An <see cref="ExifValue"/> keeps multi-byte numbers in
/// little-endian order, as <see cref="ExifBlobDecoder"/> leaves them.
/// </summary>
/// <remarks>
/// The variants follow the metadata property types: Byte is byte (byte[] for several), Ascii is
/// char[] (an ANSI string), Short is ushort, Long is uint, Rational is ulong (numerator in the low
/// 32 bits, denominator in the high 32 bits), SByte is sbyte, Undefined is byte[], SShort is short,
/// SLong is int, SRational is long (laid out like Rational), Float is float, Double is double and
/// Ifd is uint; a value of more than one element is an array of that type. Ascii text is stored as
/// UTF-8 and ends with a zero byte.
/// </remarks>
internal static class ExifConverter
{
    public static ExifValue EncodeShort(ushort value)
    {
        byte[] data = new byte[sizeof(ushort)];
        BinaryPrimitives.WriteUInt16LittleEndian(data, value);
        return new ExifValue(ExifValueType.Short, ref data!);
    }

    public static ExifValue EncodeRational(uint numerator, uint denominator)
    {
        byte[] data = new byte[2 * sizeof(uint)];
        BinaryPrimitives.WriteUInt32LittleEndian(data.AsSpan(0), numerator);
        BinaryPrimitives.WriteUInt32LittleEndian(data.AsSpan(sizeof(uint)), denominator);
        return new ExifValue(ExifValueType.Rational, ref data!);
    }

    /// <summary>
    /// Stores the text as 7-bit ASCII; a character outside it becomes '?'.
    /// </summary>
    public static ExifValue EncodeAscii(ReadOnlySpan<char> text)
    {
        int length = text.IndexOf('\0');
        if (length >= 0)
        {
            text = text.Slice(0, length);
        }

        byte[] data = new byte[text.Length + 1];
        Encoding.ASCII.GetBytes(text, data);
        return new ExifValue(ExifValueType.Ascii, ref data!);
    }

    /// <summary>
    /// Stores the text as UTF-8 in an Ascii value (which is plain ASCII where the text is).
    /// </summary>
    public static ExifValue EncodeUtf8(ReadOnlySpan<char> text)
    {
        int length = text.IndexOf('\0');
        if (length >= 0)
        {
            text = text.Slice(0, length);
        }

        byte[] data = new byte[Encoding.UTF8.GetByteCount(text) + 1];
        Encoding.UTF8.GetBytes(text, data);
        return new ExifValue(ExifValueType.Ascii, ref data!);
    }

    /// <summary>
    /// The first Short of the data.
    /// </summary>
    /// <exception cref="ArgumentException">The data is shorter than a Short.</exception>
    public static ushort DecodeShort(IReadOnlyList<byte> data)
    {
        ReadOnlySpan<byte> bytes = GetBytes(data);
        if (bytes.Length < sizeof(ushort))
        {
            throw new ArgumentException("The data is too short for a Short value", nameof(data));
        }

        return BinaryPrimitives.ReadUInt16LittleEndian(bytes);
    }

    /// <summary>
    /// The first Rational of the data.
    /// </summary>
    /// <exception cref="ArgumentException">The data is shorter than a Rational.</exception>
    public static void DecodeRational(IReadOnlyList<byte> data, out uint numerator, out uint denominator)
    {
        ReadOnlySpan<byte> bytes = GetBytes(data);
        if (bytes.Length < 2 * sizeof(uint))
        {
            throw new ArgumentException("The data is too short for a Rational value", nameof(data));
        }

        numerator = BinaryPrimitives.ReadUInt32LittleEndian(bytes);
        denominator = BinaryPrimitives.ReadUInt32LittleEndian(bytes.Slice(sizeof(uint)));
    }

    /// <summary>
    /// Gives the variant for the value; false where the data is no whole number of elements of
    /// its type, or the type is not known.
    /// </summary>
    public static bool TryDecodeToVariant(ExifValue exifValue, [NotNullWhen(true)] out object? variant)
    {
        ReadOnlySpan<byte> bytes = GetBytes(exifValue.Data);
        ExifValueType type = exifValue.Type;
        int elementSize = ExifValueTypeUtil.GetSizeInBytes(type);

        if (elementSize == 0 || bytes.Length % elementSize != 0)
        {
            variant = null;
            return false;
        }

        int count = bytes.Length / elementSize;

        switch (type)
        {
            case ExifValueType.Byte:
                variant = count == 1 ? bytes[0] : bytes.ToArray();
                return true;

            case ExifValueType.Undefined:
                variant = bytes.ToArray();
                return true;

            case ExifValueType.Ascii:
                variant = DecodeText(bytes);
                return true;

            case ExifValueType.SByte:
                variant = Decode(bytes, count, sizeof(sbyte), static b => unchecked((sbyte)b[0]));
                return true;

            case ExifValueType.Short:
                variant = Decode(bytes, count, sizeof(ushort), static b => BinaryPrimitives.ReadUInt16LittleEndian(b));
                return true;

            case ExifValueType.SShort:
                variant = Decode(bytes, count, sizeof(short), static b => BinaryPrimitives.ReadInt16LittleEndian(b));
                return true;

            case ExifValueType.Long:
            case ExifValueType.Ifd:
                variant = Decode(bytes, count, sizeof(uint), static b => BinaryPrimitives.ReadUInt32LittleEndian(b));
                return true;

            case ExifValueType.SLong:
                variant = Decode(bytes, count, sizeof(int), static b => BinaryPrimitives.ReadInt32LittleEndian(b));
                return true;

            case ExifValueType.Rational:
                variant = Decode(bytes, count, sizeof(ulong), static b =>
                    BinaryPrimitives.ReadUInt32LittleEndian(b)
                    | ((ulong)BinaryPrimitives.ReadUInt32LittleEndian(b.Slice(sizeof(uint))) << 32));
                return true;

            case ExifValueType.SRational:
                variant = Decode(bytes, count, sizeof(long), static b => unchecked((long)(
                    BinaryPrimitives.ReadUInt32LittleEndian(b)
                    | ((ulong)BinaryPrimitives.ReadUInt32LittleEndian(b.Slice(sizeof(uint))) << 32))));
                return true;

            case ExifValueType.Float:
                variant = Decode(bytes, count, sizeof(float), static b => BinaryPrimitives.ReadSingleLittleEndian(b));
                return true;

            case ExifValueType.Double:
                variant = Decode(bytes, count, sizeof(double), static b => BinaryPrimitives.ReadDoubleLittleEndian(b));
                return true;

            default:
                variant = null;
                return false;
        }
    }

    /// <summary>
    /// Makes the value for a variant of one of the types listed on this class (a string is Ascii
    /// text too); false for any other type.
    /// </summary>
    public static bool TryEncodeVariant(object variant, [NotNullWhen(true)] out ExifValue? exifValue)
    {
        switch (variant)
        {
            case string text:
                exifValue = EncodeUtf8(text);
                return true;

            case char[] chars:
                exifValue = EncodeUtf8(chars);
                return true;

            case byte value:
                exifValue = new ExifValue(ExifValueType.Byte, [value]);
                return true;

            case byte[] values:
                exifValue = new ExifValue(ExifValueType.Undefined, values);
                return true;

            case sbyte value:
                exifValue = Encode(ExifValueType.SByte, [value], sizeof(sbyte), static (b, v) => b[0] = unchecked((byte)v));
                return true;

            case sbyte[] values:
                exifValue = Encode(ExifValueType.SByte, values, sizeof(sbyte), static (b, v) => b[0] = unchecked((byte)v));
                return true;

            case ushort value:
                exifValue = EncodeShort(value);
                return true;

            case ushort[] values:
                exifValue = Encode(ExifValueType.Short, values, sizeof(ushort), static (b, v) => BinaryPrimitives.WriteUInt16LittleEndian(b, v));
                return true;

            case short value:
                exifValue = Encode(ExifValueType.SShort, [value], sizeof(short), static (b, v) => BinaryPrimitives.WriteInt16LittleEndian(b, v));
                return true;

            case short[] values:
                exifValue = Encode(ExifValueType.SShort, values, sizeof(short), static (b, v) => BinaryPrimitives.WriteInt16LittleEndian(b, v));
                return true;

            case uint value:
                exifValue = Encode(ExifValueType.Long, [value], sizeof(uint), static (b, v) => BinaryPrimitives.WriteUInt32LittleEndian(b, v));
                return true;

            case uint[] values:
                exifValue = Encode(ExifValueType.Long, values, sizeof(uint), static (b, v) => BinaryPrimitives.WriteUInt32LittleEndian(b, v));
                return true;

            case int value:
                exifValue = Encode(ExifValueType.SLong, [value], sizeof(int), static (b, v) => BinaryPrimitives.WriteInt32LittleEndian(b, v));
                return true;

            case int[] values:
                exifValue = Encode(ExifValueType.SLong, values, sizeof(int), static (b, v) => BinaryPrimitives.WriteInt32LittleEndian(b, v));
                return true;

            case ulong value:
                exifValue = Encode(ExifValueType.Rational, [value], sizeof(ulong), WriteRational);
                return true;

            case ulong[] values:
                exifValue = Encode(ExifValueType.Rational, values, sizeof(ulong), WriteRational);
                return true;

            case long value:
                exifValue = Encode(ExifValueType.SRational, [value], sizeof(long), static (b, v) => WriteRational(b, unchecked((ulong)v)));
                return true;

            case long[] values:
                exifValue = Encode(ExifValueType.SRational, values, sizeof(long), static (b, v) => WriteRational(b, unchecked((ulong)v)));
                return true;

            case float value:
                exifValue = Encode(ExifValueType.Float, [value], sizeof(float), static (b, v) => BinaryPrimitives.WriteSingleLittleEndian(b, v));
                return true;

            case float[] values:
                exifValue = Encode(ExifValueType.Float, values, sizeof(float), static (b, v) => BinaryPrimitives.WriteSingleLittleEndian(b, v));
                return true;

            case double value:
                exifValue = Encode(ExifValueType.Double, [value], sizeof(double), static (b, v) => BinaryPrimitives.WriteDoubleLittleEndian(b, v));
                return true;

            case double[] values:
                exifValue = Encode(ExifValueType.Double, values, sizeof(double), static (b, v) => BinaryPrimitives.WriteDoubleLittleEndian(b, v));
                return true;

            default:
                exifValue = null;
                return false;
        }
    }

    private delegate T ElementReader<T>(ReadOnlySpan<byte> bytes);

    private delegate void ElementWriter<T>(Span<byte> bytes, T value);

    private static ReadOnlySpan<byte> GetBytes(IReadOnlyList<byte> data)
    {
        return data is byte[] array ? array : data.ToArray();
    }

    /// <summary>
    /// One element gives the element itself, any other count an array.
    /// </summary>
    private static object Decode<T>(ReadOnlySpan<byte> bytes, int count, int elementSize, ElementReader<T> read)
        where T : unmanaged
    {
        if (count == 1)
        {
            return read(bytes);
        }

        T[] values = new T[count];
        for (int i = 0; i < count; i++)
        {
            values[i] = read(bytes.Slice(i * elementSize, elementSize));
        }

        return values;
    }

    private static ExifValue Encode<T>(ExifValueType type, T[] values, int elementSize, ElementWriter<T> write)
    {
        byte[] data = new byte[checked(values.Length * elementSize)];
        for (int i = 0; i < values.Length; i++)
        {
            write(data.AsSpan(i * elementSize, elementSize), values[i]);
        }

        return new ExifValue(type, ref data!);
    }

    private static void WriteRational(Span<byte> bytes, ulong value)
    {
        BinaryPrimitives.WriteUInt32LittleEndian(bytes, unchecked((uint)value));
        BinaryPrimitives.WriteUInt32LittleEndian(bytes.Slice(sizeof(uint)), unchecked((uint)(value >> 32)));
    }

    /// <summary>
    /// The text up to the first zero byte, read as UTF-8; data that is no valid UTF-8 (older files
    /// that wrote their code page) is read byte for byte as Latin-1.
    /// </summary>
    private static char[] DecodeText(ReadOnlySpan<byte> bytes)
    {
        int length = bytes.IndexOf((byte)0);
        if (length >= 0)
        {
            bytes = bytes.Slice(0, length);
        }

        try
        {
            return new UTF8Encoding(false, true).GetString(bytes).ToCharArray();
        }
        catch (DecoderFallbackException)
        {
            return Encoding.Latin1.GetString(bytes).ToCharArray();
        }
    }
}
