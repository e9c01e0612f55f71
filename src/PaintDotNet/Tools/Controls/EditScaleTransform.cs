/*
 * Stores the state of an in-progress scale edit as dependency properties on a Transform: the final
 * matrix, the base bounds, which scale handle is in use, the X and Y factors and whether uniform
 * scaling is on. Each property has a registered default, so a new instance reads as identity, an
 * empty rect, the ScaleNW handle, factors of 1.0 and non-uniform scaling. ClampScale keeps a scale
 * factor from reaching zero without changing its sign.
 */
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System.Numerics;
using System.Windows;

namespace PaintDotNet.Tools.Controls
{
    internal sealed partial class EditScaleTransform
        : Transform
    {
        /// <summary>
        /// Moves any factor whose magnitude is below 1E-07 out to exactly 1E-07 with its sign kept,
        /// so 3E-08 becomes 1E-07, -3E-08 becomes -1E-07, and 0.5 or -2 pass through unchanged. NaN
        /// fails both comparisons and is returned as is.
        /// </summary>
        private static double ClampScale(double scale)
        {
            if (scale < 1E-07 && scale > -1E-07)
            {
                // Zero has no sign to keep, so it goes to the positive bound; negative zero also
                // compares equal to 0 and lands here.
                if (scale == 0)
                {
                    return 1E-07;
                }
                else if (scale < 0)
                {
                    return -1E-07;
                }
                else
                {
                    return 1E-07;
                }
            }

            return scale;
        }

        public EditScaleTransform()
        {
        }

        public Matrix3x2Double FinalTransform
        {
            // The value type comes back boxed from GetValue, so NotNull is applied before
            // unboxing.
            get => (Matrix3x2Double)GetValue(FinalTransformProperty).NotNull();
            set => SetValue(FinalTransformProperty, value);
        }

        /// <summary>
        /// An identity default means an unset instance maps points to themselves.
        /// </summary>
        public static readonly DependencyProperty FinalTransformProperty =
            DependencyProperty.Register(
                "FinalTransform",
                typeof(Matrix3x2Double),
                typeof(EditScaleTransform),
                new PropertyMetadata(Matrix3x2Double.Identity));

        public RectDouble BaseBounds
        {
            get => (RectDouble)GetValue(BaseBoundsProperty).NotNull();
            set => SetValue(BaseBoundsProperty, value);
        }

        public static readonly DependencyProperty BaseBoundsProperty =
            DependencyProperty.Register(
                "BaseBounds",
                typeof(RectDouble),
                typeof(EditScaleTransform),
                new PropertyMetadata(RectDouble.BoxedZero));

        public TransformHandleType ScaleHandle
        {
            get => (TransformHandleType)GetValue(ScaleHandleProperty).NotNull();
            set => SetValue(ScaleHandleProperty, value);
        }

        public static readonly DependencyProperty ScaleHandleProperty =
            DependencyProperty.Register(
                "ScaleHandle",
                typeof(TransformHandleType),
                typeof(EditScaleTransform),
                new PropertyMetadata(TransformHandleType.ScaleNW));

        public double ScaleX
        {
            get => (double)GetValue(ScaleXProperty).NotNull();
            // Values are boxed through DoubleUtil.GetBoxed, the same helper that boxes the
            // registered default below.
            set => SetValue(ScaleXProperty, DoubleUtil.GetBoxed(value));
        }

        /// <summary>
        /// ScaleX and ScaleY both default to 1.0, so nothing is scaled until a value is set.
        /// </summary>
        public static readonly DependencyProperty ScaleXProperty =
            DependencyProperty.Register(
                "ScaleX",
                typeof(double),
                typeof(EditScaleTransform),
                new PropertyMetadata(DoubleUtil.GetBoxed(1.0)));

        public double ScaleY
        {
            get => (double)GetValue(ScaleYProperty).NotNull();
            set => SetValue(ScaleYProperty, DoubleUtil.GetBoxed(value));
        }

        public static readonly DependencyProperty ScaleYProperty =
            DependencyProperty.Register(
                "ScaleY",
                typeof(double),
                typeof(EditScaleTransform),
                new PropertyMetadata(DoubleUtil.GetBoxed(1.0)));

        public bool EnableUniformScaling
        {
            get => (bool)GetValue(EnableUniformScalingProperty).NotNull();
            set => SetValue(EnableUniformScalingProperty, BooleanUtil.GetBoxed(value));
        }

        public static readonly DependencyProperty EnableUniformScalingProperty =
            DependencyProperty.Register(
                "EnableUniformScaling",
                typeof(bool),
                typeof(EditScaleTransform),
                new PropertyMetadata(BooleanUtil.GetBoxed(false)));
    }
}
