/*
 * Pixel sampling flags; TrivialSampling is the only flag defined.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    public enum PixelOptions
        : int
    {
        None = 0,
        TrivialSampling = 1,
    }
}
