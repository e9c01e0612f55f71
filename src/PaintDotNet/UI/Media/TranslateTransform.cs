/*
 * Represents a translation by X and Y as a Transform. IsIdentity and Value both test the two
 * offsets for exact zero, so a translation of (0, 0) reports identity and yields the identity
 * matrix.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Windows;
using System.Windows.Media;

namespace PaintDotNet.UI.Media
{
    public sealed class TranslateTransform
        : Transform
    {
        public TranslateTransform()
        {
        }

        public TranslateTransform(double x, double y)
        {
            X = x;
            Y = y;
        }

        protected override Freezable CreateInstanceCore() => new TranslateTransform();

        public static readonly DependencyProperty XProperty =
            DependencyProperty.Register(
                nameof(X),
                typeof(double),
                typeof(TranslateTransform),
                new PropertyMetadata(0.0.Box()));

        public double X
        {
            get => (double)GetValue(XProperty).NotNull();
            set => SetValue(XProperty, value.Box());
        }

        public static readonly DependencyProperty YProperty =
            DependencyProperty.Register(
                nameof(Y),
                typeof(double),
                typeof(TranslateTransform),
                new PropertyMetadata(0.0.Box()));

        public double Y
        {
            get => (double)GetValue(YProperty).NotNull();
            set => SetValue(YProperty, value.Box());
        }
        /// <summary>
        /// Exact comparison: 0 and -0.0 count as zero, while an offset of 1e-12 does not.
        /// </summary>
        public override bool IsIdentity => X == 0 && Y == 0;

        public override Matrix3x2Double Value
        {
            get
            {
                var x = X;
                var y = Y;

                if (x == 0 && y == 0)
                {
                    return Matrix3x2Double.Identity;
                }
                else
                {
                    // Any non-zero offset builds a translation matrix; X 5 and Y -2 add 5 to x and
                    // -2 to y of each transformed point.
                    return Matrix3x2Double.Translation(x, y);
                }
            }
        }
    }
}
