using System;

namespace PaintDotNet.Tools;

/// <summary>
/// The items a tool shows on the tool bar's configuration strip (its settings the user can change
/// there); a tool combines the flags of the items it uses.
/// </summary>
[Flags]
internal enum ToolBarConfigItems
    : uint
{
    None = 0,
    Antialiasing = 1 << 0,
    BlendMode = 1 << 1,
    BrushFill = 1 << 2,
    BrushSize = 1 << 3,
    FloodMode = 1 << 4,
    GammaMode = 1 << 5,
    Gradient = 1 << 6,
    LineCurveShapeType = 1 << 7,
    PenDashStyle = 1 << 8,
    PenEndCap = 1 << 9,
    PenStartCap = 1 << 10,
    Radius = 1 << 11,
    Resampling = 1 << 12,
    SampleImageOrLayer = 1 << 13,
    SelectionRenderingQuality = 1 << 14,
    ShapeDrawType = 1 << 15,
    Tolerance = 1 << 16,
}
