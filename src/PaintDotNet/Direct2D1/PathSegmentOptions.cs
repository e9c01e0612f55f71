/*
 * Per-segment flags for a path; setting both ForceUnstroked and ForceRoundLineJoin gives 3.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    public enum PathSegmentOptions
        : int
    {
        None = 0,
        ForceUnstroked = 1,
        ForceRoundLineJoin = 2
    }
}
