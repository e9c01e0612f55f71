/*
 * Handler signature for the event raised while a vertical image strip item is moving.
 */
using PaintDotNet.Controls;

namespace PaintDotNet.Controls;

internal delegate void VerticalImageStripItemMovingEventHandler(
    object sender,
    VerticalImageStripItemMovingEventArgs e);
