using PaintDotNet.Direct2D1;
using PaintDotNet.UI.Media;
using System.Windows;

namespace PaintDotNet.Tools.Media
{
    /// <summary>
    /// The base of the drawings of the tools' handles: a derived drawing puts what it draws into
    /// DrawingGroup, sized by EffectiveDiameter and stroked with Thickness, Foreground and
    /// Background (bound from here); this renders that group and takes its bounds as its own. The
    /// group is held in a property of this drawing, so a change in it is a change of this drawing
    /// (the canvas layer that shows the handle redraws).
    /// </summary>
    internal abstract class HandleDrawing
        : PaintDotNet.UI.Media.Drawing
    {
        public static readonly DependencyProperty EffectiveDiameterProperty =
            DependencyProperty.Register(
                nameof(EffectiveDiameter),
                typeof(double),
                typeof(HandleDrawing),
                new PropertyMetadata(DoubleUtil.GetBoxed(1.0)));

        /// <summary>
        /// The width, in the units the handle is drawn in, that a unit-sized handle geometry is
        /// scaled to.
        /// </summary>
        public double EffectiveDiameter
        {
            get => (double)GetValue(EffectiveDiameterProperty).NotNull();
            set => SetValue(EffectiveDiameterProperty, DoubleUtil.GetBoxed(value));
        }

        public static readonly DependencyProperty ThicknessProperty =
            DependencyProperty.Register(
                nameof(Thickness),
                typeof(double),
                typeof(HandleDrawing),
                new PropertyMetadata(DoubleUtil.GetBoxed(1.0)));

        public double Thickness
        {
            get => (double)GetValue(ThicknessProperty).NotNull();
            set => SetValue(ThicknessProperty, DoubleUtil.GetBoxed(value));
        }

        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register(
                nameof(Foreground),
                typeof(Brush),
                typeof(HandleDrawing),
                new PropertyMetadata(null));

        public Brush? Foreground
        {
            get => (Brush?)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register(
                nameof(Background),
                typeof(Brush),
                typeof(HandleDrawing),
                new PropertyMetadata(null));

        public Brush? Background
        {
            get => (Brush?)GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        private static readonly DependencyProperty DrawingGroupProperty =
            DependencyProperty.Register(
                nameof(DrawingGroup),
                typeof(DrawingGroup),
                typeof(HandleDrawing),
                new PropertyMetadata(null));

        protected HandleDrawing()
        {
            SetValue(DrawingGroupProperty, new DrawingGroup());
        }

        protected DrawingGroup DrawingGroup => (DrawingGroup)GetValue(DrawingGroupProperty).NotNull();

        protected override void OnRender(IDrawingContext dc)
        {
            this.DrawingGroup.Render(dc);
        }

        protected override Geometry CreateClip()
        {
            return this.DrawingGroup.GetClip();
        }
    }
}
