/*
 * Keeps a canvas layer in step with canvas styling and the drop-shadow setting, and sets up the
 * per-view objects it creates. The constructor subscribes to both sources, each change invalidates
 * the layer, and Dispose removes both subscriptions. When a canvas view registers, the layer gives
 * it padding around the canvas extent, and each view the layer creates gets the shadow's outset
 * and inset radii.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1.Canvas;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using System;

namespace PaintDotNet.Canvas
{
    internal sealed class BackgroundCanvasLayer
        : CanvasLayer<BackgroundCanvasLayer, BackgroundCanvasLayerView>
    {
        private const double shadowScale = 1.0;
        private const double shadowOutsetRadiusDips = 3.0;
        private const double shadowInsetRadiusDips = 1.5;
        /// <summary>
        /// Padding in DIPs, converted to pixels with the current UI scale factor when a view
        /// registers, and used for both width and height.
        /// </summary>
        private const double canvasExtentPaddingDips = 9.0;

        public BackgroundCanvasLayer()
        {
            VisualStylingService.Instance.Canvas.Changed += OnCanvasVisualStylingChanged;
            AppSettings.Instance.Canvas.EnableDropShadow.ValueChangedT += OnAppSettingsCanvasEnableDropShadowChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                VisualStylingService.Instance.Canvas.Changed -= OnCanvasVisualStylingChanged;
                AppSettings.Instance.Canvas.EnableDropShadow.ValueChangedT -= OnAppSettingsCanvasEnableDropShadowChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The styling service is a long-lived instance, so if this handler still fires after
        /// disposal it removes itself on that call; Invalidate runs either way.
        /// </summary>
        private void OnCanvasVisualStylingChanged(object? sender, EventArgs e)
        {
            if (IsDisposed)
            {
                VisualStylingService.Instance.Canvas.Changed -= OnCanvasVisualStylingChanged;
            }

            Invalidate();
        }

        /// <summary>
        /// Works the same way as the styling handler; the new value in e is not read, and any
        /// change to the setting invalidates the layer.
        /// </summary>
        private void OnAppSettingsCanvasEnableDropShadowChanged(object? sender, SettingValueChangedEventArgs<bool> e)
        {
            if (IsDisposed)
            {
                AppSettings.Instance.Canvas.EnableDropShadow.ValueChangedT -= OnAppSettingsCanvasEnableDropShadowChanged;
            }

            Invalidate();
        }

        protected override void OnViewRegistered(CanvasView canvasView)
        {
            var paddingPx = UIScaleFactor.Current.ConvertDipsToPixels(canvasExtentPaddingDips);
            canvasView.CanvasExtentPadding = new SizeDouble(paddingPx, paddingPx);

            base.OnViewRegistered(canvasView);
        }

        /// <summary>
        /// Each new view gets the shadow radii in DIPs: 3 outward and 1.5 inward.
        /// </summary>
        protected override BackgroundCanvasLayerView OnTryCreateCanvasLayerView(CanvasView canvasView)
        {
            return new BackgroundCanvasLayerView(this, canvasView)
            {
                OutsetRadiusDips = shadowOutsetRadiusDips,
                InsetRadiusDips = shadowInsetRadiusDips
            };
        }
    }
}
