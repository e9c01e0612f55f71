/*
 * A freezable 2D skew transform defined by two angles and a center point, all four dependency
 * properties defaulting to zero. Value reads the current properties on every access and builds a
 * Matrix3x2Double from them. It uses plain skewing when the center is the origin and skewing about
 * the center otherwise. The constructors only assign properties, so every later read goes through
 * the dependency property system.
 */
using System.Windows;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media
{
    public sealed class SkewTransform : Transform
    {
        /// <summary>
        /// The default is a boxed 0.0 from DoubleUtil.GetBoxed, the same helper the setters use
        /// when storing new values.
        /// </summary>
        public static readonly DependencyProperty AngleXProperty =
            DependencyProperty.Register(
                "AngleX",
                typeof(double),
                typeof(SkewTransform),
                new PropertyMetadata(DoubleUtil.GetBoxed(0.0)));

        public static readonly DependencyProperty AngleYProperty =
            DependencyProperty.Register(
                "AngleY",
                typeof(double),
                typeof(SkewTransform),
                new PropertyMetadata(DoubleUtil.GetBoxed(0.0)));

        public static readonly DependencyProperty CenterXProperty =
            DependencyProperty.Register(
                "CenterX",
                typeof(double),
                typeof(SkewTransform),
                new PropertyMetadata(DoubleUtil.GetBoxed(0.0)));

        public static readonly DependencyProperty CenterYProperty =
            DependencyProperty.Register(
                "CenterY",
                typeof(double),
                typeof(SkewTransform),
                new PropertyMetadata(DoubleUtil.GetBoxed(0.0)));

        public SkewTransform()
            : base()
        {
        }

        public SkewTransform(double angleX, double angleY)
            : base()
        {
            AngleX = angleX;
            AngleY = angleY;
        }

        public SkewTransform(double angleX, double angleY, double centerX, double centerY)
            : this(angleX, angleY)
        {
            CenterX = centerX;
            CenterY = centerY;
        }

        /// <summary>
        /// Supplies the blank instance that Freezable cloning then fills with the copied property
        /// values.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new SkewTransform();
        }

        public override bool IsIdentity
        {
            get
            {
                // Compares all four values against zero, so any nonzero center makes this false
                // regardless of the angles.
                return AngleX == 0.0 && AngleY == 0.0 && CenterX == 0.0 && CenterY == 0.0;
            }
        }

        public override Matrix3x2Double Value
        {
            get
            {
                // Each property is read once into a local, so the zero-center test and the matrix
                // call see the same values.
                double angleX = AngleX;
                double angleY = AngleY;

                double centerX = CenterX;
                double centerY = CenterY;

                // This is an exact comparison with 0.0. A center of (0, 0) takes the Skewing
                // branch, while any nonzero component, such as (0, 5), goes to SkewingAt.
                if (centerX == 0.0 && centerY == 0.0)
                {
                    return Matrix3x2Double.Skewing(angleX, angleY);
                }
                else
                {
                    return Matrix3x2Double.SkewingAt(angleX, angleY, centerX, centerY);
                }
            }
        }

        public double AngleX
        {
            get => (double)GetValue(AngleXProperty).NotNull();
            // The value is boxed through DoubleUtil.GetBoxed before SetValue; the getter casts the
            // stored object back after NotNull.
            set => SetValue(AngleXProperty, DoubleUtil.GetBoxed(value));
        }

        public double AngleY
        {
            get => (double)GetValue(AngleYProperty).NotNull();
            set => SetValue(AngleYProperty, DoubleUtil.GetBoxed(value));
        }

        public double CenterX
        {
            get => (double)GetValue(CenterXProperty).NotNull();
            set => SetValue(CenterXProperty, DoubleUtil.GetBoxed(value));
        }

        public double CenterY
        {
            get => (double)GetValue(CenterYProperty).NotNull();
            set => SetValue(CenterYProperty, DoubleUtil.GetBoxed(value));
        }
    }
}
