using System;
using System.ComponentModel;
using System.Globalization;

namespace PaintDotNet.Markup;

/// <summary>
/// A type converter for a value type that parses and formats itself: text is read with
/// <see cref="IParsable{TSelf}.Parse"/> and written with <see cref="IFormattable.ToString(string?, IFormatProvider?)"/> where the type has it,
/// both with the converter's culture (the invariant English one where none is given).
/// </summary>
public sealed class ParsableTypeConverter<T>
    : TypeConverter
    where T : IParsable<T>
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) =>
        sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType) =>
        destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
    {
        if (value is string s)
        {
            return T.Parse(s, culture ?? TypeConverterHelper.InvariantEnglishUS);
        }

        return base.ConvertFrom(context, culture, value);
    }

    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is T t)
        {
            return t is IFormattable f ? f.ToString(null, culture ?? TypeConverterHelper.InvariantEnglishUS) : t.ToString();
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }
}
