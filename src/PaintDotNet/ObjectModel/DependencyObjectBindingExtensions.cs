/*
 * Attaches a WPF data binding from a path on a source object to a dependency property on a target
 * object. The three public overloads differ only in how the source value is converted: no
 * conversion, an untyped delegate, or a typed delegate. Each overload builds an `IValueConverter`
 * (or none) and forwards to the private overload, which validates the arguments, assembles the
 * `Binding` and applies it.
 */
using System;
using System.Windows;
using System.Windows.Data;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Binds a dependency property of one object to a property path on a source object through a
    /// WPF data binding, optionally passing the source value through a converter delegate.
    /// </summary>
    internal static class DependencyObjectBindingExtensions
    {
        /// <summary>
        /// Passes a null converter, so the source value reaches the target property unchanged.
        /// </summary>
        public static BindingExpressionBase SetBinding(
            this DependencyObject target,
            DependencyProperty targetProperty,
            object? source,
            PropertyPath sourcePath,
            BindingMode mode)
        {
            return SetBinding(target, targetProperty, source, sourcePath, mode, (IValueConverter?)null);
        }

        public static BindingExpressionBase SetBinding(
            this DependencyObject target,
            DependencyProperty targetProperty,
            object? source,
            PropertyPath sourcePath,
            BindingMode mode,
            Func<object, object> convertFn)
        {
            // The delegate is checked before it is wrapped, so a null `convertFn` fails here
            // rather than when the binding first converts.
            Validate.IsNotNull(convertFn, nameof(convertFn));
            return SetBinding(target, targetProperty, source, sourcePath, mode, new DelegateValueConverter(convertFn));
        }

        public static BindingExpressionBase SetBinding<TSource, TTarget>(
            this DependencyObject target,
            DependencyProperty targetProperty,
            object? source,
            PropertyPath sourcePath,
            BindingMode mode,
            Func<TSource?, TTarget?> convertFn)
        {
            Validate.IsNotNull(convertFn, nameof(convertFn));
            // The lambda casts the boxed source value to `TSource?`; a value that is not a
            // `TSource` makes this cast throw when the binding converts. The trailing `!` only
            // silences the nullability warning.
            return SetBinding(target, targetProperty, source, sourcePath, mode, new DelegateValueConverter(value => convertFn((TSource?)value)!));
        }

        private static BindingExpressionBase SetBinding(
            DependencyObject target,
            DependencyProperty targetProperty,
            object? source,
            PropertyPath sourcePath,
            BindingMode mode,
            IValueConverter? converter)
        {
            // All the public overloads share these checks; `converter` is allowed to be null.
            Validate.IsNotNull(target, nameof(target));
            Validate.IsNotNull(targetProperty, nameof(targetProperty));
            Validate.IsNotNull(sourcePath, nameof(sourcePath));

            // The values of this BindingMode are those of WPF's (TwoWay, OneWay, OneTime).
            Binding binding = new Binding();
            binding.Source = source;
            binding.Path = sourcePath.WpfPropertyPath;
            binding.Mode = (System.Windows.Data.BindingMode)mode;
            binding.Converter = converter;
            // Returns the created expression, which the caller can use to update or clear the
            // binding later.
            return BindingOperations.SetBinding(target, targetProperty, binding);
        }
    }
}
