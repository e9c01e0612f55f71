/*
 * Bit flags, combinable, naming which animation values something depends on.
 */
using System;

namespace PaintDotNet.Animation;

[Flags]
public enum AnimationDependencies
{
    None = 0,
    IntermediateValues = 0x1,
    FinalValue = 0x2,
    FinalVelocity = 0x4,
    Duration = 0x8,
}
