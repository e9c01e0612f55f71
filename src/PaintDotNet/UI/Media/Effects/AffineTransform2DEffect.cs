/*
 * Wraps the Direct2D affine-transform device effect as a dependency-object effect with four
 * settable values: interpolation mode, border mode, transform and sharpness. Each value is a
 * DependencyProperty registered through EffectProperty.Register, with EffectPropertyMetadata that
 * carries an apply callback built from a private static method. When the base Effect creates or
 * updates its device effect, it enumerates the properties registered for this type and its bases
 * and calls each callback. Each callback copies the current value onto the matching Properties
 * entry of the device effect. All four values are copied on every update, not only the ones that
 * changed.
 */
using System;
using System.Windows;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media.Effects
{
    public sealed class AffineTransform2DEffect
        : SingleInputEffect<AffineTransform2DEffect, PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect, AffineTransform2DProperties>
    {
        public AffineTransform2DEffect()
        {
        }

        /// <summary>
        /// Returns a fresh, default-valued instance for Freezable's cloning; property values are
        /// copied by the freezable machinery, not here.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new AffineTransform2DEffect();
        }

        /// <summary>
        /// Default Linear. The second metadata argument is null, so no change callback runs; the
        /// value reaches the device effect only through the apply callback.
        /// </summary>
        public static readonly DependencyProperty InterpolationModeProperty =
            EffectProperty.Register(
                nameof(InterpolationMode),
                typeof(AffineTransform2DInterpolationMode),
                typeof(AffineTransform2DEffect),
                new EffectPropertyMetadata(
                    AffineTransform2DInterpolationMode.Linear,
                    null,
                    CreateApplyEffectPropertyCallback<AffineTransform2DInterpolationMode>(ApplyInterpolationModeProperty)));

        public AffineTransform2DInterpolationMode InterpolationMode
        {
            get
            {
                return (AffineTransform2DInterpolationMode)GetValue(InterpolationModeProperty);
            }

            set
            {
                SetValue(InterpolationModeProperty, value);
            }
        }

        /// <summary>
        /// Called with the effective value each time the device effect is created or updated; the
        /// enum is passed through unchanged.
        /// </summary>
        private static void ApplyInterpolationModeProperty(
            AffineTransform2DEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect target,
            AffineTransform2DInterpolationMode value)
        {
            target.Properties.InterpolationMode.SetValue(value);
        }

        public static readonly DependencyProperty BorderModeProperty =
            EffectProperty.Register(
                nameof(BorderMode),
                typeof(BorderMode),
                typeof(AffineTransform2DEffect),
                new EffectPropertyMetadata(
                    BorderMode.Soft,
                    null,
                    CreateApplyEffectPropertyCallback<BorderMode>(ApplyBorderModeProperty)));

        public BorderMode BorderMode
        {
            get
            {
                return (BorderMode)GetValue(BorderModeProperty);
            }

            set
            {
                SetValue(BorderModeProperty, value);
            }
        }

        private static void ApplyBorderModeProperty(
            AffineTransform2DEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect target,
            BorderMode value)
        {
            target.Properties.BorderMode.SetValue(value);
        }

        /// <summary>
        /// Default is Transform.Identity. Unlike the other properties, this metadata also supplies
        /// Transform.CoerceTransformPropertyCallback, so the apply callback receives the coerced
        /// value that GetValue returns.
        /// </summary>
        public static readonly DependencyProperty TransformProperty =
            EffectProperty.Register(
                nameof(Transform),
                typeof(UI.Media.Transform),
                typeof(AffineTransform2DEffect),
                new EffectPropertyMetadata(
                    Media.Transform.Identity,
                    null,
                    Media.Transform.CoerceTransformPropertyCallback,
                    CreateApplyEffectPropertyCallback<UI.Media.Transform>(ApplyTransformProperty)));

        public UI.Media.Transform Transform
        {
            get
            {
                return (UI.Media.Transform)GetValue(TransformProperty);
            }

            set
            {
                SetValue(TransformProperty, value);
            }
        }

        /// <summary>
        /// Takes the transform's Value and converts it explicitly to Matrix3x2Float before storing
        /// it; with no value set, the Identity default is what gets converted.
        /// </summary>
        private static void ApplyTransformProperty(
            AffineTransform2DEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect target,
            Media.Transform value)
        {
            Matrix3x2Float m = (Matrix3x2Float)value.Value;
            target.Properties.TransformMatrix.SetValue(m);
        }

        /// <summary>
        /// Default 1.0. This metadata overload takes only a default and an apply callback, with no
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty SharpnessProperty =
            EffectProperty.Register(
                nameof(Sharpness),
                typeof(double),
                typeof(AffineTransform2DEffect),
                new EffectPropertyMetadata(
                    1.0,
                    CreateApplyEffectPropertyCallback<double>(ApplySharpnessProperty)));

        public double Sharpness
        {
            get
            {
                return (double)GetValue(SharpnessProperty);
            }

            set
            {
                SetValue(SharpnessProperty, value);
            }
        }

        /// <summary>
        /// Narrows the double to float for the device property; for example 0.1 becomes the nearest
        /// float, about 0.100000001, and 1.0 stays exactly 1.0.
        /// </summary>
        private static void ApplySharpnessProperty(
            AffineTransform2DEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect target,
            double value)
        {
            target.Properties.Sharpness.SetValue((float)value);
        }
    }
}
