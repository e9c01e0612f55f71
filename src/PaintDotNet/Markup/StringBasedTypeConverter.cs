using System;
using System.ComponentModel;
using System.Globalization;

namespace PaintDotNet.Markup;

/// <summary>
/// A type converter for a value that reads itself through <see cref="IParseString{T}"/> and writes
/// itself through <see cref="IFormattable"/>, with the converter's culture (the invariant English
/// one where none is given).
/// </summary>
public sealed class StringBasedTypeConverter<T>
    : TypeConverter
    where T : struct, IParseString<T>, IFormattable
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) =>
        sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType) =>
        destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
    {
        if (value is string source)
        {
            return default(T).Parse(source, culture ?? TypeConverterHelper.InvariantEnglishUS);
        }

        return base.ConvertFrom(context, culture, value);
    }

    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is T t)
        {
            return t.ToString(null, culture ?? TypeConverterHelper.InvariantEnglishUS);
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }
}
