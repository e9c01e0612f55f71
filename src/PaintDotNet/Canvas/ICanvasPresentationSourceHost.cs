/*
 * Host of a canvas presentation source: it reports the canvas size and an optional refresh rate,
 * accepts a cursor, takes focus requests, and updates.
 */
using PaintDotNet.Rendering;
using PaintDotNet.UI.Input;

namespace PaintDotNet.Canvas;

internal interface ICanvasPresentationSourceHost
{
    SizeDouble CanvasSize { get; }
    Cursor Cursor { set; }
    int? RefreshRate { get; }
    bool RequestFocus();
    void Update();
}
