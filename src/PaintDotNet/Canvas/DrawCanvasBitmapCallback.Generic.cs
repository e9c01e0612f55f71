/*
 * Generic delegate that draws a source rectangle of a device bitmap into a drawing context at a
 * tile offset and a draw offset. Caller state is passed as an in (readonly reference) argument.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Canvas;

internal delegate void DrawCanvasBitmapCallback<TContext>(
    IDrawingContext dc,
    IDeviceBitmap bitmap,
    Point2Int32 tileOffset,
    Point2Int32 drawOffset,
    RectFloat srcRect,
    in TContext context);
