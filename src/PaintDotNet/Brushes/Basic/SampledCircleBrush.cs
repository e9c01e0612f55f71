/*
 * Defines the built-in sampled circle brush: a localized display name, a circular cursor outline,
 * and a renderer built from the current tool settings.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D1;
using System.Collections.Generic;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;
using PaintDotNet.UI.Media;

namespace PaintDotNet.Brushes.Basic
{
    internal sealed class SampledCircleBrush
        : BuiltInBasicSampledBrush
    {
        public SampledCircleBrush()
            : base(PdnResources.GetString("SampledCircleBrush.DisplayName"))
        {
        }

        protected override Geometry OnCreateCursorUnitGeometry()
        {
            // A circle centered on the origin with radius 0.5, so its diameter is 1.
            return new EllipseGeometry(new EllipseDouble(0, 0, 0.5));
        }

        protected override BrushRenderer OnCreateRenderer(IReadOnlyDictionary<string, object> rendererSettings)
        {
            // Each setting is unboxed as its cast type, and a missing key or a differently boxed
            // value throws; size, hardness and spacing are widened from float to double, and flow
            // is fixed at 1.0.
            return new SampledCircleBrushRenderer(
                (float)rendererSettings[ToolSettings.Null.Brush.Size.Path],
                (float)rendererSettings[ToolSettings.Null.Brush.Hardness.Path],
                1.0,
                (float)rendererSettings[ToolSettings.Null.Brush.Spacing.Path],
                (bool)rendererSettings[ToolSettings.Null.Antialiasing.Path]);
        }
    }
}
