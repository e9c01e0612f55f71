/*
 * Base types for brushes that render a stroke as a series of sprites, one per stroke sample. The
 * renderer is built with fixed size, flow, spacing and antialiasing settings. Subclasses report
 * each sample's sprite bounds and spacing, and they draw the samples; the base class turns flow
 * into opacity.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Brushes
{
    internal abstract class SampledBrush
        : PdnBrush
    {
        protected SampledBrush(string displayName, BrushCategory category)
            : base(displayName, category)
        {
        }
    }

    internal abstract class SampledBrushRenderer
        : BrushRenderer
    {
        protected SampledBrushRenderer(double size, double flow, double spacingPercent, bool antialiased)
            : base(size)
        {
            this.Flow = flow;
            this.SpacingPercent = spacingPercent;
            this.Antialiased = antialiased;
        }

        public double Flow { get; private set; }
        public double SpacingPercent { get; private set; }
        public bool Antialiased { get; private set; }

        public abstract RectDouble GetSpriteBounds(BrushStrokeSample sample);

        /// <summary>
        /// Takes the enumerator from the sequence and disposes of it after the generic overload has
        /// drawn every sample.
        /// </summary>
        public void RenderSamples(IDrawingContext dc, IEnumerable<BrushStrokeSample> samples)
        {
            using (var enumerator = samples.GetEnumerator())
            {
                RenderSamples(dc, enumerator);
            }
        }

        public abstract double GetSpriteSpacingPixels(double scale);

        public abstract void RenderSamples<TEnumerator>(IDrawingContext dc, TEnumerator samples)
            where TEnumerator : IEnumerator<BrushStrokeSample>;

        protected double GetFlowOpacity()
        {
            return GetFlowOpacity(Flow);
        }

        /// <summary>
        /// Opacity is the cube of flow, so low flow fades quickly: a flow of 0.5 gives 0.125 and a
        /// flow of 0.8 gives 0.512, while a flow of 1 stays 1.
        /// </summary>
        private static double GetFlowOpacity(double flow)
        {
            return flow * flow * flow;
        }
    }
}
