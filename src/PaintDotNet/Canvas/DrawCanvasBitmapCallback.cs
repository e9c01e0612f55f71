/*
 * Declares a callback that receives a device bitmap, a tile offset and a source rectangle.
 */
using PaintDotNet.Rendering;

#nullable enable

namespace PaintDotNet.Canvas
{
    internal delegate void DrawCanvasBitmapCallback(PaintDotNet.Direct2D1.IDeviceBitmap bitmap, Point2Int32 tileOffset, RectFloat srcRect);
}
