/*
 * Handler signature for the event raised after a vertical image strip item has moved.
 */
using PaintDotNet.Controls;

namespace PaintDotNet.Controls;

internal delegate void VerticalImageStripItemMovedEventHandler(
    object sender,
    VerticalImageStripItemMovedEventArgs e);
