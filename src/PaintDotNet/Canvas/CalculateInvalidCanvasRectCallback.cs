/*
 * Delegate that takes a CanvasView and a rectangle and returns the rectangle to invalidate.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Canvas;

internal delegate RectDouble CalculateInvalidCanvasRectCallback(CanvasView canvasView, RectDouble rect);
