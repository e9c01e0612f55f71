using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Options for a new device context; the values are those of <c>D2D1_DEVICE_CONTEXT_OPTIONS</c>.
/// </summary>
[Flags]
public enum DeviceContextOptions
{
    None = 0,

    /// <summary>
    /// Spreads rendering work across threads where Direct2D can.
    /// </summary>
    EnableMultithreadedOptimizations = 1,
    EnableMultiThreadedOptimizations = EnableMultithreadedOptimizations,
}
