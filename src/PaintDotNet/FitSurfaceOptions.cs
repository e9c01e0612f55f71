using System;

namespace PaintDotNet;

/// <summary>
/// How <see cref="Surface.FitSurface(ResamplingAlgorithm, Surface, FitSurfaceOptions)"/> scales.
/// </summary>
[Flags]
public enum FitSurfaceOptions
{
    Default = 0,

    /// <summary>
    /// Blends the pixels in linear light (through the sRGB curve) rather than on the stored values.
    /// </summary>
    UseGammaCorrection = 1,

    /// <summary>
    /// Renders on the calling thread only.
    /// </summary>
    DisableMultiThreadedOptimizations = 2,
}
