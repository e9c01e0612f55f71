/*
 * Flags for drawing a shape's outline, its interior, or Both, which has value 3.
 */
using System;

namespace PaintDotNet;

[Flags]
internal enum ShapeDrawType
{
    Outline = 1,
    Interior = 2,
    Both = Outline | Interior
}
