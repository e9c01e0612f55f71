/*
 * Tool-strip item that exposes text formatting extents, with HasTextFormattingExtents to test
 * before reading the collection.
 */
using PaintDotNet.UI.Media;

namespace PaintDotNet.Controls
{
    internal interface IPdnToolStripItemWithFormattingExtents
    {
        TextFormattingExtentCollection TextFormattingExtents { get; }
        bool HasTextFormattingExtents { get; }
    }
}
