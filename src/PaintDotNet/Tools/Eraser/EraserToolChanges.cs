/*
 * Records one eraser stroke as serializable changes. The brush setting path, drawing settings,
 * input points and hair width go to the base class, and the colors and fill options are read back
 * from those captured settings. Only the choice between the primary and secondary user color is
 * stored here. The second constructor builds changes for new input points while keeping the
 * earlier changes' color choice.
 */
using PaintDotNet.Brushes;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.BrushBase;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Tools.Eraser
{
    [Serializable]
    internal sealed class EraserToolChanges
        : BrushToolChangesBase<EraserToolChanges, EraserTool>
    {
        public ColorBgra32 PrimaryColor => GetDrawingSettingValue(ToolSettings.Null.PrimaryColor);

        public ColorBgra32 SecondaryColor => GetDrawingSettingValue(ToolSettings.Null.SecondaryColor);

        /// <summary>
        /// Every value other than Primary, not just Secondary, falls through to the secondary
        /// color.
        /// </summary>
        public ColorBgra32 Color => WhichUserColor == WhichUserColor.Primary ? PrimaryColor : SecondaryColor;

        public BrushFillType BrushFillType => GetDrawingSettingValue(ToolSettings.Null.Brush.FillType);

        public System.Drawing.Drawing2D.HatchStyle HatchStyle => GetDrawingSettingValue(ToolSettings.Null.Brush.FillHatchStyle);

        public WhichUserColor WhichUserColor { get; private set; }

        public EraserToolChanges(
            string brushInfoSettingPath,
            IEnumerable<KeyValuePair<string, object?>> drawingSettingsValues,
            WhichUserColor whichUserColor,
            IEnumerable<BrushInputPoint> inputPoints,
            double currentHairWidth)
            : base(brushInfoSettingPath, drawingSettingsValues, inputPoints, currentHairWidth)
        {
            WhichUserColor = whichUserColor;
        }

        /// <summary>
        /// Copies WhichUserColor from oldChanges, so a stroke built from new points keeps the color
        /// it started with.
        /// </summary>
        public EraserToolChanges(EraserToolChanges oldChanges, IEnumerable<BrushInputPoint> newInputPoints, double currentHairWidth)
            : base(oldChanges, newInputPoints, currentHairWidth)
        {
            WhichUserColor = oldChanges.WhichUserColor;
        }
    }
}
