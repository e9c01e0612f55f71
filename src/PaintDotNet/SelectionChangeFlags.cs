/*
 * Flags marking which parts of a selection changed. All combines the six named bits into 0x3F,
 * which is 1+2+4+8+16+32.
 */
using System;

namespace PaintDotNet;

[Flags]
internal enum SelectionChangeFlags
{
    None = 0x00,
    BaseGeometry = 0x01,
    ContinuationGeometry = 0x02,
    ContinuationCombineMode = 0x04,
    InterimTransform = 0x08,
    CumulativeTransform = 0x10,
    ClipRectangle = 0x20,
    All =
        BaseGeometry |
        ContinuationGeometry |
        ContinuationCombineMode |
        InterimTransform |
        CumulativeTransform |
        ClipRectangle,
};
