using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;

namespace PaintDotNet.Brushes.Basic
{
    /// <summary>
    /// Stamps a shape of the brush's size at each sample (DrawHardShape draws it hard-edged into
    /// the given bounds), with the flow's opacity, in opaque white, so that what it draws is the
    /// stroke's coverage. With a hardness below 1 the edge fades: the outer (1 - hardness) of the
    /// radius is drawn as nested shapes from the full size inwards, each adding the same opacity,
    /// so the coverage climbs from the rim to the flow's opacity at the hard core.
    /// </summary>
    internal abstract class BasicSampledBrushRenderer
        : SampledBrushRenderer
    {
        /// <summary>
        /// The most nested shapes that make a soft edge.
        /// </summary>
        private const int maxSoftEdgeSteps = 16;

        protected BasicSampledBrushRenderer(double size, double hardness, double flow, double spacingPercent, bool antialiased)
            : base(size, flow, spacingPercent, antialiased)
        {
            this.Hardness = Math.Clamp(hardness, 0.0, 1.0);
        }

        public double Hardness { get; private set; }

        /// <summary>
        /// Fills the shape inscribed in bounds.
        /// </summary>
        protected abstract void DrawHardShape(IDrawingContext dc, RectDouble bounds, IDeviceBrush brush, bool highQuality);

        /// <summary>
        /// A square of the brush size times the sample's scale, centred on the sample.
        /// </summary>
        public override RectDouble GetSpriteBounds(BrushStrokeSample sample)
        {
            return RectDouble.FromCenter(sample.Center, this.Size * sample.Scale);
        }

        /// <summary>
        /// The spacing is a share of the stamp's diameter.
        /// </summary>
        public override double GetSpriteSpacingPixels(double scale)
        {
            return this.Size * scale * this.SpacingPercent;
        }

        public override void RenderSamples<TEnumerator>(IDrawingContext dc, TEnumerator samples)
        {
            ArgumentNullException.ThrowIfNull(dc);

            double flowOpacity = GetFlowOpacity();

            if (flowOpacity <= 0)
            {
                return;
            }

            using ISolidColorBrush brush = dc.CreateSolidColorBrush(new ColorRgba128Float(1, 1, 1, 1));
            using (dc.UseAntialiasMode(this.Antialiased ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased))
            {
                while (samples.MoveNext())
                {
                    RenderSample(dc, samples.Current, brush, flowOpacity);
                }
            }
        }

        private void RenderSample(IDrawingContext dc, BrushStrokeSample sample, ISolidColorBrush brush, double flowOpacity)
        {
            RectDouble bounds = GetSpriteBounds(sample);

            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            bool highQuality = this.Antialiased;
            double softWidth = (1.0 - this.Hardness) * bounds.Width / 2;

            if (softWidth <= 0)
            {
                brush.Opacity = (float)flowOpacity;
                DrawHardShape(dc, bounds, brush, highQuality);
                return;
            }

            // One step a pixel of the soft edge's width, at most maxSoftEdgeSteps. The core (at
            // the hardness's share of the size) is under every step, so it ends at flowOpacity:
            // 1 - (1 - stepOpacity)^steps == flowOpacity.
            int steps = Math.Clamp((int)Math.Ceiling(softWidth), 1, maxSoftEdgeSteps);
            double stepOpacity = 1.0 - Math.Pow(1.0 - flowOpacity, 1.0 / steps);
            brush.Opacity = (float)stepOpacity;
            Point2Double center = bounds.Center;

            for (int i = 0; i < steps; ++i)
            {
                // From the full size (i = 0) in to the core (i = steps - 1 at hardness, or a
                // sliver when hardness is 0).
                double t = (double)i / steps;
                double shapeScale = 1.0 - (1.0 - this.Hardness) * t;
                RectDouble stepBounds = RectDouble.FromCenter(center, bounds.Width * shapeScale, bounds.Height * shapeScale);
                DrawHardShape(dc, stepBounds, brush, highQuality);
            }
        }
    }
}
