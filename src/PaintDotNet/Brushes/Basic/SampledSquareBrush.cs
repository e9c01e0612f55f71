/*
 * Defines the built-in sampled square brush: a localized display name, a square cursor outline,
 * and a renderer that takes size, hardness, spacing and antialiasing from the tool settings.
 */
using PaintDotNet.Brushes;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D1;
using System.Collections.Generic;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;
using PaintDotNet.UI.Media;

namespace PaintDotNet.Brushes.Basic
{
    internal sealed class SampledSquareBrush
        : BuiltInBasicSampledBrush
    {
        public SampledSquareBrush()
            : base(PdnResources.GetString("SampledSquareBrush.DisplayName"))
        {
        }

        protected override Geometry OnCreateCursorUnitGeometry()
        {
            // A square centered on the origin, built by RectDouble.FromCenter with 1 as its size
            // argument.
            return new RectangleGeometry(RectDouble.FromCenter(0, 0, 1));
        }

        protected override BrushRenderer OnCreateRenderer(IReadOnlyDictionary<string, object> rendererSettings)
        {
            // Flow is fixed at 1.0. Each setting must be present and boxed as the type it is cast
            // to, or the lookup or the cast throws.
            return new SampledSquareBrushRenderer(
                (float)rendererSettings[ToolSettings.Null.Brush.Size.Path],
                (float)rendererSettings[ToolSettings.Null.Brush.Hardness.Path],
                1.0,
                (float)rendererSettings[ToolSettings.Null.Brush.Spacing.Path],
                (bool)rendererSettings[ToolSettings.Null.Antialiasing.Path]);
        }
    }
}
