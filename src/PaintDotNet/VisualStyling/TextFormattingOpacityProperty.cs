/*
 * Wraps a single double Value as a freezable dependency resource whose default is 1.0. Values are
 * stored boxed through DoubleUtil.GetBoxed. CreateInstanceCore returns an empty instance for the
 * Freezable machinery to clone into.
 */
using PaintDotNet.ObjectModel;
using System.Windows;

namespace PaintDotNet.VisualStyling
{
    internal sealed class TextFormattingOpacityProperty
        : DependencyResource
    {
        public TextFormattingOpacityProperty()
        {
        }

        public TextFormattingOpacityProperty(double value)
        {
            Value = value;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TextFormattingOpacityProperty();
        }

        public double Value
        {
            // The registered default of 1.0 means a value is always present, so the cast after
            // NotNull is expected to succeed.
            get => (double)GetValue(ValueProperty).NotNull();
            set => SetValue(ValueProperty, DoubleUtil.GetBoxed(value));
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value),
                typeof(double),
                typeof(TextFormattingOpacityProperty),
                new PropertyMetadata(DoubleUtil.GetBoxed(1.0)));
    }
}
