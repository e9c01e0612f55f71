using System;
using System.Windows.Markup;

namespace PaintDotNet.Markup;

/// <summary>
/// A XAML value serializer for a value that reads itself through <see cref="IParseString{T}"/>,
/// always in the invariant English culture so that saved markup reads the same on every machine.
/// </summary>
public sealed class StringBasedValueSerializer<T>
    : ValueSerializer
    where T : struct, IParseString<T>, IFormattable
{
    public override bool CanConvertFromString(string value, IValueSerializerContext context) => true;

    public override bool CanConvertToString(object value, IValueSerializerContext context) => value is T;

    public override object ConvertFromString(string value, IValueSerializerContext context) =>
        default(T).Parse(value, TypeConverterHelper.InvariantEnglishUS);

    public override string ConvertToString(object value, IValueSerializerContext context) =>
        value is T t ? t.ToString(null, TypeConverterHelper.InvariantEnglishUS) : base.ConvertToString(value, context);
}
