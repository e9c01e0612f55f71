/*
 * Hotkey actions for the tool config strip. They step brush size and tolerance by one or by five,
 * swap or toggle the user colors, toggle pen caps and dash style, and cycle through shapes.
 */
namespace PaintDotNet.Tools;

internal enum ToolConfigStripHotKey
{
    DecrementBrushSize,
    DecrementBrushSizeBy5,
    IncrementBrushSize,
    IncrementBrushSizeBy5,
    IncrementTolerance,
    IncrementToleranceBy5,
    DecrementTolerance,
    DecrementToleranceBy5,
    SwapUserColors,
    ToggleWhichUserColor,
    TogglePenStartCap,
    TogglePenDashStyle,
    TogglePenEndCap,
    NextShape,
    PreviousShape
}
