/*
 * Flags for dynamic image properties; bit 1 stops automatic output invalidation, and every other
 * name aliases a value.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    internal enum DynamicImagePropertyOptions
    {
        Default = 0,
        DoNotAutoInvalidateOutput = 1,
        None = Default,
        ImplRelevant = Default,
        DoNotInvalidateOutput = DoNotAutoInvalidateOutput,
    }
}
