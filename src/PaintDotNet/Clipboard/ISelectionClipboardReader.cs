/*
 * Reader for polygon-list selections on the clipboard that can also return the selection bounds,
 * or null.
 */
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Clipboard;

internal interface ISelectionClipboardReader
    : IClipboardReader<IReadOnlyList<IReadOnlyList<Point2Double>>>
{
    RectDouble? TryGetSelectionBounds();
}
