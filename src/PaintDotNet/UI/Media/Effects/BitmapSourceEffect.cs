/*
 * Exposes the Direct2D bitmap-source device effect as a dependency-object effect with six values:
 * the bitmap source itself, scale, interpolation mode, DPI correction, alpha mode and orientation.
 * Each is registered through EffectProperty.Register with an apply callback. Whenever the base
 * Effect creates or updates the device effect, it invokes the callback for every registered
 * property, copying the current value onto the device effect's Properties. The bitmap source also
 * has a validate callback that rejects disposed sources. It also has a change callback that keeps
 * a separate reference, taken with CreateRef, on whichever source is currently set.
 */
using System;
using System.Windows;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media.Effects
{
    public sealed class BitmapSourceEffect
        : Effect<BitmapSourceEffect, PaintDotNet.Direct2D1.Effects.BitmapSourceEffect, BitmapSourceProperties>
    {
        public BitmapSourceEffect()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BitmapSourceEffect();
        }

        /// <summary>
        /// Metadata takes a null default, a change callback forwarding to
        /// BitmapSourcePropertyChanged on the instance, and the apply callback. The trailing
        /// ValidateBitmapSourceProperty runs on each value being set and on the null default, which
        /// it accepts.
        /// </summary>
        public static readonly DependencyProperty BitmapSourceProperty =
            EffectProperty.Register(
                nameof(BitmapSource),
                typeof(Imaging.IBitmapSource),
                typeof(BitmapSourceEffect),
                new EffectPropertyMetadata(null, (s, e) => ((BitmapSourceEffect)s).BitmapSourcePropertyChanged(e), CreateApplyEffectPropertyCallback<Imaging.IBitmapSource>(ApplyBitmapSourceProperty)), ValidateBitmapSourceProperty);

        /// <summary>
        /// Reference held on the currently set source, created in BitmapSourcePropertyChanged and
        /// released there when the value changes; null while no source has been set.
        /// </summary>
        private Imaging.IBitmapSource? bitmapSourceRef = null;

        public Imaging.IBitmapSource? BitmapSource
        {
            get
            {
                return (Imaging.IBitmapSource?)GetValue(BitmapSourceProperty);
            }

            set
            {
                SetValue(BitmapSourceProperty, value);
            }
        }

        /// <summary>
        /// Releases the reference taken for the old value before taking one on the new value; none
        /// is taken when the new value is null. Setting A and then B leaves a held reference only
        /// on B.
        /// </summary>
        private void BitmapSourcePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            DisposableUtil.Free(ref this.bitmapSourceRef);

            Imaging.IBitmapSource? bmpSrc = (Imaging.IBitmapSource?)e.NewValue;

            if (bmpSrc is not null)
            {
                this.bitmapSourceRef = bmpSrc.CreateRef();
            }
        }

        /// <summary>
        /// Hands the property value itself, possibly null, to the device effect; the reference kept
        /// in bitmapSourceRef is not what gets passed.
        /// </summary>
        private static void ApplyBitmapSourceProperty(
            BitmapSourceEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.BitmapSourceEffect target,
            Imaging.IBitmapSource? value)
        {
            target.Properties.BitmapSource.SetValue(value);
        }

        /// <summary>
        /// Accepts null, meaning no source. Rejects anything that is not an IBitmapSource and any
        /// source whose IsDisposed is true; a false result makes SetValue throw ArgumentException
        /// and keeps the previous value.
        /// </summary>
        private static bool ValidateBitmapSourceProperty(object? value)
        {
            if (value is null)
            {
                return true;
            }
            else if (value is not Imaging.IBitmapSource)
            {
                return false;
            }
            else if (((Imaging.IBitmapSource)value).IsDisposed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Default (1, 1). Registered with only a default and an apply callback, so no change or
        /// validate callback runs.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty =
            EffectProperty.Register(
                nameof(Scale),
                typeof(Vector2Double),
                typeof(BitmapSourceEffect),
                new EffectPropertyMetadata(
                    new Vector2Double(1.0, 1.0),
                    CreateApplyEffectPropertyCallback<Vector2Double>(ApplyScaleProperty)));

        public Vector2Double Scale
        {
            get
            {
                return (Vector2Double)GetValue(ScaleProperty);
            }

            set
            {
                SetValue(ScaleProperty, value);
            }
        }

        /// <summary>
        /// Converts explicitly to Vector2Float, narrowing each component from double to float.
        /// </summary>
        private static void ApplyScaleProperty(
            BitmapSourceEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.BitmapSourceEffect target,
            Vector2Double value)
        {
            target.Properties.Scale.SetValue((Vector2Float)value);
        }

        /// <summary>
        /// Default Linear; the enum is copied onto the device effect unchanged.
        /// </summary>
        public static readonly DependencyProperty InterpolationModeProperty =
            EffectProperty.Register(
                nameof(InterpolationMode),
                typeof(Direct2D1.BitmapSourceInterpolationMode),
                typeof(BitmapSourceEffect),
                new EffectPropertyMetadata(
                    Direct2D1.BitmapSourceInterpolationMode.Linear,
                    CreateApplyEffectPropertyCallback<Direct2D1.BitmapSourceInterpolationMode>(ApplyInterpolationModeProperty)));

        public Direct2D1.BitmapSourceInterpolationMode InterpolationMode
        {
            get
            {
                return (Direct2D1.BitmapSourceInterpolationMode)GetValue(InterpolationModeProperty);
            }

            set
            {
                SetValue(InterpolationModeProperty, value);
            }
        }

        /// <summary>
        /// Like the other apply callbacks, this runs on every create or update, so the device
        /// property is rewritten with the current value even when it has not changed.
        /// </summary>
        private static void ApplyInterpolationModeProperty(
            BitmapSourceEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.BitmapSourceEffect target,
            Direct2D1.BitmapSourceInterpolationMode value)
        {
            target.Properties.InterpolationMode.SetValue(value);
        }

        /// <summary>
        /// Default false; the flag is copied as is.
        /// </summary>
        public static readonly DependencyProperty EnableDpiCorrectionProperty =
            EffectProperty.Register(
                nameof(EnableDpiCorrection),
                typeof(bool),
                typeof(BitmapSourceEffect),
                new EffectPropertyMetadata(
                    false,
                    CreateApplyEffectPropertyCallback<bool>(ApplyEnableDpiCorrectionProperty)));

        public bool EnableDpiCorrection
        {
            get
            {
                return (bool)GetValue(EnableDpiCorrectionProperty);
            }

            set
            {
                SetValue(EnableDpiCorrectionProperty, value);
            }
        }

        private static void ApplyEnableDpiCorrectionProperty(
            BitmapSourceEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.BitmapSourceEffect target,
            bool value)
        {
            target.Properties.EnableDpiCorrection.SetValue(value);
        }

        /// <summary>
        /// Default Premultiplied.
        /// </summary>
        public static readonly DependencyProperty AlphaModeProperty =
            EffectProperty.Register(
                nameof(AlphaMode),
                typeof(Direct2D1.BitmapSourceAlphaMode),
                typeof(BitmapSourceEffect),
                new EffectPropertyMetadata(
                    Direct2D1.BitmapSourceAlphaMode.Premultiplied,
                    CreateApplyEffectPropertyCallback<Direct2D1.BitmapSourceAlphaMode>(ApplyAlphaModeProperty)));

        public Direct2D1.BitmapSourceAlphaMode AlphaMode
        {
            get
            {
                return (Direct2D1.BitmapSourceAlphaMode)GetValue(AlphaModeProperty);
            }

            set
            {
                SetValue(AlphaModeProperty, value);
            }
        }

        private static void ApplyAlphaModeProperty(
            BitmapSourceEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.BitmapSourceEffect target,
            Direct2D1.BitmapSourceAlphaMode value)
        {
            target.Properties.AlphaMode.SetValue(value);
        }

        /// <summary>
        /// Default BitmapSourceOrientation.Default.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            EffectProperty.Register(
                nameof(Orientation),
                typeof(Direct2D1.BitmapSourceOrientation),
                typeof(BitmapSourceEffect),
                new EffectPropertyMetadata(
                    Direct2D1.BitmapSourceOrientation.Default,
                    CreateApplyEffectPropertyCallback<Direct2D1.BitmapSourceOrientation>(ApplyOrientationProperty)));

        public Direct2D1.BitmapSourceOrientation Orientation
        {
            get
            {
                return (Direct2D1.BitmapSourceOrientation)GetValue(OrientationProperty);
            }

            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        private static void ApplyOrientationProperty(
            BitmapSourceEffect source,
            IServiceProvider services,
            PaintDotNet.Direct2D1.Effects.BitmapSourceEffect target,
            Direct2D1.BitmapSourceOrientation value)
        {
            target.Properties.Orientation.SetValue(value);
        }
    }
}
