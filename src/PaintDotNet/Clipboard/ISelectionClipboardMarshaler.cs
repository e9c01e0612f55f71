/*
 * Clipboard marshaler for selections stored as lists of polygons of points. It also creates a
 * reader for a clipboard transaction.
 */
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Clipboard;

internal interface ISelectionClipboardMarshaler
    : IClipboardMarshaler<IReadOnlyList<IReadOnlyList<Point2Double>>>
{
    ISelectionClipboardReader CreateReader(IClipboardTransaction transaction);
}
