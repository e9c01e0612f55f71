/*
 * Combinable change flags for vertical image strip items. Each member is a distinct bit from
 * 0x0001 to 0x0400. For example, TextChanged | IsCheckedChanged is 0x0600.
 */
using System;

namespace PaintDotNet.Controls;

[Flags]
internal enum VerticalImageStripImageItemChangedReason
{
    ImageChanged = 0x0001,
    IsPointerOverChanged = 0x0002,
    IsSelectedChanged = 0x0004,
    TagChanged = 0x0008,
    Update = 0x0010,
    ImageOpacityChanged = 0x0020,
    OpacityChanged = 0x0040,
    HoverHighlightOpacityChanged = 0x0080,
    RenderSlotChanged = 0x0100,
    TextChanged = 0x0200,
    IsCheckedChanged = 0x0400,
}
