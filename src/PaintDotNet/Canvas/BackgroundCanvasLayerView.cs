/*
 * Draws the viewport area outside the visible canvas: solid background bands and, when the
 * drop-shadow setting is on, a Gaussian shadow in strips hugging the canvas edges. Drawing happens
 * in viewport pixels under an identity transform. The background color, shadow rectangle and
 * falloff constants are packed into a ShadowShader, and one effect instance draws each strip that
 * meets the clip rectangle. The effect is a device resource that is created lazily and freed when
 * device resources are invalidated. The base rendering runs last.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.VisualStyling;
using System;
using System.Runtime.CompilerServices;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;

#nullable enable

namespace PaintDotNet.Canvas
{
    internal sealed partial class BackgroundCanvasLayerView
        : CanvasLayerView<BackgroundCanvasLayerView, BackgroundCanvasLayer>
    {
        /// <summary>
        /// Built on first shadowed render and reused until device resources are invalidated.
        /// </summary>
        private PixelShaderEffect<ShadowShader>? shadowEffect;
        /// <summary>
        /// The shadow radius in pixels is the sum of both radii after DIP-to-pixel conversion.
        /// </summary>
        private double outsetRadiusDips = 1.0;
        private double insetRadiusDips = 0.5;

        public BackgroundCanvasLayerView(BackgroundCanvasLayer owner, CanvasView canvasView)
            : base(owner, canvasView)
        {
        }

        public double OutsetRadiusDips
        {
            get => this.outsetRadiusDips;

            // Invalidating the owner makes the new radius take effect on the next render.
            set
            {
                this.outsetRadiusDips = value;
                this.Owner.Invalidate();
            }
        }

        public double InsetRadiusDips
        {
            get => this.insetRadiusDips;

            set
            {
                this.insetRadiusDips = value;
                this.Owner.Invalidate();
            }
        }

        protected override void OnInvalidateDeviceResources()
        {
            // The effect belongs to the current device, so it is released here and rebuilt in
            // OnRender.
            DisposableUtil.Free(ref this.shadowEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override void OnRender(IDrawingContext dc, RectDouble canvasClipRect)
        {
            RectInt32 canvasRectVisible = this.CanvasView.GetCanvasViewportPixelBounds();
            RectDouble clipRectViewport = this.CanvasView.ConvertCanvasToViewport(canvasClipRect);

            // Int32Bound of this rectangle gives the right and bottom edges that the background
            // bands extend to.
            RectDouble viewportRect = new RectDouble(Point2Double.Zero, this.CanvasView.ViewportSize);
            RectInt32 viewportRectBound = viewportRect.Int32Bound;

            // An identity transform lets the integer viewport rectangles below map directly to
            // pixels, which is also what the shader's scene position measures.
            using (dc.PushTransform(in Matrix3x2Float.IdentityV))
            {
                var colorContext = this.CanvasView.ColorContext;

                // Solid background
                var bgColor = VisualStylingService.Instance.Canvas.BackgroundColor;
                var bgColorRgb = colorContext.TranslateColor(bgColor);

                // The two full-width rows take the corners, so topOutside (left of the canvas) and
                // rightOutside only span the canvas height.
                RectInt32 topOutside = RectInt32.FromEdges(0, canvasRectVisible.Top, canvasRectVisible.Left, canvasRectVisible.Bottom);
                RectInt32 topRow = RectInt32.FromEdges(0, 0, viewportRectBound.Right, canvasRectVisible.Top);
                RectInt32 rightOutside = RectInt32.FromEdges(canvasRectVisible.Right, canvasRectVisible.Top, viewportRectBound.Right, canvasRectVisible.Bottom);
                RectInt32 bottomRow = RectInt32.FromEdges(0, canvasRectVisible.Bottom, viewportRectBound.Right, viewportRectBound.Bottom);

                // Aliased clipping keeps band edges on whole pixels, so adjacent bands neither
                // overlap nor leave seams.
                Clear(dc, topOutside, AntialiasMode.Aliased, bgColorRgb);
                Clear(dc, topRow, AntialiasMode.Aliased, bgColorRgb);
                Clear(dc, rightOutside, AntialiasMode.Aliased, bgColorRgb);
                Clear(dc, bottomRow, AntialiasMode.Aliased, bgColorRgb);

                if (AppSettings.Instance.Canvas.EnableDropShadow.Value)
                {
                    double outsetPixels = UIScaleFactor.Current.ConvertDipsToPixels(this.OutsetRadiusDips);
                    double insetPixels = UIScaleFactor.Current.ConvertDipsToPixels(this.InsetRadiusDips);
                    // For example, the default radii at scale 1 give 1.5 pixels, so shadowRadiusI
                    // is 2.
                    double shadowRadius = outsetPixels + insetPixels;
                    int shadowRadiusI = (int)Math.Ceiling(shadowRadius);
                    double sigma = StandardDeviation.FromRadius(shadowRadius);

                    // As with the background, the top and bottom strips extend by the radius past
                    // both sides to cover the corners, and the side strips span only the canvas
                    // height.
                    RectInt32 leftShadowRect = RectInt32.FromEdges(canvasRectVisible.Left - shadowRadiusI, canvasRectVisible.Top, canvasRectVisible.Left, canvasRectVisible.Bottom);
                    RectInt32 topShadowRect = RectInt32.FromEdges(canvasRectVisible.Left - shadowRadiusI, canvasRectVisible.Top - shadowRadiusI, canvasRectVisible.Right + shadowRadiusI, canvasRectVisible.Top);
                    RectInt32 rightShadowRect = RectInt32.FromEdges(canvasRectVisible.Right, canvasRectVisible.Top, canvasRectVisible.Right + shadowRadiusI, canvasRectVisible.Bottom);
                    RectInt32 bottomShadowRect = RectInt32.FromEdges(canvasRectVisible.Left - shadowRadiusI, canvasRectVisible.Bottom, canvasRectVisible.Right + shadowRadiusI, canvasRectVisible.Bottom + shadowRadiusI);

                    var shadowColorRgba = colorContext.TranslateColor(DropShadowRenderer.DefaultColor);
                    var shadowColorPrgba = shadowColorRgba.ToPremultiplied();

                    // Shrinking the canvas bounds by the inset makes the shadow's zero-distance
                    // region end insetPixels inside the canvas edge, so the falloff has started by
                    // the time it reaches the strips.
                    var shadowInnerRectDips = (RectFloat)RectDouble.Inflate(canvasRectVisible, -insetPixels, -insetPixels);

                    // BitCast reinterprets the color structs as shader vectors, which relies on
                    // matching float layouts. The reciprocals are computed once here instead of
                    // per pixel.
                    var shadowConstants = new ShadowShader(
                        Unsafe.BitCast<ColorRgb96Float, Float3>(bgColorRgb),
                        new Float4(shadowInnerRectDips.Left, shadowInnerRectDips.Top, shadowInnerRectDips.Right, shadowInnerRectDips.Bottom),
                        Unsafe.BitCast<ColorPrgba128Float, Float4>(shadowColorPrgba),
                        (float)(1 / (2 * sigma * sigma)),
                        (float)(1 / Math.Sqrt(Math.Tau * sigma * sigma)),
                        (float)(1 / MathUtil.Gauss(0, sigma)));

                    this.shadowEffect ??= new PixelShaderEffect<ShadowShader>(dc);
                    this.shadowEffect.Properties.Constants.SetValue(in shadowConstants);

                    {
                        // Strips outside the clip rectangle are skipped.
                        if (clipRectViewport.IntersectsWith(leftShadowRect))
                        {
                            // The target offset equals the source rectangle's location, so shader
                            // scene positions match viewport pixels. BoundedSourceCopy replaces
                            // the pixels in the strip, which works because the shader already
                            // mixes in the background and outputs alpha 1.
                            dc.DrawImage(
                                this.shadowEffect,
                                leftShadowRect.Location,
                                leftShadowRect,
                                InterpolationMode.Linear,
                                CompositeMode.BoundedSourceCopy);
                        }

                        if (clipRectViewport.IntersectsWith(topShadowRect))
                        {
                            dc.DrawImage(
                                this.shadowEffect,
                                topShadowRect.Location,
                                topShadowRect,
                                InterpolationMode.Linear,
                                CompositeMode.BoundedSourceCopy);
                        }

                        if (clipRectViewport.IntersectsWith(rightShadowRect))
                        {
                            dc.DrawImage(
                                this.shadowEffect,
                                rightShadowRect.Location,
                                rightShadowRect,
                                InterpolationMode.Linear,
                                CompositeMode.BoundedSourceCopy);
                        }

                        if (clipRectViewport.IntersectsWith(bottomShadowRect))
                        {
                            dc.DrawImage(
                                this.shadowEffect,
                                bottomShadowRect.Location,
                                bottomShadowRect,
                                InterpolationMode.Linear,
                                CompositeMode.BoundedSourceCopy);
                        }
                    }
                }

                // Runs after the background and shadow so that anything the base draws sits on top
                // of them.
                base.OnRender(dc, canvasClipRect);
            }
        }

        /// <summary>
        /// The axis-aligned clip confines Clear, which otherwise fills the whole target, to rect. A
        /// null color is passed through unchanged.
        /// </summary>
        private static void Clear(
            IDeviceContext dc,
            RectInt32 rect,
            AntialiasMode aaMode,
            ColorRgba128Float? color = null)
        {
            using (dc.UseAxisAlignedClip(rect, aaMode))
            {
                dc.Clear(color);
            }
        }
    }
}
