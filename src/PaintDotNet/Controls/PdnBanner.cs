/*
 * Draws a logo image that starts heavily blurred and sharpens over an animation on first paint,
 * stretched to fill the control over a theme-dependent background. The first OnRender starts an
 * animated opacity value moving from 0 to 1, and each change of that value invalidates the control
 * and posts a callback that forces a repaint. Each render lazily builds the logo bitmap and a
 * chain of two effects (Gaussian blur feeding an affine scale), then sets the blur amount from the
 * animated value. Device-resource invalidation frees the cached effects; a theme change also drops
 * the logo, so the next render rebuilds both.
 */
using System;
using System.Drawing;
using PaintDotNet.Animation;
using PaintDotNet.Controls;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Threading;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Controls
{
    internal sealed class PdnBanner 
        : InternalDirect2DControl
        , IOnThemeConfigChanged
    {
        /// <summary>
        /// Size the control reports until layout gives it another.
        /// </summary>
        private static readonly Size defaultSize = new Size(495, 71);

        /// <summary>
        /// Set to null to mark the logo, its bitmap and device bitmap for rebuilding on the next
        /// render.
        /// </summary>
        private ImageResource? bannerLogoImage;

        private IBitmapSource? bannerLogoBitmap;

        /// <summary>
        /// Animated from 0 to 1 once; it drives the blur amount, not a real alpha.
        /// </summary>
        private AnimatedDouble bannerLogoOpacity;
        /// <summary>
        /// Ensures the fade-in animation is started only on the first render.
        /// </summary>
        private bool animationsInitialized = false;

        /// <summary>
        /// Cached so repeated posts reuse one delegate instead of allocating a new one per value
        /// change.
        /// </summary>
        private Action? updateCallbackAction;

        /// <summary>
        /// Device-independent wrapper around the logo bitmap that the drawing context turns into a
        /// device bitmap.
        /// </summary>
        private DeviceBitmap? bannerLogoDeviceBitmap;

        /// <summary>
        /// Both effects are created and freed together, so the transform's input always refers to
        /// the current blur effect.
        /// </summary>
        private GaussianBlurEffect? blurEffect;
        private AffineTransform2DEffect? transformEffect;

        protected override Size DefaultSize => defaultSize;

        public PdnBanner()
        {
            this.bannerLogoOpacity = new AnimatedDouble(0.0);
            this.bannerLogoOpacity.ValueChanged += (s, e) => OnAnimationValueChanged();
        }

        protected override void Dispose(bool disposing)
        {
            // Freeing the animation first stops further ValueChanged callbacks during teardown.
            DisposableUtil.Free(ref this.bannerLogoOpacity, disposing);

            // Detach the source before freeing it so the device bitmap no longer refers to a freed
            // bitmap.
            if (disposing && this.bannerLogoDeviceBitmap is not null)
            {
                this.bannerLogoDeviceBitmap.BitmapSource = null;
            }

            DisposableUtil.Free(ref this.bannerLogoBitmap, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Drops effects and the logo so the next render reloads the logo image resource and
        /// rebuilds the chain.
        /// </summary>
        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            DisposableUtil.Free(ref this.transformEffect);
            DisposableUtil.Free(ref this.blurEffect);

            if (this.bannerLogoDeviceBitmap is not null)
            {
                this.bannerLogoDeviceBitmap.BitmapSource = null;
            }
            
            DisposableUtil.Free(ref this.bannerLogoBitmap);
            this.bannerLogoImage = null;
        }

        /// <summary>
        /// Classic theme with Blue or Normal scheme gives white, other Classic schemes use the form
        /// back color, and any other theme uses the system window color.
        /// </summary>
        private ColorBgra32 GetBackColor()
        {
            if (ThemeConfig.EffectiveTheme == PdnTheme.Classic)
            {
                switch (AeroColors.CurrentScheme)
                {
                    case AeroColorScheme.Blue:
                    case AeroColorScheme.Normal:
                        return Color.White;

                    default:
                        return AeroColors.FormBackColor;
                }
            }
            else
            {
                return Imaging.SystemColors.Window;
            }
        }

        /// <summary>
        /// Invalidate alone only schedules a paint; the posted Update makes the new frame appear
        /// while the animation runs.
        /// </summary>
        private void OnAnimationValueChanged()
        {
            Invalidate();

            this.updateCallbackAction ??= this.UpdateCallback;
            PdnSynchronizationContext.Instance.EnsurePosted(this.updateCallbackAction);
        }

        private void UpdateCallback()
        {
            // The posted callback runs later, so the control may be disposed or have no handle by
            // then.
            if (this.IsDisposed || !this.IsHandleCreated)
            {
                return;
            }

            Update();
        }

        /// <summary>
        /// Effects belong to a device context, so they are freed here and recreated lazily in
        /// OnRender.
        /// </summary>
        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.blurEffect);
            DisposableUtil.Free(ref this.transformEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override void OnRender(IDrawingContext dc, RectFloat clipRect)
        {
            if (!this.animationsInitialized)
            {
                this.animationsInitialized = true;

                this.bannerLogoOpacity.AnimateValueTo(1.0, 1.0, AnimationTransitionType.Smooth);
            }

            Size clientSize = ClientSize;
            var clientRect = new RectFloat(0.0f, 0.0f, clientSize.Width, clientSize.Height);

            // Runs on first render and after a theme change cleared the logo.
            if (this.bannerLogoImage is null)
            {
                var uiImageResource = UIImageResource.Get("Images.PdnBanner.Logo");
                this.bannerLogoImage = uiImageResource.ImageResource;
                this.bannerLogoBitmap = this.bannerLogoImage.Reference.CreateBitmapSourceAdapter();
                this.bannerLogoDeviceBitmap = new DeviceBitmap(this.bannerLogoBitmap);
            }

            var backColor = (ColorBgra)GetBackColor();
            dc.Fill(backColor);

            // The blur must exist before the transform effect, which takes it as input.
            if (this.blurEffect is null)
            {
                this.blurEffect = new GaussianBlurEffect(dc);
                IDeviceBitmap d2dBannerLogo = dc.GetCachedOrCreateResource(this.bannerLogoDeviceBitmap);
                this.blurEffect.Properties.Input.Set(d2dBannerLogo, true);
                this.blurEffect.Properties.Optimization.SetValue(GaussianBlurOptimization.Quality);
            }
            
            // Opacity 0 gives a blur radius of 100, 0.5 gives 50, and 1 gives 0, so the logo ends
            // sharp.
            double blurIntensity = (1.0 - this.bannerLogoOpacity.Value) * 100;
            this.blurEffect.Properties.StandardDeviation.SetValue((float)StandardDeviation.FromRadius(blurIntensity));

            if (this.transformEffect is null)
            {
                this.transformEffect = new AffineTransform2DEffect(dc);
                this.transformEffect.Properties.Input.Set(this.blurEffect, true);
                this.transformEffect.Properties.InterpolationMode.SetValue(AffineTransform2DInterpolationMode.HighQualityCubic);
            }

            // Scale factors stretch the logo to the client size; a 990x142 client with a 495x71
            // image gives a scale of 2 on both axes.
            Size imageSize = this.bannerLogoImage.Reference.Size;
            transformEffect.Properties.TransformMatrix.SetValue((Matrix3x2Float)Matrix3x2Double.Scaling(
                clientSize.Width / (double)imageSize.Width,
                clientSize.Height / (double)imageSize.Height));

            // Drawing the transform effect pulls the logo through the blur and then the scale.
            dc.DrawImage(this.transformEffect);

            base.OnRender(dc, clipRect);
        }
    }
}
