/*
 * Bit flags naming what changed on an image strip item, so one notification can carry several
 * changes. Each member is a distinct power of two from 0x0001 to 0x2000, so they combine without
 * overlap. For example, ImageChanged | TagChanged is 0x0041. There is no None member; a zero value
 * means no flag is set.
 */
using PaintDotNet.Controls;
using System;

namespace PaintDotNet.Controls;

[Flags]
internal enum ImageStripImageItemChangedReason
{
    ImageChanged = 0x0001,
    IsPointerOverChanged = 0x0002,
    IsDirtyChanged = 0x0004,
    UnlockDirtyValue = 0x0008,
    IsSelectedChanged = 0x0010,
    CloseButtonStateChanged = 0x0020,
    TagChanged = 0x0040,
    Update = 0x0080,
    ImageOpacityChanged = 0x0100,
    OpacityChanged = 0x0200,
    HoverHighlightOpacityChanged = 0x0400,
    DirtyOverlayOpacityChanged = 0x0800,
    CloseButtonOpacityChanged = 0x1000,
    RenderSlotChanged = 0x2000,
}
