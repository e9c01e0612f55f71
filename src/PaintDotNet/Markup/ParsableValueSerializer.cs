using System;
using System.Windows.Markup;

namespace PaintDotNet.Markup;

/// <summary>
/// A XAML value serializer for a value type that parses and formats itself, always in the
/// invariant English culture so that saved markup reads the same on every machine.
/// </summary>
public sealed class ParsableValueSerializer<T>
    : ValueSerializer
    where T : IParsable<T>
{
    public override bool CanConvertFromString(string value, IValueSerializerContext context) => true;

    public override bool CanConvertToString(object value, IValueSerializerContext context) => value is T;

    public override object ConvertFromString(string value, IValueSerializerContext context) =>
        T.Parse(value, TypeConverterHelper.InvariantEnglishUS);

    public override string ConvertToString(object value, IValueSerializerContext context)
    {
        if (value is T t)
        {
            return t is IFormattable f ? f.ToString(null, TypeConverterHelper.InvariantEnglishUS) : t.ToString()!;
        }

        return base.ConvertToString(value, context);
    }
}
