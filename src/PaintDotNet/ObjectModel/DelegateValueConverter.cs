/*
 * Adapts a pair of delegates to WPF's IValueConverter for single-value bindings.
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
    /// This class is used to construct a data binding that uses a custom converter
    /// to customize the source value.
    /// </summary>
    internal sealed class DelegateValueConverter
        : IValueConverter
    {
        private readonly Func<object, object> convertFn;
        private readonly Func<object, object>? convertBackFn;

        public DelegateValueConverter(Func<object, object> convertFn)
            : this(convertFn, null)
        {
        }

        public DelegateValueConverter(Func<object, object> convertFn, Func<object, object>? convertBackFn)
            : base()
        {
            Validate.IsNotNull(convertFn, nameof(convertFn));

            this.convertFn = convertFn;
            this.convertBackFn = convertBackFn;
        }

        /// <summary>
        /// The value goes to convertFn as it is, including DependencyProperty.UnsetValue;
        /// targetType, parameter and culture are ignored.
        /// </summary>
        public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
            => this.convertFn(value);

        /// <summary>
        /// Without a back delegate this returns UnsetValue, which WPF treats as no value to write
        /// back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
            => this.convertBackFn is not null
              ? this.convertBackFn(value)
              : DependencyProperty.UnsetValue;
    }
}
