/*
 * Holds immutable settings for drawing a selection: an optional interior fill color, an optional
 * two-color dashed outline, and its animation.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Canvas;

internal sealed record SelectionDrawingParameters(
    bool IsInteriorFilled,
    LinearColorA InteriorColor,
    bool IsOutlineEnabled,
    LinearColorA OutlineDash1Color,
    LinearColorA OutlineDash2Color,
    SelectionAnimationMode OutlineAnimationMode);
