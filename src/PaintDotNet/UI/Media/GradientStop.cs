/*
 * A gradient stop held as dependency properties: a color and an offset along the gradient axis. It
 * converts explicitly to the Direct2D stop struct.
 */
using System.Windows;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media
{
    internal sealed class GradientStop
        : DependencyResource
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            nameof(Color),
            typeof(ColorRgba128Float),
            typeof(Media.GradientStop),
            new PropertyMetadata(ColorRgba128Float.Transparent));

        /// <summary>
        /// Defaults to 0.0. The value is not range-checked here, so an offset outside 0 to 1 passes
        /// through to the conversion unchanged.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(
            nameof(Offset),
            typeof(double),
            typeof(Media.GradientStop),
            new PropertyMetadata(0.0));

        public GradientStop()
        {
        }

        public GradientStop(
            ColorRgba128Float color,
            double offset)
        {
            this.Color = color;
            this.Offset = offset;
        }

        /// <summary>
        /// The offset is narrowed from double to float. A null stop converts to the default struct,
        /// which has offset 0 and an all-zero color.
        /// </summary>
        public static explicit operator Direct2D1.GradientStop(Media.GradientStop gradientStop)
        {
            return
                gradientStop is not null
                ? new Direct2D1.GradientStop((float)gradientStop.Offset, gradientStop.Color)
                : default;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new GradientStop();
        }

        public ColorRgba128Float Color
        {
            get => (ColorRgba128Float)this.GetValue(ColorProperty).NotNull();
            set => this.SetValue(ColorProperty, value);
        }

        public double Offset
        {
            get => (double)this.GetValue(OffsetProperty).NotNull();
            set => this.SetValue(OffsetProperty, value.GetBoxed());
        }
    }
}
