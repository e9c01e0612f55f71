/*
 * Turns a string into a Geometry for type-conversion callers such as markup loading. Strings go to
 * Geometry.Parse, while every other source type, and every conversion out, falls back to the
 * TypeConverter base behavior.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Markup;
using System.Xaml;

namespace PaintDotNet.UI.Media
{
    internal sealed class GeometryConverter
        : TypeConverter
    {
        public GeometryConverter()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
        {
            return sourceType == typeof(string) ||
                base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }

        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value)
        {
            // A null value is rejected with the base class's standard conversion exception, rather
            // than being passed on to the base conversion.
            if (value is null)
            {
                throw GetConvertFromException(value);
            }

            if (value is string svg)
            {
                return Geometry.Parse(svg);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
