/*
 * Adapts a pair of delegates to WPF's IMultiValueConverter, so a multi-binding can combine its
 * source values without a dedicated converter class. Convert and ConvertBack keep
 * DependencyProperty.UnsetValue away from the delegates.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// This class is used to construct a binding that uses a custom converter
    /// to customize the source values.
    /// </summary>
    internal sealed class DelegateMultiValueConverter
        : IMultiValueConverter
    {
        private readonly Func<object[], object> convertFn;
        /// <summary>
        /// Optional; when null, ConvertBack returns null for any value that is set.
        /// </summary>
        private readonly Func<object, object[]>? convertBackFn;

        public DelegateMultiValueConverter(Func<object[], object> convertFn)
            : this(convertFn, null)
        {
        }

        public DelegateMultiValueConverter(Func<object[], object> convertFn, Func<object, object[]>? convertBackFn)
            : base()
        {
            Validate.IsNotNull(convertFn, nameof(convertFn));

            this.convertFn = convertFn;
            this.convertBackFn = convertBackFn;
        }

        public object Convert(
            object[] values,
            Type targetType,
            object? parameter,
            CultureInfo culture)
        {
            // If any input is still unresolved, the result is UnsetValue and convertFn is not
            // called; for example, values { 5, UnsetValue } yield UnsetValue.
            for (int i = 0; i < values.Length; ++i)
            {
                if (values[i] == DependencyProperty.UnsetValue)
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            return this.convertFn(values);
        }

        public object[]? ConvertBack(
            object value,
            Type[] targetTypes,
            object? parameter,
            CultureInfo culture)
        {
            // An unset value maps to one UnsetValue per target type, so three target types give a
            // three-element array of UnsetValue.
            if (value == DependencyProperty.UnsetValue)
            {
                object[] unsetValues = new object[targetTypes.Length];

                for (int i = 0; i < unsetValues.Length; ++i)
                {
                    unsetValues[i] = DependencyProperty.UnsetValue;
                }

                return unsetValues;
            }
            else if (this.convertBackFn is not null)
            {
                // The delegate receives only the value; targetTypes, parameter and culture are not
                // passed on.
                return this.convertBackFn(value);
            }
            else
            {
                return null;
            }
        }
    }
}
